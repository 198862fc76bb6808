<%@ Control Language="C#" Inherits="UC_UC_AdjustBalance" %>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="15"
    OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="GridView1_RowUpdating"
    OnPageIndexChanging="GridView1_PageIndexChanging" OnRowDataBound="GridView1_RowDataBound">
    <Columns>
        <asp:BoundField DataField="usercode" HeaderText="工号" ReadOnly="true" />
        <asp:BoundField DataField="username" HeaderText="姓名" ReadOnly="true" />
        <asp:BoundField DataField="comname" HeaderText="单位" ReadOnly="true" />
        <asp:TemplateField HeaderText="余额">
            <ItemTemplate><%# Eval("balance", "{0:C}") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="t_qprice" runat="server" Text='<%# Eval("balance") %>' Width="80" /></EditItemTemplate>
        </asp:TemplateField>
        <asp:CommandField ShowEditButton="true" EditText="调整" UpdateText="保存" CancelText="取消" />
    </Columns>
</asp:GridView>
