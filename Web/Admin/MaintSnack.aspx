<%@ Page Language="C#" MasterPageFile="~/Default.master" Title="快餐定制" %>
<%@ Register Src="~/UC/UC_MaintSnack.ascx" TagPrefix="uc" TagName="MaintSnack" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
    开始日期 <input id="sd" value="<%: Request.QueryString["sd"] %>" /> 结束日期 <input id="ed" value="<%: Request.QueryString["ed"] %>" />
    <input type="button" value="查询" onclick="location.search = '?sd=' + encodeURIComponent(sd.value) + '&ed=' + encodeURIComponent(ed.value)" />
    <uc:MaintSnack ID="MaintSnack1" runat="server" />
</asp:Content>
