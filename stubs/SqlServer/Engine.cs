// Stand-in for Microsoft SQL Server (TDS over SQLite) for this project's runs and tests:
// a session running T-SQL statements on the SQLite file of its current database.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
	interface ISink
	{
		void Rows(Rs rs);
		void Count(long n, ushort curCmd);
		void Info(int number, string msg);
		void DbChanged(string newDb, string oldDb);
	}

	class Scope { public Dictionary<string, object> Vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase); }
	class ReturnSignal : Exception { public int Value; }
	class Arg { public string Name; public object Value; public string OutVar; }

	partial class Session : INames
	{
		public string Db { get; private set; }
		public ISink Sink;
		public bool NoCount;
		long rowCount;
		SqliteConnection conn;
		readonly HashSet<string> attached = new HashSet<string>(StringComparer.OrdinalIgnoreCase), views = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		readonly Tr tr;

		public Session(string db) { Db = db; tr = new Tr(this); }

		public void Reset(string db) { CloseConn(); Db = db; NoCount = false; }

		SqliteConnection Conn
		{
			get
			{
				if (conn != null) return conn;
				var d = Server.FindDb(Db) ?? throw new SqlErr(4060, "Cannot open database \"" + Db + "\". The database does not exist.", 11);
				conn = Server.Open(Server.MapPath(d.DataFile));
				return conn;
			}
		}

		public void CloseConn()
		{
			conn?.Dispose(); conn = null; attached.Clear(); views.Clear();
		}

		// ---- INames ----
		public string Schema(string db)
		{
			if (db.Equals(Db, StringComparison.OrdinalIgnoreCase)) return "";
			if (!attached.Contains(db))
			{
				var d = Server.FindDb(db) ?? throw new SqlErr(911, "Database '" + db + "' does not exist. Make sure that the name is entered correctly.", 16);
				Server.Exec(Conn, "ATTACH DATABASE @a0 AS " + Tr.Q(d.Name), Server.MapPath(d.DataFile));
				Server.Exec(Conn, "CREATE TABLE IF NOT EXISTS " + Tr.Q(d.Name) + ".__procs (name ss_nvarchar(128) COLLATE NOCASE PRIMARY KEY, params ss_ntext, body ss_ntext, crdate ss_datetime)");
				attached.Add(d.Name);
			}
			return Tr.Q(attached.First(a => a.Equals(db, StringComparison.OrdinalIgnoreCase))) + ".";
		}

		public object Global(string name)
		{
			switch (name.ToUpperInvariant())
			{
				// Only SELECT, INSERT, UPDATE and DELETE set @@ROWCOUNT here, and @@ERROR and
				// @@TRANCOUNT are always 0. SQL Server also resets @@ROWCOUNT after statements
				// such as USE or PRINT, and it reports the last error and the open transactions.
				// Any other @@ name raises error 137 here, though SQL Server knows others such as
				// @@IDENTITY.
				case "@@ROWCOUNT": return rowCount;
				case "@@ERROR": case "@@TRANCOUNT": return 0L;
				case "@@VERSION": return "Microsoft SQL Server 2022 (SyriFen stand-in over SQLite)";
				default: throw new SqlErr(137, "Must declare the scalar variable \"" + name + "\".", 15);
			}
		}

		public string SysView(string kind, string db)
		{
			string name = kind + "@" + db;
			if (views.Contains(name)) return "temp." + Tr.Q(name);
			string s = Schema(db), m = Schema("master"), sch = s == "" ? "main." : s;
			string user = "type IN ('table','view') AND name NOT LIKE '\\_\\_%' ESCAPE '\\' AND name NOT LIKE 'sqlite\\_%' ESCAPE '\\'";
			string objs = "SELECT name COLLATE NOCASE AS name, rowid * 4 + CASE type WHEN 'table' THEN 1 ELSE 2 END AS id, CASE type WHEN 'table' THEN 'U' ELSE 'V' END COLLATE NOCASE AS xtype, sql AS def FROM " +
				sch + "sqlite_master WHERE " + user + " UNION ALL SELECT name, rowid * 4 + 3, 'P', body FROM " + sch + "__procs";
			string dbl = Tr.Lit(db), dbs = (m == "" ? "main." : m) + "__databases", sql;
			switch (kind)
			{
				case "sysobjects": sql = "SELECT name, id, xtype, xtype AS type, 1 AS uid, 0 AS parent_obj FROM (" + objs + ")"; break;
				case "sysdatabases": sql = "SELECT name COLLATE NOCASE AS name, dbid, crdate, datafile AS filename FROM " + dbs; break;
				case "sysfiles":
					dbs += " WHERE name = " + dbl;
					sql = "SELECT 1 AS fileid, 1 AS groupid, datalogical AS name, datafile AS filename FROM " + dbs + " UNION ALL SELECT 2, 0, loglogical, logfile FROM " + dbs;
					break;
				case "information_schema.tables":
					sql = "SELECT " + dbl + " AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, name COLLATE NOCASE AS TABLE_NAME, CASE type WHEN 'table' THEN 'BASE TABLE' ELSE 'VIEW' END COLLATE NOCASE AS TABLE_TYPE FROM " + sch + "sqlite_master WHERE " + user; break;
				case "information_schema.views":
					sql = "SELECT " + dbl + " AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, name COLLATE NOCASE AS TABLE_NAME, sql AS VIEW_DEFINITION FROM " + sch + "sqlite_master WHERE type = 'view' AND " + user; break;
				default: throw new SqlErr(208, "Invalid object name '" + kind + "'.");
			}
			Server.Exec(Conn, "CREATE TEMP VIEW IF NOT EXISTS " + Tr.Q(name) + " AS " + sql);
			views.Add(name);
			return "temp." + Tr.Q(name);
		}

		// ---- running ----
		public void Batch(string text, Scope sc)
		{
			foreach (var st in Parser.Parse(text)) Run(st, sc);
		}

		void Run(Stmt st, Scope sc)
		{
			switch (st)
			{
				case Block b: foreach (var x in b.Body) Run(x, sc); return;
				case IfStmt f:
					if (Truth(f.Cond, sc)) Run(f.Then, sc); else if (f.Else != null) Run(f.Else, sc);
					return;
				default: Simple((Simple)st, sc); return;
			}
		}

		bool Truth(List<Tok> cond, Scope sc) => Convert.ToInt64(Scalar("SELECT CASE WHEN (" + tr.Run(cond) + ") THEN 1 ELSE 0 END", cond, sc)) == 1;

		static SqlErr Map(SqliteException e)
		{
			string m = e.Message.Split('\n').Last().Trim();
			Func<string, string> after = p => m.Substring(m.IndexOf(p) + p.Length).Trim();
			if (m.Contains("no such table:")) return new SqlErr(208, "Invalid object name '" + after("no such table:").Replace("main.", "") + "'.");
			if (m.Contains("no such column:")) return new SqlErr(207, "Invalid column name '" + after("no such column:") + "'.");
			if (m.Contains("UNIQUE constraint failed")) return new SqlErr(2627, "Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key (" + after("failed:") + ").", 14);
			if (m.Contains("NOT NULL constraint failed"))
			{
				var tc = after("failed:").Split('.');
				return new SqlErr(515, "Cannot insert the value NULL into column '" + tc.Last() + "', table '" + tc[0] + "'; column does not allow nulls. INSERT fails.");
			}
			if (m.Contains("already exists")) return new SqlErr(2714, "There is already an object named " + m.Replace(" already exists", "").Replace("table ", "").Replace("view ", "") + " in the database.");
			if (m.Contains("syntax error")) return new SqlErr(102, "Incorrect syntax (" + m + ").", 15);
			return new SqlErr(50000, m);
		}

		SqliteCommand Cmd(string sql, List<Tok> toks, Scope sc)
		{
			var c = Conn.CreateCommand(); c.CommandText = sql;
			if (toks != null)
				foreach (var v in toks.Where(x => x.K == TK.Var && !x.V.StartsWith("@@")).Select(x => x.V.ToLowerInvariant()).Distinct())
				{
					if (sc == null || !sc.Vars.TryGetValue(v, out var val)) throw new SqlErr(137, "Must declare the scalar variable \"" + v + "\".", 15);
					c.Parameters.Add(Types.Param(v, val));
				}
			return c;
		}

		// Runs one SQLite statement: a result set, or null with the changed-row count.
		Rs Query(string sql, List<Tok> toks, Scope sc, out long changed)
		{
			changed = 0;
			try
			{
				using (var c = Cmd(sql, toks, sc))
				using (var r = c.ExecuteReader())
				{
					int nf = r.FieldCount;
					if (nf == 0) { changed = r.RecordsAffected; return null; }
					var rows = new List<object[]>();
					while (r.Read())
					{
						var row = new object[nf];
						for (int i = 0; i < nf; i++) row[i] = r.IsDBNull(i) ? DBNull.Value : r.GetValue(i);
						rows.Add(row);
					}
					var rs = new Rs();
					for (int i = 0; i < nf; i++)
					{
						string name = r.GetName(i);
						if (name.IndexOfAny(new[] { '(', ' ', '\'', '*', '+', '|' }) >= 0) name = "";
						var col = Types.Make(name, r.GetDataTypeName(i), rows.Select(x => x[i]));
						rs.Cols.Add(col);
					}
					foreach (var row in rows) for (int i = 0; i < nf; i++) row[i] = Types.Conv(row[i], rs.Cols[i]);
					rs.Rows = rows;
					return rs;
				}
			}
			catch (SqliteException e) { throw Map(e); }
		}

		long NonQuery(string sql, List<Tok> toks = null, Scope sc = null)
		{
			try { using (var c = Cmd(sql, toks, sc)) return c.ExecuteNonQuery(); }
			catch (SqliteException e) { throw Map(e); }
		}

		object Scalar(string sql, List<Tok> toks, Scope sc)
		{
			try { using (var c = Cmd(sql, toks, sc)) { var v = c.ExecuteScalar(); return v ?? DBNull.Value; } }
			catch (SqliteException e) { throw Map(e); }
		}

		object Eval(List<Tok> t, int a, int b, Scope sc) => Scalar("SELECT " + tr.Run(t, a, b), t.GetRange(a, b - a), sc);

		void Emit(Rs rs) { rowCount = rs.Rows.Count; Sink?.Rows(rs); }
		void Counted(long n, ushort cmd) { rowCount = n; if (!NoCount) Sink?.Count(n, cmd); }

		static Exception NotSupported(Simple s) =>
			new SqlErr(40000, "This SQL Server stand-in cannot run the statement: " + (s.Src.Length > 80 ? s.Src.Substring(0, 80) + "..." : s.Src), 16);

		void Simple(Simple s, Scope sc)
		{
			var t = s.T;
			Tok At(int i) => i < t.Count ? t[i] : null;
			switch (s.First)
			{
				case "SELECT":
					// A SELECT that assigns to a variable (SELECT @v = ...) or uses INTO is
					// refused with error 40000, though SQL Server runs both.
					if ((At(1)?.K == TK.Var && At(2) != null && At(2).IsOp("=")) || t.Any(x => x.Is("INTO"))) throw NotSupported(s);
					Emit(Query(tr.Run(t), t, sc, out _));
					return;
				case "INSERT": case "UPDATE": case "DELETE":
					Counted(NonQuery(tr.Run(t), t, sc), (ushort)(s.First == "INSERT" ? 0xC3 : s.First == "UPDATE" ? 0xC5 : 0xC4));
					return;
				case "TRUNCATE":
					{
						if (!(At(1)?.Is("TABLE") ?? false)) throw NotSupported(s);
						int i = 2; var name = Tr.Name(t, ref i, t.Count);
						NonQuery("DELETE FROM " + tr.Table(name));
						return;
					}
				case "USE":
					{
						if (t.Count != 2 || !t[1].IsName) throw SqlErr.Syntax(s.Src);
						Use(t[1].V); return;
					}
				case "DECLARE": Declare(t, sc); return;
				case "SET": Set(s, sc); return;
				case "PRINT": Sink?.Info(0, Types.Str(Eval(t, 1, t.Count, sc))); return;
				case "RETURN": throw new ReturnSignal { Value = t.Count > 1 ? Convert.ToInt32(Eval(t, 1, t.Count, sc)) : 0 };
				// Permission statements are accepted and ignored, whereas SQL Server would change
				// permissions.
				case "GRANT": case "DENY": case "REVOKE": return;
				case "EXEC": case "EXECUTE": Exec(s, sc); return;
				case "CREATE": Create(s, sc); return;
				case "ALTER": Alter(s, sc); return;
				case "DROP": Drop(s); return;
				case "BACKUP": Backup(s, sc); return;
				case "RESTORE": Restore(s, sc); return;
				case "DBCC": Dbcc(s); return;
				case "GO": return;
				default: throw SqlErr.Syntax(t[0].V);
			}
		}

		public void Use(string name)
		{
			var d = Server.FindDb(name) ?? throw new SqlErr(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
			string old = Db;
			CloseConn(); Db = d.Name;
			Sink?.DbChanged(d.Name, old);
		}

		void Declare(List<Tok> t, Scope sc)
		{
			foreach (var (a, b) in Tr.Split(t, 1, t.Count))
			{
				if (t[a].K != TK.Var) throw SqlErr.Syntax(t[a].V);
				int i = a + 1; if (i < b && t[i].Is("AS")) i++;
				// Table variables are refused, unlike in SQL Server.
				if (i < b && t[i].Is("TABLE")) throw new SqlErr(40000, "This SQL Server stand-in has no table variables.");
				int eq = i; while (eq < b && !t[eq].IsOp("=")) eq++;
				string type = i < b ? t[i].V : "";
				sc.Vars[t[a].V.ToLowerInvariant()] = eq < b ? Typed(Eval(t, eq + 1, b, sc), type) : DBNull.Value;
			}
		}

		static object Typed(object v, string type)
		{
			// Only the type name is used and any length is not applied. So DECLARE @s varchar(3) =
			// 'abcdef' keeps all six characters and DECLARE @b bit = 5 keeps 5, where SQL Server
			// gives 'abc' and 1.
			if (v == null || v is DBNull || type == "") return v;
			switch (type.ToLowerInvariant())
			{
				case "char": case "varchar": case "nchar": case "nvarchar": case "text": case "ntext": case "sysname": return Types.Str(v);
				case "int": case "smallint": case "tinyint": case "bigint": case "bit":
					return v is string s ? (long.TryParse(s.Trim(), out var l) ? (object)l : v) : v is double d ? (long)d : v;
				default: return v;
			}
		}

		static readonly HashSet<string> Options = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "ANSI_NULLS", "QUOTED_IDENTIFIER",
			"ANSI_PADDING", "ANSI_WARNINGS", "ARITHABORT", "CONCAT_NULL_YIELDS_NULL", "NUMERIC_ROUNDABORT", "XACT_ABORT", "DATEFORMAT",
			"LANGUAGE", "TEXTSIZE", "LOCK_TIMEOUT", "DEADLOCK_PRIORITY", "TRANSACTION", "IDENTITY_INSERT", "ANSI_NULL_DFLT_ON" };

		void Set(Simple s, Scope sc)
		{
			var t = s.T;
			if (t.Count >= 3 && t[1].K == TK.Var)
			{
				string v = t[1].V.ToLowerInvariant();
				if (!sc.Vars.ContainsKey(v)) throw new SqlErr(137, "Must declare the scalar variable \"" + t[1].V + "\".", 15);
				if (t[2].IsOp("=")) { sc.Vars[v] = Eval(t, 3, t.Count, sc); return; }
			}
			if (t.Count >= 2 && t[1].Is("NOCOUNT")) { NoCount = t.Count > 2 && t[2].Is("ON"); return; }
			// These options are accepted and ignored, so SET XACT_ABORT ON or SET DATEFORMAT dmy
			// has no effect here, unlike SQL Server. NOCOUNT is the only setting kept, and it is
			// on only when the word after it is ON.
			if (t.Count >= 2 && t[1].K == TK.Word && Options.Contains(t[1].V)) return;
			throw NotSupported(s);
		}
	}
}
