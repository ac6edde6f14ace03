// Stand-in for SQL Server Management Objects (SMO), whose package does not restore on these machines:
// only the call that SyriFen makes, handed on to System.Data.Sql.SqlDataSourceEnumerator.
using System.Data;
using System.Data.Sql;

namespace Microsoft.SqlServer.Management.Smo
{
    public static class SmoApplication
    {
        /// <summary>The SQL Server instances seen on the network; the first column holds their names.</summary>
        public static DataTable EnumAvailableSqlServers()
        {
            DataTable servers = SqlDataSourceEnumerator.Instance.GetDataSources();
            DataTable names = new DataTable("SqlServers");
            names.Columns.Add("Name", typeof(string));
            foreach (DataRow row in servers.Rows)
            {
                string instance = row["InstanceName"].ToString();
                names.Rows.Add(row["ServerName"] + (instance.Length != 0 ? "\\" + instance : string.Empty));
            }
            return names;
        }
    }
}
