<%@ Page Language="C#" MasterPageFile="~/Default.master" Title="首页" %>
<%@ Register Assembly="selnoTix" Namespace="selnoTix" TagPrefix="sel" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
    <sel:Marquee ID="Marquee1" runat="server" IsXML="false" ConnectionString="<%$ ConnectionStrings:PQQS %>"
        MarqueeDirection="up" ArabicSupport="false" ShowImage="false" MarqueeWidth="400" />
</asp:Content>
