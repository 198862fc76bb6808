<%@ Page Language="C#" MasterPageFile="~/Default.master" Title="菜谱维护" %>
<%@ Register Src="~/UC/UC_MaintMenu.ascx" TagPrefix="uc" TagName="MaintMenu" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
    <uc:MaintMenu ID="MaintMenu1" runat="server" />
</asp:Content>
