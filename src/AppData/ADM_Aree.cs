/*
 * Maps one row of the ADM_Aree table onto an object. Callers set the key, through PK_IDArea,
 * _IDArea or an indexer, then call SELECT to load the row, or set every field and call INSERT,
 * UPDATE or DELETE. Each of those methods opens its own SqlConnection from the stored connection
 * string, runs one parameterised statement, then closes and disposes the connection, so no
 * connection outlives a call. Text flows through truncating setters in both directions: NULL
 * columns load as empty strings and empty strings save as NULL. Failures show up as a false or
 * zero result plus ErrorDescription and ErrorCode, which each call clears first.
 */
namespace SyriFen.AppData
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Runtime.InteropServices;
	
	[ComVisible(false)]
	public class ADM_Aree
	{
		/// <summary>
		/// Read unchanged by every database method, and each one opens a fresh connection from it.
		/// </summary>
		private string m_connectionstring;
		
		/// <summary>
		/// Backing fields start as empty strings so the Length checks in INSERT and UPDATE can run
		/// before any value is assigned.
		/// </summary>
		private string m_IDArea = "";
		private string m_Descrizione = "";
		private string m_IDConnect = "";
		/// <summary>
		/// Holds whatever object the reader returned or the caller set; null stands for a database
		/// NULL.
		/// </summary>
		private object m_Audit;
		/// <summary>
		/// Message and number of the last SqlException; both are cleared at the start of each
		/// database call, so they describe only the most recent one.
		/// </summary>
		private string m_errdescription;
		private int m_errnumber;
		/// <summary>
		/// True until a SELECT finds a row. SELECT sets it back to true before querying, and
		/// callers can also set it through EOF.
		/// </summary>
		private bool m_eof;
		
		/// <summary>
		/// Only stores the connection string; no connection is opened until a database method runs.
		/// </summary>
		public ADM_Aree(string ConnectionString)
		{
			m_errdescription = "";
			m_errnumber = 0;
			m_eof = true;
			m_connectionstring = ConnectionString;
		}
		
		/// <summary>
		/// Positional access in column order: 0 IDArea, 1 Descrizione, 2 IDConnect, 3 Audit. Reads
		/// outside 0 to 3 return null and writes there are ignored. String slots cast with
		/// (string), so a non-string value throws InvalidCastException, while a string goes through
		/// the truncating setter.
		/// </summary>
		public object this[int index]
		{
			get
			{
				switch(index)
				{
					case 0:
						return _IDArea;
					case 1:
						return _Descrizione;
					case 2:
						return _IDConnect;
					case 3:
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
						_IDArea = (string)value;
						break;
					case 1:
						_Descrizione = (string)value;
						break;
					case 2:
						_IDConnect = (string)value;
						break;
					case 3:
						_Audit = value;
						break;
				}
			}
		}
		
		/// <summary>
		/// Same fields by column name. The match is case-sensitive, so "idarea" falls to the
		/// default, reading as null and being ignored on write.
		/// </summary>
		public object this[string fieldname]
		{
			get
			{
				switch(fieldname)
				{
					case "IDArea":
						return _IDArea;
					case "Descrizione":
						return _Descrizione;
					case "IDConnect":
						return _IDConnect;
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
					case "IDArea":
						_IDArea = (string)value;
						break;
					case "Descrizione":
						_Descrizione = (string)value;
						break;
					case "IDConnect":
						_IDConnect = (string)value;
						break;
					case "Audit":
						_Audit = value;
						break;
				}
			}
		}
		
		/// <summary>
		/// Loads the row whose IDArea equals the current key. Returns true only when a row was
		/// read. A missing row or a SqlException gives false, and with a missing row the fields
		/// keep their earlier values.
		/// </summary>
		public bool SELECT()
		{
			bool myresult = true;
			
			// Cleared first so a failed or empty lookup reports end of data even after an earlier
			// successful SELECT.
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
			mycommand.CommandText = "SELECT [IDArea], [Descrizione], [IDConnect], [Audit] FROM [ADM_Aree] WHERE ((IDArea = @p1))";
			mycommand.CommandType = CommandType.Text;
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p1";
			myparam.IsNullable = true;
			myparam.SourceColumn = "IDArea";
			myparam.SourceVersion = DataRowVersion.Original;
			// The key is sent as is, so an empty key is compared as an empty string here, whereas
			// INSERT and UPDATE send an empty key as NULL.
			myparam.Value = _IDArea;
			mycommand.Parameters.Add(myparam);
			
			try
			{
				myreader = mycommand.ExecuteReader();
				
				// Only the first matching row is loaded. HasRows is checked afterwards and tells
				// whether the result set had any row at all.
				myreader.Read();
				
				if (myreader.HasRows)
				{
					m_eof = false;
					// DBNull.ToString() yields an empty string, so NULL text columns load as "".
					// Trim drops surrounding spaces, and the setters then cut the values to 7, 60
					// and 4 characters.
					_IDArea = myreader["IDArea"].ToString().Trim();
					_Descrizione = myreader["Descrizione"].ToString().Trim();
					_IDConnect = myreader["IDConnect"].ToString().Trim();
					// The provider's object is kept unchanged, with NULL mapped to null so INSERT
					// and UPDATE send it back as DBNull.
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
				// The reader is still null if ExecuteReader threw, so it is closed only if it was
				// created.
				if (myreader != null)
				{
					myreader.Close();
					myreader.Dispose();
				}
				myreader = null;
				mycommand.Dispose();
				mycommand = null;
			}
			
			// Runs after the reader and command are disposed, both on success and after a caught
			// SqlException.
			if (myconn.State == System.Data.ConnectionState.Open)
			{
				myconn.Close();
			}
			myconn.Dispose();
			
			return myresult;
		}
		
		/// <summary>
		/// Deletes the row matching the current key and returns the affected-row count. Zero means
		/// either that no row matched or that a SqlException was caught; ErrorDescription and
		/// ErrorCode are filled only in the second case.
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
			mycommand.CommandText = "DELETE FROM [ADM_Aree] WHERE ((IDArea = @p1))";
			mycommand.CommandType = CommandType.Text;
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p1";
			myparam.IsNullable = true;
			myparam.SourceColumn = "IDArea";
			myparam.SourceVersion = DataRowVersion.Original;
			myparam.Value = _IDArea;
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
		/// Inserts the current field values as a new row and returns the count from
		/// ExecuteNonQuery, or 0 after a caught SqlException.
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
			mycommand.CommandText = "INSERT INTO [ADM_Aree] ([IDArea], [Descrizione], [IDConnect], [Audit]) VALUES (@p1, @p2, @p3, @p4)";
			mycommand.CommandType = CommandType.Text;
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p1";
			myparam.IsNullable = true;
			myparam.SourceColumn = "IDArea";
			// Empty strings become DBNull, so a field loaded from a NULL column (read as "") is
			// written back as NULL.
			if (_IDArea.Length == 0) myparam.Value = DBNull.Value; else myparam.Value = _IDArea;
			mycommand.Parameters.Add(myparam);
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p2";
			myparam.IsNullable = true;
			myparam.SourceColumn = "Descrizione";
			if (_Descrizione.Length == 0) myparam.Value = DBNull.Value; else myparam.Value = _Descrizione;
			mycommand.Parameters.Add(myparam);
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p3";
			myparam.IsNullable = true;
			myparam.SourceColumn = "IDConnect";
			if (_IDConnect.Length == 0) myparam.Value = DBNull.Value; else myparam.Value = _IDConnect;
			mycommand.Parameters.Add(myparam);
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p4";
			myparam.IsNullable = true;
			myparam.SourceColumn = "Audit";
			// SqlParameter infers the parameter type from the runtime type of the Audit object.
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
		/// Writes Descrizione, IDConnect and Audit to the row whose IDArea equals the current key,
		/// and never changes the key itself. A result of 0 can mean the key was not found.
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
			mycommand.CommandText = "UPDATE [ADM_Aree] SET [Descrizione] = @p2, [IDConnect] = @p3, [Audit] = @p4 WHERE ((IDArea = @p1))";
			mycommand.CommandType = CommandType.Text;
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p1";
			myparam.IsNullable = true;
			myparam.SourceColumn = "IDArea";
			// With SQL Server's default ANSI_NULLS behaviour, IDArea = NULL matches no row, so an
			// UPDATE with an empty key affects nothing.
			if (_IDArea.Length == 0) myparam.Value = DBNull.Value; else myparam.Value = _IDArea;
			mycommand.Parameters.Add(myparam);
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p2";
			myparam.IsNullable = true;
			myparam.SourceColumn = "Descrizione";
			if (_Descrizione.Length == 0) myparam.Value = DBNull.Value; else myparam.Value = _Descrizione;
			mycommand.Parameters.Add(myparam);
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p3";
			myparam.IsNullable = true;
			myparam.SourceColumn = "IDConnect";
			if (_IDConnect.Length == 0) myparam.Value = DBNull.Value; else myparam.Value = _IDConnect;
			mycommand.Parameters.Add(myparam);
			
			myparam = new SqlParameter();
			myparam.ParameterName = "@p4";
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
		/// Writes the backing fields directly, bypassing the setters. Error state and EOF are left
		/// as they were, so a failure is still visible after Reset.
		/// </summary>
		public void Reset()
		{
			m_IDArea = "";
			m_Descrizione = "";
			m_IDConnect = "";
			m_Audit = null;
		}
		
		/// <summary>
		/// Accepts exactly the four names the string indexer handles, compared case-sensitively.
		/// </summary>
		public bool Contains(string fieldname)
		{
			switch(fieldname)
			{
				case "IDArea":
				case "Descrizione":
				case "IDConnect":
				case "Audit":
					return true;
				default:
					return false;
			}
		}
		
		/// <summary>
		/// Alias for the key; assignments go through _IDArea and are truncated the same way.
		/// </summary>
		public string PK_IDArea
		{
			get
			{
				return _IDArea;
			}
			set
			{
				_IDArea = value;
			}
		}
		
		/// <summary>
		/// The setter keeps at most 7 characters, so "ABCDEFGHIJ" is stored as "ABCDEFG". A null
		/// value throws NullReferenceException at value.Length.
		/// </summary>
		public string _IDArea
		{
			get
			{
				return m_IDArea;
			}
			set 
			{
				if (value.Length > 7)
				{
					m_IDArea = value.Substring(0, 7);
				}
				else
				{
					m_IDArea = value;
				}
			}
		}
		
		/// <summary>
		/// Keeps at most 60 characters; longer input is cut without any error.
		/// </summary>
		public string _Descrizione
		{
			get
			{
				return m_Descrizione;
			}
			set 
			{
				if (value.Length > 60)
				{
					m_Descrizione = value.Substring(0, 60);
				}
				else
				{
					m_Descrizione = value;
				}
			}
		}
		
		/// <summary>
		/// Keeps at most 4 characters, e.g. "ABCDE" becomes "ABCD".
		/// </summary>
		public string _IDConnect
		{
			get
			{
				return m_IDConnect;
			}
			set 
			{
				if (value.Length > 4)
				{
					m_IDConnect = value.Substring(0, 4);
				}
				else
				{
					m_IDConnect = value;
				}
			}
		}
		
		/// <summary>
		/// No length limit or type check; the object is passed as is to the Audit parameter.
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
		/// Settable from outside, so callers can mark the object as having no current row without
		/// querying.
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
