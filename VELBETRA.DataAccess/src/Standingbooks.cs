/*
 * Wraps stored procedures that write and read data. Each static method builds its own connection
 * from the "VELBETRA" connection string, runs one procedure and disposes everything before
 * returning. No state is shared between calls and no call order is required. Three methods write
 * and two read into DataTables. Every value is passed as a named parameter whose SQL type is
 * inferred from the .NET argument, so kssj, jssj, cxsj and cjsj all travel as strings.
 */
using System.Data.SqlClient;
using System.Configuration;
using System.Data;

namespace VELBETRA.DataAccess
{
    public class Standingbooks
    {
        public static int Insert(string bbxr, string bdh, string cx, string cph, string bz, string cxsj, string cjsj,decimal gsf,decimal clf,string dsy, string dsz, string xldd)
        {
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["VELBETRA"].ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand("InsertItem", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // A null string leaves Value null, which ADO.NET treats as an omitted
                    // parameter rather than SQL NULL, so the procedure's default applies or the
                    // call fails.
                    cmd.Parameters.Add(new SqlParameter("@bbxr", bbxr));
                    cmd.Parameters.Add(new SqlParameter("@bdh", bdh));
                    cmd.Parameters.Add(new SqlParameter("@cx", cx));
                    cmd.Parameters.Add(new SqlParameter("@cph", cph));
                    cmd.Parameters.Add(new SqlParameter("@bz", bz));
                    cmd.Parameters.Add(new SqlParameter("@cxsj", cxsj));
                    cmd.Parameters.Add(new SqlParameter("@cjsj", cjsj));
                    cmd.Parameters.Add(new SqlParameter("@gsf", gsf));
                    cmd.Parameters.Add(new SqlParameter("@clf", clf));
                    cmd.Parameters.Add(new SqlParameter("@dsy", dsy));
                    cmd.Parameters.Add(new SqlParameter("@dsz", dsz));
                    cmd.Parameters.Add(new SqlParameter("@xldd",xldd));
                    con.Open();
                    // Returns the server's affected-row count, which is -1 if the procedure runs
                    // with SET NOCOUNT ON.
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        public static string MaintBackshop(int id,string xldd,int isNew)
        {
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["VELBETRA"].ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateItem", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@id", id));
                    cmd.Parameters.Add(new SqlParameter("@xldd", xldd));
                    cmd.Parameters.Add(new SqlParameter("@isNew",isNew));
                    // Passing SqlDbType.Int picks the typed constructor, so @result has no input
                    // value and can be read only after execution.
                    cmd.Parameters.Add(new SqlParameter("@result",SqlDbType.Int));
                    cmd.Parameters["@result"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    // If the procedure never sets @result, Value is DBNull and the returned string
                    // is empty.
                    return cmd.Parameters["@result"].Value.ToString();
                }
            }
        }


        /// <summary>
        /// The row count is discarded, so callers cannot tell whether any row matched id.
        /// </summary>
        public static void UpdateBackshop(int id, string xldd)
        {
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["VELBETRA"].ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateBackshop", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@id", id));
                    cmd.Parameters.Add(new SqlParameter("@xldd", xldd));
                    con.Open();
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public static DataTable GetSum(string kssj, string jssj)
        {
            DataTable dt = new DataTable();
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["VELBETRA"].ConnectionString))
            {
                using (SqlDataAdapter da = new SqlDataAdapter("GetSum",con))
                {
                    da.SelectCommand.CommandType = CommandType.StoredProcedure;
                    // kssj and jssj go through unparsed; any conversion to a date or other type
                    // happens inside the procedure.
                    da.SelectCommand.Parameters.Add(new SqlParameter("@kssj", kssj));
                    da.SelectCommand.Parameters.Add(new SqlParameter("@jssj", jssj));
                    // With the connection already open, Fill leaves it open and the using block
                    // closes it.
                    con.Open();
                    da.Fill(dt);
                }
            }
            return dt;
        }

        public static DataTable GetDetail(string xldd, string kssj, string jssj)
        {
            DataTable dt = new DataTable();
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["VELBETRA"].ConnectionString))
            {
                using (SqlDataAdapter da = new SqlDataAdapter("GetDetail", con))
                {
                    da.SelectCommand.CommandType = CommandType.StoredProcedure;
                    // Adds xldd to the two strings GetSum sends, with no validation on this side.
                    da.SelectCommand.Parameters.Add(new SqlParameter("@xldd",xldd));
                    da.SelectCommand.Parameters.Add(new SqlParameter("@kssj", kssj));
                    da.SelectCommand.Parameters.Add(new SqlParameter("@jssj", jssj));
                    con.Open();
                    da.Fill(dt);
                }
            }
            return dt;
        }
    }
}
