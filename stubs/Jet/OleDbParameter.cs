// Stand-in for the Jet OLEDB provider (OleDb over SQLite): a parameter and its collection.
// As with Jet, parameters bind by position (the order of the PARAMETERS clause); names are not looked at.
using System.Collections.Generic;

namespace System.Data.OleDb
{
	public sealed class OleDbParameter
	{
		public string ParameterName { get; set; }
		public bool IsNullable { get; set; }
		public string SourceColumn { get; set; }
		public DataRowVersion SourceVersion { get; set; }
		public object Value { get; set; }
	}

	public sealed class OleDbParameterCollection
	{
		private readonly List<OleDbParameter> m_list = new List<OleDbParameter>();

		public OleDbParameter Add(OleDbParameter value)
		{
			m_list.Add(value);
			return value;
		}

		public void Clear()
		{
			m_list.Clear();
		}

		public int Count
		{
			get { return m_list.Count; }
		}

		public OleDbParameter this[int index]
		{
			get { return m_list[index]; }
		}
	}
}
