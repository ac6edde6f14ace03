/*
 * Sets up the shared test world and the helpers every test uses. Env is built once for the "app"
 * collection: it finds the repository root, lays out the sample server folders with a bash script,
 * starts the SQL server executable under mono on a free loopback port and waits for its
 * "listening" line; its static helpers then open SqlClient connections for queries, scalars and
 * drops. AppTest is the base of each test in that collection: before every test it rebuilds the
 * two Jet files with sqlite3, deletes the log, makes a numbered temporary folder and resets Ui,
 * and it offers helpers that insert configuration records or inspect backup files. Smtp is a
 * minimal SMTP server on one background thread that keeps each message body. Tests run one at a
 * time, since the assembly attribute turns off parallelization and every helper reads Env's static
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Ionic.Zip;
using SyriFen.AppCode;
using SyriFen.AppData;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyriFen.Tests
{
	/// <summary>
	/// Binds the "app" collection name to Env, so xUnit builds one Env before the first test of the
	/// collection and disposes it after the last.
	/// </summary>
	[CollectionDefinition("app")]
	public class AppCollection : ICollectionFixture<Env> { }

	/// <summary>
	/// One for all tests: the SQL Server stand-in on a free loopback port, on a fresh data folder holding
	/// the stubs/Diogene sample (DIR/sql, DIR/v3, DIR/v2); killed and the folder deleted at the end.
	/// </summary>
	public class Env : IDisposable
	{
		/// <summary>
		/// Set by the constructor and read by the static helpers, so they hold usable values only
		/// after the one Env has been built.
		/// </summary>
		public static string Root, Dir, Server, Exe;
		public static int Port;
		/// <summary>
		/// Login used by Cnn for every connection and typed into the restore form by the tests.
		/// </summary>
		public const string User = "sa", Password = "Diogene3!";
		/// <summary>
		/// Collects both output streams of the server process; it is locked because the two
		/// DataReceived handlers run on other threads, and it is quoted in the exception when
		/// startup fails.
		/// </summary>
		static readonly StringBuilder output = new StringBuilder();
		Process sql;

		public Env()
		{
			// Starts at the folder of the test assembly and walks up through parent folders until
			// one holds src/SyriFen.csproj; that folder is the root for every other path.
			Root = Path.GetDirectoryName(new Uri(typeof(Env).Assembly.CodeBase).LocalPath);
			while (!File.Exists(Path.Combine(Root, "src", "SyriFen.csproj"))) Root = Path.GetDirectoryName(Root);
			// Path of the already-built server executable; nothing here builds it.
			Exe = Path.Combine(Root, "stubs", "SqlServer", "bin", "Debug", "net48", "SqlServer.exe");
			// A GUID-named folder under the temp path, so each run gets its own data and Dispose
			// can delete it whole.
			Dir = Path.Combine(Path.GetTempPath(), "syrifen-tests-" + Guid.NewGuid().ToString("N"));
			Port = FreePort();
			Server = "127.0.0.1," + Port;
			// The layout script gets the data folder, the port and the executable, each quoted
			// with Q; Run throws on a non-zero exit, so a failed layout stops the fixture before
			// the server starts.
			Run("bash", Q(Path.Combine(Root, "stubs", "Diogene", "layout.sh")) + " " + Q(Dir) + " " + Port + " " + Q(Exe));

			// Runs the executable under mono with DIR/sql as its data folder; both streams are
			// redirected so their lines can be awaited and kept.
			sql = Process.Start(new ProcessStartInfo("mono", Q(Exe) + " --port " + Port + " --data " + Q(Path.Combine(Dir, "sql")))
				{ UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
			var ready = new ManualResetEventSlim();
			sql.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
			sql.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); if (e.Data != null && e.Data.StartsWith("listening")) ready.Set(); };
			// Reading starts only after both handlers are attached, so no early line is lost.
			sql.BeginOutputReadLine(); sql.BeginErrorReadLine();
			// Waits up to 60 seconds; on timeout Dispose kills the process and removes the folder,
			// and the collected output goes into the exception.
			if (!ready.Wait(60000)) { Dispose(); throw new Exception("SQL Server stand-in not listening: " + output); }
		}

		public void Dispose()
		{
			// Each step is wrapped so that a process already gone or a folder still in use does
			// not fail the teardown; the five-second wait lets the process release its files
			// before they are deleted.
			try { if (sql != null && !sql.HasExited) { sql.Kill(); sql.WaitForExit(5000); } } catch { }
			try { Directory.Delete(Dir, true); } catch { }
		}

		/// <summary>
		/// Quotes for a POSIX shell: the string is wrapped in single quotes and each inner quote
		/// becomes '\'' (close, escaped quote, reopen), so it's becomes 'it'\''s'.
		/// </summary>
		public static string Q(string s) { return "'" + s.Replace("'", "'\\''") + "'"; }

		public static string Run(string file, string args)
		{
			var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
			// Standard error is read asynchronously while standard output is read to the end, so a
			// child that fills one pipe cannot stall on the other; both texts are returned, error
			// first.
			string err = p.StandardError.ReadToEndAsync().Result + p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			if (p.ExitCode != 0) throw new Exception(file + " " + args + ": " + err);
			return err;
		}

		public static int FreePort()
		{
			// Binding port 0 lets the OS pick a free loopback port, which is read back and
			// released so the caller can bind it later.
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// <summary>
		/// Sample server folders laid out by the script, one for version 3 setups and one for
		/// version 2.
		/// </summary>
		public static string V3 { get { return Path.Combine(Dir, "v3"); } }
		public static string V2 { get { return Path.Combine(Dir, "v2"); } }
		public static string Script(string name) { return Path.Combine(Root, "stubs", "Diogene", name); }
		public static string Cnn(string db) { return DataAccess.BuildSqlConnectionString(Server, User, Password, db); }

		/// <summary>The rows of a query on the SQL Server stand-in, each as its values.</summary>
		public static List<object[]> Rows(string db, string query)
		{
			var rows = new List<object[]>();
			using (var c = new SqlConnection(Cnn(db)))
			{
				c.Open();
				using (var r = new SqlCommand(query, c).ExecuteReader())
					while (r.Read()) { var v = new object[r.FieldCount]; r.GetValues(v); rows.Add(v); }
			}
			return rows;
		}

		/// <summary>
		/// First column of the first row, or null when the query returns no rows.
		/// </summary>
		public static object Scalar(string db, string query) { var r = Rows(db, query); return r.Count == 0 ? null : r[0][0]; }

		public static void Exec(string db, string query)
		{
			using (var c = new SqlConnection(Cnn(db))) { c.Open(); new SqlCommand(query, c).ExecuteNonQuery(); }
		}

		/// <summary>
		/// True only when exactly one row in master's sysdatabases has that name.
		/// </summary>
		public static bool DbExists(string db) { return Convert.ToInt32(Scalar("master", "SELECT COUNT(*) FROM sysdatabases WHERE name = '" + db + "'")) == 1; }

		/// <summary>
		/// Drops only when the database is present, so a finally block can call it whether or not
		/// the test got as far as creating it.
		/// </summary>
		public static void Drop(string db) { if (DbExists(db)) Exec("master", "DROP DATABASE [" + db + "]"); }
	}

	/// <summary>
	/// Base of every test: fresh SyriFen.mdb/SyriFen.cat next to SyriFen.exe, no SyriFen.Log, a fresh
	/// temporary folder, message boxes recorded and answered by the defaults.
	/// </summary>
	[Collection("app")]
	public abstract class AppTest
	{
		/// <summary>
		/// Static across all test instances, so the temporary folders are numbered t1, t2, ...
		/// within one run.
		/// </summary>
		static int count;
		protected readonly string Tmp;

		protected AppTest(Env env)
		{
			foreach (string ext in new[] { "mdb", "cat" })
			{
				// Each Jet file next to the program is deleted, then recreated by piping its
				// script from src/JetFiles into sqlite3 through bash -c; the command is quoted
				// twice, once for each shell level.
				string file = AppUtils.Path() + "SyriFen." + ext;
				File.Delete(file);
				Env.Run("bash", "-c " + Env.Q("sqlite3 " + Env.Q(file) + " < " + Env.Q(Path.Combine(Env.Root, "src", "JetFiles", "SyriFen." + ext + ".sql"))));
			}
			// Deleted so that Log holds only what this test writes.
			File.Delete(AppUtils.FileLog());
			Tmp = Path.Combine(Env.Dir, "t" + ++count);
			Directory.CreateDirectory(Tmp);
			// Pooled connections from earlier tests may point at databases that were since dropped
			// or restored; clearing the pools gives each test fresh connections.
			SqlConnection.ClearAllPools();
			Ui.Reset();
		}

		/// <summary>
		/// File.ReadAllText throws if the test wrote no log, because the constructor deleted the
		/// file.
		/// </summary>
		protected static string Log { get { return File.ReadAllText(AppUtils.FileLog()); } }

		/// <summary>Settings record 1 for the given Diogene folder, and its companies read into SYS_Databases.</summary>
		protected static void Setup(int version, string updateScript = "", Smtp smtp = null)
		{
			var s = new SYS_Settings(AppUtils.CfgConnectionString);
			s.PK_IDRecord = 1;
			// Any version other than 3 takes the V2 folder here and the GestOld reader below.
			s._ServerPath = version == 3 ? Env.V3 : Env.V2;
			s._CreateScript = Env.Script("create.sql");
			s._UpdateScript = updateScript;
			s._IDVersion = version;
			if (smtp != null)
			{
				// With an Smtp given, log mail goes to that server on loopback so the test can
				// read what was sent.
				s._SmtpSendLog = true; s._SmtpServer = "127.0.0.1"; s._SmtpPort = smtp.Port.ToString();
				s._SmtpFrom = "backup@syrifen.it"; s._SmtpTo = "admin@syrifen.it";
			}
			// INSERT returns the affected row count; when that is not 1, ErrorDescription becomes
			// the assertion message.
			Assert.True(s.INSERT() == 1, s.ErrorDescription);
			Assert.True(version == 3 ? new GestNew().Read() : new GestOld().Read());
		}

		protected static void Backup(string backPath, byte naming, string copyPath = "", bool zip = false, bool delAfter = false, bool shrink = false)
		{
			var b = new SYS_Backup(AppUtils.CfgConnectionString);
			// naming goes into _tNaming; the tests use 1 and 3 and check the file names that
			// result.
			b.PK_IDRecord = 1; b._BackPath = backPath; b._tNaming = naming; b._CopyPath = copyPath; b._fZIP = zip; b._fDelAfter = delAfter; b._fShrink = shrink;
			Assert.Equal(1, b.INSERT());
		}

		protected static void Catalog(string table, string query)
		{
			var c = new CAT_TableList(AppUtils.CatConnectionString);
			// The query may name [iAnno] and [eAnno], which the export tests use to keep a range
			// of years.
			c._TbName = table; c._szQuery = query;
			Assert.Equal(1, c.INSERT());
		}

		protected static object Jet(string query)
		{
			// Runs on the settings Jet file and closes the connection before returning ZeroValue's
			// result.
			var z = new ZetaOleDb(AppUtils.CfgConnectionString, query, System.Data.CommandType.Text);
			object v = z.ZeroValue();
			z.Close();
			return v;
		}

		protected static SYS_Databases Database(string db)
		{
			var d = new SYS_Databases(AppUtils.CfgConnectionString);
			d.PK0_SQLServer = Env.Server; d.PK1_SQLDBName = db;
			// Null when no SYS_Databases row exists for db on Env.Server.
			return d.SELECT() ? d : null;
		}

		/// <summary>The backup header of a .BAK file: BackupName, BackupDescription, DatabaseName.</summary>
		protected static string[] Header(string bak)
		{
			using (var c = new SqlConnection(Env.Cnn("master")))
			{
				c.Open();
				using (var rd = new SqlCommand("RESTORE HEADERONLY FROM DISK = '" + bak + "'", c).ExecuteReader())
				{
					// Only the first row is read; the three columns come back as strings, in this
					// order.
					rd.Read();
					return new[] { rd["BackupName"].ToString(), rd["BackupDescription"].ToString(), rd["DatabaseName"].ToString() };
				}
			}
		}

		/// <summary>Restores a .BAK under a new name, its files in the temporary folder.</summary>
		protected void RestoreAs(string bak, string db)
		{
			// Each file listed by FILELISTONLY is moved to Tmp/db plus its position, so several
			// files get distinct targets: J3_CHECK gives J3_CHECK0, J3_CHECK1, and so on.
			var moves = Env.Rows("master", "RESTORE FILELISTONLY FROM DISK = '" + bak + "'")
				.Select((f, i) => "MOVE '" + f[0] + "' TO '" + Path.Combine(Tmp, db + i) + "'");
			Env.Exec("master", "RESTORE DATABASE [" + db + "] FROM DISK = '" + bak + "' WITH " + string.Join(", ", moves));
		}

		/// <summary>A copy of a one-set backup of the SQL Server stand-in (its own format) listing one more file.</summary>
		protected static void AddFile(string bak, string copy, string logical, string physical, string type)
		{
			using (var r = new BinaryReader(File.OpenRead(bak)))
			using (var w = new BinaryWriter(File.Create(copy)))
			{
				w.Write(r.ReadString()); w.Write(r.ReadString()); w.Write(r.ReadInt64()); // format, database, its id
				// Two optional strings, each stored as a flag followed by the string only when the
				// flag is true.
				for (int i = 0; i < 2; i++) { bool has = r.ReadBoolean(); w.Write(has); if (has) w.Write(r.ReadString()); } // name, description
				w.Write(r.ReadString()); // date
				// The count is written one higher, then the n existing entries of three strings
				// each (logical, physical, type) are copied, and the new entry is appended after
				// them.
				int n = r.ReadInt32(); w.Write(n + 1);
				for (int i = 0; i < 3 * n; i++) w.Write(r.ReadString());
				w.Write(logical); w.Write(physical); w.Write(type);
				// The length-prefixed data block follows the file list and is copied unchanged.
				int len = r.ReadInt32(); w.Write(len); w.Write(r.ReadBytes(len));
			}
		}

		/// <summary>The only entry of a ZIP, extracted into the temporary folder.</summary>
		protected string Unzip(string zip)
		{
			using (var z = ZipFile.Read(zip))
			{
				// Fails the test unless the archive holds exactly one entry; extraction into
				// Tmp/unzip overwrites whatever an earlier call left there.
				Assert.Single(z.Entries);
				var e = z.Entries.First();
				e.Extract(Path.Combine(Tmp, "unzip"), ExtractExistingFileAction.OverwriteSilently);
				return Path.Combine(Tmp, "unzip", e.FileName);
			}
		}
	}

	/// <summary>A small SMTP server on a free loopback port, recording the text of each message.</summary>
	public class Smtp : IDisposable
	{
		public readonly int Port;
		/// <summary>
		/// Locked on each add, since the serving thread writes while a test may read.
		/// </summary>
		public readonly List<string> Messages = new List<string>();
		readonly TcpListener listener;

		/// <summary>
		/// Tries random ports from 20000 to 29999 and steps upward until one binds, which stays
		/// under the limit the comment below gives; a SocketException from a taken port just moves
		/// on to the next one.
		/// </summary>
		public Smtp()
		{
			// SYS_Settings.SmtpPort is a Jet Short: a port under 32768
			for (Port = new Random().Next(20000, 30000); ; Port++)
				try { listener = new TcpListener(IPAddress.Loopback, Port); listener.Start(); break; }
				catch (SocketException) { }
			// Background thread, so a listener that is never disposed does not keep the test
			// process alive.
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve()
		{
			// Dispose stops the listener, which makes the blocked accept throw; the thread then
			// ends through one of the catches below.
			try
			{
				// Serves one client at a time and answers every command other than DATA and QUIT
				// with a success code.
				while (true)
					using (var client = listener.AcceptTcpClient())
					using (var stream = client.GetStream())
					{
						var rd = new StreamReader(stream, Encoding.ASCII);
						var wr = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
						wr.WriteLine("220 localhost SMTP");
						string line;
						while ((line = rd.ReadLine()) != null)
						{
							string cmd = line.Split(' ')[0].ToUpperInvariant();
							if (cmd == "DATA")
							{
								wr.WriteLine("354 End data with <CR><LF>.<CR><LF>");
								// Reads up to the lone "." line and undoes dot-stuffing, so a line
								// "..x" is stored as ".x".
								var text = new StringBuilder();
								while ((line = rd.ReadLine()) != null && line != ".") text.AppendLine(line.StartsWith("..") ? line.Substring(1) : line);
								lock (Messages) Messages.Add(text.ToString());
								wr.WriteLine("250 OK");
							}
							else if (cmd == "QUIT") { wr.WriteLine("221 Bye"); break; }
							else if (cmd == "EHLO" || cmd == "HELO") wr.WriteLine("250 localhost");
							else wr.WriteLine("250 OK");
						}
					}
			}
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
			catch (InvalidOperationException) { }
		}

		public void Dispose() { listener.Stop(); }
	}
}
