// Stand-in for Microsoft SQL Server (TDS over SQLite) for this project's runs and tests:
// BACKUP DATABASE, RESTORE HEADERONLY / FILELISTONLY / DATABASE, DBCC SHRINKDATABASE.
// A backup file (the stand-in's own format) holds backup sets: database name, backup name, description,
// date, the file list (logical name, physical name, type) and the SQLite bytes of the database.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
	class BackupSet
	{
		public string Db, Name, Description, Date; public long DbId;
		public List<(string logical, string physical, string type)> Files = new List<(string, string, string)>();
		public byte[] Content;
		const string Magic = "SyriFen SQL Server stand-in backup 1";

		public static List<BackupSet> Read(string path, string shown)
		{
			var l = new List<BackupSet>();
			try
			{
				using (var r = new BinaryReader(File.OpenRead(path)))
				{
					if (r.ReadString() != Magic) throw new InvalidDataException();
					while (r.BaseStream.Position < r.BaseStream.Length)
					{
						var b = new BackupSet { Db = r.ReadString(), DbId = r.ReadInt64(), Name = Opt(r), Description = Opt(r), Date = r.ReadString() };
						int n = r.ReadInt32();
						for (int i = 0; i < n; i++) b.Files.Add((r.ReadString(), r.ReadString(), r.ReadString()));
						b.Content = r.ReadBytes(r.ReadInt32());
						l.Add(b);
					}
				}
			}
			catch (Exception e) when (e is FileNotFoundException || e is DirectoryNotFoundException)
			{
				throw new SqlErr(3201, "Cannot open backup device '" + shown + "'. Operating system error 2(The system cannot find the file specified.).");
			}
			catch (Exception e) when (e is InvalidDataException || e is EndOfStreamException || e is IOException)
			{
				throw new SqlErr(3241, "The media family on device '" + shown + "' is incorrectly formed. SQL Server cannot process this media family.");
			}
			return l;
		}

		static string Opt(BinaryReader r) => r.ReadBoolean() ? r.ReadString() : null;
		static void Opt(BinaryWriter w, string s) { w.Write(s != null); if (s != null) w.Write(s); }

		public static void Write(string path, IEnumerable<BackupSet> sets)
		{
			using (var w = new BinaryWriter(File.Create(path)))
			{
				w.Write(Magic);
				foreach (var b in sets)
				{
					w.Write(b.Db); w.Write(b.DbId); Opt(w, b.Name); Opt(w, b.Description); w.Write(b.Date);
					w.Write(b.Files.Count);
					foreach (var f in b.Files) { w.Write(f.logical); w.Write(f.physical); w.Write(f.type); }
					w.Write(b.Content.Length); w.Write(b.Content);
				}
			}
		}
	}

	partial class Session
	{
		// Options of BACKUP/RESTORE: the device path and the WITH list (NAME = x, MOVE 'a' TO 'b', flags).
		class Opts
		{
			public string Db, Disk; public Dictionary<string, object> With = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			public List<(string from, string to)> Moves = new List<(string, string)>();
		}

		Opts Parse(Simple s, Scope sc, int i, bool named)
		{
			var t = s.T; var o = new Opts();
			if (named)
			{
				if (i >= t.Count) throw SqlErr.Syntax(t[i - 1].V);
				o.Db = t[i].K == TK.Var ? Types.Str(Eval(t, i, i + 1, sc)) : t[i].V; i++;
			}
			if (i >= t.Count || !(t[i].Is("TO") || t[i].Is("FROM"))) throw SqlErr.Syntax(i < t.Count ? t[i].V : t[i - 1].V);
			i++;
			if (i + 2 >= t.Count || !t[i].Is("DISK") || !t[i + 1].IsOp("=")) throw NotSupported(s);
			o.Disk = Types.Str(Eval(t, i + 2, i + 3, sc)); i += 3;
			if (i < t.Count && t[i].IsOp(",")) throw NotSupported(s); // striped media sets
			if (i < t.Count)
			{
				if (!t[i].Is("WITH")) throw SqlErr.Syntax(t[i].V);
				foreach (var (a, b) in Tr.Split(t, i + 1, t.Count))
				{
					if (t[a].Is("MOVE"))
					{
						int to = a + 1; while (to < b && !t[to].Is("TO")) to++;
						if (to >= b) throw SqlErr.Syntax("MOVE");
						o.Moves.Add((Types.Str(Eval(t, a + 1, to, sc)), Types.Str(Eval(t, to + 1, b, sc))));
					}
					else o.With[t[a].V] = b - a >= 3 && t[a + 1].IsOp("=") ? Eval(t, a + 2, b, sc) : true;
				}
			}
			return o;
		}

		void Backup(Simple s, Scope sc)
		{
			if (s.T.Count < 2 || !s.T[1].Is("DATABASE")) throw NotSupported(s);
			var o = Parse(s, sc, 2, true);
			var d = Server.FindDb(o.Db) ?? throw new SqlErr(911, "Database '" + o.Db + "' does not exist. Make sure that the name is entered correctly.");
			string path = Server.MapPath(o.Disk);
			if (!Directory.Exists(Path.GetDirectoryName(path)))
				throw new SqlErr(3201, "Cannot open backup device '" + o.Disk + "'. Operating system error 3(The system cannot find the path specified.).");
			var sets = File.Exists(path) && !o.With.ContainsKey("INIT") && !o.With.ContainsKey("FORMAT") ? BackupSet.Read(path, o.Disk) : new List<BackupSet>();
			var set = new BackupSet { Db = d.Name, DbId = d.Id, Date = DateTime.Now.ToString(Server.DateFmt),
				Name = o.With.TryGetValue("NAME", out var n) && !(n is DBNull) ? Types.Str(n) : null,
				Description = o.With.TryGetValue("DESCRIPTION", out var ds) && !(ds is DBNull) ? Types.Str(ds) : null,
				Content = File.ReadAllBytes(Server.MapPath(d.DataFile)) };
			set.Files.Add((d.DataLogical, d.DataFile, "D"));
			set.Files.Add((d.LogLogical, d.LogFile, "L"));
			sets.Add(set);
			BackupSet.Write(path, sets);
			long pages = (set.Content.Length + 8191) / 8192;
			Sink?.Info(4035, "Processed " + pages + " pages for database '" + d.Name + "', file '" + d.DataLogical + "' on file " + sets.Count + ".");
			// The elapsed time is always reported as 0.010 seconds, whereas SQL Server reports the
			// time actually taken.
			Sink?.Info(3014, "BACKUP DATABASE successfully processed " + pages + " pages in 0.010 seconds.");
		}

		void Restore(Simple s, Scope sc)
		{
			var t = s.T; if (t.Count < 2) throw SqlErr.Syntax("RESTORE");
			string what = t[1].Up;
			// RESTORE LOG is refused here, whereas SQL Server restores transaction log backups.
			if (what == "LOG") throw NotSupported(s);
			var o = Parse(s, sc, 2, what == "DATABASE");
			var sets = BackupSet.Read(Server.MapPath(o.Disk), o.Disk);
			int fileNo = o.With.TryGetValue("FILE", out var fv) ? Convert.ToInt32(fv) : 1;
			BackupSet Set() => fileNo >= 1 && fileNo <= sets.Count ? sets[fileNo - 1]
				: throw new SqlErr(3206, "No entry in sysdevices for backup device '" + o.Disk + "'. Update sysdevices and rerun statement.");
			switch (what)
			{
				case "HEADERONLY":
					{
						var rs = new Rs();
						// HEADERONLY returns only these eight columns; SQL Server's result set has
						// many more, such as ServerName and BackupFinishDate.
						foreach (var (c, ty) in new[] { ("BackupName", "nvarchar"), ("BackupDescription", "nvarchar"), ("BackupType", "smallint"), ("Position", "smallint"),
							("DeviceType", "tinyint"), ("DatabaseName", "nvarchar"), ("BackupSize", "decimal"), ("BackupStartDate", "datetime") })
							rs.Cols.Add(new Col { Name = c, Type = ty, Prec = 20 });
						short pos = 0;
						foreach (var b in sets)
							rs.Rows.Add(new object[] { (object)b.Name ?? DBNull.Value, (object)b.Description ?? DBNull.Value, (short)1, ++pos, (byte)2, b.Db,
								(decimal)b.Content.Length, Types.Conv(b.Date, new Col { Type = "datetime" }) });
						Emit(rs);
						return;
					}
				case "FILELISTONLY":
					{
						var b = Set(); var rs = new Rs();
						// FILELISTONLY returns only these seven columns; SQL Server's result set
						// also has columns such as CreateLSN and UniqueId.
						foreach (var (c, ty) in new[] { ("LogicalName", "nvarchar"), ("PhysicalName", "nvarchar"), ("Type", "nvarchar"), ("FileGroupName", "nvarchar"),
							("Size", "decimal"), ("MaxSize", "decimal"), ("FileId", "bigint") })
							rs.Cols.Add(new Col { Name = c, Type = ty, Prec = 20, Scale = 0 });
						long id = 0;
						foreach (var f in b.Files)
							rs.Rows.Add(new object[] { f.logical, f.physical, f.type, f.type == "D" ? "PRIMARY" : (object)DBNull.Value,
								f.type == "D" ? (decimal)b.Content.Length : 0m, 35184372080640m, ++id });
						Emit(rs);
						return;
					}
				case "DATABASE": break;
				default: throw NotSupported(s);
			}
			var set = Set();
			var existing = Server.FindDb(o.Db);
			if (existing != null && !o.With.ContainsKey("REPLACE") && !existing.Name.Equals(set.Db, StringComparison.OrdinalIgnoreCase))
				throw new SqlErr(3154, "The backup set holds a backup of a database other than the existing '" + existing.Name + "' database.");
			// Only the session's own current database counts as in use here, whereas SQL Server
			// also refuses when any other connection is using the database.
			if (existing != null && existing.Name.Equals(Db, StringComparison.OrdinalIgnoreCase))
				throw new SqlErr(3101, "Exclusive access could not be obtained because the database is in use.");
			foreach (var m in o.Moves)
				if (!set.Files.Any(f => f.logical.Equals(m.from, StringComparison.OrdinalIgnoreCase)))
					throw new SqlErr(3234, "Logical file '" + m.from + "' is not part of database '" + o.Db + "'. Use RESTORE FILELISTONLY to list the logical file names.");
			string To((string logical, string physical, string type) f) => o.Moves.FirstOrDefault(m => m.from.Equals(f.logical, StringComparison.OrdinalIgnoreCase)).to ?? f.physical;
			string Target(string type) => To(set.Files.First(x => x.type == type));
			for (int a = 0; a < set.Files.Count; a++)
				for (int b = a + 1; b < set.Files.Count; b++)
					if (Server.MapPath(To(set.Files[a])) == Server.MapPath(To(set.Files[b])))
						throw new SqlErr(3176, "File '" + To(set.Files[b]) + "' is claimed by '" + set.Files[b].logical + "'(" + (b + 1) + ") and '" + set.Files[a].logical + "'(" + (a + 1) + "). The WITH MOVE clause can be used to relocate one or more files.");
			var d = new DbInfo { Name = existing?.Name ?? o.Db, Id = existing?.Id ?? 0,
				DataLogical = set.Files.First(f => f.type == "D").logical, LogLogical = set.Files.First(f => f.type == "L").logical,
				DataFile = Target("D"), LogFile = Target("L") };
			if (existing != null) CloseConn();
			MakeFiles(d, set.Content);
			if (existing != null)
			{
				foreach (var f in new[] { existing.DataFile, existing.LogFile })
					if (Server.MapPath(f) != Server.MapPath(d.DataFile) && Server.MapPath(f) != Server.MapPath(d.LogFile) && File.Exists(Server.MapPath(f))) File.Delete(Server.MapPath(f));
				Server.RemoveDb(existing.Name);
			}
			Server.AddDb(d);
			long pages = (set.Content.Length + 8191) / 8192;
			Sink?.Info(4035, "Processed " + pages + " pages for database '" + d.Name + "', file '" + d.DataLogical + "' on file " + fileNo + ".");
			Sink?.Info(3014, "RESTORE DATABASE successfully processed " + pages + " pages in 0.010 seconds.");
		}

		void Dbcc(Simple s)
		{
			var t = s.T;
			if (t.Count < 2 || !(t[1].Is("SHRINKDATABASE") || t[1].Is("SHRINKFILE"))) throw NotSupported(s);
			string name = Db;
			if (t[1].Is("SHRINKDATABASE") && t.Count > 3 && t[2].IsOp("(") && !(t[3].K == TK.Num && t[3].V == "0"))
				name = t[3].K == TK.Str || t[3].IsName ? t[3].V : Db;
			var d = Server.FindDb(name) ?? throw new SqlErr(2520, "Could not find database '" + name + "'. The database either does not exist, or was dropped before a statement tried to use it.");
			if (attached.Contains(d.Name)) CloseConn();
			// Any target percentage or file argument is ignored and the whole file is compacted
			// with VACUUM, unlike SQL Server, which honours the target percent and, for
			// SHRINKFILE, the named file.
			if (d.Name.Equals(Db, StringComparison.OrdinalIgnoreCase)) NonQuery("VACUUM");
			else using (var c = Server.Open(Server.MapPath(d.DataFile))) Server.Exec(c, "VACUUM");
		}
	}
}
