/*
 * Builds a quick-meal order for one date: the sd query value, or tomorrow when it is missing or
 * empty. Picking a non-special row in GV_QiPei adds that dish once to detailList, which ViewState
 * keeps across postbacks. GV_List is rebound from the list after each change. SetDetailList copies
 * the typed quantities back before any change, and the total is capped at three portions.
 * b_save_Click stores the list through Measures.InsertSnack.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.Collections.Generic;

using LORRINOR.DataAccess;
using LORRINOR.Common;

public partial class UC_UC_MaintSnack : System.Web.UI.UserControl
{
    protected Label l_date;
    protected GridView GV_QiPei;
    protected GridView GV_List;
    protected Button b_save;

    #region 自定义属性

    public List<BookDetailData> detailList
    {
        get
        {
            object obj = this.ViewState["list"];
            if (obj != null)
            {
                return (List<BookDetailData>)obj;
            }
            else
            {
                return null;
            }
        }
        set
        {
            this.ViewState["list"] = value;
        }
    }

    #endregion
 
    #region 事件处理

    protected void Page_Load(object sender, EventArgs e)
    {
        // The heading always names tomorrow, even when sd sets another booking date.
        l_date.Text = System.DateTime.Today.AddDays(1).ToString("yyyyMMdd") + "(星期" + System.DateTime.Today.AddDays(1).ToString("ddd") + ")快餐定制";
        if (!this.Page.IsPostBack)
        {
            detailList = new List<BookDetailData>();
            GV_List.DataSource = detailList;
            GV_List.DataBind();
            GV_QiPei_DataBind();
        }
    }

    protected void GV_QiPei_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {   //指针滑过时改变光标样式
            e.Row.Attributes.Add("onmouseover", "this.style.cursor='hand'");
            e.Row.Attributes.Add("onmouseout", "this.style.cursor='normal'");
        }
    }

    protected void GV_QiPei_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GV_QiPei.PageIndex = e.NewPageIndex;
        GV_QiPei_DataBind();
    }

    protected void GV_QiPei_SelectedIndexChanged(object sender, EventArgs e)
    {
        #region 确定订餐日期
        //如果开始时间为空，则用明天作为订餐日期
        string pdate = String.Empty;
        // The sd value is used as given, without checking its format.
        if (Request.QueryString["sd"] == null || Request.QueryString["sd"].ToString() == "")
        {
            pdate = System.DateTime.Today.AddDays(1).ToString("yyyyMMdd");
        }
        else
        {
            pdate = Request.QueryString["sd"].ToString();
        }
        #endregion

        bool exist = false;
        GridViewRow gvr = GV_QiPei.SelectedRow;
        int index = 0; //汇总菜单的下标
        bool isSpecial = ((CheckBox)(gvr.Cells[4].Controls[0])).Checked;

        //数量管制（快餐小炒最多3份）
        int num = 0;
        // Only non-special dishes may be added; special ones are refused and the method returns.
        if (isSpecial == false)
        {
            //检查新加入的菜单是否与已经过的菜名重复：重复则提示，不重复则加入新的列表
            foreach (GridViewRow g in GV_List.Rows)
            {   //根据菜单ID和菜名来进行判断
                // A match on dish id or name marks the dish as already listed. Unlike the main
                // order form, duplicates are refused rather than counted twice.
                if (g.Cells[2].Text.Trim() == gvr.Cells[1].Text.Trim() || g.Cells[3].Text.Trim() == gvr.Cells[2].Text.Trim())
                {
                    exist = true;
                    break;
                }
                index++;
            }
            if (this.SetDetailList())
            {
                foreach (BookDetailData bdd in detailList)
                {
                    num = num + bdd.num;
                }
                // Counted after SetDetailList, so typed quantities count: quantities 1 and 2
                // already give 3 and block further picks.
                if (num >= 3)
                {
                    this.Page.ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "OnLoad", "alert('快餐只能选择三份菜肴！');", true);
                }
                else if (!exist)
                {//加入新列表变量中
                    // Every entry is added with one portion and order type "0"; the price cell
                    // loses its leading currency sign before parsing.
                    detailList.Add(new BookDetailData(((UserData)Session["user"]).usercode, int.Parse(gvr.Cells[1].Text), gvr.Cells[2].Text, 1, decimal.Parse(gvr.Cells[3].Text.Substring(1)), pdate, DateTime.Today.ToString("yyyyMMdd"), "0"));
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "OnLoad", "alert('快餐中菜肴不能重复！');", true);
                }
                // Rebound even after an alert so the grid shows the quantities as applied.
                GV_List.DataSource = detailList;
                GV_List.DataBind();
            }
        }
        else
        {
            this.Page.ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "OnLoad", "alert('您所选择的菜肴与快餐类型不符！');", true);
            return;
        }
    }

    protected void GV_List_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        if (SetDetailList())
        {
            // The grid row index equals the list index because GV_List is always bound from
            // detailList.
            detailList.RemoveAt(e.RowIndex);           
            GV_List.DataSource = detailList;
            GV_List.DataBind();
        }
    }

    protected void GV_List_DataBound(object sender, EventArgs e)
    {

    }

    protected void b_save_Click(object sender, EventArgs e)
    {
        // An empty list passes SetDetailList and reaches the Count test. A failed SetDetailList on
        // a non-empty list only leaves the red textbox.
        if ((SetDetailList()) && (detailList.Count > 0))
        {
            int num = 0;
            foreach (BookDetailData bdd in detailList)
            {
                num = num + bdd.num;
            }
            // Checked again since quantities can be raised after picking; exactly three is still
            // allowed.
            if (num > 3)
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "OnLoad", "alert('快餐只能选择三份菜肴！');", true);
                return;
            }
            b_save.Enabled = false;
            b_save.Text = "已提交";
            GV_QiPei.Enabled = false;
            GV_List.Enabled = false;
            // Unlike the main order form, no balance is changed here.
            Measures.InsertSnack(detailList);
        }
        else if (detailList.Count == 0)
        {
            this.Page.ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "OnLoad", "alert('您还没有选择菜肴，无法进行提交！');", true);
        }
    }

    #endregion

    #region 自定义操作

    /// <summary>
    /// 绑定GV_QiPei控件
    /// </summary>
    private void GV_QiPei_DataBind()
    {
        //如果开始时间为空，则用明天作为订餐日期
        string pdate = String.Empty;
        // Uses the same date rule as the selection handler, so the menu shown matches the date
        // stored on new entries.
        if (Request.QueryString["sd"] == null || Request.QueryString["sd"].ToString() == "")
        {
            pdate = System.DateTime.Today.AddDays(1).ToString("yyyyMMdd");
        }
        else
        {
            pdate = Request.QueryString["sd"].ToString();
        }
        GV_QiPei.DataSource = null;
        GV_QiPei.DataSource = Measures.GetMenuForSnack(pdate);
        GV_QiPei.DataBind();
    }

    /// <summary>
    /// 将数据中的份数转换到detailList中
    /// </summary>
    /// <returns></returns>
    private bool SetDetailList()
    {
        int num = 0;
        // Accepts only numbers with a non-zero digit: "2" and "02" pass, while "0" and "" fail;
        // TryParse rejects values beyond int.
        string pattern = @"^[0-9]*[1-9][0-9]*$";//匹配纯数字且不以0开头
        string tempnum;
        foreach (GridViewRow gvr in GV_List.Rows)
        {
            tempnum = ((TextBox)(gvr.Cells[4].FindControl("TextBox1"))).Text;
            if (Regex.IsMatch(tempnum, pattern) && int.TryParse(tempnum, out int parsed))
            {
                detailList[num].num = parsed;
            }
            else
            {
                ((TextBox)(gvr.Cells[4].FindControl("TextBox1"))).BackColor = System.Drawing.Color.Red;
                // Leaving the loop early keeps num below the row count, so the method returns
                // false; quantities already copied stay.
                break;
            }
            num++;
        }
        if (num == GV_List.Rows.Count)
        {
            return true;
        }
       return false;
    }

#endregion
}
