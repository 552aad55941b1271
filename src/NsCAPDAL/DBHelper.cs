using System.Configuration;
using System.Data;
using MySqlConnector;

namespace NsCAPDAL
{
    /// <summary>Opens connections to the database named by the "CAPConnection" connection string of Web.config.</summary>
    internal static class DBHelper
    {
        /// <summary>A dd/MM/yyyy date, as the pages' text boxes hold it (one or two digits for day and month).</summary>
        public static System.DateTime IndianDate(string date)
        {
            return System.DateTime.ParseExact(date, "d/M/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }

        public static MySqlConnection GetConnection()
        {
            return new MySqlConnection(ConfigurationManager.ConnectionStrings["CAPConnection"].ConnectionString);
        }

        /// <summary>Makes a command with parameters given as name, value pairs.</summary>
        public static MySqlCommand GetCommand(MySqlConnection con, string sql, params object[] parameters)
        {
            MySqlCommand cmd = new MySqlCommand(sql, con);
            for (int i = 0; i + 1 < parameters.Length; i += 2)
                cmd.Parameters.AddWithValue(parameters[i].ToString(), parameters[i + 1]);
            return cmd;
        }

        public static DataSet GetDataSet(string sql, params object[] parameters)
        {
            DataSet ds = new DataSet();
            using (MySqlConnection con = GetConnection())
            using (MySqlDataAdapter da = new MySqlDataAdapter(GetCommand(con, sql, parameters)))
            {
                da.Fill(ds);
            }
            return ds;
        }

        public static DataTable GetTable(string sql, params object[] parameters)
        {
            return GetDataSet(sql, parameters).Tables[0];
        }

        /// <summary>"@p0, @p1, ..." for the values, added to the parameters as name, value pairs; for "IN (...)".</summary>
        public static string InList(System.Collections.Generic.List<object> parameters, System.Collections.IEnumerable values)
        {
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            foreach (object value in values)
            {
                names.Add("@in" + names.Count);
                parameters.Add(names[names.Count - 1]);
                parameters.Add(value);
            }
            return names.Count == 0 ? "NULL" : string.Join(", ", names);
        }

        public static int Execute(string sql, params object[] parameters)
        {
            using (MySqlConnection con = GetConnection())
            {
                con.Open();
                return GetCommand(con, sql, parameters).ExecuteNonQuery();
            }
        }
    }
}
