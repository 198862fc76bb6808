/*
 * Lists all menus in GV_Menu with paging and deletion, reloading the grid from
 * Measures.GetAllMenus on the first request and after each change.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using LORRINOR.Common;
using LORRINOR.DataAccess;

public partial class UC_UC_MaintMenu : System.Web.UI.UserControl
{
    protected GridView GV_Menu;


    #region 事件

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {  
            GV_Menu_DataBind();
        }
    }
   
    protected void GV_Menu_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        this.GV_Menu.PageIndex = e.NewPageIndex;
        GV_Menu_DataBind();
    }

    protected void GV_Menu_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        GridViewRow gvr = GV_Menu.Rows[e.RowIndex];
        // The menu id is read from the row's second cell text and must parse as an int; rebinding
        // afterwards drops the deleted row from the grid.
        Measures.DeleteMenu(Int32.Parse(gvr.Cells[1].Text));
        GV_Menu_DataBind();
    }

    #endregion

    #region 自定义函数

    private void GV_Menu_DataBind()
    {
        GV_Menu.DataSource = null;
        GV_Menu.DataSource = Measures.GetAllMenus();
        GV_Menu.DataBind();
    }

    #endregion
    
}
