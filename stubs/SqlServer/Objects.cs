// Stand-in for Microsoft SQL Server (TDS over SQLite) for this project's runs and tests:
// EXEC and stored procedures, CREATE/ALTER/DROP of tables, views, procedures and databases.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
	partial class Session
	{
		// ---- EXEC ----
		void Exec(Simple s, Scope sc)
		{
			var t = s.T; int i = 1;
			string retVar = null;
			if (i + 1 < t.Count && t[i].K == TK.Var && t[i + 1].IsOp("=")) { retVar = t[i].V.ToLowerInvariant(); i += 2; }
			if (i >= t.Count || !t[i].IsName) throw SqlErr.Syntax(t[Math.Min(i, t.Count - 1)].V);
			var name = Tr.Name(t, ref i, t.Count);
			var args = new List<Arg>();
			foreach (var (a, b) in Tr.Split(t, i, t.Count))
			{
				var arg = new Arg(); int x = a, e = b;
				if (x + 1 < e && t[x].K == TK.Var && t[x + 1].IsOp("=")) { arg.Name = t[x].V; x += 2; }
				if (e - 1 > x && (t[e - 1].Is("OUTPUT") || t[e - 1].Is("OUT"))) { e--; if (t[x].K == TK.Var) arg.OutVar = t[x].V.ToLowerInvariant(); }
				if (x >= e) throw SqlErr.Syntax(t[a].V);
				if (e - x == 1 && t[x].Is("DEFAULT")) continue;
				arg.Value = e - x == 1 && t[x].K == TK.Word && !t[x].Is("NULL") ? t[x].V : Eval(t, x, e, sc);
				args.Add(arg);
			}
			string db = name.Count >= 3 ? name[0] : null;
			var outs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			int ret = Call(db, name.Last(), args, outs);
			foreach (var a in args.Where(a => a.OutVar != null))
				if (outs.TryGetValue(a.Name ?? "#" + args.IndexOf(a), out var v)) sc.Vars[a.OutVar] = v;
			if (retVar != null) sc.Vars[retVar] = (long)ret;
		}

		// Runs a procedure (system or stored) with its arguments; output values go to outs by parameter name (or #position).
		public int Call(string db, string name, List<Arg> args, Dictionary<string, object> outs)
		{
			switch (name.ToLowerInvariant())
			{
				case "sp_executesql":
					{
						if (args.Count == 0) throw new SqlErr(201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.");
						ExecuteSql(Types.Str(args[0].Value), args.Count > 1 ? Types.Str(args[1].Value) : "", args.Skip(2).ToList(), outs);
						return 0;
					}
				case "xp_instance_regread": case "xp_regread":
					{
						string key = args.Count > 2 ? Types.Str(args[2].Value) : "";
						// Only the value names DefaultData, DefaultLog and BackupDirectory are
						// answered here, with DefaultLog given the same data folder as
						// DefaultData, and any other name gives NULL; SQL Server reads the named
						// value from the instance's registry.
						object v = key.Equals("DefaultData", StringComparison.OrdinalIgnoreCase) || key.Equals("DefaultLog", StringComparison.OrdinalIgnoreCase) ? Server.DefaultData
							: key.Equals("BackupDirectory", StringComparison.OrdinalIgnoreCase) ? (object)Server.DefaultBackup : DBNull.Value;
						if (args.Count > 3) outs[args[3].Name ?? "#3"] = v;
						else if (!(v is DBNull)) Emit(new Rs { Cols = { new Col { Name = "Value", Type = "nvarchar" }, new Col { Name = "Data", Type = "nvarchar" } }, Rows = { new object[] { key, v } } });
						return 0;
					}
				case "sp_delete_database_backuphistory": return 0; // no backup history is kept
			}
			string sch = db == null ? "" : Schema(db);
			var rs = Query("SELECT name, params, body FROM " + sch + "__procs WHERE name = " + Tr.Lit(name), null, null, out _);
			if (rs.Rows.Count == 0) throw new SqlErr(2812, "Could not find stored procedure '" + name + "'.");
			string pname = (string)rs.Rows[0][0], body = (string)rs.Rows[0][2];
			var ps = ((string)rs.Rows[0][1]).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split('\t')).ToList();
			var sc = new Scope();
			for (int k = 0; k < args.Count; k++)
			{
				var a = args[k];
				var p = a.Name == null ? (k < ps.Count ? ps[k] : null) : ps.FirstOrDefault(x => x[0].Equals(a.Name, StringComparison.OrdinalIgnoreCase));
				if (p == null)
					throw a.Name == null ? new SqlErr(8144, "Procedure or function " + pname + " has too many arguments specified.")
						: new SqlErr(8145, a.Name + " is not a parameter for procedure " + pname + ".");
				sc.Vars[p[0].ToLowerInvariant()] = Typed(a.Value, p[1]);
			}
			foreach (var p in ps.Where(p => !sc.Vars.ContainsKey(p[0].ToLowerInvariant())))
			{
				if (p[2] == "" && p[3] != "1") throw new SqlErr(201, "Procedure or function '" + pname + "' expects parameter '" + p[0] + "', which was not supplied.");
				var dt = Lexer.Lex(p[2]);
				sc.Vars[p[0].ToLowerInvariant()] = dt.Count == 0 ? DBNull.Value : Eval(dt, 0, dt.Count, sc);
			}
			string prev = Db; int ret = 0;
			if (db != null && !db.Equals(Db, StringComparison.OrdinalIgnoreCase)) { var keep = Sink; Sink = null; Use(db); Sink = keep; }
			try { Batch(body, sc); }
			catch (ReturnSignal r) { ret = r.Value; }
			finally { if (!prev.Equals(Db, StringComparison.OrdinalIgnoreCase)) { var keep = Sink; Sink = null; Use(prev); Sink = keep; } }
			for (int k = 0; k < args.Count; k++)
			{
				var p = args[k].Name == null ? ps[k] : ps.First(x => x[0].Equals(args[k].Name, StringComparison.OrdinalIgnoreCase));
				if (p[3] == "1") outs[args[k].Name ?? "#" + k] = sc.Vars[p[0].ToLowerInvariant()];
			}
			return ret;
		}

		public void ExecuteSql(string stmt, string defs, List<Arg> args, Dictionary<string, object> outs)
		{
			var sc = new Scope(); var dt = Lexer.Lex(defs); var names = new List<(string name, string type, bool output)>();
			foreach (var (a, b) in Tr.Split(dt, 0, dt.Count))
			{
				if (dt[a].K != TK.Var) throw SqlErr.Syntax(dt[a].V);
				names.Add((dt[a].V, a + 1 < b ? dt[a + 1].V : "", dt[b - 1].Is("OUTPUT") || dt[b - 1].Is("OUT")));
				sc.Vars[dt[a].V.ToLowerInvariant()] = DBNull.Value;
			}
			for (int k = 0; k < args.Count; k++)
			{
				string n = args[k].Name ?? (k < names.Count ? names[k].name : throw new SqlErr(8144, "Procedure or function has too many arguments specified."));
				var def = names.FirstOrDefault(x => x.name.Equals(n, StringComparison.OrdinalIgnoreCase));
				if (def.name == null) throw new SqlErr(8145, n + " is not a parameter for procedure sp_executesql.");
				sc.Vars[n.ToLowerInvariant()] = Typed(args[k].Value, def.type);
			}
			Batch(stmt, sc);
			foreach (var nm in names.Where(x => x.output)) outs[nm.name] = sc.Vars[nm.name.ToLowerInvariant()];
		}

		// ---- CREATE / ALTER / DROP ----
		void Create(Simple s, Scope sc)
		{
			var t = s.T;
			switch (t.Count > 2 ? t[1].Up : "")
			{
				case "TABLE": CreateTable(t, 2); return;
				case "VIEW": CreateView(s, 2); return;
				case "PROC": case "PROCEDURE": CreateProc(s, 2); return;
				case "DATABASE": CreateDatabase(t); return;
				default: throw NotSupported(s);
			}
		}

		void CreateTable(List<Tok> t, int i)
		{
			var name = Tr.Name(t, ref i, t.Count); string tbl = tr.Table(name), bare = name.Last();
			if (i >= t.Count || !t[i].IsOp("(")) throw SqlErr.Syntax(bare);
			int close = Tr.Match(t, i, t.Count);
			var defs = new List<string>(); var triggers = new List<string>();
			string schema = tbl.Substring(0, tbl.Length - Tr.Q(bare).Length);
			foreach (var (a, b) in Tr.Split(t, i + 1, close))
			{
				if (t[a].Is("CONSTRAINT") || t[a].Is("PRIMARY") || t[a].Is("UNIQUE") || t[a].Is("FOREIGN") || t[a].Is("CHECK") || t[a].Is("INDEX"))
				{
					var keep = new List<Tok>(); int c = t[a].Is("CONSTRAINT") ? a + 2 : a;
					// Inline INDEX definitions are dropped as well, so no index is built here; SQL
					// Server creates it.
					if (t[c].Is("INDEX") || t[c].Is("FOREIGN")) continue; // foreign keys are not enforced here
					for (int k = c; k < b; k++)
					{
						// CLUSTERED/NONCLUSTERED, WITH (...) options and the ON filegroup clause
						// of a table constraint are dropped here; SQL Server applies them to the
						// constraint's index.
						if (t[k].Is("CLUSTERED") || t[k].Is("NONCLUSTERED")) continue;
						if (t[k].Is("WITH") && k + 1 < b && t[k + 1].IsOp("(")) { k = Tr.Match(t, k + 1, b); continue; }
						if (t[k].Is("ON") && k + 1 < b) { k++; continue; }
						keep.Add(t[k]);
					}
					defs.Add(tr.Run(keep));
				}
				else defs.Add(ColumnDef(t, a, b, schema, bare, triggers));
			}
			NonQuery("CREATE TABLE " + tbl + " (" + string.Join(", ", defs) + ")");
			foreach (var tg in triggers) NonQuery(tg);
		}

		string ColumnDef(List<Tok> t, int a, int b, string schema, string table, List<string> triggers)
		{
			string col = t[a].V; int i = a + 1;
			if (i >= b || !t[i].IsName) throw SqlErr.Syntax(col);
			string type = t[i].V.ToLowerInvariant(), args = ""; i++;
			if (i < b && t[i].IsOp("(")) { int c = Tr.Match(t, i, b); args = "(" + string.Join("", t.GetRange(i + 1, c - i - 1).Select(x => x.V)) + ")"; i = c + 1; }
			// sysname becomes plain nvarchar(128) here and so allows NULL; in SQL Server a sysname
			// column is NOT NULL unless NULL is written.
			if (type == "sysname") { type = "nvarchar"; args = "(128)"; }
			var sb = new StringBuilder(Tr.Q(col) + " ss_" + type + args);
			bool text = type.Contains("char") || type.Contains("text") || type == "xml" || type == "uniqueidentifier";
			bool notNull = false, identity = false; string seed = "1", inc = "1";
			for (; i < b; i++)
			{
				var k = t[i];
				if (k.Is("IDENTITY"))
				{
					identity = true;
					if (i + 1 < b && t[i + 1].IsOp("(")) { int c = Tr.Match(t, i + 1, b); var sp = Tr.Split(t, i + 2, c); seed = tr.Run(t, sp[0].a, sp[0].b); if (sp.Count > 1) inc = tr.Run(t, sp[1].a, sp[1].b); i = c; }
				}
				else if (k.Is("NOT") && i + 1 < b && t[i + 1].Is("NULL")) { notNull = true; i++; }
				else if (k.Is("NULL") || k.Is("ROWGUIDCOL") || k.Is("SPARSE") || k.Is("CLUSTERED") || k.Is("NONCLUSTERED") || k.Is("ASC") || k.Is("DESC")) { }
				else if (k.Is("CONSTRAINT")) i++;
				else if (k.Is("COLLATE")) i++;
				else if (k.Is("PRIMARY") && i + 1 < b && t[i + 1].Is("KEY")) { sb.Append(" PRIMARY KEY"); i++; }
				else if (k.Is("UNIQUE")) sb.Append(" UNIQUE");
				else if (k.Is("DEFAULT"))
				{
					int s = ++i;
					if (t[i].IsOp("(")) i = Tr.Match(t, i, b);
					else { if (t[i].IsOp("-") || t[i].IsOp("+")) i++; if (i + 1 < b && t[i + 1].IsOp("(")) i = Tr.Match(t, i + 1, b); }
					sb.Append(" DEFAULT (" + tr.Run(t, s, i + 1) + ")");
				}
				else if (k.Is("CHECK") && i + 1 < b && t[i + 1].IsOp("(")) { int c = Tr.Match(t, i + 1, b); sb.Append(" CHECK " + tr.Run(t, i + 1, c + 1)); i = c; }
				else if (k.Is("REFERENCES")) break; // foreign keys are not enforced here
				else throw SqlErr.Syntax(k.V);
			}
			if (notNull && !identity) sb.Append(" NOT NULL");
			// Every character, text, xml and uniqueidentifier column compares case-insensitively
			// here, whatever its COLLATE clause says; SQL Server follows the declared or database
			// collation, which may be case-sensitive.
			if (text) sb.Append(" COLLATE NOCASE");
			// Identity is a trigger that fills a NULL value with the column's maximum plus the
			// increment, or with the seed on an empty table: seed 100, increment 10 gives 100,
			// 110, 120. Unlike SQL Server, deleting the highest row lets its value be handed out
			// again, and an explicit value is stored without IDENTITY_INSERT.
			if (identity)
				triggers.Add("CREATE TRIGGER " + schema + Tr.Q("__identity_" + table + "_" + col) + " AFTER INSERT ON " + Tr.Q(table) + " FOR EACH ROW WHEN NEW." + Tr.Q(col) +
					" IS NULL BEGIN UPDATE " + Tr.Q(table) + " SET " + Tr.Q(col) + " = (SELECT IFNULL(MAX(" + Tr.Q(col) + "), (" + seed + ") - (" + inc + ")) + (" + inc + ") FROM " +
					Tr.Q(table) + ") WHERE rowid = NEW.rowid; END");
			return sb.ToString();
		}

		void CreateView(Simple s, int i)
		{
			var t = s.T; var name = Tr.Name(t, ref i, t.Count); string tbl = tr.Table(name), cols = "";
			if (i < t.Count && t[i].IsOp("(")) { int c = Tr.Match(t, i, t.Count); cols = " (" + tr.Run(t, i + 1, c) + ")"; i = c + 1; }
			while (i < t.Count && !t[i].Is("AS")) i++;
			int end = t.Count;
			// WITH CHECK OPTION is dropped, so rows written through the view are not checked
			// against its WHERE; SQL Server rejects rows that would fall outside the view.
			if (end - 3 > i && t[end - 3].Is("WITH") && t[end - 2].Is("CHECK") && t[end - 1].Is("OPTION")) end -= 3;
			NonQuery("CREATE VIEW " + tbl + cols + " AS " + tr.Run(t, i + 1, end));
		}

		void CreateProc(Simple s, int i)
		{
			var t = s.T; var name = Tr.Name(t, ref i, t.Count);
			string sch = name.Count >= 3 ? Schema(name[0]) : "";
			int e = i; bool paren = e < t.Count && t[e].IsOp("(");
			if (paren) e = Tr.Match(t, e, t.Count); else { while (e < t.Count && !t[e].Is("AS") && !t[e].Is("WITH")) e++; }
			var ps = new StringBuilder();
			foreach (var (a, b) in Tr.Split(t, paren ? i + 1 : i, e))
			{
				if (t[a].K != TK.Var) throw SqlErr.Syntax(t[a].V);
				int k = a + 1; if (k < b && t[k].Is("AS")) k++;
				string type = k < b ? t[k].V : "";
				int eq = k; while (eq < b && !t[eq].IsOp("=")) eq++;
				bool output = t.Skip(a).Take(b - a).Any(x => x.Is("OUTPUT") || x.Is("OUT"));
				int de = b; while (de > eq + 1 && (t[de - 1].Is("OUTPUT") || t[de - 1].Is("OUT") || t[de - 1].Is("READONLY"))) de--;
				string def = eq < b ? string.Join(" ", t.GetRange(eq + 1, de - eq - 1).Select(x => x.K == TK.Str ? Tr.Lit(x.V) : x.V)) : "";
				ps.Append(t[a].V + "\t" + type + "\t" + def + "\t" + (output ? "1" : "0") + "\n");
			}
			int asAt = paren ? e + 1 : e;
			while (asAt < t.Count && !t[asAt].Is("AS")) asAt++;
			if (asAt + 1 >= t.Count) throw SqlErr.Syntax(name.Last());
			string body = s.Src.Substring(t[asAt + 1].Pos - t[0].Pos);
			if (Exists(name, null))
				throw new SqlErr(2714, "There is already an object named '" + name.Last() + "' in the database.");
			var sc = new Scope(); sc.Vars["@n"] = name.Last(); sc.Vars["@p"] = ps.ToString(); sc.Vars["@b"] = body; sc.Vars["@d"] = DateTime.Now;
			var tk = sc.Vars.Keys.Select(v => new Tok { K = TK.Var, V = v }).ToList();
			NonQuery("INSERT INTO " + sch + "__procs (name, params, body, crdate) VALUES (@n, @p, @b, @d)", tk, sc);
		}

		void CreateDatabase(List<Tok> t)
		{
			if (t.Count < 3 || !t[2].IsName) throw SqlErr.Syntax("DATABASE");
			string name = t[2].V;
			if (Server.FindDb(name) != null) throw new SqlErr(1801, "Database '" + name + "' already exists. Choose a different database name.");
			var d = new DbInfo { Name = name, DataLogical = name + "_Data", LogLogical = name + "_Log",
				DataFile = Server.DefaultData + @"\" + name + "_Data.mdf", LogFile = Server.DefaultData + @"\" + name + "_Log.ldf" };
			bool log = false;
			for (int i = 3; i < t.Count; i++)
			{
				if (t[i].Is("LOG")) log = true;
				if ((t[i].Is("NAME") || t[i].Is("FILENAME")) && i + 2 < t.Count && t[i + 1].IsOp("="))
				{
					string v = t[i + 2].V;
					if (t[i].Is("NAME")) { if (log) d.LogLogical = v; else d.DataLogical = v; }
					else if (log) d.LogFile = v; else d.DataFile = v;
				}
			}
			MakeFiles(d, null);
			Server.AddDb(d);
		}

		// Creates the files of a database (content = SQLite bytes, or a new empty database).
		static void MakeFiles(DbInfo d, byte[] content)
		{
			foreach (var other in Server.Dbs().Where(o => !o.Name.Equals(d.Name, StringComparison.OrdinalIgnoreCase)))
				foreach (var f in new[] { d.DataFile, d.LogFile })
					if (new[] { other.DataFile, other.LogFile }.Any(o => Server.MapPath(o) == Server.MapPath(f)))
						throw new SqlErr(1834, "The file '" + f + "' cannot be overwritten.  It is being used by database '" + other.Name + "'.");
			foreach (var f in new[] { d.DataFile, d.LogFile })
			{
				string dir = Path.GetDirectoryName(Server.MapPath(f));
				if (!Directory.Exists(dir))
					throw new SqlErr(5133, "Directory lookup for the file \"" + f + "\" failed with the operating system error 3(The system cannot find the path specified.).");
			}
			string data = Server.MapPath(d.DataFile);
			if (content != null) File.WriteAllBytes(data, content);
			else { if (File.Exists(data)) File.Delete(data); Server.Open(data).Dispose(); }
			// The log file is left empty, all data living in the SQLite data file; SQL Server
			// keeps the database's transaction log in it.
			File.WriteAllBytes(Server.MapPath(d.LogFile), new byte[0]);
		}

		void Alter(Simple s, Scope sc)
		{
			var t = s.T;
			if (t.Count > 3 && t[1].Is("DATABASE"))
			{
				if (Server.FindDb(t[2].V) == null)
					throw new SqlErr(5011, "User does not have permission to alter database '" + t[2].V + "', the database does not exist, or the database is not in a state that allows access checks.", 14);
				if (t[3].Is("SET")) return; // recovery model, user access: nothing to keep here
				throw NotSupported(s);
			}
			if (t.Count > 3 && t[1].Is("TABLE"))
			{
				int i = 2; var name = Tr.Name(t, ref i, t.Count);
				if (!Exists(name, "U"))
					throw new SqlErr(4902, "Cannot find the object \"" + name.Last() + "\" because it does not exist or you do not have permissions.");
				if (i + 1 < t.Count && (t[i].Is("DISABLE") || t[i].Is("ENABLE")) && t[i + 1].Is("TRIGGER")) return; // no triggers here
			}
			throw NotSupported(s);
		}

		bool Exists(List<string> name, string xtype) => Convert.ToInt64(Scalar("SELECT COUNT(*) FROM " + SysView("sysobjects", name.Count >= 3 ? name[0] : Db) +
			" WHERE " + (xtype == null ? "" : "xtype = '" + xtype + "' AND ") + "name = " + Tr.Lit(name.Last()), null, null)) > 0;

		void Drop(Simple s)
		{
			var t = s.T; if (t.Count < 3) throw SqlErr.Syntax(t[0].V);
			string what = t[1].Up; int i = 2; bool ifExists = false;
			if (t[i].Is("IF") && i + 1 < t.Count && t[i + 1].Is("EXISTS")) { ifExists = true; i += 2; }
			foreach (var (a, b) in Tr.Split(t, i, t.Count))
			{
				int k = a; var name = Tr.Name(t, ref k, b);
				switch (what)
				{
					case "DATABASE": DropDatabase(name.Last(), ifExists); break;
					case "TABLE": case "VIEW": case "PROC": case "PROCEDURE":
						{
							string x = what == "TABLE" ? "U" : what == "VIEW" ? "V" : "P";
							if (!Exists(name, x))
							{
								if (ifExists) break;
								throw new SqlErr(3701, "Cannot drop the " + (x == "U" ? "table" : x == "V" ? "view" : "procedure") + " '" + name.Last() + "', because it does not exist or you do not have permission.", 11);
							}
							if (x == "P") NonQuery("DELETE FROM " + (name.Count >= 3 ? Schema(name[0]) : "") + "__procs WHERE name = " + Tr.Lit(name.Last()));
							else NonQuery("DROP " + (x == "U" ? "TABLE " : "VIEW ") + tr.Table(name));
							break;
						}
					default: throw NotSupported(s);
				}
			}
		}

		void DropDatabase(string name, bool ifExists)
		{
			var d = Server.FindDb(name);
			if (d == null) { if (ifExists) return; throw new SqlErr(3701, "Cannot drop the database '" + name + "', because it does not exist or you do not have permission.", 11); }
			// Only master is refused as a system database here; SQL Server also refuses to drop
			// model, msdb and tempdb.
			if (d.Name.Equals("master", StringComparison.OrdinalIgnoreCase)) throw new SqlErr(3708, "Cannot drop the database '" + d.Name + "' because it is a system database.");
			if (d.Name.Equals(Db, StringComparison.OrdinalIgnoreCase)) throw new SqlErr(3702, "Cannot drop database \"" + d.Name + "\" because it is currently in use.");
			if (attached.Contains(d.Name)) { CloseConn(); }
			foreach (var f in new[] { d.DataFile, d.LogFile }) { var p = Server.MapPath(f); if (File.Exists(p)) File.Delete(p); }
			Server.RemoveDb(d.Name);
		}
	}
}
