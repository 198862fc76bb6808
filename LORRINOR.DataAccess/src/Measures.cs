/*
 * Wraps the "PQQS" SQL Server database for announcements, menus and orders. Every static method
 * reads the connection string, opens its own connection, runs one stored procedure or SQL text and
 * disposes both through using blocks. Writes return the ExecuteNonQuery count or nothing. Reads
 * fill a fresh DataTable that stays usable after the connection closes. No state is shared between
 * calls, so callers may invoke the methods in any order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using LORRINOR.Common;

namespace LORRINOR.DataAccess
{
    public class Measures
    {
        #region 公告信息
        public static int Insert(string bt, string nr)
        {
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
            using (SqlCommand myCommand = new SqlCommand("InsertNews", objConnection))
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.Add(new SqlParameter("@bt", bt));
                myCommand.Parameters.Add(new SqlParameter("@nr", nr));
                objConnection.Open();
                return myCommand.ExecuteNonQuery();
            }
        }
        #endregion
        #region 菜谱信息
        /// <summary>
        /// Passes the four values to the InsertMenu procedure, and SqlClient infers each
        /// parameter's SQL type from its CLR value: jg goes as a decimal and xc as a bool. yxsj
        /// stays a string, so its format is interpreted inside the procedure, not here.
        /// </summary>
        public static int InsertMenu(string cm,decimal jg,string yxsj,bool xc)
        {
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
            using (SqlCommand myCommand = new SqlCommand("InsertMenu", objConnection))
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.Add(new SqlParameter("@cm", cm));
                myCommand.Parameters.Add(new SqlParameter("@jg", jg));
                myCommand.Parameters.Add(new SqlParameter("@yxsj", yxsj));
                myCommand.Parameters.Add(new SqlParameter("@xc", xc));
                objConnection.Open();
                return myCommand.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Returns every menu row, newest id first, using inline SQL text rather than a procedure.
        /// </summary>
        public static DataTable GetAllMenus()
        {
            string TSql = "select * from menu order by id desc";
            DataTable objDT = new DataTable();
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
            using (SqlDataAdapter objDA = new SqlDataAdapter(TSql, objConnection))
            {
                objConnection.Open();
                objDA.Fill(objDT);
            }
            return objDT;
        }
        /// <summary>
        /// Hands the two bounding strings to the GetSomeMenus procedure unchanged. How the range is
        /// matched, and whether its ends are inclusive, is decided there.
        /// </summary>
        public static DataTable GetSomeMenus(string kssj,string jssj)
        {
            DataTable objDT = new DataTable();
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
            using (SqlDataAdapter objDA = new SqlDataAdapter("GetSomeMenus", objConnection))
            {
                // Without this line the adapter would run the name as a plain text batch, and the
                // procedure would be called without its parameters.
                objDA.SelectCommand.CommandType = CommandType.StoredProcedure;
                objDA.SelectCommand.Parameters.Add(new SqlParameter("@kssj", kssj));
                objDA.SelectCommand.Parameters.Add(new SqlParameter("@jssj", jssj));
                objConnection.Open();
                objDA.Fill(objDT);
            }
            return objDT;
        }
        /// <summary>
        /// 获取明天可选菜谱
        /// </summary>
        public static DataTable GetMenuForBook()
        {
            // Takes no arguments, so which menus count as bookable is decided entirely inside the
            // procedure.
            string spname = "GetMenuForBook";
            DataTable objDT = new DataTable();
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
            using (SqlDataAdapter objDA = new SqlDataAdapter(spname, objConnection))
            {
                objDA.SelectCommand.CommandType = CommandType.StoredProcedure;
                objConnection.Open();
                objDA.Fill(objDT);
            }
            return objDT;
        }
        /// <summary>
        /// 获取特定日期或者特定条件的菜谱
        /// </summary>
        /// <param name="theDate">如2009-10-31</param>
        public static DataTable GetMenuForSnack(string theDate)
        {
            // A row matches only when pdate equals the given value and memo1 is NULL. Rows whose
            // memo1 has any value, even an empty string, are left out.
            string TSql = "select * from menu where pdate=@theDate and memo1 is null";
            DataTable objDT = new DataTable();
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
            using (SqlDataAdapter objDA = new SqlDataAdapter(TSql, objConnection))
            {
                // A null date becomes an empty string, because SqlClient treats a parameter whose
                // Value is null as not supplied.
                objDA.SelectCommand.Parameters.Add(new SqlParameter("@theDate", theDate ?? string.Empty));
                objConnection.Open();
                objDA.Fill(objDT);
            }
            return objDT;
        }
        /// <summary>
        /// Deletes the menu row with the given id. An id that does not exist deletes nothing and
        /// raises no error, and the count from ExecuteNonQuery is discarded.
        /// </summary>
        public static void DeleteMenu(int theid)
        {
            // theid is an int, so the concatenated text holds only its decimal form; for example,
            // 42 gives "delete from menu where id=42".
            string TSql = "delete from menu where id=" + theid;
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
            using (SqlCommand myCommand = new SqlCommand(TSql, objConnection))
            {
                objConnection.Open();
                myCommand.ExecuteNonQuery();
            }
        }
        #endregion 
        #region 订餐信息
        /// <summary>
        /// 用户在线订餐
        /// </summary>
        public static void InsertBookDetails(List<BookDetailData> bookdetails)
        {
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
            using (SqlCommand myCommand = new SqlCommand("InsertBookDetail", objConnection))
            {
                // An empty list returns without opening the connection, and a null list throws on
                // Count.
                if (bookdetails.Count > 0)
                {
                    objConnection.Open();
                    myCommand.CommandType = CommandType.StoredProcedure;
                    foreach (BookDetailData bd in bookdetails)
                    {
                        // One command object is reused for every item, so the previous item's
                        // parameters must be removed before the next seven are added.
                        myCommand.Parameters.Clear();
                        myCommand.Parameters.Add(new SqlParameter("@uid", bd.uid));
                        myCommand.Parameters.Add(new SqlParameter("@mid", bd.mid));
                        myCommand.Parameters.Add(new SqlParameter("@num", bd.num));
                        myCommand.Parameters.Add(new SqlParameter("@price", bd.price));
                        myCommand.Parameters.Add(new SqlParameter("@bdate", bd.bdate));
                        myCommand.Parameters.Add(new SqlParameter("@odate", bd.odate));
                        myCommand.Parameters.Add(new SqlParameter("@flag", bd.flag));
                        // Each item is a separate round trip, and no transaction is opened here,
                        // so each row is written by its own call.
                        myCommand.ExecuteNonQuery();
                    }
                }
            }
        }
        /// <summary>
        /// 超市批量插入员工点的菜
        /// </summary>
        public static void InsertSnack(List<BookDetailData> bookdetails)
        {
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
            using (SqlCommand myCommand = new SqlCommand("InsertSnack", objConnection))
            {
                if (bookdetails.Count > 0)
                {
                    // Folds the whole list into one procedure call: memo1 joins the mid values and
                    // memo2 the names, both separated by commas. yxsj ends up as the bdate of the
                    // last item. For example, mids 3 and 7 named A and B send memo1 "3,7" and
                    // memo2 "A,B". Only mid, name and bdate are read from each item.
                    int count = 0; string yxsj = string.Empty; string memo1 = string.Empty; string memo2 = string.Empty;
                    foreach (BookDetailData bd in bookdetails)
                    {
                        yxsj = bd.bdate;
                        // The count test keeps a leading comma off the first entry.
                        if (count == 0)
                        {
                            memo1 = bd.mid.ToString();
                            memo2 = bd.name;
                        }
                        else
                        {
                            memo1 += "," + bd.mid;
                            memo2 += "," + bd.name;
                        }
                        count++;
                    } 
                    myCommand.CommandType = CommandType.StoredProcedure;
                    myCommand.Parameters.Add(new SqlParameter("@yxsj", yxsj));
                    myCommand.Parameters.Add(new SqlParameter("@memo1", memo1));
                    myCommand.Parameters.Add(new SqlParameter("@memo2", memo2));
                    objConnection.Open();
                    myCommand.ExecuteNonQuery();
                }
            }
        }
        /// <summary>个人订餐情况
        /// 
        /// </summary>
        /// <param name="kssj">如2009-10-1</param>
        /// <param name="jssj">如2009-10-2</param>
        /// <param name="usercode">订餐人工号</param>
        public static DataTable GetBookDetailForUser(string kssj,string jssj,string usercode)
        {
            DataTable objDT = new DataTable();
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
            using (SqlDataAdapter objDA = new SqlDataAdapter("GetBookDetailForUser", objConnection))
            {
                objDA.SelectCommand.CommandType = CommandType.StoredProcedure;
                objDA.SelectCommand.Parameters.Add(new SqlParameter("@kssj", kssj));
                objDA.SelectCommand.Parameters.Add(new SqlParameter("@jssj", jssj));
                objDA.SelectCommand.Parameters.Add(new SqlParameter("@uid", usercode));
                objConnection.Open();
                objDA.Fill(objDT);
            }
            return objDT;
        }
        /// <summary>
        /// Passes the two bounding strings to the GetSumFee procedure and returns whatever columns
        /// it selects.
        /// </summary>
        public static DataTable GetSumFee(string kssj, string jssj)
        {
            DataTable objDT = new DataTable();
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
            using (SqlDataAdapter objDA = new SqlDataAdapter("GetSumFee", objConnection))
            {
                objDA.SelectCommand.CommandType = CommandType.StoredProcedure;
                objDA.SelectCommand.Parameters.Add(new SqlParameter("@kssj", kssj));
                objDA.SelectCommand.Parameters.Add(new SqlParameter("@jssj", jssj));
                objConnection.Open();
                objDA.Fill(objDT);
            }
            return objDT;
        }
        #endregion
    }
}
