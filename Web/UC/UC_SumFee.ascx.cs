/*
 * Builds an HTML summary of orders for a date range, taken from the sd and ed query values or
 * tomorrow by default, and puts it in Label1. GenTable draws three tables for order flags 0, 1 and
 * 2, each with a column per matching menu item and a row per user. For each user it counts that
 * user's order rows per menu item and then removes them from bookList. This brings the next user
 * to the front of the Select results.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

using LORRINOR.DataAccess;
using LORRINOR.Common;

public partial class UC_UC_SumFee : System.Web.UI.UserControl
{
    protected Label Label1;

    #region 事件处理

    protected void Page_Load(object sender, EventArgs e)
    {
        //如果开始时间和结束时间为空，则用明天作为查询结果
        if (Request.QueryString["sd"] == null || Request.QueryString["ed"] == null || Request.QueryString["sd"].ToString() == "" || Request.QueryString["ed"].ToString() == "")
        {
            // Both bounds use yyyyMMdd here; when given, the query values are passed on as they
            // are.
            GenTable(System.DateTime.Today.AddDays(1).ToString("yyyyMMdd"), System.DateTime.Today.AddDays(1).ToString("yyyyMMdd"));
        }
        else
        {
            GenTable(Request.QueryString["sd"].ToString(), Request.QueryString["ed"].ToString());
        }
    }

    #endregion
    
    #region 自定义函数

    private void GenTable(string kssj,string jssj)
    {
        StringBuilder sb = new StringBuilder();
        //查询出时间段内的菜谱和相关数据
        DataTable menuTable = Measures.GetSomeMenus(kssj, jssj);
        //查询时间段内的订单
        DataTable bookList = Measures.GetSumFee(kssj, jssj);
        //标识每行数据
        string uid;
        // Holds one user's order rows for one menu item; its length is the count shown.
        DataRow[] distinctRows = null;
        // Row counter that alternates the row color: even rows yellow, odd rows DarkSeaGreen.
        int i = 0;

        #region 快餐

        sb.Append("<table border=1 cellspacing=0  width=100% bordercolorlight=#333333 bordercolordark=#efefef>");
        sb.Append("<tr bgcolor=#CCCCFF><th align=center>快餐</th>");
        // Flag 0 columns are the menu items with memo1 set, headed by name and memo2.
        foreach (DataRow mRow in menuTable.Select("memo1 is not null"))
        {
            sb.Append("<th>" + HttpUtility.HtmlEncode(mRow["name"].ToString() + "(" + mRow["memo2"].ToString() + ")") + "</th>");
        }
        sb.Append("</tr>");
        // Runs while any flag 0 row remains; each pass handles the user of the first such row.
        while (bookList.Select("flag = '0'").Length > 0)
        {
            uid = bookList.Select("flag = '0'")[0]["uid"].ToString();
            if (i % 2 == 0)
            {
                sb.Append("<tr bgcolor=Yellow><td>" + HttpUtility.HtmlEncode(bookList.Select("flag = '0'")[0]["username"].ToString()) + "</td>");
            }
            else
            {
                sb.Append("<tr bgcolor=DarkSeaGreen><td>" + HttpUtility.HtmlEncode(bookList.Select("flag = '0'")[0]["username"].ToString()) + "</td>");
            }
            foreach (DataRow mRow in menuTable.Select("memo1 is not null"))
            {
                // Each matching row counts once: a user with two rows for item 5 gets "2".
                distinctRows = bookList.Select("uid='" + uid + "' and flag = '0' and mid = " + mRow["id"].ToString());
                if (distinctRows.Length == 0)
                {
                    // An item this user did not order shows 0.
                    sb.Append("<td color=red>" + "0" + "</td>");
                }
                else
                {
                    sb.Append("<td>" + distinctRows.Length.ToString() + "</td>");
                    foreach (DataRow dRow in distinctRows)
                    {
                        // Removing the counted rows is what moves the loop on to the next user.
                        bookList.Rows.Remove(dRow);
                    }
                }
            }
            sb.Append("</tr>");
            i++;
        }
        sb.Append("</table>");
        sb.Append("</br>");

        #endregion
        
        #region 小炒

        // Restarts the color alternation for the new table.
        i = 0;
        sb.Append("<table border=1 cellspacing=0  width=100% bordercolorlight=#333333 bordercolordark=#efefef>");
        sb.Append("<tr bgcolor=#CCCCFF><th align=center>小炒</th>");
        // Flag 1 columns are the items marked special.
        foreach (DataRow mRow in menuTable.Select("isspecial = 'true'"))
        {
            sb.Append("<th>" + HttpUtility.HtmlEncode(mRow["name"].ToString()) + "</th>");
        }
        sb.Append("</tr>");
        while (bookList.Select("flag = '1'").Length > 0)
        {
            uid = bookList.Select("flag = '1'")[0]["uid"].ToString();
            if (i % 2 == 0)
            {
                sb.Append("<tr bgcolor=Yellow><td>" + HttpUtility.HtmlEncode(bookList.Select("flag = '1'")[0]["username"].ToString()) + "</td>");
            }
            else
            {
                sb.Append("<tr bgcolor=DarkSeaGreen><td>" + HttpUtility.HtmlEncode(bookList.Select("flag = '1'")[0]["username"].ToString()) + "</td>");
            }
            foreach (DataRow mRow in menuTable.Select("isspecial = 'true'"))
            {
                // The uid text is quoted into the filter and the menu id is inserted as a number.
                distinctRows = bookList.Select("uid='" + uid + "' and flag = '1' and mid = " + mRow["id"].ToString());
                if (distinctRows.Length == 0)
                {
                    sb.Append("<td color=red>" + "0" + "</td>");
                }
                else
                {
                    sb.Append("<td>" + distinctRows.Length.ToString() + "</td>");
                    foreach (DataRow dRow in distinctRows)
                    {
                        bookList.Rows.Remove(dRow);
                    }
                }
            }
            sb.Append("</tr>");
            i++;
        }
        sb.Append("</table>");
        sb.Append("</br>");

        #endregion

        #region 外带
        i = 0;
        sb.Append("<table border=1 cellspacing=0  width=100% bordercolorlight=#333333 bordercolordark=#efefef>");
        sb.Append("<tr bgcolor=#CCCCFF><th align=center>外带</th>");
        // Flag 2 columns are the items whose memo1 is null, the complement of the flag 0 columns.
        foreach (DataRow mRow in menuTable.Select("memo1 is null"))
        {
            sb.Append("<th>" + HttpUtility.HtmlEncode(mRow["name"].ToString()) + "</th>");
        }
        sb.Append("</tr>");
        while (bookList.Select("flag = '2'").Length > 0)
        {
            uid = bookList.Select("flag = '2'")[0]["uid"].ToString();
            if (i % 2 == 0)
            {
                sb.Append("<tr bgcolor=Yellow><td>" + HttpUtility.HtmlEncode(bookList.Select("flag = '2'")[0]["username"].ToString()) + "</td>");
            }
            else
            {
                sb.Append("<tr bgcolor=DarkSeaGreen><td>" + HttpUtility.HtmlEncode(bookList.Select("flag = '2'")[0]["username"].ToString()) + "</td>");
            }
            foreach (DataRow mRow in menuTable.Select("memo1 is null"))
            {
                distinctRows = bookList.Select("uid='" + uid + "' and flag = '2' and mid = " + mRow["id"].ToString());
                if (distinctRows.Length == 0)
                {
                    sb.Append("<td color=red>" + "0" + "</td>");
                }
                else
                {
                    sb.Append("<td>" + distinctRows.Length.ToString() + "</td>");
                    foreach (DataRow dRow in distinctRows)
                    {
                        bookList.Rows.Remove(dRow);
                    }
                }
            }
            sb.Append("</tr>");
            i++;
        }
        sb.Append("</table>");
        #endregion
        
        // Label1 receives the markup as is; names and headers were HTML-encoded when appended.
        Label1.Text = sb.ToString();
    }
    #endregion
}
