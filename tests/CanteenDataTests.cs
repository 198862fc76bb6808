/*
 * Exercises the data layer directly against the test database: looking up, adding, re-passwording
 * and deleting users, menu entries by date, bookings that lower a balance and appear in per-user
 * and summed fees, and fast-food sets built from dishes. Each test keeps to its own user codes and
 * far-future dates so it can run beside the others. Dish finds a menu row by day and name, and the
 * booking and set tests use its id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LORRINOR.Common;
using LORRINOR.DataAccess;
using Xunit;

/// <summary>LORRINOR.DataAccess against the test database; each test keeps to its own users and dates.</summary>
public class CanteenDataTests
{
    /// <summary>
    /// DataTable.Select filters the day's menus by name and the first match is taken; with no match
    /// the [0] index throws, and a name holding a quote breaks the filter.
    /// </summary>
    private static DataRow Dish(string date, string name)
    {
        return Measures.GetSomeMenus(date, date).Select("name = '" + name + "'")[0];
    }

    [Fact]
    public void LoginLookup()
    {
        UserData user = Users.GetUserByCode("1001");
        Assert.Equal("张三", user.username);
        Assert.Equal("1", user.role);
        Assert.Null(Users.GetUserByCode("nobody"));
    }

    [Fact]
    public void UserIsAddedChangedResetAndDeleted()
    {
        // Deleting first lets the test run again after an earlier failure left t01 behind.
        Users.DeleteUser("t01");
        Users.InsertUser("t01", "测试", "03", "后勤", "abc", 50m);
        Assert.Equal(50m, Users.GetUserByCode("t01").balance);
        // A wrong old password is expected to return 0 and leave the password as abc, so the next
        // call with abc succeeds.
        Assert.Equal(0, Users.ChangePWD("t01", "wrong", "xyz"));
        Assert.Equal(1, Users.ChangePWD("t01", "abc", "xyz"));
        Assert.Equal("xyz", Users.GetUserByCode("t01").password);
        Users.ChangeToDefaultPWD("t01");
        Assert.Equal("123456", Users.GetUserByCode("t01").password);
        Users.DeleteUser("t01");
        Assert.Null(Users.GetUserByCode("t01"));
    }

    [Fact]
    public void DishIsAddedListedAndDeleted()
    {
        // The dish is stored with a dashed date and looked up as 20300201, so both forms are
        // expected to name the same day.
        Measures.InsertMenu("宫保鸡丁", 18.5m, "2030-02-01", true);
        DataRow dish = Dish("20300201", "宫保鸡丁");
        Assert.True((bool)dish["isspecial"]);
        Assert.Equal(18.5m, dish["price"]);
        // The rest of February must not list it, so a dish belongs only to its own date.
        Assert.Empty(Measures.GetSomeMenus("20300202", "20300228").Select("name = '宫保鸡丁'"));
        Measures.DeleteMenu((int)dish["id"]);
        Assert.Empty(Measures.GetAllMenus().Select("id = " + dish["id"]));
    }

    [Fact]
    public void BookingLowersTheBalanceAndShowsInTheFees()
    {
        Users.DeleteUser("t02");
        Users.InsertUser("t02", "订餐人", "03", "后勤", "123456", 50m);
        Measures.InsertMenu("土豆丝", 4m, "20300301", false);
        int mid = (int)Dish("20300301", "土豆丝")["id"];
        Measures.InsertBookDetails(new List<BookDetailData> { new BookDetailData("t02", mid, "土豆丝", 3, 4m, "20300301", "20300228", "2") });
        // Three portions at 4 each take the balance from 50 to 50 - 3 × 4 = 38.
        Assert.Equal(38m, Users.GetUserByCode("t02").balance);

        DataRow line = Measures.GetBookDetailForUser("2030/3/1", "2030/3/31", "t02").Rows[0];
        Assert.Equal("土豆丝", line["name"]);
        // Column 5 holds the line amount, 3 × 4 = 12.
        Assert.Equal(12m, line[5]);
        Assert.Empty(Measures.GetBookDetailForUser("2030/4/1", "2030/4/30", "t02").Rows);
        DataRow sum = Measures.GetSumFee("20300301", "20300301").Select("uid = 't02'")[0];
        Assert.Equal("订餐人", sum["username"]);
        Assert.Equal(mid, sum["mid"]);
        Assert.Equal("2", sum["flag"]);
    }

    [Fact]
    public void FastFoodSetBecomesADish()
    {
        Measures.InsertMenu("番茄炒蛋", 5m, "20300401", false);
        Measures.InsertMenu("米饭", 1m, "20300401", false);
        int egg = (int)Dish("20300401", "番茄炒蛋")["id"], rice = (int)Dish("20300401", "米饭")["id"];
        Measures.InsertSnack(new List<BookDetailData> {
            new BookDetailData("admin", egg, "番茄炒蛋", 1, 5m, "20300401", "20300331", "0"),
            new BookDetailData("admin", rice, "米饭", 1, 1m, "20300401", "20300331", "0") });
        // Two dishes make one set: price 5 + 1 = 6, memo1 the ids joined by a comma and memo2 the
        // names.
        DataRow set = Dish("20300401", "快餐");
        Assert.Equal(6m, set["price"]);
        Assert.Equal(egg + "," + rice, set["memo1"]);
        Assert.Equal("番茄炒蛋,米饭", set["memo2"]);
        // Two rows are expected for that day.
        Assert.Equal(2, Measures.GetMenuForSnack("20300401").Rows.Count);
    }
}
