// Stand-in for the Jet OLEDB provider (OleDb over SQLite): a command in Jet SQL, as the data layers write it,
// turned into SQLite SQL:
// - a leading "PARAMETERS p1 Type, ...;" clause declares the parameters; they bind by position in the order
//   declared, each converted to its declared type as Jet does; [p1] in the body refers to one;
// - "DELETE * FROM" becomes "DELETE FROM";
// - CommandType.StoredProcedure runs a saved query: its Jet SQL is kept in the file, table MSysQueries (Name, SQL).
// Brackets, Jet's True/False and "Is Null" are SQLite too.
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbCommand : IDisposable
	{
		private static readonly Regex s_parameters = new Regex(@"^\s*PARAMETERS\s+([^;]*);", RegexOptions.IgnoreCase);
		private static readonly Regex s_declaration = new Regex(@"^\s*(\[[^\]]+\]|\S+)\s+(\w+)");
		private static readonly Regex s_reference = new Regex(@"\[([^\]]+)\]");
		private static readonly Regex s_deleteStar = new Regex(@"\bDELETE\s+\*\s+FROM\b", RegexOptions.IgnoreCase);
		private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase) {
			{ "Long", typeof(int) }, { "Short", typeof(short) }, { "Byte", typeof(byte) }, { "Bit", typeof(bool) },
			{ "DateTime", typeof(DateTime) }, { "Text", typeof(string) }, { "LongText", typeof(string) }
		};

		private readonly OleDbParameterCollection m_parameters = new OleDbParameterCollection();

		public OleDbCommand()
		{
			CommandText = "";
			CommandType = CommandType.Text;
		}

		public OleDbConnection Connection { get; set; }
		public string CommandText { get; set; }
		public CommandType CommandType { get; set; }

		public OleDbParameterCollection Parameters
		{
			get { return m_parameters; }
		}

		public OleDbDataReader ExecuteReader()
		{
			try {
				using (SqliteCommand cmd = Prepare())
				using (SqliteDataReader reader = cmd.ExecuteReader())
					return new OleDbDataReader(reader);
			}
			catch (Exception ex) when (ex is SqliteException || ex is FormatException || ex is OverflowException) {
				throw new OleDbException(ex.Message);
			}
		}

		public int ExecuteNonQuery()
		{
			try {
				using (SqliteCommand cmd = Prepare())
					return cmd.ExecuteNonQuery();
			}
			catch (SqliteException ex) {
				throw new OleDbException(ex.Message);
			}
		}

		public void Dispose()
		{
		}

		private SqliteCommand Prepare()
		{
			if (Connection == null || Connection.State != ConnectionState.Open)
				throw new InvalidOperationException("The command requires an open Connection.");

			string sql = CommandType == CommandType.StoredProcedure ? SavedQuery(CommandText) : CommandText;
			List<string> names = new List<string>();
			List<object> values = new List<object>();
			Match clause = s_parameters.Match(sql);
			if (clause.Success) {
				foreach (string decl in Regex.Split(clause.Groups[1].Value, @",(?![^(]*\))")) {
					Match d = s_declaration.Match(decl);
					if (names.Count >= m_parameters.Count)
						throw new OleDbException("No value given for one or more required parameters.");
					values.Add(ToJetType(m_parameters[names.Count].Value, d.Groups[2].Value));
					names.Add(d.Groups[1].Value.Trim('[', ']'));
				}
				sql = sql.Substring(clause.Length);
			}
			sql = s_reference.Replace(sql, m => {
				int i = names.FindIndex(n => string.Equals(n, m.Groups[1].Value, StringComparison.OrdinalIgnoreCase));
				return i < 0 ? m.Value : "@p" + i;
			});

			SqliteCommand cmd = Connection.Db.CreateCommand();
			cmd.CommandText = s_deleteStar.Replace(sql, "DELETE FROM");
			for (int i = 0; i < values.Count; i++)
				cmd.Parameters.Add(new SqliteParameter("@p" + i, values[i]));
			return cmd;
		}

		private string SavedQuery(string name)
		{
			name = name.Trim().Trim('[', ']');
			using (SqliteCommand cmd = Connection.Db.CreateCommand()) {
				cmd.CommandText = "SELECT SQL FROM MSysQueries WHERE Name = @name";
				cmd.Parameters.Add(new SqliteParameter("@name", name));
				object sql = cmd.ExecuteScalar();
				if (sql == null || sql is DBNull)
					throw new OleDbException("The Microsoft Jet database engine cannot find the input table or query '" + name + "'.");
				return sql.ToString();
			}
		}

		private static object ToJetType(object value, string jetType)
		{
			Type type;
			if (value == null || value is DBNull)
				return DBNull.Value;
			if (!s_types.TryGetValue(jetType, out type))
				return value;
			try {
				return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}
			catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException) {
				throw new OleDbException("Data type mismatch in criteria expression.");
			}
		}
	}
}
