/*
 * Shows users in GridView1 and lets an operator apply a balance adjustment to one row at a time.
 * Every handler that changes edit or page state then calls GridViewBind, which reloads the rows
 * from Users.GetUsers, so the grid is rebuilt from stored data after each action.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Text.RegularExpressions;
using LORRINOR.Common;
using LORRINOR.DataAccess;

public partial class UC_UC_AdjustBalance : System.Web.UI.UserControl
{
    protected GridView GridView1;

    #region 事件处理

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {
            GridViewBind();
        }
    }

    #endregion
    #region 自定义函数

    private void GridViewBind()
    {
        GridView1.DataSource = Users.GetUsers();
        GridView1.DataBind();
    }

    protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        GridView1.EditIndex = -1;
        GridViewBind();
    }

    protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
    {
        GridView1.EditIndex = e.NewEditIndex;
        GridViewBind();
    }

    protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        // Accepts an optional minus, at least one digit, an optional dot and up to two decimals:
        // "-12.5" and "30" pass, while "1.234" and ".5" fail.
        string pattern = @"^\-?[0-9]+\.?[0-9]{0,2}$";
        string adjust = ((TextBox)(GridView1.Rows[e.RowIndex].FindControl("t_qprice"))).Text;
        if (Regex.IsMatch(adjust, pattern))
        {
            Users.UpdateBalanceByUsercode(GridView1.Rows[e.RowIndex].Cells[0].Text, decimal.Parse(adjust));
        }
        else
        {
            this.Page.ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "OnLoad", "alert('输入的数字格式不对，请重新输入！');", true);
        }
        // Edit mode ends whether or not the update ran, so a rejected entry is dropped and only
        // the alert remains.
        GridView1.EditIndex = -1;
        GridViewBind();
   }

    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        this.GridView1.PageIndex = e.NewPageIndex;
        GridViewBind();
    }

    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {

    }

    #endregion
}
