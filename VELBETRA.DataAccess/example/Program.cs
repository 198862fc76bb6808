/*
 * Writes two repair cases for 东风修理厂, moves the last row of that shop's March detail to a shop
 * named after the current time, then prints the shop list, the March summary and the shop's
 * detail, and reads user 0001. It then changes that user's password twice and sets it back. The
 * detail must be read after the inserts, or the case to reassign may be missing.
 */
using System;
using System.Data;
using VELBETRA.Common;
using VELBETRA.DataAccess;

// Goes once through the VELBETRA calls against the database of App.config's "VELBETRA".
class Program
{
    static void Main()
    {
        // The HHmmss suffix gives a new shop name on each run, unless two runs start in the same
        // second.
        string shop = "Shop " + DateTime.Now.ToString("HHmmss");
        Standingbooks.Insert("张三", "BD001", "捷达", "京A12345", "追尾", "2024-03-01", "2024-03-02", 300m, 450.5m, "李四", "一组", "东风修理厂");
        Standingbooks.Insert("赵六", "BD002", "桑塔纳", "京B54321", "刮擦", "2024-03-05", "2024-03-06", 120m, 80m, "李四", "一组", "东风修理厂");
        Console.WriteLine("Recorded two cases at 东风修理厂");

        DataTable detail = Standingbooks.GetDetail("东风修理厂", "2024-03-01", "2024-03-31");
        // The last row of the detail is taken as the case to reassign; with no rows the index is
        // -1 and this throws.
        int id = Convert.ToInt32(detail.Rows[detail.Rows.Count - 1]["id"]);
        Console.WriteLine("Assigned case {0} to new shop {1}: result {2}", id, shop, Standingbooks.MaintBackshop(id, shop, 1));

        Console.WriteLine("Shops:");
        foreach (DataRow row in Backshops.GetBackshops().Rows)
        {
            Console.WriteLine("  {0} {1}", row["id"], row["name"]);
        }

        Console.WriteLine("Summary 2024-03-01 to 2024-03-31 (shop, cases, labour, material):");
        foreach (DataRow row in Standingbooks.GetSum("2024-03-01", "2024-03-31").Rows)
        {
            Console.WriteLine("  {0} {1} {2} {3}", row["xldd"], row["num"], row["gsf"], row["clf"]);
        }

        Console.WriteLine("Detail of 东风修理厂 (id, claim, plate, accident date):");
        foreach (DataRow row in Standingbooks.GetDetail("东风修理厂", "2024-03-01", "2024-03-31").Rows)
        {
            Console.WriteLine("  {0} {1} {2} {3:yyyy-MM-dd}", row["id"], row["bdh"], row["cph"], row["cxsj"]);
        }

        UserData user = Users.GetUserByCode("0001");
        Console.WriteLine("User 0001: {0}, {1}, phone '{2}', mobile {3}", user.username, user.comname, user.phone, user.mobilephone);
        // The stored password is passed as the old one, so this call is the one expected to
        // succeed.
        Console.WriteLine("Change password with the right old one: {0}", Users.ChangePWD("0001", user.password, "654321"));
        Console.WriteLine("Change password with a wrong old one: {0}", Users.ChangePWD("0001", "wrong", "000000"));
        // 654321 is the old password only if the first change succeeded; otherwise the password is
        // not set back.
        Users.ChangePWD("0001", "654321", user.password);
        Console.WriteLine("Password set back to the old one");
    }
}
