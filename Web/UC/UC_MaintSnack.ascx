<%@ Control Language="C#" Inherits="UC_UC_MaintSnack" %>
<h3><asp:Label ID="l_date" runat="server" /></h3>
<asp:GridView ID="GV_QiPei" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
    OnRowDataBound="GV_QiPei_RowDataBound" OnPageIndexChanging="GV_QiPei_PageIndexChanging" OnSelectedIndexChanged="GV_QiPei_SelectedIndexChanged">
    <Columns>
        <asp:CommandField ShowSelectButton="true" SelectText="选择" />
        <asp:BoundField DataField="id" HeaderText="编号" />
        <asp:BoundField DataField="name" HeaderText="菜名" />
        <asp:BoundField DataField="price" HeaderText="单价" DataFormatString="{0:C}" />
        <asp:CheckBoxField DataField="isspecial" HeaderText="小炒" />
    </Columns>
</asp:GridView>
<asp:GridView ID="GV_List" runat="server" AutoGenerateColumns="false" ShowFooter="true" OnRowDeleting="GV_List_RowDeleting" OnDataBound="GV_List_DataBound">
    <Columns>
        <asp:CommandField ShowDeleteButton="true" DeleteText="删除" />
        <asp:BoundField DataField="bdate" HeaderText="日期" />
        <asp:BoundField DataField="mid" HeaderText="编号" />
        <asp:BoundField DataField="name" HeaderText="菜名" />
        <asp:TemplateField HeaderText="份数">
            <ItemTemplate><asp:TextBox ID="TextBox1" runat="server" Text='<%# Eval("num") %>' Width="40" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="price" HeaderText="单价" DataFormatString="{0:C}" />
    </Columns>
</asp:GridView>
<asp:Button ID="b_save" runat="server" Text="提交" OnClick="b_save_Click" />
