<%@ Control Language="C#" Inherits="UC_UC_Publish" %>
标题 <input id="bt" size="40" /><br />
内容 <textarea id="nr" rows="4" cols="40"></textarea><br />
<input type="button" value="发布" onclick="callService('Insert', { bt: bt.value, nr: nr.value },
    function (r) { alert(r == '1' ? '公告已发布！' : '公告未发布！'); })" />
