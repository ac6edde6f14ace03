/*
 * Maps one row of ADM_Config, keyed by a short IDRec, onto an object with four text fields and an
 * Audit value. The caller sets IDRec, through PK_IDRec, _IDRec or an indexer, before SELECT,
 * UPDATE or DELETE, and sets every field before INSERT. Each database method opens a fresh
 * SqlConnection, runs a single parameterised statement and closes it again. Problems are reported
 * as a false or zero result, with ErrorDescription and ErrorCode holding the details. Text passes
 * through setters that keep 255 characters: NULL text loads as an empty string and empty text
 * saves as NULL, while the numeric key is always sent as its value.
 */
namespace SyriFen.AppData
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Runtime.InteropServices;
	
	[ComVisible(false)]
	public class ADM_Config
	{
		private string m_connectionstring;
		
		/// <summary>
		/// Short key. Zero is the initial value and is also what Reset and a NULL IDRec column
		/// produce; it is sent to the database as 0, not as NULL.
		/// </summary>
		private short m_IDRec;
		/// <summary>
		/// Text fields start empty so INSERT and UPDATE can test Length without a prior assignment.
		/// </summary>
		private string m_info1 = "";
		private string m_info2 = "";
		private string m_info3 = "";
		private string m_info4 = "";
		private object m_Audit;
		/// <summary>
		/// Error state of the latest call only; each database method clears it before connecting.
		/// </summary>
		private string m_errdescription;
		private int m_errnumber;
		/// <summary>
		/// True unless the last SELECT loaded a row.
		/// </summary>
		private bool m_eof;
		
		public ADM_Config(string ConnectionString)
		{
			m_errdescription = "";
			m_errnumber = 0;
			m_eof = true;
			m_connectionstring = ConnectionString;
		}
		
		/// <summary>
		/// Indices 0 to 5 follow the column order IDRec, info1 to info4, Audit. Slot 0 unboxes with
		/// (short), so only a boxed short works: assigning an int such as 5 throws
		/// InvalidCastException even though the value fits.
		/// </summary>
		public object this[int index]
		{
			get
			{
				switch(index)
				{
					case 0:
						return _IDRec;
					case 1:
						return _info1;
					case 2:
						return _info2;
					case 3:
						return _info3;
					case 4:
						return _info4;
					case 5:
						return _Audit;
					default:
						return null;
				}
			}
			set
			{
				switch(index)
				{
					case 0:
						_IDRec = (short)value;
						break;
					case 1:
						_info1 = (string)value;
						break;
					case 2:
						_info2 = (string)value;
						break;
					case 3:
						_info3 = (string)value;
						break;
					case 4:
						_info4 = (string)value;
						break;
					case 5:
						_Audit = value;
						break;
				}
			}
		}
		
		/// <summary>
		/// Name-based twin of the positional indexer, matched case-sensitively. Unknown names read
		/// as null and are ignored on write.
		/// </summary>
		public object this[string fieldname]
		{
			get
			{
				switch(fieldname)
				{
					case "IDRec":
						return _IDRec;
					case "info1":
						return _info1;
					case "info2":
						return _info2;
					case "info3":
						return _info3;
					case "info4":
						return _info4;
					case "Audit":
						return _Audit;
					default:
						return null;
				}
			}
			set
			{
				switch(fieldname)
				{
					case "IDRec":
						_IDRec = (short)value;
						break;
					case "info1":
						_info1 = (string)value;
						break;
					case "info2":
						_info2 = (string)value;
						break;
					case "info3":
						_info3 = (string)value;
						break;
					case "info4":
						_info4 = (string)value;
						break;
					case "Audit":
						_Audit = value;
						break;
				}
			}
		}
		
		/// <summary>
		/// Fills this object from the row whose IDRec equals the current key and returns true only
		/// if a row came back. With no row, the fields stay unchanged and EOF stays true; a
		/// SqlException also yields false, with its details saved.
		/// </summary>
		public bool SELECT()
		{
			bool myresult = true;
			
			m_eof = true;
			m_errdescription = "";
			m_errnumber = 0;
			
			SqlConnection myconn = null;
			try
			{
				myconn = new SqlConnection(m_connectionstring);
				myconn.Open();
			}
			catch(SqlException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.Number;
				return false;
			}
			
			SqlCommand mycommand = new SqlCommand();
			SqlDataReader myreader = null;
			SqlParameter myparam = null;
			
			mycommand.Connection = myconn;
			mycommand.CommandText = "SELECT [IDRec], [info1], [info2], [info3], [info4], [Audit] FROM [ADM_Config] WHERE ((IDRec = @p1))";
			mycommand.CommandType = CommandType.Text;
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p1";
			myparam.IsNullable = true;
			myparam.SourceColumn = "IDRec";
			myparam.SourceVersion = DataRowVersion.Original;
			// The short is boxed as the value, so SqlParameter infers a smallint parameter.
			myparam.Value = _IDRec;
			mycommand.Parameters.Add(myparam);
			
			try
			{
				myreader = mycommand.ExecuteReader();
				
				// Moves to the first row; if several rows share the key, only that first one is
				// loaded.
				myreader.Read();
				
				if (myreader.HasRows)
				{
					m_eof = false;
					// The unboxing cast works only when the reader returns an Int16. A NULL key
					// column becomes 0.
					if (myreader["IDRec"] == DBNull.Value) _IDRec = 0; else _IDRec = (short)myreader["IDRec"];
					// NULL text columns become "" through DBNull.ToString(); values are then
					// trimmed and cut to 255 characters by the setters.
					_info1 = myreader["info1"].ToString().Trim();
					_info2 = myreader["info2"].ToString().Trim();
					_info3 = myreader["info3"].ToString().Trim();
					_info4 = myreader["info4"].ToString().Trim();
					// NULL becomes null so a later INSERT or UPDATE sends it back as DBNull.
					if (myreader["Audit"] == DBNull.Value) _Audit = null; else _Audit = myreader["Audit"];
				}
				else
				{
					myresult = false;
				}
			}
			catch (SqlException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.Number;
				myresult = false;
			}
			finally
			{
				// The reader is null if ExecuteReader failed, so only a created reader is closed.
				if (myreader != null)
				{
					myreader.Close();
					myreader.Dispose();
				}
				myreader = null;
				mycommand.Dispose();
				mycommand = null;
			}
			
			// Closing happens after the reader and command are disposed, on both the success path
			// and the caught-exception path.
			if (myconn.State == System.Data.ConnectionState.Open)
			{
				myconn.Close();
			}
			myconn.Dispose();
			
			return myresult;
		}
		
		/// <summary>
		/// Removes the row with the current IDRec and returns the number of rows removed. Zero
		/// covers both no match and a caught SqlException, and only the second case fills
		/// ErrorDescription and ErrorCode.
		/// </summary>
		public int DELETE()
		{
			int myresult;
			
			m_errdescription = "";
			m_errnumber = 0;
			
			SqlConnection myconn = null;
			try
			{
				myconn = new SqlConnection(m_connectionstring);
				myconn.Open();
			}
			catch(SqlException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.Number;
				return 0;
			}
			
			SqlCommand mycommand = new SqlCommand();
			SqlParameter myparam = null;
			
			mycommand.Connection = myconn;
			mycommand.CommandText = "DELETE FROM [ADM_Config] WHERE ((IDRec = @p1))";
			mycommand.CommandType = CommandType.Text;
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p1";
			myparam.IsNullable = true;
			myparam.SourceColumn = "IDRec";
			myparam.SourceVersion = DataRowVersion.Original;
			myparam.Value = _IDRec;
			mycommand.Parameters.Add(myparam);
			
			try
			{
				myresult = mycommand.ExecuteNonQuery();
			}
			catch (SqlException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.Number;
				myresult = 0;
				
			}
			finally
			{
				mycommand.Dispose();
			}
			
			if (myconn.State == System.Data.ConnectionState.Open)
			{
				myconn.Close();
			}
			myconn.Dispose();
			
			return myresult;
		}
		
		/// <summary>
		/// Adds a row from the current fields and returns the ExecuteNonQuery count, or 0 when a
		/// SqlException is caught.
		/// </summary>
		public int INSERT()
		{
			int myresult;
			
			m_errdescription = "";
			m_errnumber = 0;
			
			SqlConnection myconn = null;
			try
			{
				myconn = new SqlConnection(m_connectionstring);
				myconn.Open();
			}
			catch(SqlException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.Number;
				return 0;
			}
			
			SqlCommand mycommand = new SqlCommand();
			SqlParameter myparam = null;
			
			mycommand.Connection = myconn;
			mycommand.CommandText = "INSERT INTO [ADM_Config] ([IDRec], [info1], [info2], [info3], [info4], [Audit]) VALUES (@p1, @p2, @p3, @p4, @p5, @p6)";
			mycommand.CommandType = CommandType.Text;
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p1";
			myparam.IsNullable = true;
			myparam.SourceColumn = "IDRec";
			// Unlike the text fields, the key is sent even when it is 0; numbers have no
			// empty-to-NULL mapping.
			myparam.Value = _IDRec;
			mycommand.Parameters.Add(myparam);
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p2";
			myparam.IsNullable = true;
			myparam.SourceColumn = "info1";
			// An empty info string is stored as NULL, mirroring how SELECT turns NULL into "". A
			// string of spaces is not empty and is sent unchanged.
			if (_info1.Length == 0) myparam.Value = DBNull.Value; else myparam.Value = _info1;
			mycommand.Parameters.Add(myparam);
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p3";
			myparam.IsNullable = true;
			myparam.SourceColumn = "info2";
			if (_info2.Length == 0) myparam.Value = DBNull.Value; else myparam.Value = _info2;
			mycommand.Parameters.Add(myparam);
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p4";
			myparam.IsNullable = true;
			myparam.SourceColumn = "info3";
			if (_info3.Length == 0) myparam.Value = DBNull.Value; else myparam.Value = _info3;
			mycommand.Parameters.Add(myparam);
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p5";
			myparam.IsNullable = true;
			myparam.SourceColumn = "info4";
			if (_info4.Length == 0) myparam.Value = DBNull.Value; else myparam.Value = _info4;
			mycommand.Parameters.Add(myparam);
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p6";
			myparam.IsNullable = true;
			myparam.SourceColumn = "Audit";
			// Null Audit becomes DBNull; any other object is passed through, and its runtime type
			// decides the parameter type.
			if (_Audit == null) myparam.Value = DBNull.Value; else myparam.Value = _Audit;
			mycommand.Parameters.Add(myparam);
			
			try
			{
				myresult = mycommand.ExecuteNonQuery();
			}
			catch (SqlException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.Number;
				myresult = 0;
				
			}
			finally
			{
				mycommand.Dispose();
			}
			
			if (myconn.State == System.Data.ConnectionState.Open)
			{
				myconn.Close();
			}
			myconn.Dispose();
			
			return myresult;
		}
		
		/// <summary>
		/// Overwrites info1 to info4 and Audit on the row with the current IDRec and returns the
		/// affected-row count. IDRec is used only to find the row, so a result of 0 means no such
		/// key or a caught SqlException.
		/// </summary>
		public int UPDATE()
		{
			int myresult;
			
			m_errdescription = "";
			m_errnumber = 0;
			
			SqlConnection myconn = null;
			try
			{
				myconn = new SqlConnection(m_connectionstring);
				myconn.Open();
			}
			catch(SqlException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.Number;
				return 0;
			}
			
			SqlCommand mycommand = new SqlCommand();
			SqlParameter myparam = null;
			
			mycommand.Connection = myconn;
			// The key is @p1 even though it appears last in the statement. SqlClient binds
			// parameters by name, so their order in the collection does not matter.
			mycommand.CommandText = "UPDATE [ADM_Config] SET [info1] = @p2, [info2] = @p3, [info3] = @p4, [info4] = @p5, [Audit] = @p6 WHERE ((IDRec = @p1))";
			mycommand.CommandType = CommandType.Text;
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p1";
			myparam.IsNullable = true;
			myparam.SourceColumn = "IDRec";
			myparam.Value = _IDRec;
			mycommand.Parameters.Add(myparam);
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p2";
			myparam.IsNullable = true;
			myparam.SourceColumn = "info1";
			// Clearing a field to "" before UPDATE writes NULL into that column.
			if (_info1.Length == 0) myparam.Value = DBNull.Value; else myparam.Value = _info1;
			mycommand.Parameters.Add(myparam);
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p3";
			myparam.IsNullable = true;
			myparam.SourceColumn = "info2";
			if (_info2.Length == 0) myparam.Value = DBNull.Value; else myparam.Value = _info2;
			mycommand.Parameters.Add(myparam);
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p4";
			myparam.IsNullable = true;
			myparam.SourceColumn = "info3";
			if (_info3.Length == 0) myparam.Value = DBNull.Value; else myparam.Value = _info3;
			mycommand.Parameters.Add(myparam);
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p5";
			myparam.IsNullable = true;
			myparam.SourceColumn = "info4";
			if (_info4.Length == 0) myparam.Value = DBNull.Value; else myparam.Value = _info4;
			mycommand.Parameters.Add(myparam);
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p6";
			myparam.IsNullable = true;
			myparam.SourceColumn = "Audit";
			if (_Audit == null) myparam.Value = DBNull.Value; else myparam.Value = _Audit;
			mycommand.Parameters.Add(myparam);
			
			try
			{
				myresult = mycommand.ExecuteNonQuery();
			}
			catch (SqlException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.Number;
				myresult = 0;
				
			}
			finally
			{
				mycommand.Dispose();
			}
			
			if (myconn.State == System.Data.ConnectionState.Open)
			{
				myconn.Close();
			}
			myconn.Dispose();
			
			return myresult;
		}
		
		/// <summary>
		/// Sets the backing fields straight to their defaults, bypassing the setters, and leaves
		/// EOF and the error fields untouched.
		/// </summary>
		public void Reset()
		{
			m_IDRec = 0;
			m_info1 = "";
			m_info2 = "";
			m_info3 = "";
			m_info4 = "";
			m_Audit = null;
		}
		
		/// <summary>
		/// True for exactly the six names the string indexer handles, compared case-sensitively.
		/// </summary>
		public bool Contains(string fieldname)
		{
			switch(fieldname)
			{
				case "IDRec":
				case "info1":
				case "info2":
				case "info3":
				case "info4":
				case "Audit":
					return true;
				default:
					return false;
			}
		}
		
		/// <summary>
		/// Alias for _IDRec with no extra checks.
		/// </summary>
		public short PK_IDRec
		{
			get
			{
				return _IDRec;
			}
			set
			{
				_IDRec = value;
			}
		}
		
		/// <summary>
		/// Accepts any short, including 0 and negative values; unlike the text fields, nothing is
		/// cut.
		/// </summary>
		public short _IDRec
		{
			get
			{
				return m_IDRec;
			}
			set 
			{
				m_IDRec = value;
			}
		}
		
		/// <summary>
		/// Keeps the first 255 characters, so a 300-character string loses its last 45. Null input
		/// throws NullReferenceException at value.Length.
		/// </summary>
		public string _info1
		{
			get
			{
				return m_info1;
			}
			set 
			{
				if (value.Length > 255)
				{
					m_info1 = value.Substring(0, 255);
				}
				else
				{
					m_info1 = value;
				}
			}
		}
		
		/// <summary>
		/// Same 255-character cut as _info1.
		/// </summary>
		public string _info2
		{
			get
			{
				return m_info2;
			}
			set 
			{
				if (value.Length > 255)
				{
					m_info2 = value.Substring(0, 255);
				}
				else
				{
					m_info2 = value;
				}
			}
		}
		
		public string _info3
		{
			get
			{
				return m_info3;
			}
			set 
			{
				if (value.Length > 255)
				{
					m_info3 = value.Substring(0, 255);
				}
				else
				{
					m_info3 = value;
				}
			}
		}
		
		/// <summary>
		/// All four info setters share this 255-character limit, matching the rule applied after
		/// SELECT trims the values.
		/// </summary>
		public string _info4
		{
			get
			{
				return m_info4;
			}
			set 
			{
				if (value.Length > 255)
				{
					m_info4 = value.Substring(0, 255);
				}
				else
				{
					m_info4 = value;
				}
			}
		}
		
		/// <summary>
		/// Untyped value with no checks; null means NULL in INSERT and UPDATE.
		/// </summary>
		public object _Audit
		{
			get
			{
				return m_Audit;
			}
			set 
			{
				m_Audit = value;
			}
		}
		
		/// <summary>
		/// Empty unless the last database call caught a SqlException.
		/// </summary>
		public string ErrorDescription
		{
			get
			{
				return m_errdescription;
			}
		}
		
		public int ErrorCode
		{
			get
			{
				return m_errnumber;
			}
		}
		
		/// <summary>
		/// The public setter lets callers set or clear the end-of-data flag without a query.
		/// </summary>
		public bool EOF
		{
			get
			{
				return m_eof;
			}
			set
			{
				m_eof = value;
			}
		}
	}        
}
