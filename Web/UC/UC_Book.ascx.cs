/*
 * Builds one user's meal order for the date of the current menu. Picking a row in GV_QiPei adds a
 * dish to detailList, which lives in ViewState so it survives postbacks. GV_List is rebound from
 * that list after every change, so grid row positions match list positions. Before any change,
 * SetDetailList copies the quantities typed into GV_List back into the list. The three radio
 * buttons set the order type and limit which dishes may be picked, and changing them clears the
 * list. b_save_Click stores the list through Measures.InsertBookDetails and lowers the balance
 * held in the session.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;


using LORRINOR.Common;
using LORRINOR.DataAccess;

public partial class UC_UC_Book : System.Web.UI.UserControl
{
    protected Label l_balance;
    protected Label l_title;
    protected Label l_date;
    protected RadioButton RadioButton1;
    protected RadioButton RadioButton2;
    protected RadioButton RadioButton3;
    protected GridView GV_QiPei;
    protected GridView GV_List;
    protected Button b_save;

    #region 自定义属性

    /// <summary>
    /// Returns null until Page_Load creates the list on the first request; later requests read the
    /// copy restored from ViewState.
    /// </summary>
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
        // Refreshed on every request from the session's UserData, which b_save_Click lowers after
        // a save.
        l_balance.Text = ((UserData)Session["user"]).balance.ToString("C");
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
        bool exist = false;
        GridViewRow gvr = GV_QiPei.SelectedRow;
        int index = 0; //汇总菜单的下标
        bool isSpecial = ((CheckBox)(gvr.Cells[4].Controls[0])).Checked;
        //数量管制（快餐只能选择一份）
        int num = 0;
        // Summed from the stored quantities before SetDetailList runs, so numbers typed but not
        // yet applied are not counted here.
        foreach (BookDetailData bdd in detailList)
        {
            num = num + bdd.num;
        }

        string ordertype = string.Empty;
        if (RadioButton1.Checked)
        {
            ordertype = "0";
        }
        if (RadioButton2.Checked)
        {
            ordertype = "1";
        }
        if (RadioButton3.Checked)
        {
            ordertype = "2";
        }
        // Type 1 accepts only special dishes. Type 0 accepts only non-special dishes whose sixth
        // cell is filled. Type 2 accepts only dishes whose sixth cell is empty, which GridView
        // renders as "&nbsp;".
        if ((RadioButton2.Checked != false && isSpecial != false) || ((RadioButton1.Checked) && !isSpecial && (gvr.Cells[5].Text.Trim() != "&nbsp;")) || (RadioButton3.Checked && (gvr.Cells[5].Text.Trim() == "&nbsp;")))
        {
            //检查新加入的菜单是否与已经过的菜名重复：重复则加份数，不重复则加入新的列表
            foreach (GridViewRow g in GV_List.Rows)
            {   //根据菜单ID和菜名来进行判断
                // A dish counts as already listed when its id or its name matches; index then
                // stops at that row, which is also its position in detailList.
                if (g.Cells[2].Text.Trim() == gvr.Cells[1].Text.Trim() || g.Cells[3].Text.Trim() == gvr.Cells[2].Text.Trim())
                {
                    exist = true;
                    break;
                }
                index++;
            }
            if (this.SetDetailList())
            {
                // Order type 0 allows one portion in total, so any existing portion blocks the
                // pick.
                if (RadioButton1.Checked && (num >= 1))
                {
                    this.Page.ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "OnLoad", "alert('快餐一次只能选择一份！');", true);
                }
                else if (!exist)
                {//加入新列表变量中
                    // The price cell loses its first character, the currency sign, before parsing.
                    // The booking date is the first eight characters of l_title, the yyyyMMdd date
                    // set in GV_QiPei_DataBind.
                    detailList.Add(new BookDetailData(((UserData)Session["user"]).usercode, int.Parse(gvr.Cells[1].Text), gvr.Cells[2].Text , 1, decimal.Parse(gvr.Cells[3].Text.Substring(1)), l_title.Text.Substring(0,8), DateTime.Today.ToString("yyyyMMdd"), ordertype));
                }
                else
                {
                    detailList[index].num += 1;
                }
                GV_List.DataSource = detailList;
                GV_List.DataBind();
            }
        }
        else
        {
            this.Page.ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "OnLoad", "alert('您所选择的菜肴与订餐类型不符！');", true);
        }
        #region 总金额标题栏显示
        SetSumAmount();
        #endregion
    }

    protected void GV_List_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        if (SetDetailList())
        {
            // RemoveAt uses the grid row index, which is valid because GV_List is always bound
            // straight from detailList.
            detailList.RemoveAt(e.RowIndex);           
            GV_List.DataSource = detailList;
            GV_List.DataBind();
            #region 总金额标题栏显示
            SetSumAmount();
            #endregion
        }
    }

    protected void GV_List_DataBound(object sender, EventArgs e)
    {
        
    }

    protected void b_save_Click(object sender, EventArgs e)
    {
        // An empty list passes SetDetailList, so only the Count test blocks it. When SetDetailList
        // fails on a non-empty list, neither branch runs and the red textbox is the only signal.
        if ((SetDetailList()) && (detailList.Count > 0))
        {
            int num = 0;
            foreach (BookDetailData bdd in detailList)
            {
                num = num + bdd.num;
            }
            // Checked again because quantities typed after picking can raise type 0 above one
            // portion.
            if (RadioButton1.Checked && (num > 1))
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "OnLoad", "alert('快餐一次只能选择一份！');", true);
                return;
            }
            b_save.Enabled = false;
            b_save.Text = "已提交";
            GV_QiPei.Enabled = false;
            GV_List.Enabled = false;
            SetSumAmount();
            // The amount deducted below is read from the footer that SetSumAmount just filled, so
            // type 0 always costs 6.00 whatever the dishes' prices; the deduction changes the
            // session's UserData.
            GridViewRow footRow = GV_List.FooterRow;
            //将订单信息保存到数据库；本位置不进行时间管制
            Measures.InsertBookDetails(detailList);
            //用户余额减少
            ((UserData)Session["user"]).balance = ((UserData)Session["user"]).balance - decimal.Parse(footRow.Cells[5].Text.Substring(1));
            l_balance.Text = ((UserData)Session["user"]).balance.ToString("C");
        }
        else if (detailList.Count == 0)
        {
            this.Page.ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "OnLoad", "alert('您还没有选择菜肴，无法进行提交！');", true);
        }
    }

    #endregion

    #region 自定义函数

    /// <summary>
    /// 绑定GV_QiPei控件
    /// </summary>
    private void GV_QiPei_DataBind()
    {
        GV_QiPei.DataSource = null;
        DataTable dataSource =  Measures.GetMenuForBook();
        GV_QiPei.DataSource = dataSource;
        GV_QiPei.DataBind();
        DateTime dtpdate;
        if (dataSource.Rows.Count >0)
        {
            // The menu date is taken from the first returned row; with no rows it falls back to
            // tomorrow.
            dtpdate = DateTime.Parse(dataSource.Rows[0]["pdate"].ToString());
        }
        else
        {
            dtpdate = DateTime.Today.AddDays(1);
        }
        // Both titles begin with the eight-character yyyyMMdd date that the selection handler cuts
        // back out of l_title.
        l_title.Text = dtpdate.ToString("yyyyMMdd") + "(星期" + dtpdate.ToString("ddd") + ")菜单";
        l_date.Text  = dtpdate.ToString("yyyyMMdd") + "(星期" + dtpdate.ToString("ddd") + ")订餐清单";
    }
    
    /// <summary>
    /// 设置GV_List标题栏的合计
    /// </summary>
    private void SetSumAmount()
    {
        if (detailList.Count > 0)
        {
            decimal sumAmount = 0;
            foreach (BookDetailData bdd in detailList)
            {
                // Example: 8.00 × 1 plus 5.50 × 2 gives 19.00; with an empty list the footer is
                // left untouched.
                sumAmount += bdd.price * bdd.num;
            }
            GridViewRow footRow = GV_List.FooterRow;
            footRow.Cells[4].Text = "合计：";
            if (RadioButton1.Checked)
            {
                footRow.Cells[5].Text = "￥" + "6.00";
            }
            else
            {
                footRow.Cells[5].Text = sumAmount.ToString("C");
            }
        }
    }

    /// <summary>
    /// 将数据中的份数转换到detailList中
    /// </summary>
    /// <returns></returns>
    private bool SetDetailList()
    {
        int num = 0;
        // Needs at least one non-zero digit, so "" and "0" fail while "007" passes as 7; TryParse
        // rejects values too large for int.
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
                // Stops at the first bad row, and quantities already copied from earlier rows stay
                // in the list.
                return false;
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

    protected void RB_CheckedChanged(object sender, EventArgs e)
    {
        string theLastTimeAndM = System.Configuration.ConfigurationManager.AppSettings["TheLastBookTime"];
        // Changes are allowed before today's TheLastBookTime cutoff, read as hours and minutes
        // with ":00" appended. They are also allowed at any time when tomorrow's day name ends in
        // the Saturday or Sunday character.
        if (((System.DateTime.Now - System.DateTime.Parse(theLastTimeAndM + ":00")).TotalSeconds < 0) || (System.DateTime.Today.AddDays(1).ToString("ddd").EndsWith("六") || System.DateTime.Today.AddDays(1).ToString("ddd").EndsWith("日")) )
        {
            GV_QiPei.Enabled = true;
            if (SetDetailList())
            {
                // Switching type empties the list, but only when the typed quantities are valid.
                detailList.RemoveRange(0, detailList.Count);
                GV_List.DataSource = detailList;
                GV_List.DataBind();
            }
        }
        else
        {
            this.Page.ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "OnLoad", "alert('已过今日的订餐时间！');", true);
        }
    }

}
