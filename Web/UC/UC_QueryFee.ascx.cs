/*
 * Shows the signed-in user's balance and a fee list that ObjectDataSource1 loads for that user
 * only, over a date range from the query string. Page_Load sets the select parameters on every
 * request. GridView1_DataBound totals the listed amounts into the footer. Button1_Click sends the
 * rendered grid as an Excel download.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

using LORRINOR.DataAccess;
using LORRINOR.Common;

public partial class UC_UC_QueryFee : System.Web.UI.UserControl
{
    protected Label l_balance;
    protected ObjectDataSource ObjectDataSource1;
    protected GridView GridView1;
    protected Button Button1;

    #region 事件处理

    protected void Page_Load(object sender, EventArgs e)
    {
        l_balance.Text = ((UserData)Session["user"]).balance.ToString("C");
        //如果开始时间和结束时间为空，则用明天作为查询结果（明天定的餐对应的账单）
        if (Request.QueryString["sd"] == null || Request.QueryString["ed"] == null || Request.QueryString["sd"].ToString() == "" || Request.QueryString["ed"].ToString() == "")
        {
            // If either sd or ed is missing or empty, both bounds become tomorrow in the short
            // date format of the current culture; otherwise the query values pass through
            // unchanged.
            ObjectDataSource1.SelectParameters["kssj"].DefaultValue = DateTime.Now.AddDays(1).Date.ToShortDateString();
            ObjectDataSource1.SelectParameters["jssj"].DefaultValue = DateTime.Now.AddDays(1).Date.ToShortDateString();
        }
        else
        {
            ObjectDataSource1.SelectParameters["kssj"].DefaultValue = Request.QueryString["sd"].ToString();
            ObjectDataSource1.SelectParameters["jssj"].DefaultValue = Request.QueryString["ed"].ToString();
        }
        ObjectDataSource1.SelectParameters["usercode"].DefaultValue = ((UserData)Session["user"]).usercode;
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        if (this.GridView1.Rows.Count > 0)
        {
            // The file name joins the two bounds with a hyphen and adds ".xls". The body is the
            // grid's rendered HTML, and Response.End stops the rest of the page from being
            // written.
            string fileName = ObjectDataSource1.SelectParameters["kssj"].DefaultValue + "-" + ObjectDataSource1.SelectParameters["jssj"].DefaultValue + ".xls";
            string fullName = "attachment; filename=" + fileName;
            this.Response.ClearContent();
            Response.AddHeader("content-disposition", fullName);
            this.Response.ContentType = "application/ms-excel";
            StringWriter sw = new StringWriter();
            HtmlTextWriter htw = new HtmlTextWriter(sw);
            this.GridView1.RenderControl(htw);
            this.Response.Write(sw.ToString());
            this.Response.End();
        }
    }

    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {   //指针滑过时改变光标样式
            e.Row.Attributes.Add("onmouseover", "this.style.cursor='hand'");
        }
    }

    protected void GridView1_DataBound(object sender, EventArgs e)
    {
        SetSumAmount();
    }

    #endregion

    #region 自定义函数

    private void SetSumAmount()
    {
        if (GridView1.ShowFooter && GridView1.Rows.Count > 0)
        {
            decimal sumAmount = 0;
            foreach (GridViewRow gvr in GridView1.Rows)
            {
                // Each amount cell loses its first character, the currency sign, before parsing,
                // so "￥12.50" adds 12.50. GridView1.Rows holds only the rows on the current page,
                // so with paging the total covers that page.
                sumAmount += decimal.Parse(gvr.Cells[5].Text.Substring(1));
            }
            GridViewRow footRow = GridView1.FooterRow;
            footRow.Cells[4].Text = "合计：";
            footRow.Cells[5].Text = sumAmount.ToString("C");
        }
    }

    #endregion
}
