<%@ Page Language="C#" Inherits="PSCV_Login" %>
<html>
<head id="Head1" runat="server">
    <title>职工食堂网上订餐 - 登录</title>
</head>
<body>
    <form id="Form1" runat="server">
        工号 <asp:TextBox ID="t_usercode" runat="server" />
        密码 <asp:TextBox ID="t_pwd" runat="server" TextMode="Password" />
        <asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="~/images/login.png" AlternateText="登录" OnClick="ImageButton1_Click" />
    </form>
</body>
</html>
