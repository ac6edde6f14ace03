// Stand-in for the Jet OLEDB provider (OleDb over SQLite): the rows of a query, read whole on execution.
// Values have Jet's CLR types: Mono.Data.Sqlite gives them from the declared column types (INT Int32,
// SMALLINT Int16, TINYINT Byte, BIT Boolean, TEXT/MEMO String, DATETIME DateTime, NULL DBNull); Jet 4 has
// no 64-bit integer, so an integer expression (no declared type, Int64 from SQLite) comes back as Int32.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbDataReader : DbDataReader
	{
		private readonly string[] m_names;
		private readonly Type[] m_types;
		private readonly List<object[]> m_rows = new List<object[]>();
		private int m_row = -1;
		private bool m_closed;

		internal OleDbDataReader(SqliteDataReader reader)
		{
			int n = reader.FieldCount;
			m_names = new string[n];
			m_types = new Type[n];
			for (int i = 0; i < n; i++) {
				m_names[i] = reader.GetName(i);
				m_types[i] = reader.GetFieldType(i) == typeof(long) ? typeof(int) : reader.GetFieldType(i);
			}
			while (reader.Read()) {
				object[] row = new object[n];
				reader.GetValues(row);
				for (int i = 0; i < n; i++)
					if (row[i] is long)
						row[i] = checked((int)(long)row[i]);
				m_rows.Add(row);
			}
		}

		public override bool Read()
		{
			if (m_closed)
				throw new InvalidOperationException("Invalid attempt to call Read when reader is closed.");
			if (m_row < m_rows.Count)
				m_row++;
			return m_row < m_rows.Count;
		}

		public override object GetValue(int ordinal)
		{
			if (m_closed || m_row < 0 || m_row >= m_rows.Count)
				throw new InvalidOperationException("No data exists for the row/column.");
			return m_rows[m_row][ordinal];
		}

		public override int GetOrdinal(string name)
		{
			int i = Array.IndexOf(m_names, name);
			if (i < 0)
				i = Array.FindIndex(m_names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
			if (i < 0)
				throw new IndexOutOfRangeException(name);
			return i;
		}

		public override int GetValues(object[] values)
		{
			int n = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < n; i++)
				values[i] = GetValue(i);
			return n;
		}

		public override void Close() { m_closed = true; }
		public override bool HasRows { get { return m_rows.Count > 0; } }
		public override bool IsClosed { get { return m_closed; } }
		public override int FieldCount { get { return m_names.Length; } }
		public override int Depth { get { return 0; } }
		public override int RecordsAffected { get { return -1; } }
		public override object this[int ordinal] { get { return GetValue(ordinal); } }
		public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
		public override string GetName(int ordinal) { return m_names[ordinal]; }
		public override Type GetFieldType(int ordinal) { return m_types[ordinal]; }
		public override string GetDataTypeName(int ordinal) { return m_types[ordinal].Name; }
		public override bool IsDBNull(int ordinal) { return GetValue(ordinal) is DBNull; }
		public override bool NextResult() { return false; }
		public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
		/// <summary>
		/// Returns null in this stub, unlike the real OleDbDataReader, which gives a DataTable
		/// describing each column.
		/// </summary>
		public override DataTable GetSchemaTable() { return null; }

		public override bool GetBoolean(int ordinal) { return (bool)GetValue(ordinal); }
		public override byte GetByte(int ordinal) { return (byte)GetValue(ordinal); }
		public override char GetChar(int ordinal) { return (char)GetValue(ordinal); }
		public override DateTime GetDateTime(int ordinal) { return (DateTime)GetValue(ordinal); }
		public override decimal GetDecimal(int ordinal) { return (decimal)GetValue(ordinal); }
		public override double GetDouble(int ordinal) { return (double)GetValue(ordinal); }
		public override float GetFloat(int ordinal) { return (float)GetValue(ordinal); }
		public override Guid GetGuid(int ordinal) { return (Guid)GetValue(ordinal); }
		public override short GetInt16(int ordinal) { return (short)GetValue(ordinal); }
		public override int GetInt32(int ordinal) { return (int)GetValue(ordinal); }
		public override long GetInt64(int ordinal) { return (long)GetValue(ordinal); }
		public override string GetString(int ordinal) { return (string)GetValue(ordinal); }
		/// <summary>
		/// GetBytes and GetChars always throw NotSupportedException here. The real reader copies
		/// part of a binary or text column into the buffer.
		/// </summary>
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { throw new NotSupportedException(); }
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { throw new NotSupportedException(); }
	}
}
