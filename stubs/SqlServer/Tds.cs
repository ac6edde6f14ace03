// Stand-in for Microsoft SQL Server (TDS over SQLite) for this project's runs and tests:
// the TDS 7.4 side (MS-TDS): PRELOGIN (no encryption), LOGIN7, SQL batches, RPC (sp_executesql and
// stored procedures), attention; answers as tokens (COLMETADATA, ROW, DONE*, ERROR, INFO, ENVCHANGE, RETURNSTATUS).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
	// Little-endian token buffer.
	class Tokens : ISink
	{
		readonly MemoryStream ms = new MemoryStream();
		readonly BinaryWriter w;
		public bool InProc, Failed;
		public Tokens() { w = new BinaryWriter(ms, Encoding.Unicode); }
		public byte[] Bytes => ms.ToArray();
		static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

		public void B(byte b) => w.Write(b);
		public void U16(int v) => w.Write((ushort)v);
		public void BVar(string s) { w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
		public void USVar(string s) { w.Write((ushort)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

		// A token with a USHORT length after its type byte.
		void Sized(byte type, Action<BinaryWriter> body)
		{
			var m = new MemoryStream(); var bw = new BinaryWriter(m, Encoding.Unicode); body(bw); bw.Flush();
			w.Write(type); w.Write((ushort)m.Length); w.Write(m.ToArray());
		}

		public void Env(byte type, string nw, string old) => Sized(0xE3, b => { b.Write(type); Bv(b, nw); Bv(b, old); });
		static void Bv(BinaryWriter b, string s) { b.Write((byte)s.Length); b.Write(Encoding.Unicode.GetBytes(s)); }

		public void EnvCollation() => Sized(0xE3, b => { b.Write((byte)7); b.Write((byte)5); b.Write(Collation); b.Write((byte)0); });
		public void EnvReset() => Sized(0xE3, b => { b.Write((byte)18); b.Write((byte)0); b.Write((byte)0); });

		public void Message(byte token, int number, byte cls, string msg) => Sized(token, b =>
		{
			b.Write(number); b.Write((byte)1); b.Write(cls);
			b.Write((ushort)msg.Length); b.Write(Encoding.Unicode.GetBytes(msg));
			// Every message reports line number 1 and an empty procedure name, whereas SQL Server
			// reports the line of the batch and the procedure in which the message arose.
			Bv(b, "SYRIFEN"); Bv(b, ""); b.Write(1);
		});

		public void Error(SqlErr e) { Failed = true; Message(0xAA, e.Number, e.Class, e.Message); }
		public void LoginAck() => Sized(0xAD, b =>
		{
			b.Write((byte)1); b.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
			Bv(b, "Microsoft SQL Server"); b.Write(new byte[] { 16, 0, 0x07, 0xD0 });
		});

		public void Done(byte token, int status, ushort cmd, long count) { w.Write(token); U16(status); U16(cmd); w.Write(count); }
		public void ReturnStatus(int v) { w.Write((byte)0x79); w.Write(v); }

		// ---- ISink ----
		public void Info(int number, string msg) => Message(0xAB, number, 0, msg);
		public void DbChanged(string nw, string old) { Env(1, nw, old); Info(5701, "Changed database context to '" + nw + "'."); }
		public void Count(long n, ushort cmd) => Done(InProc ? (byte)0xFF : (byte)0xFD, 0x11, cmd, n);

		public void Rows(Rs rs)
		{
			// A column is sent in its max (PLP) form only when a value in this result is longer
			// than 4000 characters or 8000 bytes; SQL Server decides this from the column's
			// declared type instead.
			foreach (var c in rs.Cols)
				if (c.Type == "nvarchar") c.Plp = rs.Rows.Any(r => r[rs.Cols.IndexOf(c)] is string s && s.Length > 4000);
				else if (c.Type == "varbinary") c.Plp = rs.Rows.Any(r => r[rs.Cols.IndexOf(c)] is byte[] b && b.Length > 8000);
			w.Write((byte)0x81); U16(rs.Cols.Count);
			foreach (var c in rs.Cols)
			{
				w.Write(0); U16(0x0009); // user type; nullable, updatable unknown
				switch (c.Type)
				{
					case "int": B(0x26); B(4); break;
					case "smallint": B(0x26); B(2); break;
					case "tinyint": B(0x26); B(1); break;
					case "bigint": B(0x26); B(8); break;
					case "bit": B(0x68); B(1); break;
					case "float": B(0x6D); B(8); break;
					case "money": B(0x6E); B(8); break;
					case "datetime": B(0x6F); B(8); break;
					case "decimal": B(0x6A); B(17); B(c.Prec); B(c.Scale); break;
					case "varbinary": B(0xA5); U16(c.Plp ? 0xFFFF : 8000); break;
					default: B(0xE7); U16(c.Plp ? 0xFFFF : 8000); w.Write(Collation); break;
				}
				BVar(c.Name);
			}
			foreach (var r in rs.Rows)
			{
				w.Write((byte)0xD1);
				for (int i = 0; i < r.Length; i++) Value(rs.Cols[i], r[i]);
			}
			Done(InProc ? (byte)0xFF : (byte)0xFD, 0x11, 0xC1, rs.Rows.Count);
		}

		void Value(Col c, object v)
		{
			bool nul = v == null || v is DBNull;
			switch (c.Type)
			{
				case "int": if (nul) B(0); else { B(4); w.Write((int)v); } return;
				case "smallint": if (nul) B(0); else { B(2); w.Write((short)v); } return;
				case "tinyint": if (nul) B(0); else { B(1); w.Write((byte)v); } return;
				case "bigint": if (nul) B(0); else { B(8); w.Write((long)v); } return;
				case "bit": if (nul) B(0); else { B(1); B((byte)((bool)v ? 1 : 0)); } return;
				case "float": if (nul) B(0); else { B(8); w.Write((double)v); } return;
				case "money":
					if (nul) { B(0); return; }
					long m = (long)Math.Round((decimal)v * 10000m); B(8); w.Write((int)(m >> 32)); w.Write((uint)m); return;
				case "datetime":
					{
						if (nul) { B(0); return; }
						var d = (DateTime)v; var b = new DateTime(1900, 1, 1);
						int days = (int)Math.Floor((d - b).TotalDays); long ticks = (long)Math.Round((d - b.AddDays(days)).TotalMilliseconds * 0.3);
						if (ticks >= 25920000) { days++; ticks = 0; }
						B(8); w.Write(days); w.Write((uint)ticks); return;
					}
				case "decimal":
					{
						if (nul) { B(0); return; }
						var d = (decimal)v; var n = BigInteger.Abs(new BigInteger(Math.Round(d * Pow10(c.Scale))));
						var bytes = n.ToByteArray(); var mag = new byte[16]; Array.Copy(bytes, mag, Math.Min(16, bytes.Length));
						B(17); B((byte)(d < 0 ? 0 : 1)); w.Write(mag); return;
					}
				case "varbinary": Bytes2(c, nul ? null : (byte[])v); return;
				default: Bytes2(c, nul ? null : Encoding.Unicode.GetBytes((string)v)); return;
			}
		}

		static decimal Pow10(int n) { decimal r = 1; while (n-- > 0) r *= 10; return r; }

		void Bytes2(Col c, byte[] b)
		{
			if (!c.Plp) { if (b == null) U16(0xFFFF); else { U16(b.Length); w.Write(b); } return; }
			if (b == null) { w.Write(ulong.MaxValue); return; }
			w.Write((ulong)b.Length);
			if (b.Length > 0) { w.Write(b.Length); w.Write(b); }
			w.Write(0);
		}
	}

	// One client connection.
	class TdsConn
	{
		readonly Stream s; readonly TcpClient client;
		int packetSize = 4096; byte packetId;
		Session ses; string loginDb;

		public TdsConn(TcpClient c) { client = c; s = c.GetStream(); }

		public void Run()
		{
			try
			{
				while (true)
				{
					var (type, status, data) = ReadMessage();
					if (data == null) return;
					if (ses != null && (status & 0x18) != 0) ses.Reset(loginDb);
					switch (type)
					{
						case 0x12: Prelogin(); break;
						case 0x10: if (!Login(data)) return; break;
						case 0x01: Request(data, status, false); break;
						case 0x03: Request(data, status, true); break;
						case 0x06: { var t = new Tokens(); t.Done(0xFD, 0x20, 0, 0); Send(t.Bytes); break; }
						// Transaction manager requests always fail here, while SQL Server carries
						// out the begin, commit and rollback requests that clients send this way.
						case 0x0E: { var t = new Tokens(); t.Error(new SqlErr(40000, "This SQL Server stand-in has no transaction manager requests.")); t.Done(0xFD, 0x02, 0, 0); Send(t.Bytes); break; }
						default: return;
					}
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			catch (Exception e) { Console.Error.WriteLine("connection error: " + e); }
			finally { lock (Server.Lock) ses?.CloseConn(); client.Close(); }
		}

		byte[] ReadN(int n)
		{
			var b = new byte[n]; int got = 0;
			while (got < n) { int r = s.Read(b, got, n - got); if (r <= 0) return null; got += r; }
			return b;
		}

		(byte type, byte status, byte[] data) ReadMessage()
		{
			var all = new MemoryStream(); byte type = 0, status = 0; bool first = true;
			while (true)
			{
				var h = ReadN(8); if (h == null) return (0, 0, null);
				int len = (h[2] << 8) | h[3];
				var body = ReadN(len - 8); if (body == null) return (0, 0, null);
				if (first) { type = h[0]; status = h[1]; first = false; }
				all.Write(body, 0, body.Length);
				if ((h[1] & 0x01) != 0) return (type, status, all.ToArray());
			}
		}

		void Send(byte[] data, byte type = 0x04)
		{
			int max = packetSize - 8, off = 0;
			do
			{
				int n = Math.Min(max, data.Length - off); bool last = off + n >= data.Length;
				var p = new byte[n + 8];
				p[0] = type; p[1] = (byte)(last ? 1 : 0); p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[4] = 0; p[5] = 51; p[6] = ++packetId; p[7] = 0;
				Array.Copy(data, off, p, 8, n); s.Write(p, 0, p.Length); off += n;
			} while (off < data.Length);
			s.Flush();
		}

		void Prelogin()
		{
			// VERSION, ENCRYPTION (2: not supported), INSTOPT, THREADID, MARS
			var opts = new (byte token, byte[] data)[] { (0, new byte[] { 16, 0, 0x07, 0xD0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, new byte[0]), (4, new byte[] { 0 }) };
			// The reply never offers encryption and reports MARS as off, unlike SQL Server, which
			// can negotiate TLS at this step.
			var m = new MemoryStream(); int off = opts.Length * 5 + 1;
			foreach (var o in opts) { m.WriteByte(o.token); m.WriteByte((byte)(off >> 8)); m.WriteByte((byte)off); m.WriteByte(0); m.WriteByte((byte)o.data.Length); off += o.data.Length; }
			m.WriteByte(0xFF);
			foreach (var o in opts) m.Write(o.data, 0, o.data.Length);
			Send(m.ToArray());
		}

		static string Ucs2(byte[] d, int at) { int off = BitConverter.ToUInt16(d, at), len = BitConverter.ToUInt16(d, at + 2); return Encoding.Unicode.GetString(d, off, len * 2); }

		bool Login(byte[] d)
		{
			int req = BitConverter.ToInt32(d, 8);
			string user = Ucs2(d, 40), db = Ucs2(d, 68);
			int poff = BitConverter.ToUInt16(d, 44), plen = BitConverter.ToUInt16(d, 46);
			var pb = new byte[plen * 2];
			for (int i = 0; i < pb.Length; i++) { int x = d[poff + i] ^ 0xA5; pb[i] = (byte)(((x & 0x0F) << 4) | (x >> 4)); }
			string pwd = Encoding.Unicode.GetString(pb);
			var t = new Tokens();
			bool ok = user.Equals(Server.User, StringComparison.OrdinalIgnoreCase) && pwd == Server.Password;
			DbInfo info = null;
			if (ok)
			{
				lock (Server.Lock) info = Server.FindDb(db == "" ? "master" : db);
				if (info == null) t.Message(0xAA, 4060, 11, "Cannot open database \"" + db + "\" requested by the login. The login failed.");
			}
			if (!ok || info == null)
			{
				t.Message(0xAA, 18456, 14, "Login failed for user '" + user + "'.");
				t.Done(0xFD, 0x02, 0, 0); Send(t.Bytes); return false;
			}
			loginDb = info.Name; ses = new Session(loginDb);
			t.Env(1, info.Name, "master"); t.Info(5701, "Changed database context to '" + info.Name + "'.");
			t.EnvCollation();
			t.Env(2, "us_english", ""); t.Info(5703, "Changed language setting to us_english.");
			t.LoginAck();
			int size = req >= 512 && req <= 32767 ? req : 4096;
			t.Env(4, size.ToString(), "4096");
			t.Done(0xFD, 0, 0, 0);
			Send(t.Bytes);
			packetSize = size;
			return true;
		}

		void Request(byte[] d, byte status, bool rpc)
		{
			var t = new Tokens { InProc = rpc };
			if ((status & 0x18) != 0) t.EnvReset();
			int pos = BitConverter.ToInt32(d, 0); // ALL_HEADERS
			lock (Server.Lock)
			{
				ses.Sink = t;
				try
				{
					if (!rpc) ses.Batch(Encoding.Unicode.GetString(d, pos, d.Length - pos), new Scope());
					else Rpc(new BinaryReader(new MemoryStream(d, pos, d.Length - pos), Encoding.Unicode), t);
				}
				catch (SqlErr e) { t.Error(e); }
				catch (ReturnSignal) { }
				catch (Exception e) when (!(e is IOException)) { t.Error(new SqlErr(50000, e.Message)); Console.Error.WriteLine(e); }
				finally { ses.CloseConn(); ses.Sink = null; }
			}
			t.Done(rpc ? (byte)0xFE : (byte)0xFD, t.Failed ? 0x02 : 0, 0, 0);
			Send(t.Bytes);
		}

		void Rpc(BinaryReader r, Tokens t)
		{
			int nameLen = r.ReadUInt16(); string name;
			if (nameLen == 0xFFFF)
			{
				int id = r.ReadUInt16();
				// Only procedure id 10 is understood here; SQL Server also accepts its other
				// well-known ids, such as those for prepare, execute and the cursor procedures.
				if (id != 10) throw new SqlErr(40000, "This SQL Server stand-in has no RPC procedure id " + id + ".");
				name = "sp_executesql";
			}
			else name = Encoding.Unicode.GetString(r.ReadBytes(nameLen * 2));
			r.ReadUInt16(); // option flags
			var args = new List<Arg>();
			while (r.BaseStream.Position < r.BaseStream.Length)
			{
				int nl = r.ReadByte();
				if (nl == 0xFF) break; // batch separator: one RPC per request here
				string pn = Encoding.Unicode.GetString(r.ReadBytes(nl * 2));
				byte st = r.ReadByte();
				var v = ReadValue(r);
				args.Add(new Arg { Name = pn == "" ? null : pn, Value = v, OutVar = (st & 1) != 0 ? pn : null });
			}
			var toks = Lexer.Lex(name); int i = 0;
			var parts = Tr.Name(toks, ref i, toks.Count);
			var outs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			int ret = ses.Call(parts.Count >= 3 ? parts[0] : null, parts.Last(), args, outs);
			// Output parameter values gathered in outs are never sent back, because only
			// RETURNSTATUS is written; SQL Server sends a RETURNVALUE token for each output
			// parameter.
			t.ReturnStatus(ret);
		}

		// A parameter value: TYPE_INFO and data of the types SqlClient sends for parameters.
		static object ReadValue(BinaryReader r)
		{
			byte ty = r.ReadByte();
			switch (ty)
			{
				case 0x1F: return DBNull.Value;
				case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: // INTN BITN FLTN MONEYN DATETIMN GUID
					{
						r.ReadByte(); int len = r.ReadByte();
						if (len == 0) return DBNull.Value;
						switch (ty)
						{
							case 0x26: return len == 1 ? (object)r.ReadByte() : len == 2 ? (object)r.ReadInt16() : len == 4 ? (object)r.ReadInt32() : r.ReadInt64();
							case 0x68: return r.ReadByte() != 0;
							case 0x6D: return len == 4 ? r.ReadSingle() : r.ReadDouble();
							case 0x6E: return (len == 4 ? r.ReadInt32() : ((long)r.ReadInt32() << 32) | r.ReadUInt32()) / 10000m;
							case 0x24: return new Guid(r.ReadBytes(16));
							default:
								if (len == 4) return new DateTime(1900, 1, 1).AddDays(r.ReadUInt16()).AddMinutes(r.ReadUInt16());
								int d = r.ReadInt32(); uint ticks = r.ReadUInt32();
								return new DateTime(1900, 1, 1).AddDays(d).AddMilliseconds(Math.Round(ticks / 0.3));
						}
					}
				case 0x6A: case 0x6C: // DECIMALN NUMERICN
					{
						r.ReadByte(); r.ReadByte(); int scale = r.ReadByte(), len = r.ReadByte();
						if (len == 0) return DBNull.Value;
						bool pos = r.ReadByte() == 1;
						decimal v = (decimal)new BigInteger(r.ReadBytes(len - 1).Concat(new byte[] { 0 }).ToArray());
						for (int i = 0; i < scale; i++) v /= 10;
						return pos ? v : -v;
					}
				case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD: // NVARCHAR NCHAR VARCHAR CHAR VARBINARY BINARY
					{
						int max = r.ReadUInt16();
						bool chars = ty != 0xA5 && ty != 0xAD;
						if (chars) r.ReadBytes(5);
						byte[] b;
						if (max == 0xFFFF) b = Plp(r);
						else { int len = r.ReadUInt16(); b = len == 0xFFFF ? null : r.ReadBytes(len); }
						if (b == null) return DBNull.Value;
						if (!chars) return b;
						// VARCHAR and CHAR data are always decoded as Latin-1 and the collation
						// sent with the parameter is ignored, while SQL Server uses that
						// collation's code page.
						return ty == 0xE7 || ty == 0xEF ? Encoding.Unicode.GetString(b) : Encoding.GetEncoding(28591).GetString(b);
					}
				// SQL Server also accepts parameters of types such as date, time, datetime2,
				// datetimeoffset, xml and text, which end here in an error.
				default: throw new SqlErr(40000, "This SQL Server stand-in cannot read parameters of TDS type 0x" + ty.ToString("X2") + ".");
			}
		}

		static byte[] Plp(BinaryReader r)
		{
			ulong total = r.ReadUInt64();
			if (total == ulong.MaxValue) return null;
			var m = new MemoryStream();
			while (true) { int n = r.ReadInt32(); if (n == 0) break; m.Write(r.ReadBytes(n), 0, n); }
			return m.ToArray();
		}
	}
}
