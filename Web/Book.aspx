<%@ Page Language="C#" MasterPageFile="~/Default.master" Title="订餐" %>
<%@ Register Src="~/UC/UC_Book.ascx" TagPrefix="uc" TagName="Book" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
    <uc:Book ID="Book1" runat="server" />
</asp:Content>
