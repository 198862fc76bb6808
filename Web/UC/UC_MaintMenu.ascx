<%@ Control Language="C#" Inherits="UC_UC_MaintMenu" %>
<asp:GridView ID="GV_Menu" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="15"
    OnPageIndexChanging="GV_Menu_PageIndexChanging" OnRowDeleting="GV_Menu_RowDeleting">
    <Columns>
        <asp:CommandField ShowDeleteButton="true" DeleteText="删除" />
        <asp:BoundField DataField="id" HeaderText="编号" />
        <asp:BoundField DataField="name" HeaderText="菜名" />
        <asp:BoundField DataField="price" HeaderText="单价" DataFormatString="{0:C}" />
        <asp:BoundField DataField="pdate" HeaderText="日期" DataFormatString="{0:d}" />
        <asp:CheckBoxField DataField="isspecial" HeaderText="小炒" />
        <asp:BoundField DataField="memo2" HeaderText="快餐菜肴" />
    </Columns>
</asp:GridView>
<p>
    菜名 <input id="cm" /> 单价 <input id="jg" size="6" /> 日期 <input id="yxsj" size="10" /> 小炒 <input type="checkbox" id="xc" />
    <input type="button" value="添加" onclick="callService('InsertMenu', { cm: cm.value, jg: jg.value, yxsj: yxsj.value, xc: xc.checked },
        function (r) { if (r == '1') location.href = location.href; else alert('菜肴未添加，请检查单价和日期！'); })" />
</p>
