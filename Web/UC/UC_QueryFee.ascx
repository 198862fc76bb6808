<%@ Control Language="C#" Inherits="UC_UC_QueryFee" %>
余额：<asp:Label ID="l_balance" runat="server" />
<asp:ObjectDataSource ID="ObjectDataSource1" runat="server" TypeName="LORRINOR.DataAccess.Measures" SelectMethod="GetBookDetailForUser">
    <SelectParameters>
        <asp:Parameter Name="kssj" Type="String" />
        <asp:Parameter Name="jssj" Type="String" />
        <asp:Parameter Name="usercode" Type="String" />
    </SelectParameters>
</asp:ObjectDataSource>
<asp:GridView ID="GridView1" runat="server" DataSourceID="ObjectDataSource1" AutoGenerateColumns="false" ShowFooter="true"
    OnRowDataBound="GridView1_RowDataBound" OnDataBound="GridView1_DataBound">
    <Columns>
        <asp:BoundField DataField="bdate" HeaderText="日期" DataFormatString="{0:d}" />
        <asp:BoundField DataField="name" HeaderText="菜名" />
        <asp:BoundField DataField="type" HeaderText="类型" />
        <asp:BoundField DataField="price" HeaderText="单价" DataFormatString="{0:C}" />
        <asp:BoundField DataField="num" HeaderText="份数" />
        <asp:BoundField DataField="amount" HeaderText="金额" DataFormatString="{0:C}" />
    </Columns>
</asp:GridView>
<asp:Button ID="Button1" runat="server" Text="导出Excel" OnClick="Button1_Click" />
