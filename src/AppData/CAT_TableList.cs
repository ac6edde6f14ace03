/*
 * Maps one row of the CAT_TableList table, reached through OLE DB, to an in-memory record of a
 * table name, a query text and a bool flag. It uses the same shape as the other record classes:
 * truncating properties, int and string indexers, and SELECT, INSERT, UPDATE and DELETE that each
 * open a fresh OleDbConnection and match the row on _TbName. Each statement starts with a
 * PARAMETERS clause that declares typed parameters. OleDbException messages and error codes are
 * stored for ErrorDescription and ErrorCode instead of being rethrown.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Runtime.InteropServices;

namespace SyriFen.AppData
{
	#region Enumerations
	#endregion

	[ComVisible(false)]
	public class CAT_TableList
	{
		#region Private Members

		private string    m_connectionstring = "";
		private string    m_TbName = "";
		private string    m_szQuery = "";
		/// <summary>
		/// A plain bool, so unlike the string fields it cannot carry NULL; a database NULL is read
		/// as false.
		/// </summary>
		private bool      m_fTriggerDisable = false;
		private string    m_errdescription = "";
		private int       m_errnumber = 0;
		private bool      m_eof = true;

		#endregion

		#region Public Methods

		public CAT_TableList(string ConnectionString)
		{
			this.m_connectionstring = ConnectionString;
			this.m_eof    = true;
		}

		//
		// Generic (this[ ]) properties
		//
		public object this[int index]
		{
			// Index 2 is unboxed with (bool), so a null or non-bool value throws; indices beyond 2
			// are ignored.
			set
			{
				switch (index)
				{
					case 0:
						_TbName = (string)value;
						break;
					case 1:
						_szQuery = (string)value;
						break;
					case 2:
						_fTriggerDisable = (bool)value;
						break;
				}
			}
			get
			{
				switch (index)
				{
					case 0:
						return (_TbName);
					case 1:
						return (_szQuery);
					case 2:
						return (_fTriggerDisable);
					default:
						return null;
				}
			}
		}

		public object this[string fieldname]
		{
			// Names must match exactly; an unknown name is ignored on set and returns null on get.
			set
			{
				switch (fieldname)
				{
					case "TbName":
						_TbName = (string)value;
						break;
					case "szQuery":
						_szQuery = (string)value;
						break;
					case "fTriggerDisable":
						_fTriggerDisable = (bool)value;
						break;
				}
			}
			get
			{
				switch (fieldname)
				{
					case "TbName":
						return (_TbName);
					case "szQuery":
						return (_szQuery);
					case "fTriggerDisable":
						return (_fTriggerDisable);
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
			bool f = true;

			m_eof = true;
			m_errdescription = "";
			m_errnumber = 0;

			OleDbConnection conn = null;
			try
			{
				conn = new OleDbConnection(m_connectionstring);
				conn.Open();
			}
			catch (OleDbException e)
			{
				m_errdescription = e.Message;
				// OleDbException.ErrorCode is the HRESULT of the failure, so ErrorCode here holds
				// a different kind of number than a SQL Server error number.
				m_errnumber = e.ErrorCode;
				return false;
			}


			OleDbCommand cmd = new OleDbCommand();
			OleDbDataReader rs = null;

			OleDbParameter param = null;
			
			cmd.Connection  = conn;
			// OLE DB binds parameters by their position in the Parameters collection, not by name,
			// so the order of Add calls must follow the PARAMETERS list.
			cmd.CommandText = "PARAMETERS Parameter1 Text ( 255 ); SELECT [TbName], [szQuery], [fTriggerDisable] FROM [CAT_TableList] WHERE ((TbName = [Parameter1]))";
			cmd.CommandType = CommandType.Text;

			param = new OleDbParameter();
			param.ParameterName = "Parameter1";
			param.IsNullable = true;
			param.SourceColumn = "TbName";
			param.SourceVersion = DataRowVersion.Original;
			// An empty table name is sent as an empty string here, while INSERT and UPDATE send
			// DBNull for it.
			param.Value = _TbName;
			cmd.Parameters.Add(param);

			try
			{
				rs = cmd.ExecuteReader();
				// Only the first matching row is read; HasRows, not the result of Read, decides
				// whether it counts as found.
				rs.Read();
						
				if (rs.HasRows)
				{
					m_eof = false;
					
					_TbName = rs["TbName"].ToString().Trim();
					_szQuery = rs["szQuery"].ToString().Trim();
					// The direct (bool) cast needs the column to come back as a Boolean; a NULL
					// becomes false.
					if (rs["fTriggerDisable"] == System.DBNull.Value) _fTriggerDisable = false; else _fTriggerDisable = (bool)rs["fTriggerDisable"];

				}
				else
				{
					f = false;
				}

			}
				
			catch (OleDbException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.ErrorCode;
				f = false;
			}
			finally
			{
				if (rs != null)
				{
					rs.Close();
					rs.Dispose();
				}
				rs = null;

				cmd.Dispose();
				cmd = null;
			}


			if (conn.State == System.Data.ConnectionState.Open)
			{
				conn.Close();
			}
			conn.Dispose();

			return f;
		}


		public int DELETE()
		{
        
			int result = 0;

			m_errdescription = "";
			m_errnumber = 0;
			
			OleDbConnection conn = null;
			try
			{
				conn = new OleDbConnection(m_connectionstring);
				conn.Open();
			}
			catch (OleDbException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.ErrorCode;
				return 0;
			}


			OleDbCommand cmd = new OleDbCommand();
			OleDbParameter param = null;
			
			cmd.Connection  = conn;
			// Returns the rows deleted, 0 both when nothing matched and on error.
			cmd.CommandText = "PARAMETERS Parameter1 Text ( 255 ); DELETE * FROM [CAT_TableList] WHERE ((TbName = [Parameter1]))";
			cmd.CommandType = CommandType.Text;

			param = new OleDbParameter();
			param.ParameterName = "Parameter1";
			param.IsNullable = true;
			param.SourceColumn = "TbName";
			param.SourceVersion = DataRowVersion.Original;
			param.Value = _TbName;
			cmd.Parameters.Add(param);

			try
			{
				result = cmd.ExecuteNonQuery();
			}
				
			catch (OleDbException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.ErrorCode;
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


		public int INSERT()
		{
        
			int result = 0;

			m_errdescription = "";
			m_errnumber = 0;
			
			OleDbConnection conn = null;
			try
			{
				conn = new OleDbConnection(m_connectionstring);
				conn.Open();
			}
			catch (OleDbException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.ErrorCode;
				return 0;
			}


			OleDbCommand cmd = new OleDbCommand();
			OleDbParameter param = null;
			
			cmd.Connection  = conn;
			// Three parameters are declared and added in the order 1, 2, 3, matching the VALUES
			// list.
			cmd.CommandText = "PARAMETERS Parameter1 Text ( 255 ), Parameter2 Text ( 255 ), Parameter3 Bit; INSERT INTO [CAT_TableList] ([TbName], [szQuery], [fTriggerDisable]) VALUES ([Parameter1], [Parameter2], [Parameter3])";
			cmd.CommandType = CommandType.Text;

			param = new OleDbParameter();
			param.ParameterName = "Parameter1";
			param.IsNullable = true;
			param.SourceColumn = "TbName";
			if (_TbName.Length == 0) param.Value = System.DBNull.Value; else param.Value = _TbName;
			cmd.Parameters.Add(param);

			param = new OleDbParameter();
			param.ParameterName = "Parameter2";
			param.IsNullable = true;
			param.SourceColumn = "szQuery";
			if (_szQuery.Length == 0) param.Value = System.DBNull.Value; else param.Value = _szQuery;
			cmd.Parameters.Add(param);

			param = new OleDbParameter();
			param.ParameterName = "Parameter3";
			param.IsNullable = true;
			param.SourceColumn = "fTriggerDisable";
			// The flag is always sent as its bool value, never as DBNull.
			param.Value = _fTriggerDisable;
			cmd.Parameters.Add(param);

			try
			{
				result = cmd.ExecuteNonQuery();
			}
				
			catch (OleDbException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.ErrorCode;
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
			
			OleDbConnection conn = null;
			try
			{
				conn = new OleDbConnection(m_connectionstring);
				conn.Open();
			}
			catch (OleDbException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.ErrorCode;
				return 0;
			}


			OleDbCommand cmd = new OleDbCommand();
			OleDbParameter param = null;
			
			cmd.Connection  = conn;
			// Parameter1 is declared and added first even though it is used last in the WHERE
			// clause; binding follows the declared order, so the Add order must stay 1, 2, 3. The
			// table name is only matched, never changed.
			cmd.CommandText = "PARAMETERS Parameter1 Text ( 255 ), Parameter2 Text ( 255 ), Parameter3 Bit; UPDATE [CAT_TableList] SET [szQuery] = [Parameter2], [fTriggerDisable] = [Parameter3] WHERE ((TbName = [Parameter1]))";
			cmd.CommandType = CommandType.Text;

			param = new OleDbParameter();
			param.ParameterName = "Parameter1";
			param.IsNullable = true;
			param.SourceColumn = "TbName";
			if (_TbName.Length == 0) param.Value = System.DBNull.Value; else param.Value = _TbName;
			cmd.Parameters.Add(param);

			param = new OleDbParameter();
			param.ParameterName = "Parameter2";
			param.IsNullable = true;
			param.SourceColumn = "szQuery";
			if (_szQuery.Length == 0) param.Value = System.DBNull.Value; else param.Value = _szQuery;
			cmd.Parameters.Add(param);

			param = new OleDbParameter();
			param.ParameterName = "Parameter3";
			param.IsNullable = true;
			param.SourceColumn = "fTriggerDisable";
			param.Value = _fTriggerDisable;
			cmd.Parameters.Add(param);

			try
			{
				result = cmd.ExecuteNonQuery();
			}
				
			catch (OleDbException e)
			{
				m_errdescription = e.Message;
				m_errnumber = e.ErrorCode;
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
		/// Clears the three field values only; EOF and the error properties keep their last values.
		/// </summary>
		public void Reset()
		{
			m_TbName = "";
			m_szQuery = "";
			m_fTriggerDisable = false;
		}


		public bool Contains(string fieldname)
		{
			switch (fieldname)
			{
				case "TbName":
				case "szQuery":
				case "fTriggerDisable":
					return true;
				default:
					return false;
			}
		}


		#endregion

		#region Public Properties

		/// <summary>
		/// Alias for _TbName, subject to the same 18-character cut.
		/// </summary>
		public string PK_TbName
		{
			set
			{
				_TbName = value;
			}
			get
			{
				return _TbName;
			}
		}

		public string _TbName
		{
			set
			{
				// Names longer than 18 characters are cut, for example a 20-character name keeps
				// its first 18 characters; a null value throws on the Length check.
				if (value.Length > 18)
				{
					m_TbName = value.Substring(0, 18);
				}
				else
				{
					m_TbName = value;
				}
			}
			get
			{
				return m_TbName;
			}
		}

		public string _szQuery
		{
			set
			{
				// Cut to 255 characters, the size declared for Parameter2 in the PARAMETERS
				// clause.
				if (value.Length > 255)
				{
					m_szQuery = value.Substring(0, 255);
				}
				else
				{
					m_szQuery = value;
				}
			}
			get
			{
				return m_szQuery;
			}
		}

		public bool _fTriggerDisable
		{
			set
			{
				m_fTriggerDisable = value;
			}
			get
			{
				return m_fTriggerDisable;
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
		/// Settable by callers, but each SELECT first resets it to true and sets it false only when
		/// a row is found.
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
