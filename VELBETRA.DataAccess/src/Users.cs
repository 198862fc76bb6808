/*
 * Looks up a single user by code and changes a user's password, each through one stored procedure
 * call. GetUserByCode maps a result row into a UserData, and ChangePWD hands the procedure's
 * integer @result back to the caller.
 */
using System;
using System.Data.SqlClient;
//for connection String
using System.Configuration;
using System.Data;
using VELBETRA.Common;

//Data Access Layer
namespace VELBETRA.DataAccess
{
    /// <summary>
    /// Static data access for user records, each call opening and disposing its own connection from
    /// the "VELBETRA" connection string.
    /// </summary>
    public class Users
    {
        public static UserData GetUserByCode(string usercode)
        {
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["VELBETRA"].ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand("GetUserByCode", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@usercode", usercode));
                    con.Open();
                    // Stays null when no row matches; if several rows come back, the loop
                    // overwrites data so the last one wins.
                    UserData data = null;
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Columns 0 to 5 are cast straight to string, so a NULL in any of them
                            // throws InvalidCastException; only columns 6 and 7 replace NULL with
                            // "".
                            data = new UserData((string)reader[0], (string)reader[1], (string)reader[2], (string)reader[3], (string)reader[4], (string)reader[5], reader[6] is DBNull ? "" : (string)reader[6], reader[7] is DBNull ? "" : (string)reader[7]);
                        }
                    }
                    return data;
                }
            }
        }

        public static int ChangePWD(string usercode, string oldpwd, string newpwd)
        {
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["VELBETRA"].ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand("ChangePWD", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@usercode", usercode));
                    cmd.Parameters.Add(new SqlParameter("@oldpwd", oldpwd));
                    cmd.Parameters.Add(new SqlParameter("@newpwd", newpwd));
                    cmd.Parameters.Add(new SqlParameter("@result", SqlDbType.Int));
                    cmd.Parameters["@result"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    // The output comes back as object and is parsed through its string form, so an
                    // unassigned @result would be DBNull and make int.Parse throw FormatException.
                    return int.Parse(cmd.Parameters["@result"].Value.ToString());
                }
            }
        }
    }
}
