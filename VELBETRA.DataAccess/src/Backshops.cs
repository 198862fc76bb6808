/*
 * Runs the parameterless GetBackshops stored procedure and returns its rows in a new DataTable,
 * opening and disposing a connection on each call.
 */
using System.Configuration;
using System.Data.SqlClient;
using System.Data;

namespace VELBETRA.DataAccess
{
    public class Backshops
    {
        public static DataTable GetBackshops()
        {
            DataTable dt = new DataTable();
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["VELBETRA"].ConnectionString))
            {
                using (SqlDataAdapter da = new SqlDataAdapter("GetBackshops", con))
                {
                    da.SelectCommand.CommandType = CommandType.StoredProcedure;
                    con.Open();
                    da.Fill(dt);
                }
            }
            // An empty result still yields a table, never null.
            return dt;
        }
    }
}
