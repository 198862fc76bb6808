/*
 * Drives the canteen site over HTTP with Browser as employees and the administrator use it:
 * logging in and out, admin-only pages, password changes and notices through NewsService, menu
 * upkeep, bookings, fee queries and Excel export, the fee summary, fast-food sets and balance
 * adjustment. The static constructor adds tomorrow's three dishes once, before the first test of
 * the class runs. NewEmployee recreates a user with a chosen balance and logs in, so each booking
 * test starts from a known balance. Some tests also set up or check the database through
 * LORRINOR.DataAccess or plain SQL. The "links" collection keeps these tests from running at the
 * same time as TickerTests.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Text.RegularExpressions;
using LORRINOR.Common;
using LORRINOR.DataAccess;
using MySqlConnector;
using Xunit;

/// <summary>
/// The canteen site as its users work it, over HTTP against the site that ./run.sh test serves on
/// the test database. Tomorrow's menu: 红烧肉 and 青菜, and the stir-fry 小炒牛肉.
/// </summary>
[Collection("links")]
public class SiteTests
{
    /// <summary>
    /// Computed once when the class loads, so a run that crosses midnight still books on the same
    /// day.
    /// </summary>
    private static readonly string Tomorrow = DateTime.Today.AddDays(1).ToString("yyyyMMdd");

    static SiteTests()
    {
        Measures.InsertMenu("红烧肉", 12m, Tomorrow, false);
        Measures.InsertMenu("青菜", 3m, Tomorrow, false);
        // The true flag is what makes 小炒牛肉 the dish that FastFoodSetIsComposedAndBooked expects to
        // be refused for a set.
        Measures.InsertMenu("小炒牛肉", 20m, Tomorrow, true);
    }

    private static Browser NewEmployee(string usercode, decimal balance)
    {
        Users.DeleteUser(usercode);
        Users.InsertUser(usercode, "用户" + usercode, "02", "信息中心", "123456", balance);
        return Browser.LogIn(usercode, "123456");
    }

    /// <summary>
    /// Arguments alternate name and value; an odd count throws on nameValues[i + 1], and a repeated
    /// name keeps its last value.
    /// </summary>
    private static Dictionary<string, string> Fields(params string[] nameValues)
    {
        Dictionary<string, string> d = new Dictionary<string, string>();
        for (int i = 0; i < nameValues.Length; i += 2)
            d[nameValues[i]] = nameValues[i + 1];
        return d;
    }

    [Fact]
    public void LogInShowsTheUserAndLogOutLeaves()
    {
        // A wrong password leaves the browser on the login page.
        Assert.StartsWith("/PSCV_Login.aspx", Browser.LogIn("1001", "654321").Path);
        Browser b = Browser.LogIn("1001", "123456");
        Assert.StartsWith("/Default.aspx", b.Path);
        Assert.Contains("张三(1001)", b.Text("Label1"));
        Assert.Equal("信息中心", b.Text("Label2"));
        b.Get("QueryFee.aspx?sd=20300101&ed=20300102");
        // The dates of the query string are expected to carry over into the link back to
        // Default.aspx, with & written as &amp; in the HTML.
        Assert.Contains("href=\"/Default.aspx?sd=20300101&amp;ed=20300102\"", b.Html);
        // With no row text, the first row fragment holding the link and any "><" is used.
        b.Click("退出");
        // After logging out, a member page is expected to send the browser back to the login page.
        Assert.StartsWith("/PSCV_Login.aspx", b.Get("Book.aspx").Path);
    }

    [Fact]
    public void AdminPagesAreForAdministratorsAlone()
    {
        Browser employee = Browser.LogIn("1001", "123456");
        Assert.DoesNotContain("SumFee.aspx", employee.Html);
        Assert.StartsWith("/PSCV_Login.aspx", employee.Get("Admin/SumFee.aspx").Path);
        Browser admin = Browser.LogIn("admin", "123456");
        Assert.Contains("SumFee.aspx", admin.Html);
        Assert.Equal("/Admin/SumFee.aspx", admin.Get("Admin/SumFee.aspx").Path);
    }

    [Fact]
    public void AdministratorMovedToAnOrdinaryRoleLosesTheAdminPages()
    {
        Users.DeleteUser("w07");
        Users.InsertUser("w07", "用户w07", "01", "职工食堂", "123456", 0m);
        // The role is changed straight in the table, and each check is made on a fresh login: role
        // '0' is expected to open the admin pages and role '1' to close them.
        using (var con = new MySqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
        using (var cmd = new MySqlCommand("UPDATE users SET role = '0' WHERE usercode = 'w07'", con))
        {
            con.Open();
            cmd.ExecuteNonQuery();
            Assert.Equal("/Admin/SumFee.aspx", Browser.LogIn("w07", "123456").Get("Admin/SumFee.aspx").Path);
            cmd.CommandText = "UPDATE users SET role = '1' WHERE usercode = 'w07'";
            cmd.ExecuteNonQuery();
        }
        Assert.StartsWith("/PSCV_Login.aspx", Browser.LogIn("w07", "123456").Get("Admin/SumFee.aspx").Path);
    }

    [Fact]
    public void PasswordChangesOnlyWithTheOldOne()
    {
        Browser b = NewEmployee("w01", 0m);
        // The fields are named as the page script sends them; a wrong old password is expected to
        // give "0".
        Assert.Equal("0", b.Service("ChangePWD", Fields("usercode", "w01", "oldpwd", "bad", "newold", "654321")));
        Assert.Equal("1", b.Service("ChangePWD", Fields("usercode", "w01", "oldpwd", "123456", "newold", "654321")));
        // The new password must now work at login.
        Assert.StartsWith("/Default.aspx", Browser.LogIn("w01", "654321").Path);
    }

    [Fact]
    public void PublishedNoticeShowsInTheTicker()
    {
        Browser admin = Browser.LogIn("admin", "123456");
        Assert.Equal("1", admin.Service("Insert", Fields("bt", "停水通知", "nr", "明天午餐照常")));
        // Without RegexOptions.Singleline .* does not cross line breaks, so the ticker must sit on
        // one line of the page, from its first <marquee to its last </marquee>.
        string ticker = Regex.Match(admin.Get("Default.aspx").Html, "<marquee.*</marquee>").Value;
        Assert.Contains("停水通知", ticker);
        // The notice text is expected to be shown as a link in the ticker.
        Assert.Matches("<A href=[^>]*><font[^>]*>明天午餐照常</font></A>", ticker);
    }

    [Fact]
    public void DishIsAddedAndDeleted()
    {
        Browser admin = Browser.LogIn("admin", "123456");
        Assert.Equal("1", admin.Service("InsertMenu", Fields("cm", "糖醋鱼", "jg", "15", "yxsj", "20300110", "xc", "false")));
        Assert.Contains(">糖醋鱼<", admin.Get("Admin/MaintMenu.aspx").Html);
        // Delete is clicked in the first row that has a cell 糖醋鱼, and the dish must then be gone
        // from the page.
        Assert.DoesNotContain(">糖醋鱼<", admin.Click("删除", "糖醋鱼").Html);
    }

    [Fact]
    public void TakeAwayOrderLowersTheBalanceAndShowsInTheFees()
    {
        Browser b = NewEmployee("w02", 100m);
        // RadioButton3 is the take-away type, shown later as 外带; each Click posts back and returns
        // the same Browser, so the calls chain.
        b.Get("Book.aspx").Choose("RadioButton3").Click("选择", "红烧肉").Click("选择", "青菜");
        // ctl02 is the first data row of GV_List, here 红烧肉; two of them plus one 青菜 take 100 - (2
        // × 12 + 3) = 73.
        b.Submit(Fields("GV_List$ctl02$TextBox1", "2", "b_save", "提交"));
        Assert.Equal("￥73.00", b.Text("l_balance"));
        Assert.Equal(73m, Users.GetUserByCode("w02").balance);

        b.Get("QueryFee.aspx?sd=" + Tomorrow + "&ed=" + Tomorrow);
        Assert.Contains("红烧肉 外带 ￥12.00 2 ￥24.00", b.Text("GridView1"));
        Assert.EndsWith("合计： ￥27.00", b.Text("GridView1"));
        // Posting Button1 is expected to return the list as an attachment named after the date
        // range.
        b.Submit(Fields("Button1", "导出Excel"));
        Assert.Equal("attachment; filename=" + Tomorrow + "-" + Tomorrow + ".xls", b.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains("￥24.00", b.Html);

        string sum = Browser.LogIn("admin", "123456").Get("Admin/SumFee.aspx?sd=" + Tomorrow + "&ed=" + Tomorrow).Html;
        // The summary's header lists every dish of the day, booked or not.
        Assert.Contains("<th align=center>外带</th><th>红烧肉</th><th>青菜</th><th>小炒牛肉</th>", sum);
        // 红烧肉 counts 1 although two portions were booked, so the summary counts bookings, not
        // portions; the unbooked 小炒牛肉 shows 0 in a red cell.
        Assert.Contains("<td>用户w02</td><td>1</td><td>1</td><td color=red>0</td>", sum);
    }

    [Fact]
    public void FeeSummaryCountsEachUsersBookingsOnceByTypeWithNamesAsText()
    {
        const string day = "20300120";
        // The markup in the dish and user names checks that the summary writes them as text,
        // encoded.
        Measures.InsertMenu("<b>炖鸡</b>", 10m, day, false);
        Measures.InsertMenu("干锅", 18m, day, true);
        // menu[0] is expected to be 炖鸡 and menu[1] 干锅, in the order they were added.
        DataRow[] menu = { Measures.GetSomeMenus(day, day).Rows[0], Measures.GetSomeMenus(day, day).Rows[1] };
        Users.DeleteUser("w06");
        Users.InsertUser("w06", "<i>用户</i>", "02", "信息中心", "123456", 100m);
        List<BookDetailData> orders = new List<BookDetailData>();
        // Type "2" books 炖鸡 twice and 干锅 once; the order below books 干锅 once more under type "1".
        foreach (int m in new[] { 0, 0, 1 })
            orders.Add(new BookDetailData("w06", (int)menu[m]["id"], menu[m]["name"].ToString(), 1, 10m, day, day, "2"));
        orders.Add(new BookDetailData("w06", (int)menu[1]["id"], "干锅", 1, 18m, day, day, "1"));
        Measures.InsertBookDetails(orders);

        Assert.Contains("&lt;i&gt;用户&lt;/i&gt;(w06)", Browser.LogIn("w06", "123456").Html);
        string sum = Browser.LogIn("admin", "123456").Get("Admin/SumFee.aspx?sd=" + day + "&ed=" + day).Html;
        // The "1" booking of 干锅 is expected in the 小炒 table alone, counted 1.
        Assert.Contains("<th align=center>小炒</th><th>干锅</th></tr><tr bgcolor=Yellow><td>&lt;i&gt;用户&lt;/i&gt;</td><td>1</td></tr></table>", sum);
        // The "2" bookings give 炖鸡 2, from two separate bookings, and 干锅 1 in the 外带 table.
        Assert.Contains("<th align=center>外带</th><th>&lt;b&gt;炖鸡&lt;/b&gt;</th><th>干锅</th></tr><tr bgcolor=Yellow><td>&lt;i&gt;用户&lt;/i&gt;</td><td>2</td><td>1</td></tr></table>", sum);
    }

    [Fact]
    public void WrongDishOrQuantityIsRefused()
    {
        Browser b = NewEmployee("w03", 100m);
        // RadioButton2 with 红烧肉 is expected to be refused with an alert, as the dish does not fit
        // that type.
        b.Get("Book.aspx").Choose("RadioButton2").Click("选择", "红烧肉");
        Assert.Equal("您所选择的菜肴与订餐类型不符！", b.Alert);
        b.Choose("RadioButton3").Click("选择", "青菜");
        // A quantity of 0 must be refused: the form stays with its 提交 button, the balance stays
        // 100 and nothing is booked.
        b.Submit(Fields("GV_List$ctl02$TextBox1", "0", "b_save", "提交"));
        Assert.Contains("提交", b.Html);
        Assert.Equal(100m, Users.GetUserByCode("w03").balance);
        Assert.Equal(0, Measures.GetBookDetailForUser(Tomorrow, Tomorrow, "w03").Rows.Count);
    }

    [Fact]
    public void FastFoodSetIsComposedAndBooked()
    {
        Browser admin = Browser.LogIn("admin", "123456");
        // 小炒牛肉 is the dish added with the true flag, and it is expected to be refused for a set.
        admin.Get("Admin/MaintSnack.aspx").Click("选择", "小炒牛肉");
        Assert.Equal("您所选择的菜肴与快餐类型不符！", admin.Alert);
        admin.Click("选择", "红烧肉").Click("选择", "青菜").Submit(Fields("b_save", "提交"));

        Browser b = NewEmployee("w04", 20m);
        b.Get("Book.aspx").Choose("RadioButton1");
        Assert.Contains("快餐 ￥6.00 红烧肉,青菜", b.Text("GV_QiPei"));
        // Choosing the set twice is refused with an alert.
        b.Click("选择", "快餐").Click("选择", "快餐");
        Assert.Equal("快餐一次只能选择一份！", b.Alert);
        // Two sets in one order are refused too, so the balance stays 20.
        b.Submit(Fields("GV_List$ctl02$TextBox1", "2", "b_save", "提交"));
        Assert.Equal("快餐一次只能选择一份！", b.Alert);
        Assert.Equal(20m, Users.GetUserByCode("w04").balance);
        b.Submit(Fields("GV_List$ctl02$TextBox1", "1", "b_save", "提交"));
        // One set at ¥6.00 takes the balance from 20 to 14.
        Assert.Equal(14m, Users.GetUserByCode("w04").balance);
    }

    [Fact]
    public void FastFoodSetKeepsToThreePortions()
    {
        const string day = "20300121";
        foreach (string dish in new[] { "鱼香肉丝", "土豆丝", "番茄蛋" })
            Measures.InsertMenu(dish, 8m, day, false);
        Browser admin = Browser.LogIn("admin", "123456").Get("Admin/MaintSnack.aspx?sd=" + day);
        // With the first row at 2 portions and 土豆丝 at 1, 番茄蛋 would make 4, so it is refused and
        // not added to the list.
        admin.Click("选择", "鱼香肉丝").Click("选择", "土豆丝").Click("选择", "番茄蛋", Fields("GV_List$ctl02$TextBox1", "2"));
        Assert.Equal("快餐只能选择三份菜肴！", admin.Alert);
        Assert.DoesNotContain("番茄蛋", admin.Text("GV_List"));
        // Three portions of the first row plus one of 土豆丝 make 4, so the submit is refused as
        // well.
        admin.Submit(Fields("GV_List$ctl02$TextBox1", "3", "b_save", "提交"));
        Assert.Equal("快餐只能选择三份菜肴！", admin.Alert);
        // The day still holds only its three dishes, so no set was stored.
        Assert.Equal(3, Measures.GetSomeMenus(day, day).Rows.Count);
    }

    [Fact]
    public void BalanceIsAdjustedToANumberAlone()
    {
        Users.DeleteUser("w05");
        Users.InsertUser("w05", "用户w05", "02", "信息中心", "123456", 10m);
        Browser admin = Browser.LogIn("admin", "123456");
        // A balance of abc is refused with an alert and the balance stays 10.
        admin.Get("Admin/AdjustBalance.aspx").Click("调整", "w05").Click("保存", "", Fields("t_qprice", "abc"));
        Assert.Equal("输入的数字格式不对，请重新输入！", admin.Alert);
        Assert.Equal(10m, Users.GetUserByCode("w05").balance);
        admin.Click("调整", "w05").Click("保存", "", Fields("t_qprice", "58.5"));
        // 58.5 replaces the balance of 10 instead of being added to it.
        Assert.Equal(58.5m, Users.GetUserByCode("w05").balance);
    }
}
