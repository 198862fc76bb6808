/*
 * xUnit tests that call the static Users, Standingbooks and Backshops methods against a live
 * database. Case tests build fresh shop names through NewShop, so the rows one test inserts never
 * appear in another test's queries. Record inserts a case, and FirstId reads a case back by shop.
 */
using System;
using System.Data;
using VELBETRA.DataAccess;
using Xunit;

// VELBETRA.DataAccess against velbetra_test; every test uses shops of its own, so order does not matter.
public class VelbetraTests
{
    static string NewShop()
    {
        // The GUID's 32 hex digits are cut to 12, so each name is "T" plus 12 hex characters.
        return "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
    }

    static void Record(string shop, string cxsj, decimal gsf, decimal clf)
    {
        // cxsj fills two date arguments, so only the date, the two fees and the shop vary between
        // calls.
        Standingbooks.Insert("张三", "BD1", "捷达", "京A1", "", cxsj, cxsj, gsf, clf, "李四", "一组", shop);
    }

    static int FirstId(string shop)
    {
        // The range covers every date these tests use; with no rows, Rows[0] throws.
        return Convert.ToInt32(Standingbooks.GetDetail(shop, "2000-01-01", "2099-12-31").Rows[0]["id"]);
    }

    [Fact]
    public void UserLookup()
    {
        Assert.Equal("王五", Users.GetUserByCode("0001").username);
        Assert.Equal("", Users.GetUserByCode("0001").phone);
        Assert.Null(Users.GetUserByCode("nobody"));
    }

    [Fact]
    public void PasswordChange()
    {
        // The wrong old password returns 0 and leaves the password unchanged, since the next call
        // still succeeds with "123456".
        Assert.Equal(0, Users.ChangePWD("0001", "wrong", "x"));
        Assert.Equal(1, Users.ChangePWD("0001", "123456", "654321"));
        Assert.Equal("654321", Users.GetUserByCode("0001").password);
        // Changing back restores "123456" for later runs.
        Assert.Equal(1, Users.ChangePWD("0001", "654321", "123456"));
    }

    [Fact]
    public void RecordedCaseShowsInDetail()
    {
        string shop = NewShop();
        Record(shop, "2010-05-10", 100m, 50m);
        DataTable dt = Standingbooks.GetDetail(shop, "2010-05-01", "2010-05-31");
        Assert.Equal(1, dt.Rows.Count);
        Assert.Equal("京A1", dt.Rows[0]["cph"]);
        Assert.Equal(0, Standingbooks.GetDetail(shop, "2010-06-01", "2010-06-30").Rows.Count);
    }

    [Fact]
    public void AssignToNewShop()
    {
        string shop = NewShop(), added = NewShop();
        Record(shop, "2011-01-10", 1m, 1m);
        int id = FirstId(shop);
        Assert.Equal("1", Standingbooks.MaintBackshop(id, added, 1));
        Assert.Single(Backshops.GetBackshops().Select("name = '" + added + "'"));
        Assert.Equal(id, FirstId(added));
        // An id that matches no case yields "0".
        Assert.Equal("0", Standingbooks.MaintBackshop(int.MaxValue, NewShop(), 0));
    }

    [Fact]
    public void MoveCase()
    {
        string from = NewShop(), to = NewShop();
        Record(from, "2012-01-10", 1m, 1m);
        int id = FirstId(from);
        Standingbooks.UpdateBackshop(id, to);
        Assert.Equal(0, Standingbooks.GetDetail(from, "2012-01-01", "2012-12-31").Rows.Count);
        Assert.Equal(id, FirstId(to));
    }

    [Fact]
    public void Summary()
    {
        string shop = NewShop();
        Record(shop, "2013-03-01", 100.5m, 20m);
        Record(shop, "2013-03-31", 50m, 30.25m);
        Record(shop, "2013-04-01", 1000m, 1000m);
        // Both range ends are inclusive: March gives 2 rows, 100.5+50=150.5 and 20+30.25=50.25,
        // and the April 1 row is left out.
        DataRow row = Standingbooks.GetSum("2013-03-01", "2013-03-31").Select("xldd = '" + shop + "'")[0];
        Assert.Equal(2, Convert.ToInt32(row["num"]));
        Assert.Equal(150.5m, row["gsf"]);
        Assert.Equal(50.25m, row["clf"]);
    }

    [Fact]
    public void UnreadableDateRefused()
    {
        Assert.ThrowsAny<Exception>(() => Record(NewShop(), "not a date", 1m, 1m));
    }
}
