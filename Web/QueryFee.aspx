<%@ Page Language="C#" MasterPageFile="~/Default.master" Title="费用查询" %>
<%@ Register Src="~/UC/UC_QueryFee.ascx" TagPrefix="uc" TagName="QueryFee" %>
<script runat="server">
    // The .xls export renders GridView1 outside the form.
    public override void VerifyRenderingInServerForm(Control control)
    {
    }
</script>
<asp:Content ContentPlaceHolderID="Main" runat="server">
    开始日期 <input id="sd" value="<%: Request.QueryString["sd"] %>" /> 结束日期 <input id="ed" value="<%: Request.QueryString["ed"] %>" />
    <input type="button" value="查询" onclick="location.search = '?sd=' + encodeURIComponent(sd.value) + '&ed=' + encodeURIComponent(ed.value)" />
    <uc:QueryFee ID="QueryFee1" runat="server" />
</asp:Content>
