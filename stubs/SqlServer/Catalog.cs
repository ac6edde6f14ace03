// Stand-in for Microsoft SQL Server (TDS over SQLite) for this project's runs and tests:
// the data folder, Windows path mapping, the database list kept in master, SQLite functions and result typing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
	class DbInfo { public string Name, DataFile, DataLogical, LogFile, LogLogical, Created; public long Id; }

	static class Server
	{
		public static string DataDir, User = "sa", Password = "Diogene3!";
		public static readonly object Lock = new object();
		public const string DefaultData = @"C:\MSSQL\DATA", DefaultBackup = @"C:\MSSQL\BACKUP";
		public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		public const string DateFmt = "yyyy-MM-dd HH:mm:ss.fff";

		// Windows path (drive letter, '\' or '/') to a path in the data folder; an absolute Linux path stays as it is.
		public static string MapPath(string p)
		{
			p = p.Trim();
			if (p.StartsWith("/")) return p;
			string cur, rest;
			// Windows paths are rebuilt inside one folder tree, and each part reuses any existing
			// entry whose name matches case-insensitively. For example, C:\MSSQL\DATA\master.mdf
			// becomes DataDir/C/MSSQL/DATA/master.mdf, whereas SQL Server uses the path on its own
			// disk.
			if (p.Length >= 2 && p[1] == ':' && char.IsLetter(p[0])) { cur = Path.Combine(DataDir, char.ToUpperInvariant(p[0]).ToString()); rest = p.Substring(2); }
			else if (p.StartsWith(@"\\")) { cur = Path.Combine(DataDir, "UNC"); rest = p.Substring(2); }
			else { cur = MapPath(DefaultBackup); rest = p; }
			foreach (var part in rest.Split('\\', '/'))
			{
				if (part == "" || part == ".") continue;
				if (part == "..") { cur = Path.GetDirectoryName(cur); continue; }
				string found = Directory.Exists(cur) ? Directory.EnumerateFileSystemEntries(cur)
					.FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase)) : null;
				cur = found ?? Path.Combine(cur, part);
			}
			return cur;
		}

		public static string MasterFile => MapPath(DefaultData + @"\master.mdf");

		public static void Init(string dataDir)
		{
			DataDir = Path.GetFullPath(dataDir);
			Directory.CreateDirectory(MapPath(DefaultData));
			Directory.CreateDirectory(MapPath(DefaultBackup));
			foreach (var t in typeof(Server).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(SqliteFunction))))
				SqliteFunction.RegisterFunction(t);
			bool fresh = !File.Exists(MasterFile);
			using (var c = Open(MasterFile))
			{
				Exec(c, "CREATE TABLE IF NOT EXISTS __databases (name ss_nvarchar(128) COLLATE NOCASE PRIMARY KEY, dbid ss_smallint, " +
					"datafile ss_nvarchar(260), datalogical ss_nvarchar(128), logfile ss_nvarchar(260), loglogical ss_nvarchar(128), crdate ss_datetime)");
				if (fresh)
				{
					File.WriteAllBytes(MapPath(DefaultData + @"\mastlog.ldf"), new byte[0]);
					AddDb(new DbInfo { Name = "master", Id = 1, DataFile = DefaultData + @"\master.mdf", DataLogical = "master",
						LogFile = DefaultData + @"\mastlog.ldf", LogLogical = "mastlog" });
				}
			}
		}

		public static SqliteConnection Open(string file)
		{
			var c = new SqliteConnection("Data Source=" + file + ";Version=3;");
			c.Open();
			Exec(c, "CREATE TABLE IF NOT EXISTS __procs (name ss_nvarchar(128) COLLATE NOCASE PRIMARY KEY, params ss_ntext, body ss_ntext, crdate ss_datetime)");
			return c;
		}

		public static int Exec(SqliteConnection c, string sql, params object[] args)
		{
			using (var cmd = c.CreateCommand())
			{
				cmd.CommandText = sql;
				for (int i = 0; i < args.Length; i++) cmd.Parameters.Add(new SqliteParameter("@a" + i, args[i] ?? DBNull.Value));
				return cmd.ExecuteNonQuery();
			}
		}

		static DbInfo Read(SqliteDataReader r) => new DbInfo {
			Name = r.GetString(0), Id = Convert.ToInt64(r.GetValue(1)), DataFile = r.GetString(2), DataLogical = r.GetString(3),
			LogFile = r.GetString(4), LogLogical = r.GetString(5), Created = r.IsDBNull(6) ? null : r.GetValue(6).ToString() };

		public static List<DbInfo> Dbs(string name = null)
		{
			var l = new List<DbInfo>();
			using (var c = Open(MasterFile))
			using (var cmd = c.CreateCommand())
			{
				cmd.CommandText = "SELECT name, dbid, datafile, datalogical, logfile, loglogical, crdate FROM __databases" + (name != null ? " WHERE name = @n" : "") + " ORDER BY dbid";
				if (name != null) cmd.Parameters.Add(new SqliteParameter("@n", name));
				using (var r = cmd.ExecuteReader()) while (r.Read()) l.Add(Read(r));
			}
			return l;
		}

		public static DbInfo FindDb(string name) => Dbs(name).FirstOrDefault();

		public static void AddDb(DbInfo d)
		{
			using (var c = Open(MasterFile))
			{
				if (d.Id == 0) using (var cmd = c.CreateCommand()) { cmd.CommandText = "SELECT MAX(IFNULL(MAX(dbid), 0), 4) + 1 FROM __databases"; d.Id = Convert.ToInt64(cmd.ExecuteScalar()); }
				Exec(c, "INSERT INTO __databases VALUES (@a0, @a1, @a2, @a3, @a4, @a5, @a6)", d.Name, d.Id, d.DataFile, d.DataLogical, d.LogFile, d.LogLogical,
					d.Created ?? DateTime.Now.ToString(DateFmt));
			}
		}

		public static void RemoveDb(string name) { using (var c = Open(MasterFile)) Exec(c, "DELETE FROM __databases WHERE name = @a0", name); }
	}

	class Col { public string Name, Type; public byte Prec = 18, Scale; public bool Plp; }
	class Rs { public List<Col> Cols = new List<Col>(); public List<object[]> Rows = new List<object[]>(); }

	static class Types
	{
		/// <summary>
		/// The formats are fixed and tried in order, so "01/02/2020" reads as 1 February. This
		/// holds whatever SET DATEFORMAT or the session language says, while SQL Server follows
		/// them.
		/// </summary>
		static readonly string[] DateFmts = { Server.DateFmt, "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd",
			"yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyyMMdd", "yyyyMMdd HH:mm:ss.FFF", "dd/MM/yyyy", "dd/MM/yyyy HH:mm:ss", "MM/dd/yyyy", "MM/dd/yyyy HH:mm:ss" };

		public static bool TryDate(string s, out DateTime d) =>
			DateTime.TryParseExact(s.Trim(), DateFmts, Server.Inv, DateTimeStyles.AllowWhiteSpaces, out d);

		// A column from the SQLite declared type (ss_ prefix: the SQL Server type) or, lacking it, from its values.
		public static Col Make(string name, string decl, IEnumerable<object> values)
		{
			var c = new Col { Name = name };
			if (decl != null && decl.StartsWith("ss_", StringComparison.OrdinalIgnoreCase))
			{
				string t = decl.Substring(3).ToLowerInvariant(), args = "";
				int p = t.IndexOf('(');
				if (p >= 0) { args = t.Substring(p + 1).TrimEnd(')', ' '); t = t.Substring(0, p).Trim(); }
				switch (t)
				{
					case "int": case "integer": c.Type = "int"; break;
					case "smallint": case "tinyint": case "bigint": case "bit": case "float": case "money": c.Type = t; break;
					case "real": c.Type = "float"; break;
					case "smallmoney": c.Type = "money"; break;
					case "datetime": case "smalldatetime": case "date": case "datetime2": c.Type = "datetime"; break;
					case "decimal": case "numeric":
						c.Type = "decimal"; var a = args.Split(',');
						if (byte.TryParse(a[0].Trim(), out var pr)) c.Prec = pr;
						c.Scale = a.Length > 1 && byte.TryParse(a[1].Trim(), out var sc) ? sc : (byte)0;
						break;
					case "binary": case "varbinary": case "image": case "timestamp": case "rowversion": c.Type = "varbinary"; break;
					default: c.Type = "nvarchar"; break;
				}
			}
			else
			{
				var kinds = values.Where(v => v != null && !(v is DBNull)).Select(v => v.GetType()).Distinct().ToList();
				if (kinds.Count == 0) c.Type = "int";
				else if (kinds.All(k => k == typeof(long)))
					c.Type = values.OfType<long>().All(v => v >= int.MinValue && v <= int.MaxValue) ? "int" : "bigint";
				else if (kinds.All(k => k == typeof(long) || k == typeof(double))) c.Type = "float";
				else if (kinds.All(k => k == typeof(byte[]))) c.Type = "varbinary";
				else if (kinds.All(k => k == typeof(string)) && values.OfType<string>().All(s => s.Length >= 10 && s.Length <= 23 && s[4] == '-' && TryDate(s, out _)))
					c.Type = "datetime";
				else c.Type = "nvarchar";
			}
			return c;
		}

		// A SQLite value as the .NET value SqlClient returns for the column's type.
		public static object Conv(object v, Col c)
		{
			if (v == null || v is DBNull) return DBNull.Value;
			try
			{
				switch (c.Type)
				{
					case "int": return Convert.ToInt32(Num(v));
					case "smallint": return Convert.ToInt16(Num(v));
					case "tinyint": return Convert.ToByte(Num(v));
					case "bigint": return Convert.ToInt64(Num(v));
					case "bit": return v is string bs ? (bs.Equals("true", StringComparison.OrdinalIgnoreCase) || (decimal.TryParse(bs, NumberStyles.Any, Server.Inv, out var bd) && bd != 0)) : Convert.ToDouble(v) != 0;
					case "float": return Convert.ToDouble(Num(v));
					case "decimal": return Math.Round(Convert.ToDecimal(Num(v)), c.Scale);
					case "money": return Math.Round(Convert.ToDecimal(Num(v)), 4);
					case "datetime":
						if (v is string s) { if (TryDate(s, out var d)) return d; throw new FormatException(); }
						return new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v));
					case "varbinary": return v is byte[] ? v : System.Text.Encoding.UTF8.GetBytes(Str(v));
					default: return Str(v);
				}
			}
			catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
			{
				throw new SqlErr(245, "Conversion failed when converting the value '" + Str(v) + "' to data type " + c.Type + ".");
			}
		}

		static object Num(object v) => v is string s ? (object)decimal.Parse(s.Trim(), NumberStyles.Float, Server.Inv) : v is double d && d == Math.Floor(d) && Math.Abs(d) < 1e18 ? (object)(long)d : v;

		public static string Str(object v) => v is double d ? d.ToString("R", Server.Inv) : v is byte[] b ? BitConverter.ToString(b) : Convert.ToString(v, Server.Inv);

		// A .NET value (a parameter or a variable) as SQLite stores it.
		public static object ToSqlite(object v)
		{
			switch (v)
			{
				case null: case DBNull _: return DBNull.Value;
				case bool b: return b ? 1L : 0L;
				case DateTime d: return d.ToString(Server.DateFmt, Server.Inv);
				case decimal m: return m == Math.Truncate(m) && Math.Abs(m) < 1e18m ? (object)(long)m : (double)m;
				case float f: return (double)f;
				case double _: case string _: case byte[] _: return v;
				case Guid g: return g.ToString().ToUpperInvariant();
				case IConvertible _ when v is sbyte || v is byte || v is short || v is ushort || v is int || v is uint || v is long: return Convert.ToInt64(v);
				default: return Convert.ToString(v, Server.Inv);
			}
		}

		public static SqliteParameter Param(string name, object v)
		{
			v = ToSqlite(v);
			var p = new SqliteParameter(name, v);
			p.DbType = v is long ? System.Data.DbType.Int64 : v is double ? System.Data.DbType.Double : v is byte[] ? System.Data.DbType.Binary : System.Data.DbType.String;
			return p;
		}
	}

	// T-SQL functions that SQLite lacks
	[SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
	class FnGetDate : SqliteFunction { public override object Invoke(object[] a) => DateTime.Now.ToString(Server.DateFmt, Server.Inv); }

	/// <summary>
	/// SysView builds object ids as rowid * 4 plus 1 for a table, 2 for a view and 3 for a
	/// procedure, so id 22 gives 22 % 4 = 2, a view. Only IsUserTable, IsTable, IsView and
	/// IsProcedure are answered, and any other property gives NULL. SQL Server answers many more,
	/// such as IsTrigger.
	/// </summary>
	[SqliteFunction(Name = "OBJECTPROPERTY", Arguments = 2, FuncType = FunctionType.Scalar)]
	class FnObjectProperty : SqliteFunction
	{
		public override object Invoke(object[] a)
		{
			if (a[0] is DBNull || a[0] == null) return DBNull.Value;
			long kind = Convert.ToInt64(a[0]) % 4;
			switch (Convert.ToString(a[1]).ToLowerInvariant())
			{
				case "isusertable": case "istable": return kind == 1 ? 1L : 0L;
				case "isview": return kind == 2 ? 1L : 0L;
				case "isprocedure": return kind == 3 ? 1L : 0L;
				default: return DBNull.Value;
			}
		}
	}
}
