<%@ Page Language="C#" MasterPageFile="~/Default.master" Title="发布公告" %>
<%@ Register Src="~/UC/UC_Publish.ascx" TagPrefix="uc" TagName="Publish" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
    <uc:Publish ID="Publish1" runat="server" />
</asp:Content>
