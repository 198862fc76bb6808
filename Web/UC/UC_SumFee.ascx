<%@ Control Language="C#" Inherits="UC_UC_SumFee" %>
<asp:Label ID="Label1" runat="server" />
