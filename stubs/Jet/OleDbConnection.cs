// Stand-in for the Jet OLEDB provider (OleDb over SQLite): a Jet file here is a SQLite file.
// Connection string as AppUtils builds it: Provider=...;Data Source='path';Jet OLEDB:Database Password=...;
// Only Data Source is used (the SQLite files are not encrypted). A missing file fails Open, as Jet does.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbConnection : IDisposable
	{
		private SqliteConnection m_db;

		public OleDbConnection()
		{
			ConnectionString = "";
		}

		public OleDbConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		public string ConnectionString { get; set; }

		public ConnectionState State
		{
			get { return m_db == null ? ConnectionState.Closed : ConnectionState.Open; }
		}

		internal SqliteConnection Db
		{
			get { return m_db; }
		}

		public void Open()
		{
			if (m_db != null)
				throw new InvalidOperationException("The connection is already open.");

			DbConnectionStringBuilder cs = new DbConnectionStringBuilder();
			cs.ConnectionString = ConnectionString;
			object value;
			string path = cs.TryGetValue("Data Source", out value) ? value.ToString() : "";
			if (path.Length == 0 || !File.Exists(path))
				throw new OleDbException("Could not find file '" + path + "'.");

			SqliteConnectionStringBuilder sq = new SqliteConnectionStringBuilder();
			sq.DataSource = path;
			sq.FailIfMissing = true;
			SqliteConnection db = new SqliteConnection(sq.ConnectionString);
			try {
				db.Open();
			}
			catch (SqliteException ex) {
				db.Dispose();
				throw new OleDbException(ex.Message);
			}
			m_db = db;
		}

		public void Close()
		{
			if (m_db != null) {
				m_db.Dispose();
				m_db = null;
			}
		}

		public void Dispose()
		{
			Close();
		}
	}
}
