// Stand-in for Microsoft SQL Server (TDS over SQLite) for this project's runs and tests:
// the console program. It listens on 127.0.0.1 for SqlClient (TDS 7.4) or runs a T-SQL script file.
//   SqlServer.exe [--port 14330] [--data DIR] [--user sa] [--password Diogene3!] [--script FILE [--database NAME]]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStandIn
{
	static class Program
	{
		static int Main(string[] args)
		{
			int port = 14330; string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".syrifen-sql");
			string script = null, database = "master";
			for (int i = 0; i < args.Length; i++)
			{
				string v = i + 1 < args.Length ? args[i + 1] : null;
				switch (args[i].ToLowerInvariant())
				{
					case "--port": port = int.Parse(v); i++; break;
					case "--data": data = v; i++; break;
					case "--user": Server.User = v; i++; break;
					case "--password": Server.Password = v; i++; break;
					case "--script": script = v; i++; break;
					case "--database": database = v; i++; break;
					default:
						Console.Error.WriteLine("usage: SqlServer.exe [--port N] [--data DIR] [--user NAME] [--password PWD] [--script FILE [--database NAME]]");
						return 2;
				}
			}
			Server.Init(data);
			return script != null ? RunScript(script, database) : Listen(port);
		}

		static int Listen(int port)
		{
			var l = new TcpListener(IPAddress.Loopback, port);
			l.Start();
			Console.WriteLine("listening on 127.0.0.1," + ((IPEndPoint)l.LocalEndpoint).Port);
			Console.Out.Flush();
			while (true)
			{
				var c = l.AcceptTcpClient();
				c.NoDelay = true;
				new Thread(new TdsConn(c).Run) { IsBackground = true }.Start();
			}
		}

		// Runs a T-SQL file batch by batch (batches end at lines that are GO); result sets go to stdout.
		static int RunScript(string file, string database)
		{
			var ses = new Session(database) { Sink = new ConsoleSink() };
			int n = 0;
			try
			{
				if (Server.FindDb(database) == null) throw new SqlErr(4060, "Cannot open database \"" + database + "\". The database does not exist.", 11);
				foreach (var batch in Regex.Split(File.ReadAllText(file), @"^[ \t]*GO[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
				{
					n++;
					if (batch.Trim().Length == 0) continue;
					try { ses.Batch(batch, new Scope()); }
					finally { ses.CloseConn(); }
				}
				return 0;
			}
			catch (SqlErr e)
			{
				Console.Error.WriteLine(file + ": batch " + n + ": Msg " + e.Number + ", Level " + e.Class + ": " + e.Message);
				return 1;
			}
			catch (ReturnSignal) { return 0; }
		}

		class ConsoleSink : ISink
		{
			public void Rows(Rs rs)
			{
				Console.WriteLine(string.Join("\t", rs.Cols.ConvertAll(c => c.Name)));
				foreach (var r in rs.Rows) Console.WriteLine(string.Join("\t", Array.ConvertAll(r, v => v is DBNull ? "NULL" : v is DateTime d ? d.ToString(Server.DateFmt) : Types.Str(v))));
			}
			public void Count(long n, ushort cmd) { }
			public void Info(int number, string msg) => Console.WriteLine(msg);
			public void DbChanged(string nw, string old) { }
		}
	}
}
