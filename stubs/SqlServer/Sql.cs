// Stand-in for Microsoft SQL Server (TDS over SQLite) for this project's runs and tests:
// T-SQL tokens, statements (IF/ELSE, BEGIN..END) and their translation into SQLite.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
	enum TK { Word, Ident, Str, Num, Var, Op, Bin }

	class Tok
	{
		public TK K; public string V; public int Pos, End;
		public bool Is(string w) => K == TK.Word && string.Equals(V, w, StringComparison.OrdinalIgnoreCase);
		public bool IsOp(string o) => K == TK.Op && V == o;
		public bool IsName => K == TK.Word || K == TK.Ident;
		public string Up => V.ToUpperInvariant();
		public override string ToString() => V;
	}

	class SqlErr : Exception
	{
		public int Number; public byte Class;
		public SqlErr(int number, string msg, byte cls = 16) : base(msg) { Number = number; Class = cls; }
		public static SqlErr Syntax(string near) => new SqlErr(102, "Incorrect syntax near '" + near + "'.", 15);
	}

	static class Lexer
	{
		public static List<Tok> Lex(string s)
		{
			var r = new List<Tok>(); int i = 0, n = s.Length;
			while (i < n)
			{
				char c = s[i];
				if (char.IsWhiteSpace(c)) { i++; continue; }
				if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
				if (c == '/' && i + 1 < n && s[i + 1] == '*')
				{
					int d = 0;
					do
					{
						if (s[i] == '/' && i + 1 < n && s[i + 1] == '*') { d++; i += 2; }
						else if (s[i] == '*' && i + 1 < n && s[i + 1] == '/') { d--; i += 2; }
						else i++;
					} while (d > 0 && i < n);
					continue;
				}
				int st = i; TK k; string v;
				// The N prefix is dropped, so N'..' and '..' give the same string token; SQL
				// Server types the first as nvarchar and the second as varchar.
				if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
				if (c == '\'' || c == '[' || c == '"')
				{
					char close = c == '[' ? ']' : c; var sb = new StringBuilder(); i++;
					while (true)
					{
						if (i >= n) throw new SqlErr(105, "Unclosed quotation mark after the character string '" + sb + "'.", 15);
						if (s[i] == close) { if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i += 2; continue; } i++; break; }
						sb.Append(s[i++]);
					}
					k = c == '\'' ? TK.Str : TK.Ident; v = sb.ToString();
				}
				else if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
				{
					i += 2; while (i < n && Uri.IsHexDigit(s[i])) i++;
					k = TK.Bin; v = s.Substring(st + 2, i - st - 2);
				}
				else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
				{
					while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
					if (i + 1 < n && (s[i] == 'e' || s[i] == 'E') && (char.IsDigit(s[i + 1]) || s[i + 1] == '-' || s[i + 1] == '+'))
					{ i += 2; while (i < n && char.IsDigit(s[i])) i++; }
					k = TK.Num; v = s.Substring(st, i - st);
				}
				else if (char.IsLetter(c) || c == '_' || c == '#' || c == '@')
				{
					i++;
					while (i < n && (char.IsLetterOrDigit(s[i]) || "_#$@".IndexOf(s[i]) >= 0)) i++;
					k = c == '@' ? TK.Var : TK.Word; v = s.Substring(st, i - st);
				}
				else
				{
					string two = i + 1 < n ? s.Substring(i, 2) : "";
					k = TK.Op;
					v = two == "<>" || two == "<=" || two == ">=" || two == "!=" || two == "!<" || two == "!>" || two == "||" ? two : c.ToString();
					i += v.Length;
				}
				r.Add(new Tok { K = k, V = v, Pos = st, End = i });
			}
			return r;
		}
	}

	abstract class Stmt { }
	class Simple : Stmt { public List<Tok> T; public string Src; public string First => T[0].Up; }
	class IfStmt : Stmt { public List<Tok> Cond; public Stmt Then, Else; }
	class Block : Stmt { public List<Stmt> Body = new List<Stmt>(); }

	class Parser
	{
		static readonly HashSet<string> Starts = new HashSet<string> {
			"SELECT","INSERT","UPDATE","DELETE","CREATE","DROP","ALTER","USE","IF","ELSE","BEGIN","END","DECLARE","SET",
			"EXEC","EXECUTE","BACKUP","RESTORE","DBCC","TRUNCATE","PRINT","RETURN","WHILE","COMMIT","ROLLBACK","RAISERROR",
			"GRANT","DENY","REVOKE","BREAK","CONTINUE","GO" };
		List<Tok> t; int p; string src;

		public static List<Stmt> Parse(string src)
		{
			var ps = new Parser { t = Lexer.Lex(src), src = src };
			var r = new List<Stmt>();
			while (ps.p < ps.t.Count)
			{
				if (ps.t[ps.p].IsOp(";")) { ps.p++; continue; }
				r.Add(ps.One());
			}
			return r;
		}

		Tok At(int i) => i < t.Count ? t[i] : null;

		Stmt One()
		{
			while (At(p) != null && At(p).IsOp(";")) p++;
			var k = At(p);
			if (k == null) throw SqlErr.Syntax("end of batch");
			if (k.Is("IF"))
			{
				p++; int s = p, depth = 0;
				while (p < t.Count && !(depth == 0 && t[p].K == TK.Word && Starts.Contains(t[p].Up)))
				{ if (t[p].IsOp("(")) depth++; else if (t[p].IsOp(")")) depth--; p++; }
				var f = new IfStmt { Cond = t.GetRange(s, p - s) };
				if (f.Cond.Count == 0) throw SqlErr.Syntax(k.V);
				f.Then = One();
				int q = p; while (At(q) != null && At(q).IsOp(";")) q++;
				if (At(q) != null && At(q).Is("ELSE")) { p = q + 1; f.Else = One(); }
				return f;
			}
			if (k.Is("BEGIN") && !(At(p + 1) != null && (At(p + 1).Is("TRAN") || At(p + 1).Is("TRANSACTION"))))
			{
				p++; var b = new Block();
				while (true)
				{
					while (At(p) != null && At(p).IsOp(";")) p++;
					if (At(p) == null) throw SqlErr.Syntax("BEGIN");
					if (At(p).Is("END")) { p++; return b; }
					b.Body.Add(One());
				}
			}
			if (k.Is("ELSE") || k.Is("END")) throw SqlErr.Syntax(k.V);
			return Plain();
		}

		Simple Plain()
		{
			int s = p; string first = t[p].Up;
			int q = p + 1;
			if (first == "CREATE" && At(q) != null && (At(q).Is("VIEW") || At(q).Is("PROC") || At(q).Is("PROCEDURE") || At(q).Is("FUNCTION") || At(q).Is("TRIGGER")))
				p = t.Count;
			else
			{
				p++; int depth = 0, cs = 0; bool sel = false, set = false;
				for (; p < t.Count; p++)
				{
					var x = t[p];
					if (x.IsOp("(")) depth++;
					else if (x.IsOp(")")) depth--;
					else if (x.Is("CASE")) cs++;
					else if (x.Is("END") && cs > 0) cs--;
					else if (depth == 0 && cs == 0)
					{
						if (x.IsOp(";")) break;
						if (x.K != TK.Word || !Starts.Contains(x.Up) || t[p - 1].IsOp(".")) continue;
						string w = x.Up, prev = t[p - 1].Up;
						if (prev == "WITH") continue;
						if (w == "SELECT" && (prev == "UNION" || prev == "ALL" || prev == "EXCEPT" || prev == "INTERSECT")) continue;
						if (w == "SELECT" && first == "INSERT" && !sel) { sel = true; continue; }
						if ((w == "EXEC" || w == "EXECUTE") && first == "INSERT" && !sel) { sel = true; continue; }
						if (w == "SET" && (first == "UPDATE" || first == "ALTER") && !set) { set = true; continue; }
						if (first == "ALTER" && w == "DROP" && p + 1 < t.Count && (t[p + 1].Is("COLUMN") || t[p + 1].Is("CONSTRAINT"))) continue;
						if (prev == "ON" && (w == "DELETE" || w == "UPDATE")) continue;
						if (w == "IF" && (prev == "TABLE" || prev == "VIEW" || prev == "PROC" || prev == "PROCEDURE" || prev == "DATABASE")) continue;
						break;
					}
				}
			}
			var toks = t.GetRange(s, p - s);
			return new Simple { T = toks, Src = src.Substring(toks[0].Pos, toks[toks.Count - 1].End - toks[0].Pos) };
		}
	}

	interface INames
	{
		string Db { get; }
		string Schema(string db);          // SQLite schema prefix (with dot) of a database, "" for the current one
		string SysView(string kind, string db);
		object Global(string name);        // @@ROWCOUNT and the like
	}

	// T-SQL tokens to SQLite text.
	class Tr
	{
		static readonly HashSet<string> SysNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
			"sysobjects", "sysdatabases", "sysfiles", "INFORMATION_SCHEMA.TABLES", "INFORMATION_SCHEMA.VIEWS" };
		readonly INames n;
		public Tr(INames names) { n = names; }

		// backquotes: SQLite would take an unknown "name" for a string
		public static string Q(string ident) => "`" + ident.Replace("`", "``") + "`";
		public static string Lit(string s) => "'" + s.Replace("'", "''") + "'";

		// SQLite type of a CAST target.
		public static string CastType(string t)
		{
			switch (t.ToLowerInvariant())
			{
				case "int": case "integer": case "smallint": case "tinyint": case "bigint": case "bit": return "INTEGER";
				// decimal, numeric and money become floating-point REAL, so they lose the exact
				// fixed-point arithmetic SQL Server gives them.
				case "float": case "real": case "decimal": case "numeric": case "money": case "smallmoney": return "REAL";
				case "varbinary": case "binary": case "image": return "BLOB";
				default: return "TEXT";
			}
		}

		public static int Match(List<Tok> t, int open, int end)
		{
			int d = 0;
			for (int i = open; i < end; i++)
			{
				if (t[i].IsOp("(")) d++;
				else if (t[i].IsOp(")") && --d == 0) return i;
			}
			throw SqlErr.Syntax(t[open].V);
		}

		// Splits a token range at top-level commas.
		public static List<(int a, int b)> Split(List<Tok> t, int a, int b)
		{
			var r = new List<(int, int)>(); int d = 0, s = a;
			for (int i = a; i < b; i++)
			{
				if (t[i].IsOp("(")) d++; else if (t[i].IsOp(")")) d--;
				else if (d == 0 && t[i].IsOp(",")) { r.Add((s, i)); s = i + 1; }
			}
			if (b > s) r.Add((s, b));
			return r;
		}

		// Reads a dotted name (a.b.c, a..c) at i; returns its parts and moves i past it.
		public static List<string> Name(List<Tok> t, ref int i, int end)
		{
			var parts = new List<string> { t[i].V };
			while (i + 1 < end && t[i + 1].IsOp("."))
			{
				if (i + 2 < end && t[i + 2].IsName) { parts.Add(t[i + 2].V); i += 2; }
				else if (i + 2 < end && t[i + 2].IsOp(".")) { parts.Add(""); i += 1; }
				else break;
			}
			i++;
			return parts;
		}

		// A table name (db.dbo.t, dbo.t, t) as SQLite text.
		public string Table(List<string> parts)
		{
			string db = null; var p = parts.ToList();
			if (p.Count >= 3) { db = p[0]; p.RemoveRange(0, 2); }
			else if (p.Count == 2 && (p[0].Equals("dbo", StringComparison.OrdinalIgnoreCase) || p[0] == "")) p.RemoveAt(0);
			string key = string.Join(".", p);
			if (SysNames.Contains(key)) return n.SysView(key.ToLowerInvariant(), db ?? n.Db);
			return (db == null ? "" : n.Schema(db)) + Q(p.Last());
		}

		public string Run(List<Tok> t) => Run(t, 0, t.Count);

		public string Run(List<Tok> t, int a, int b)
		{
			var sb = new StringBuilder();
			var limits = new List<(int depth, string lim)>();
			int depth = 0; bool updSet = false;
			string first = a < b ? t[a].Up : "";
			Action<string> put = s => { if (sb.Length > 0) sb.Append(' '); sb.Append(s); };
			for (int i = a; i < b; i++)
			{
				var k = t[i]; var prev = i > a ? t[i - 1] : null; var next = i + 1 < b ? t[i + 1] : null;
				switch (k.K)
				{
					case TK.Str: put(Lit(k.V)); continue;
					case TK.Num: put(k.V); continue;
					case TK.Bin: put("X'" + (k.V.Length % 2 == 1 ? "0" : "") + k.V + "'"); continue;
					case TK.Var:
						if (k.V.StartsWith("@@")) { var g = n.Global(k.V); put(g == null ? "NULL" : g is string gs ? Lit(gs) : Convert.ToString(g, System.Globalization.CultureInfo.InvariantCulture)); }
						else put(k.V);
						continue;
					case TK.Op:
						if (k.V == "(") depth++;
						else if (k.V == ")")
						{
							for (int j = limits.Count - 1; j >= 0; j--)
								if (limits[j].depth == depth) { put("LIMIT " + limits[j].lim); limits.RemoveAt(j); }
							depth--;
						}
						// + becomes concatenation only next to a string literal; between two
						// string columns or variables it stays +, which SQLite treats as numeric
						// addition, whereas SQL Server concatenates.
						if (k.V == "+" && (prev?.K == TK.Str || next?.K == TK.Str)) { put("||"); continue; }
						if (k.V == "." && sb.Length > 0) { sb.Append('.'); if (next != null && next.IsOp("*")) { sb.Append('*'); i++; } continue; }
						put(k.V); continue;
				}
				// words and identifiers
				string up = k.Up;
				if (k.K == TK.Word)
				{
					if (up == "TOP" && prev != null && (prev.Is("SELECT") || prev.Is("DISTINCT")))
					{
						string lim; int j = i + 1;
						if (t[j].IsOp("(")) { lim = Run(t, j + 1, Match(t, j, b)); j = Match(t, j, b) + 1; }
						else { lim = t[j].K == TK.Var ? t[j].V : t[j].V; j++; }
						// TOP n PERCENT adds no LIMIT, so every row comes back, and WITH TIES is
						// skipped so only n rows are kept; SQL Server returns that percentage of
						// rows, and with WITH TIES also the rows tied with the last one.
						bool pct = j < b && t[j].Is("PERCENT"); if (pct) j++;
						if (j + 1 < b && t[j].Is("WITH") && t[j + 1].Is("TIES")) j += 2;
						if (!pct) limits.Add((depth, lim));
						i = j - 1; continue;
					}
					// Table hints whose first word ends in LOCK, such as NOLOCK or UPDLOCK, are
					// dropped whole, so they change nothing here, unlike in SQL Server.
					if (up == "WITH" && next != null && next.IsOp("(") && i + 2 < b && t[i + 2].K == TK.Word && t[i + 2].Up.EndsWith("LOCK"))
					{ i = Match(t, i + 1, b); continue; } // table hints
					if (depth == 0 && first == "UPDATE" && up == "SET") updSet = true;
					if (depth == 0 && (up == "WHERE" || up == "FROM")) updSet = false;
					if (i == a && up == "DELETE" && next != null && !next.Is("FROM")) { put("DELETE FROM"); continue; }
					if (i == a && up == "INSERT" && next != null && !next.Is("INTO")) { put("INSERT INTO"); continue; }
					if (next != null && next.IsOp("(") && (prev == null || !prev.IsOp(".")))
					{
						int close = Match(t, i + 1, b);
						switch (up)
						{
							case "ISNULL": put("IFNULL"); continue;
							case "OBJECT_ID": put(ObjectId(t, i + 2, close)); i = close; continue;
						}
					}
					if (prev != null && prev.Is("AS") && (next == null || next.IsOp(")") || next.IsOp("(")) && IsType(k.V))
					{
						put(CastType(k.V));
						if (next != null && next.IsOp("(")) i = Match(t, i + 1, b);
						continue;
					}
				}
				// dotted names
				bool afterDot = prev != null && prev.IsOp(".");
				if (afterDot) { put(k.K == TK.Ident ? Q(k.V) : k.V); continue; }
				int e = i; var parts = Name(t, ref e, b);
				bool isFunc = e < b && t[e].IsOp("(");
				if (parts.Count == 1 && k.K == TK.Word)
				{
					if (SysNames.Contains(k.V) && !isFunc) put(n.SysView(k.V.ToLowerInvariant(), n.Db));
					else put(isFunc || Keywords.Contains(k.V) ? k.V : Q(k.V));
				}
				else if (parts.Count == 1) put(Q(k.V));
				else if (updSet && depth == 0 && e < b && t[e].IsOp("=")) put(Q(parts.Last()));
				else if (parts.Count == 2 && (parts[0].Equals("dbo", StringComparison.OrdinalIgnoreCase) || parts[0].Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase)))
					put(Table(parts));
				else if (parts.Count == 2) put(Q(parts[0]) + "." + Q(parts[1]));
				else if (parts.Count == 3 && parts[0].Equals("dbo", StringComparison.OrdinalIgnoreCase)) put(Q(parts[1]) + "." + Q(parts[2]));
				else if (parts.Count == 3) put(Table(parts));
				else put(n.Schema(parts[0]) + string.Join(".", parts.Skip(2).Select(Q)));
				i = e - 1;
			}
			foreach (var l in limits) put("LIMIT " + l.lim);
			return sb.ToString();
		}

		static readonly HashSet<string> Types = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
			"int","integer","smallint","tinyint","bigint","bit","float","real","decimal","numeric","money","smallmoney",
			"char","varchar","nchar","nvarchar","text","ntext","datetime","smalldatetime","date","datetime2","time",
			"uniqueidentifier","varbinary","binary","image","sysname","xml" };
		public static bool IsType(string s) => Types.Contains(s);

		// T-SQL words passed on as they are; any other bare word is a name, quoted for SQLite (whose keywords differ)
		static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
			"SELECT","FROM","WHERE","AND","OR","NOT","IN","IS","NULL","LIKE","BETWEEN","EXISTS","AS","ON","JOIN","INNER","LEFT","RIGHT",
			"FULL","OUTER","CROSS","GROUP","BY","HAVING","ORDER","ASC","DESC","UNION","ALL","DISTINCT","CASE","WHEN","THEN","ELSE","END",
			"INSERT","INTO","VALUES","UPDATE","SET","DELETE","CAST","COLLATE","ESCAPE","DEFAULT","PRIMARY","KEY","UNIQUE","CHECK",
			"REFERENCES","CONSTRAINT","FOREIGN","TABLE","VIEW","INDEX","CREATE","DROP","ALTER","ADD","COLUMN","EXCEPT","INTERSECT",
			"CURRENT_TIMESTAMP","ANY","SOME","NOCASE","BEGIN","COMMIT","ROLLBACK","TRANSACTION","IF" };

		string ObjectId(List<Tok> t, int a, int b)
		{
			var args = Split(t, a, b);
			// Only a string literal first argument is resolved; a variable or expression gives
			// NULL here, where SQL Server's OBJECT_ID evaluates it.
			if (args.Count == 0 || t[args[0].a].K != TK.Str) return "NULL";
			var nt = Lexer.Lex(t[args[0].a].V); int i = 0;
			if (nt.Count == 0 || !nt[0].IsName) return "NULL";
			var parts = Name(nt, ref i, nt.Count);
			string db = parts.Count >= 3 ? parts[0] : n.Db;
			string sql = "(SELECT id FROM " + n.SysView("sysobjects", db) + " WHERE name = " + Lit(parts.Last());
			if (args.Count > 1 && t[args[1].a].K == TK.Str) sql += " AND xtype = " + Lit(t[args[1].a].V.Trim());
			return sql + ")";
		}
	}
}
