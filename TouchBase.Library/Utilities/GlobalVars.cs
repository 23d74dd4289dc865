/*
 * Opens a new MySQL connection for each query batch and returns every result set as a table.
 */
using System.Configuration;
using System.Data;
using MySql.Data.MySqlClient;

namespace TouchBase.Library.Utilities
{
    public static class GlobalVars
    {
        /// <summary>
        /// Read once, when the class is first used, from the strConn connection string.
        /// </summary>
        public static string strConn = ConfigurationManager.ConnectionStrings["strConn"].ConnectionString;

        // Runs the SQL with its parameters and returns one table per result set, in order.
        public static DataSet ExecuteDataSet(string sql, params MySqlParameter[] parameters)
        {
            DataSet ds = new DataSet();
            using (MySqlConnection cnn = new MySqlConnection(strConn))
            using (MySqlCommand cmd = new MySqlCommand(sql, cnn))
            {
                cmd.Parameters.AddRange(parameters);
                using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
                {
                    // Fill opens and closes the connection itself and adds one table per result
                    // set.
                    da.Fill(ds);
                }
            }
            return ds;
        }
    }
}
