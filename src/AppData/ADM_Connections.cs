/*
 * Maps one row of the SQL Server table ADM_Connections to an in-memory record. Its fields sit in
 * private members and are reached through length-limited properties or through int- and
 * string-keyed indexers. SELECT, INSERT, UPDATE and DELETE each open their own SqlConnection from
 * the constructor's connection string, run one parameterized statement matched on _IDConnect, then
 * close the connection, so the caller fills the key (and the other fields for INSERT or UPDATE)
 * before calling. A SqlException is not rethrown: its message and number are kept for
 * ErrorDescription and ErrorCode, which each data method clears first, and SELECT also sets EOF.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;

namespace SyriFen.AppData
{
	#region Enumerations
	#endregion

	/// <summary>
	/// ComVisible(false) keeps this class out of COM type exposure even if the assembly itself is
	/// marked COM-visible.
	/// </summary>
	[ComVisible(false)]
	public class ADM_Connections
	{
		#region Private Members

		/// <summary>
		/// Kept for the object's lifetime; no connection is held between calls, each data method
		/// opens and closes its own.
		/// </summary>
		private string    m_connectionstring = "";
		private string    m_IDConnect = "";
		private string    m_Descrizione = "";
		private string    m_SQLServer = "";
		private string    m_SQLDBName = "";
		private string    m_SQLUser = "";
		private string    m_SQLPassw = "";
		/// <summary>
		/// Held as an untyped object exactly as read or assigned; null here is what INSERT and
		/// UPDATE send as database NULL.
		/// </summary>
		private object    m_Audit = null;
		private string    m_errdescription = "";
		private int       m_errnumber = 0;
		/// <summary>
		/// Starts true and is set false only by SELECT when a row is found, so a new or failed
		/// lookup reads as end-of-data.
		/// </summary>
		private bool      m_eof = true;

		#endregion

		#region Public Methods

		/// <summary>
		/// Only stores the connection string; nothing touches the database until a data method is
		/// called.
		/// </summary>
		public ADM_Connections(string ConnectionString)
		{
			this.m_connectionstring = ConnectionString;
			this.m_eof    = true;
		}

		//
		// Generic (this[ ]) properties
		//
		public object this[int index]
		{
			// Indices 0 to 6 follow the column order of the SELECT statement; any other index is
			// ignored. Values go through the truncating properties, so a non-string for 0 to 5
			// throws InvalidCastException and a null reaches the setter's Length check and throws
			// NullReferenceException.
			set
			{
				switch (index)
				{
					case 0:
						_IDConnect = (string)value;
						break;
					case 1:
						_Descrizione = (string)value;
						break;
					case 2:
						_SQLServer = (string)value;
						break;
					case 3:
						_SQLDBName = (string)value;
						break;
					case 4:
						_SQLUser = (string)value;
						break;
					case 5:
						_SQLPassw = (string)value;
						break;
					case 6:
						_Audit = value;
						break;
				}
			}
			// Returns null for an index outside 0 to 6, which cannot be told apart from a null
			// Audit at index 6.
			get
			{
				switch (index)
				{
					case 0:
						return (_IDConnect);
					case 1:
						return (_Descrizione);
					case 2:
						return (_SQLServer);
					case 3:
						return (_SQLDBName);
					case 4:
						return (_SQLUser);
					case 5:
						return (_SQLPassw);
					case 6:
						return (_Audit);
					default:
						return null;
				}
			}
		}

		/// <summary>
		/// Names are matched exactly and case-sensitively against the column names; an unknown name
		/// is silently ignored on set and yields null on get, so Contains is the way to test a name
		/// first.
		/// </summary>
		public object this[string fieldname]
		{
			set
			{
				switch (fieldname)
				{
					case "IDConnect":
						_IDConnect = (string)value;
						break;
					case "Descrizione":
						_Descrizione = (string)value;
						break;
					case "SQLServer":
						_SQLServer = (string)value;
						break;
					case "SQLDBName":
						_SQLDBName = (string)value;
						break;
					case "SQLUser":
						_SQLUser = (string)value;
						break;
					case "SQLPassw":
						_SQLPassw = (string)value;
						break;
					case "Audit":
						_Audit = value;
						break;
				}
			}
			get
			{
				switch (fieldname)
				{
					case "IDConnect":
						return (_IDConnect);
					case "Descrizione":
						return (_Descrizione);
					case "SQLServer":
						return (_SQLServer);
					case "SQLDBName":
						return (_SQLDBName);
					case "SQLUser":
						return (_SQLUser);
					case "SQLPassw":
						return (_SQLPassw);
					case "Audit":
						return (_Audit);
					default:
						return null;
				}
			}
		}

		//
		// Standard data layer methods
		//
		public bool SELECT()
		{
			// Stays true unless no row is found or the query fails.
			bool f = true;

			// Cleared before any work so that EOF and the error properties describe only this
			// call, not an earlier one.
			m_eof = true;
			m_errdescription = "";
			m_errnumber = 0;

			SqlConnection conn = null;
			try
			{
				conn = new SqlConnection(m_connectionstring);
				conn.Open();
			}
			catch (SqlException e)
			{
				// If the connection cannot be opened the method returns at once, leaving every
				// field as it was and EOF true.
				m_errdescription = e.Message;
				m_errnumber = e.Number;
				return false;
			}


			SqlCommand cmd = new SqlCommand();
			SqlDataReader rs = null;

			SqlParameter param = null;
			
			cmd.Connection  = conn;
			cmd.CommandText = "SELECT [IDConnect], [Descrizione], [SQLServer], [SQLDBName], [SQLUser], [SQLPassw], [Audit] FROM [ADM_Connections] WHERE ((IDConnect = @p1))";
			cmd.CommandType = CommandType.Text;

			param = new SqlParameter();
			param.ParameterName = "@p1";
			param.IsNullable = true;
			param.SourceColumn = "IDConnect";
			// SourceColumn and SourceVersion are used only when a data adapter drives the command;
			// for direct execution only the name and value matter.
			param.SourceVersion = DataRowVersion.Original;
			// Unlike INSERT and UPDATE, an empty key is sent as an empty string here rather than
			// as DBNull.
			param.Value = _IDConnect;
			cmd.Parameters.Add(param);

			try
			{
				rs = cmd.ExecuteReader();
				// The result of Read is not checked; HasRows decides instead, and only the first
				// matching row is loaded.
				rs.Read();
						
				if (rs.HasRows)
				{
					m_eof = false;
					
					// Each value is trimmed and then passes through the truncating property; a
					// NULL column turns into an empty string because DBNull.ToString returns
					// String.Empty.
					_IDConnect = rs["IDConnect"].ToString().Trim();
					_Descrizione = rs["Descrizione"].ToString().Trim();
					_SQLServer = rs["SQLServer"].ToString().Trim();
					_SQLDBName = rs["SQLDBName"].ToString().Trim();
					_SQLUser = rs["SQLUser"].ToString().Trim();
					_SQLPassw = rs["SQLPassw"].ToString().Trim();
					// Audit keeps the raw column object, with DBNull mapped to null so that a
					// later INSERT or UPDATE writes NULL back.
					if (rs["Audit"] == System.DBNull.Value) _Audit = null; else _Audit = rs["Audit"];

				}
				else
				{
					// No match leaves the fields as the caller set them, including the key, and
					// EOF stays true.
					f = false;
				}

			}
				
			catch (SqlException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.Number;
				f = false;
			}
			finally
			{
				// The reader is closed before the command is disposed and before the connection is
				// closed, since an open reader keeps the connection busy.
				if (rs != null)
				{
					rs.Close();
					rs.Dispose();
				}
				rs = null;

				cmd.Dispose();
				cmd = null;
			}


			// The connection is released after the finally block, once the reader and command are
			// gone.
			if (conn.State == System.Data.ConnectionState.Open)
			{
				conn.Close();
			}
			conn.Dispose();

			return f;
		}


		/// <summary>
		/// Returns the number of rows removed; 0 means either no row had that key or an error
		/// occurred, which ErrorCode distinguishes (0 when no SqlException was raised).
		/// </summary>
		public int DELETE()
		{
        
			int result = 0;

			m_errdescription = "";
			m_errnumber = 0;
			
			SqlConnection conn = null;
			try
			{
				conn = new SqlConnection(m_connectionstring);
				conn.Open();
			}
			catch (SqlException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.Number;
				return 0;
			}


			SqlCommand cmd = new SqlCommand();
			SqlParameter param = null;
			
			cmd.Connection  = conn;
			cmd.CommandText = "DELETE FROM [ADM_Connections] WHERE ((IDConnect = @p1))";
			cmd.CommandType = CommandType.Text;

			param = new SqlParameter();
			param.ParameterName = "@p1";
			param.IsNullable = true;
			param.SourceColumn = "IDConnect";
			param.SourceVersion = DataRowVersion.Original;
			param.Value = _IDConnect;
			cmd.Parameters.Add(param);

			try
			{
				result = cmd.ExecuteNonQuery();
			}
				
			catch (SqlException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.Number;
				result = 0;
			}

			finally
			{
				cmd.Dispose();
			}


			if (conn.State == System.Data.ConnectionState.Open)
			{
				conn.Close();
			}
			conn.Dispose();

			return result;

		}


		/// <summary>
		/// Writes all seven fields as a new row and returns the rows affected, 1 on success and 0
		/// on failure. An empty string in any text field is sent as DBNull, so after Reset every
		/// column but the key would be NULL, and an empty _IDConnect is sent as NULL too.
		/// </summary>
		public int INSERT()
		{
        
			int result = 0;

			m_errdescription = "";
			m_errnumber = 0;
			
			SqlConnection conn = null;
			try
			{
				conn = new SqlConnection(m_connectionstring);
				conn.Open();
			}
			catch (SqlException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.Number;
				return 0;
			}


			SqlCommand cmd = new SqlCommand();
			SqlParameter param = null;
			
			cmd.Connection  = conn;
			cmd.CommandText = "INSERT INTO [ADM_Connections] ([IDConnect], [Descrizione], [SQLServer], [SQLDBName], [SQLUser], [SQLPassw], [Audit]) VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7)";
			cmd.CommandType = CommandType.Text;

			param = new SqlParameter();
			param.ParameterName = "@p1";
			param.IsNullable = true;
			param.SourceColumn = "IDConnect";
			// Example: _IDConnect "AB" is sent as "AB", while "" becomes DBNull.Value.
			if (_IDConnect.Length == 0) param.Value = System.DBNull.Value; else param.Value = _IDConnect;
			cmd.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@p2";
			param.IsNullable = true;
			param.SourceColumn = "Descrizione";
			if (_Descrizione.Length == 0) param.Value = System.DBNull.Value; else param.Value = _Descrizione;
			cmd.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@p3";
			param.IsNullable = true;
			param.SourceColumn = "SQLServer";
			if (_SQLServer.Length == 0) param.Value = System.DBNull.Value; else param.Value = _SQLServer;
			cmd.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@p4";
			param.IsNullable = true;
			param.SourceColumn = "SQLDBName";
			if (_SQLDBName.Length == 0) param.Value = System.DBNull.Value; else param.Value = _SQLDBName;
			cmd.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@p5";
			param.IsNullable = true;
			param.SourceColumn = "SQLUser";
			if (_SQLUser.Length == 0) param.Value = System.DBNull.Value; else param.Value = _SQLUser;
			cmd.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@p6";
			param.IsNullable = true;
			param.SourceColumn = "SQLPassw";
			if (_SQLPassw.Length == 0) param.Value = System.DBNull.Value; else param.Value = _SQLPassw;
			cmd.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@p7";
			param.IsNullable = true;
			param.SourceColumn = "Audit";
			// Audit is tested for null rather than length because it is an object; null becomes
			// DBNull.
			if (_Audit == null) param.Value = System.DBNull.Value; else param.Value = _Audit;
			cmd.Parameters.Add(param);

			try
			{
				result = cmd.ExecuteNonQuery();
			}
				
			catch (SqlException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.Number;
				result = 0;
			}

			finally
			{
				cmd.Dispose();
			}


			if (conn.State == System.Data.ConnectionState.Open)
			{
				conn.Close();
			}
			conn.Dispose();

			return result;

		}


		public int UPDATE()
		{
        
			int result = 0;

			m_errdescription = "";
			m_errnumber = 0;
			
			SqlConnection conn = null;
			try
			{
				conn = new SqlConnection(m_connectionstring);
				conn.Open();
			}
			catch (SqlException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.Number;
				return 0;
			}


			SqlCommand cmd = new SqlCommand();
			SqlParameter param = null;
			
			cmd.Connection  = conn;
			cmd.CommandText = "UPDATE [ADM_Connections] SET [Descrizione] = @p2, [SQLServer] = @p3, [SQLDBName] = @p4, [SQLUser] = @p5, [SQLPassw] = @p6, [Audit] = @p7 WHERE ((IDConnect = @p1))";
			cmd.CommandType = CommandType.Text;

			param = new SqlParameter();
			param.ParameterName = "@p1";
			param.IsNullable = true;
			param.SourceColumn = "IDConnect";
			// An empty key is sent as DBNull here, unlike in SELECT and DELETE.
			if (_IDConnect.Length == 0) param.Value = System.DBNull.Value; else param.Value = _IDConnect;
			cmd.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@p2";
			param.IsNullable = true;
			param.SourceColumn = "Descrizione";
			if (_Descrizione.Length == 0) param.Value = System.DBNull.Value; else param.Value = _Descrizione;
			cmd.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@p3";
			param.IsNullable = true;
			param.SourceColumn = "SQLServer";
			if (_SQLServer.Length == 0) param.Value = System.DBNull.Value; else param.Value = _SQLServer;
			cmd.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@p4";
			param.IsNullable = true;
			param.SourceColumn = "SQLDBName";
			if (_SQLDBName.Length == 0) param.Value = System.DBNull.Value; else param.Value = _SQLDBName;
			cmd.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@p5";
			param.IsNullable = true;
			param.SourceColumn = "SQLUser";
			if (_SQLUser.Length == 0) param.Value = System.DBNull.Value; else param.Value = _SQLUser;
			cmd.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@p6";
			param.IsNullable = true;
			param.SourceColumn = "SQLPassw";
			if (_SQLPassw.Length == 0) param.Value = System.DBNull.Value; else param.Value = _SQLPassw;
			cmd.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@p7";
			param.IsNullable = true;
			param.SourceColumn = "Audit";
			if (_Audit == null) param.Value = System.DBNull.Value; else param.Value = _Audit;
			cmd.Parameters.Add(param);

			try
			{
				result = cmd.ExecuteNonQuery();
			}
				
			catch (SqlException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.Number;
				result = 0;
			}

			finally
			{
				cmd.Dispose();
			}


			if (conn.State == System.Data.ConnectionState.Open)
			{
				conn.Close();
			}
			conn.Dispose();

			return result;

		}
		
		/// <summary>
		/// Clears only the field values; the connection string, EOF and the error properties are
		/// left as they are.
		/// </summary>
		public void Reset()
		{
			m_IDConnect = "";
			m_Descrizione = "";
			m_SQLServer = "";
			m_SQLDBName = "";
			m_SQLUser = "";
			m_SQLPassw = "";
			m_Audit = null;
		}


		/// <summary>
		/// Recognizes the same seven names as the string indexer, so a caller can check a name
		/// before indexing.
		/// </summary>
		public bool Contains(string fieldname)
		{
			switch (fieldname)
			{
				case "IDConnect":
				case "Descrizione":
				case "SQLServer":
				case "SQLDBName":
				case "SQLUser":
				case "SQLPassw":
				case "Audit":
					return true;
				default:
					return false;
			}
		}


		#endregion

		#region Public Properties

		/// <summary>
		/// Alias for _IDConnect that passes through its 4-character truncation.
		/// </summary>
		public string PK_IDConnect
		{
			set
			{
				_IDConnect = value;
			}
			get
			{
				return _IDConnect;
			}
		}

		/// <summary>
		/// Values longer than 4 characters are cut, for example "ABCDE" becomes "ABCD"; a null
		/// value throws NullReferenceException on the Length check.
		/// </summary>
		public string _IDConnect
		{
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
			get
			{
				return m_IDConnect;
			}
		}

		/// <summary>
		/// Cuts to the first 60 characters; other lengths pass unchanged.
		/// </summary>
		public string _Descrizione
		{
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
			get
			{
				return m_Descrizione;
			}
		}

		/// <summary>
		/// Cuts to the first 64 characters, the same limit used for _SQLDBName, _SQLUser and
		/// _SQLPassw.
		/// </summary>
		public string _SQLServer
		{
			set
			{
				if (value.Length > 64)
				{
					m_SQLServer = value.Substring(0, 64);
				}
				else
				{
					m_SQLServer = value;
				}
			}
			get
			{
				return m_SQLServer;
			}
		}

		public string _SQLDBName
		{
			set
			{
				if (value.Length > 64)
				{
					m_SQLDBName = value.Substring(0, 64);
				}
				else
				{
					m_SQLDBName = value;
				}
			}
			get
			{
				return m_SQLDBName;
			}
		}

		public string _SQLUser
		{
			set
			{
				if (value.Length > 64)
				{
					m_SQLUser = value.Substring(0, 64);
				}
				else
				{
					m_SQLUser = value;
				}
			}
			get
			{
				return m_SQLUser;
			}
		}

		public string _SQLPassw
		{
			set
			{
				if (value.Length > 64)
				{
					m_SQLPassw = value.Substring(0, 64);
				}
				else
				{
					m_SQLPassw = value;
				}
			}
			get
			{
				return m_SQLPassw;
			}
		}

		/// <summary>
		/// No length limit or type check is applied; any object is stored as given.
		/// </summary>
		public object _Audit
		{
			set
			{
				m_Audit = value;
			}
			get
			{
				return m_Audit;
			}
		}

		//
		// Read-only property to return error description
		//
		public string ErrorDescription
		{
			get
			{
				return m_errdescription;
			}
		}

		//
		// Read-only property to return error code
		//
		public int ErrorCode
		{
			get
			{
				return m_errnumber;
			}
		}

		/// <summary>
		/// Settable by the caller, but the next SELECT overwrites it.
		/// </summary>
		public bool EOF
		{
			set
			{
				m_eof = value;
			}
			get
			{
				return m_eof;
			}
		}

		#endregion

	}
}
