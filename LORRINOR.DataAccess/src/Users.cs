/*
 * Reads and changes user accounts in the "PQQS" database: lookup by code, listing, balance
 * updates, password changes and account insert or delete. Every method opens its own connection
 * and closes it through using blocks, so calls share no state and need no particular order. Some
 * operations call stored procedures, and the others run inline SQL text with parameters. The
 * inline ones replace a null code with an empty string before binding it.
 */
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using LORRINOR.Common;

namespace LORRINOR.DataAccess
{
    public class Users
    {
        #region 登录相关
        /// <summary>
        /// 取得用户信息
        /// </summary>
        /// <param name="usercode">工号</param>
        public static UserData GetUserByCode(string usercode)
        {
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
            using (SqlCommand myCommand = new SqlCommand("GetUserByCode", objConnection))
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.Add(new SqlParameter("@usercode", usercode));
                objConnection.Open();
                UserData result = null;
                using (SqlDataReader read = myCommand.ExecuteReader())
                {
                    while (read.Read())
                    {
                        // If the procedure returns several rows, only the last one survives, and
                        // no rows leaves result null. The casts need the first six columns to be
                        // non-null strings and the seventh a non-null decimal. A DBNull in any of
                        // them throws InvalidCastException.
                        result = new UserData((string)read[0], (string)read[1], (string)read[2], (string)read[3], (string)read[4], (string)read[5], (decimal)read[6]);
                    }
                }
                return result;
            }
        }
        public static DataTable GetUsers()
        {
            // Lists every user whose role is not '0'. Rows with a NULL role are also excluded,
            // because NULL<>'0' is not true in SQL.
            string TSql = "select * from users where role<>'0'";
            DataTable objDT = new DataTable();
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
            using (SqlDataAdapter objDA = new SqlDataAdapter(TSql, objConnection))
            {
                objConnection.Open();
                objDA.Fill(objDT);
            }
            return objDT;
        }
        #endregion

        #region 用户账户相关
        /// <summary>
        /// 用户充值或者超市退款，更改余额
        /// </summary>
        public static void UpdateBalanceByUsercode(string usercode, decimal theBalance)
        {
            // Overwrites balance with the given value rather than adding to it, so the caller
            // passes the new total. For example, a balance of 50 plus a top-up of 20 needs
            // theBalance 70. An unknown code updates no row and raises nothing.
            string TSql = "update users set balance=@balance where usercode=@usercode";
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
            using (SqlCommand myCommand = new SqlCommand(TSql, objConnection))
            {
                myCommand.Parameters.Add(new SqlParameter("@balance", theBalance));
                myCommand.Parameters.Add(new SqlParameter("@usercode", usercode ?? string.Empty));
                objConnection.Open();
                myCommand.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// 修改密码
        /// </summary>
        public static int ChangePWD(string usercode, string oldpwd, string newpwd)
        {
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
            using (SqlCommand myCommand = new SqlCommand("ChangePWD", objConnection))
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.Add(new SqlParameter("@usercode", usercode));
                myCommand.Parameters.Add(new SqlParameter("@oldpwd", oldpwd));
                myCommand.Parameters.Add(new SqlParameter("@newpwd", newpwd));
                // @result is filled by the procedure as an output parameter, and its value is only
                // available after ExecuteNonQuery returns.
                myCommand.Parameters.Add(new SqlParameter("@result", SqlDbType.Int));
                myCommand.Parameters["@result"].Direction = ParameterDirection.Output;
                objConnection.Open();
                myCommand.ExecuteNonQuery();
                // The value is read through ToString and int.Parse, so a DBNull result becomes an
                // empty string and throws FormatException. The procedure must therefore set
                // @result on every path.
                return int.Parse(myCommand.Parameters["@result"].Value.ToString());
            }
        }
        /// <summary>
        /// 重置为默认密码
        /// </summary>
        public static int ChangeToDefaultPWD(string uc)
        {
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
            {
                // Writes a fixed literal password for the matching user and returns the number of
                // rows changed, which is 0 when the code is unknown.
                string TSql = "update users set password=123456 where usercode=@uc";
                using (SqlCommand myCommand = new SqlCommand(TSql, objConnection))
                {
                    myCommand.Parameters.Add(new SqlParameter("@uc", uc ?? string.Empty));
                    objConnection.Open();
                    return myCommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Forwards the six values to the InsertUser procedure as named parameters, with ye bound
        /// as a decimal, and returns the ExecuteNonQuery count.
        /// </summary>
        public static int InsertUser(string uc,string un,string cc,string cn,string mm,decimal ye)
        {
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
            using (SqlCommand myCommand = new SqlCommand("InsertUser", objConnection))
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.Add(new SqlParameter("@uc", uc));
                myCommand.Parameters.Add(new SqlParameter("@un", un));
                myCommand.Parameters.Add(new SqlParameter("@cc", cc));
                myCommand.Parameters.Add(new SqlParameter("@cn", cn));
                myCommand.Parameters.Add(new SqlParameter("@mm", mm));
                myCommand.Parameters.Add(new SqlParameter("@ye", ye));
                objConnection.Open();
                return myCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes the user row with the given code. Nothing is returned, so a caller cannot tell a
        /// deleted row from an unknown code.
        /// </summary>
        public static void DeleteUser(string uc)
        {
            string TSql = "delete from users where usercode=@uc";
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString))
            using (SqlCommand myCommand = new SqlCommand(TSql, objConnection))
            {
                myCommand.Parameters.Add(new SqlParameter("@uc", uc ?? string.Empty));
                objConnection.Open();
                myCommand.ExecuteNonQuery();
            }
        }
        #endregion
    }
}
