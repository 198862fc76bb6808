<%@ Page Language="C#" MasterPageFile="~/Default.master" Title="余额调整" %>
<%@ Register Src="~/UC/UC_AdjustBalance.ascx" TagPrefix="uc" TagName="AdjustBalance" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
    <uc:AdjustBalance ID="AdjustBalance1" runat="server" />
</asp:Content>
