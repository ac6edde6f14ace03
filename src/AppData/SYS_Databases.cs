/*
 * Maps one row of the SYS_Databases table, keyed by the pair SQLServer and SQLDBName, to in-memory
 * fields, and reads or writes that row through OLE DB. Callers fill the fields through the typed
 * properties, either indexer or the PK aliases, then call SELECT, INSERT, UPDATE or DELETE. Each
 * of these opens its own connection from the stored connection string, runs one parameterized
 * Jet-style command built from the current field values, and closes the connection. Failures
 * caught as OleDbException do not throw; they are recorded in ErrorDescription and ErrorCode,
 * which each database call clears first, and are signalled by false or 0.
 */
namespace SyriFen.AppData
{

	[System.Runtime.InteropServices.ComVisible(false)]
	public class SYS_Databases
	{
		/// <summary>
		/// Only read when a database method opens a new connection; no connection is kept open
		/// between calls.
		/// </summary>
		private string m_connectionstring = "";
		private string m_SQLServer = "";
		private string m_SQLDBName = "";
		private string m_SQLUser = "";
		private string m_SQLPassw = "";
		private string m_IDAzienda = "";
		private string m_RagSoc = "";
		/// <summary>
		/// These three defaults match the ones Reset restores and the ones SELECT uses when a flag
		/// column is DBNull.
		/// </summary>
		private bool m_fAuto = false;
		private bool m_fDelete = false;
		private bool m_fSelect = true;

		/// <summary>
		/// Cleared at the start of every database method and set only in its catch blocks, so they
		/// describe the most recent call alone.
		/// </summary>
		private string m_errdescription = "";
		private int m_errnumber = 0;

		/// <summary>
		/// Starts true and is set false only when SELECT finds a row, so a failed or empty SELECT
		/// leaves it true.
		/// </summary>
		private bool m_eof = true;

		public SYS_Databases(string ConnectionString)
		{
			m_connectionstring = ConnectionString;
		}

		/// <summary>
		/// Positional access in column order: 0 to 5 are the string fields and 6 to 8 the flags,
		/// all routed through the truncating properties.
		/// </summary>
		public object this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: 
						return _SQLServer;
					case 1: 
						return _SQLDBName;
					case 2: 
						return _SQLUser;
					case 3: 
						return _SQLPassw;
					case 4: 
						return _IDAzienda;
					case 5: 
						return _RagSoc;
					case 6: 
						return _fAuto;
					case 7: 
						return _fDelete;
					case 8: 
						return _fSelect;
					// An index outside 0 to 8 returns null rather than throwing.
					default:
						return null;
				}
			}
			// The value is cast directly, so passing a non-string for 0 to 5 or a non-bool for 6
			// to 8 throws InvalidCastException. An unknown index is silently ignored.
			set
			{
				switch (index)
				{
					case 0: 
						_SQLServer = (string) value;
						break;
					case 1: 
						_SQLDBName = (string) value;
						break;
					case 2: 
						_SQLUser = (string) value;
						break;
					case 3: 
						_SQLPassw = (string) value;
						break;
					case 4: 
						_IDAzienda = (string) value;
						break;
					case 5: 
						_RagSoc = (string) value;
						break;
					case 6: 
						_fAuto = (bool) value;
						break;
					case 7: 
						_fDelete = (bool) value;
						break;
					case 8: 
						_fSelect = (bool) value;
						break;

				}
			}
		}
		/// <summary>
		/// Same mapping as the positional indexer, keyed by exact, case-sensitive column name; an
		/// unknown name returns null on get and is ignored on set.
		/// </summary>
		public object this[string fieldname]
		{
			get
			{
				switch (fieldname)
				{
					case "SQLServer": 
						return _SQLServer;
					case "SQLDBName": 
						return _SQLDBName;
					case "SQLUser": 
						return _SQLUser;
					case "SQLPassw": 
						return _SQLPassw;
					case "IDAzienda": 
						return _IDAzienda;
					case "RagSoc": 
						return _RagSoc;
					case "fAuto": 
						return _fAuto;
					case "fDelete": 
						return _fDelete;
					case "fSelect": 
						return _fSelect;
					default:
						return null;
				}
			}
			set
			{
				switch (fieldname)
				{
					case "SQLServer": 
						_SQLServer = (string) value;
						break;
					case "SQLDBName": 
						_SQLDBName = (string) value;
						break;
					case "SQLUser": 
						_SQLUser = (string) value;
						break;
					case "SQLPassw": 
						_SQLPassw = (string) value;
						break;
					case "IDAzienda": 
						_IDAzienda = (string) value;
						break;
					case "RagSoc": 
						_RagSoc = (string) value;
						break;
					case "fAuto": 
						_fAuto = (bool) value;
						break;
					case "fDelete": 
						_fDelete = (bool) value;
						break;
					case "fSelect": 
						_fSelect = (bool) value;
						break;

				}
			}
		}

		
		/// <summary>
		/// Loads the row whose key matches the current SQLServer and SQLDBName values into the
		/// fields. Returns true only when a row was read. On no match or an OLE DB error it returns
		/// false and leaves the fields unchanged.
		/// </summary>
		public bool SELECT()
		{
			bool retval = true;

			// EOF is forced back to true so a previous successful SELECT cannot leave it false
			// after this call fails.
			m_eof = true;
			m_errdescription = "";
			m_errnumber = 0;
			System.Data.OleDb.OleDbConnection oConn = null;

			try
			{
				oConn = new System.Data.OleDb.OleDbConnection(m_connectionstring);
				oConn.Open();

			}
			catch (System.Data.OleDb.OleDbException exc)
			{
				// Open failed, so nothing else was created and the method returns at once;
				// ErrorCode receives the provider's HRESULT.
				m_errdescription = exc.Message;
				m_errnumber = exc.ErrorCode;
				return false;
			}
			// ==========================================
			System.Data.OleDb.OleDbCommand oSelComm = new System.Data.OleDb.OleDbCommand();
			System.Data.OleDb.OleDbDataReader dr = null;
			System.Data.OleDb.OleDbParameter oParam = null;

			oSelComm.Connection = oConn;
			// The PARAMETERS clause declares typed parameters for the Jet engine. OleDb binds
			// parameters by position, so the Parameters collection must be filled in the same
			// order as this declaration.
			oSelComm.CommandText = "PARAMETERS Parameter1 Text ( 255 ), Parameter2 Text ( 255 ); SELECT [SQLServer], [SQLDBName], [SQLUser], [SQLPassw], [IDAzienda], [RagSoc], [fAuto], [fDelete], [fSelect] FROM [SYS_Databases] WHERE ((SQLServer = [Parameter1]) AND (SQLDBName = [Parameter2]))";
			oSelComm.CommandType = System.Data.CommandType.Text;

			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter1";
			oParam.IsNullable = true;
			oParam.SourceColumn = "SQLServer";
			oParam.SourceVersion = System.Data.DataRowVersion.Original;
			// Unlike INSERT and UPDATE, an empty key is passed as an empty string rather than
			// DBNull, so it can match a row stored with an empty key.
			oParam.Value = _SQLServer;
			oSelComm.Parameters.Add(oParam);
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter2";
			oParam.IsNullable = true;
			oParam.SourceColumn = "SQLDBName";
			oParam.SourceVersion = System.Data.DataRowVersion.Original;
			oParam.Value = _SQLDBName;
			oSelComm.Parameters.Add(oParam);
			// ==========================================

			try
			{
				dr = oSelComm.ExecuteReader();
				// Only the first row is read. With two rows sharing a key, the second is ignored.
				dr.Read();
				if (dr.HasRows)
				{
					m_eof = false;
				    // Values are trimmed before the property setters apply their length limits.
				    // For example, a 70-character RagSoc is stored as its first 60 characters
				    // after trimming. A DBNull column becomes an empty string through ToString.
				    _SQLServer = dr["SQLServer"].ToString().Trim();
				    _SQLDBName = dr["SQLDBName"].ToString().Trim();
				    _SQLUser = dr["SQLUser"].ToString().Trim();
				    _SQLPassw = dr["SQLPassw"].ToString().Trim();
				    _IDAzienda = dr["IDAzienda"].ToString().Trim();
				    _RagSoc = dr["RagSoc"].ToString().Trim();
					// DBNull flags fall back to the same defaults as Reset: false, false, true.
					if (dr["fAuto"] == System.DBNull.Value) _fAuto = false; else _fAuto = (bool) dr["fAuto"];
					if (dr["fDelete"] == System.DBNull.Value) _fDelete = false; else _fDelete = (bool) dr["fDelete"];
					if (dr["fSelect"] == System.DBNull.Value) _fSelect = true; else _fSelect = (bool) dr["fSelect"];
				}
				else
				{
					retval = false;
				}
			}
			catch (System.Data.OleDb.OleDbException exc)
			{
				m_errdescription = exc.Message;
				m_errnumber = exc.ErrorCode;
				retval = false;
			}
			finally
			{
				// The reader is closed before the command is disposed. Closing the connection is
				// done after this block, once the reader no longer holds it.
				if (!(dr == null))
				{
					dr.Close();
					dr.Dispose();
				}
				dr = null;
				oSelComm.Dispose();
				oSelComm = null;
			}
			// =========================================
			if (oConn.State == System.Data.ConnectionState.Open)
			{
				oConn.Close();
			}
			oConn.Dispose();
			return retval;
		}


		/// <summary>
		/// Deletes every row matching the current key. Returns the number of rows removed, so 0
		/// means either no match or an error; check ErrorCode to tell them apart.
		/// </summary>
		public int DELETE()
		{
			int retval = 0;
			m_errdescription = "";
			m_errnumber = 0;
			System.Data.OleDb.OleDbConnection oConn = null;

			try
			{
				oConn = new System.Data.OleDb.OleDbConnection(m_connectionstring);
				oConn.Open();

			}
			catch (System.Data.OleDb.OleDbException exc)
			{
				m_errdescription = exc.Message;
				m_errnumber = exc.ErrorCode;
				return 0;
			}
			// ==========================================
			System.Data.OleDb.OleDbCommand oDelComm = new System.Data.OleDb.OleDbCommand();
			System.Data.OleDb.OleDbParameter oParam = null;

			oDelComm.Connection = oConn;
			// "DELETE *" is Jet SQL syntax. Parameter order again has to follow the PARAMETERS
			// declaration.
			oDelComm.CommandText = "PARAMETERS Parameter1 Text ( 255 ), Parameter2 Text ( 255 ); DELETE * FROM [SYS_Databases] WHERE ((SQLServer = [Parameter1]) AND (SQLDBName = [Parameter2]))";
			oDelComm.CommandType = System.Data.CommandType.Text;
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter1";
			oParam.IsNullable = true;
			oParam.SourceColumn = "SQLServer";
			oParam.SourceVersion = System.Data.DataRowVersion.Original;
			// As in SELECT, empty key strings are sent as they are, not as DBNull.
			oParam.Value = _SQLServer;
			oDelComm.Parameters.Add(oParam);
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter2";
			oParam.IsNullable = true;
			oParam.SourceColumn = "SQLDBName";
			oParam.SourceVersion = System.Data.DataRowVersion.Original;
			oParam.Value = _SQLDBName;
			oDelComm.Parameters.Add(oParam);
			// ==========================================

			try
			{
				// ExecuteNonQuery returns the affected row count, which becomes the method's
				// result.
				retval = oDelComm.ExecuteNonQuery();
			}
			catch (System.Data.OleDb.OleDbException exc)
			{
				m_errdescription = exc.Message;
				m_errnumber = exc.ErrorCode;
				retval = 0;
			}
			finally
			{
				oDelComm.Dispose();
			}
			// =========================================
			if (oConn.State == System.Data.ConnectionState.Open)
			{
				oConn.Close();
			}
			oConn.Dispose();
			return retval;
		}


		/// <summary>
		/// Inserts all nine fields as a new row and returns the row count, normally 1. It returns 0
		/// on error, including a duplicate key if the table enforces one.
		/// </summary>
		public int INSERT()
		{
			int retval = 0;
			m_errdescription = "";
			m_errnumber = 0;
			System.Data.OleDb.OleDbConnection oConn = null;

			try
			{
				oConn = new System.Data.OleDb.OleDbConnection(m_connectionstring);
				oConn.Open();

			}
			catch (System.Data.OleDb.OleDbException exc)
			{
				m_errdescription = exc.Message;
				m_errnumber = exc.ErrorCode;
				return 0;
			}
			// ==========================================
			System.Data.OleDb.OleDbCommand oInsComm = new System.Data.OleDb.OleDbCommand();
			System.Data.OleDb.OleDbParameter oParam = null;

			oInsComm.Connection = oConn;
			oInsComm.CommandText = "PARAMETERS Parameter1 Text ( 255 ), Parameter2 Text ( 255 ), Parameter3 Text ( 255 ), Parameter4 Text ( 255 ), Parameter5 Text ( 255 ), Parameter6 Text ( 255 ), Parameter7 Bit, Parameter8 Bit, Parameter9 Bit; INSERT INTO [SYS_Databases] ([SQLServer], [SQLDBName], [SQLUser], [SQLPassw], [IDAzienda], [RagSoc], [fAuto], [fDelete], [fSelect]) VALUES ([Parameter1], [Parameter2], [Parameter3], [Parameter4], [Parameter5], [Parameter6], [Parameter7], [Parameter8], [Parameter9])";
			oInsComm.CommandType = System.Data.CommandType.Text;
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter1";
			oParam.IsNullable = true;
			oParam.SourceColumn = "SQLServer";
			// Each empty string field is stored as NULL, not as an empty string. A row inserted
			// with an empty RagSoc therefore reads back as an empty string in SELECT, through
			// DBNull.ToString.
			if (_SQLServer.Length == 0) oParam.Value = System.DBNull.Value; else oParam.Value = _SQLServer;
			oInsComm.Parameters.Add(oParam);
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter2";
			oParam.IsNullable = true;
			oParam.SourceColumn = "SQLDBName";
			if (_SQLDBName.Length == 0) oParam.Value = System.DBNull.Value; else oParam.Value = _SQLDBName;
			oInsComm.Parameters.Add(oParam);
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter3";
			oParam.IsNullable = true;
			oParam.SourceColumn = "SQLUser";
			if (_SQLUser.Length == 0) oParam.Value = System.DBNull.Value; else oParam.Value = _SQLUser;
			oInsComm.Parameters.Add(oParam);
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter4";
			oParam.IsNullable = true;
			oParam.SourceColumn = "SQLPassw";
			if (_SQLPassw.Length == 0) oParam.Value = System.DBNull.Value; else oParam.Value = _SQLPassw;
			oInsComm.Parameters.Add(oParam);
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter5";
			oParam.IsNullable = true;
			oParam.SourceColumn = "IDAzienda";
			if (_IDAzienda.Length == 0) oParam.Value = System.DBNull.Value; else oParam.Value = _IDAzienda;
			oInsComm.Parameters.Add(oParam);
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter6";
			oParam.IsNullable = true;
			oParam.SourceColumn = "RagSoc";
			if (_RagSoc.Length == 0) oParam.Value = System.DBNull.Value; else oParam.Value = _RagSoc;
			oInsComm.Parameters.Add(oParam);
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter7";
			oParam.IsNullable = true;
			oParam.SourceColumn = "fAuto";
			// The flags are plain bools, so they are always sent as true or false and never as
			// NULL.
			oParam.Value = _fAuto;
			oInsComm.Parameters.Add(oParam);
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter8";
			oParam.IsNullable = true;
			oParam.SourceColumn = "fDelete";
			oParam.Value = _fDelete;
			oInsComm.Parameters.Add(oParam);
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter9";
			oParam.IsNullable = true;
			oParam.SourceColumn = "fSelect";
			oParam.Value = _fSelect;
			oInsComm.Parameters.Add(oParam);
			// ==========================================
			try
			{
				// Any caught OleDbException resets the result to 0 so callers see one failure
				// value.
				retval = oInsComm.ExecuteNonQuery();
			}
			catch (System.Data.OleDb.OleDbException exc)
			{
				m_errdescription = exc.Message;
				m_errnumber = exc.ErrorCode;
				retval = 0;
			}
			finally
			{
				oInsComm.Dispose();
			}
			// =========================================
			if (oConn.State == System.Data.ConnectionState.Open)
			{
				oConn.Close();
			}
			oConn.Dispose();
			return retval;
		}


		/// <summary>
		/// Rewrites the non-key columns of the row matching the current key and returns how many
		/// rows changed.
		/// </summary>
		public int UPDATE()
		{
			int retval = 0;
			m_errdescription = "";
			m_errnumber = 0;
			System.Data.OleDb.OleDbConnection oConn = null;

			try
			{
				oConn = new System.Data.OleDb.OleDbConnection(m_connectionstring);
				oConn.Open();

			}
			catch (System.Data.OleDb.OleDbException exc)
			{
				m_errdescription = exc.Message;
				m_errnumber = exc.ErrorCode;
				return 0;
			}
			// ==========================================
			System.Data.OleDb.OleDbCommand oUpdComm = new System.Data.OleDb.OleDbCommand();
			System.Data.OleDb.OleDbParameter oParam = null;

			oUpdComm.Connection = oConn;
			// SQLServer and SQLDBName appear only in the WHERE clause, so this call cannot change
			// a row's key; doing that needs DELETE followed by INSERT.
			oUpdComm.CommandText = "PARAMETERS Parameter1 Text ( 255 ), Parameter2 Text ( 255 ), Parameter3 Text ( 255 ), Parameter4 Text ( 255 ), Parameter5 Text ( 255 ), Parameter6 Text ( 255 ), Parameter7 Bit, Parameter8 Bit, Parameter9 Bit; UPDATE [SYS_Databases] SET [SQLUser] = [Parameter3], [SQLPassw] = [Parameter4], [IDAzienda] = [Parameter5], [RagSoc] = [Parameter6], [fAuto] = [Parameter7], [fDelete] = [Parameter8], [fSelect] = [Parameter9] WHERE ((SQLServer = [Parameter1]) AND (SQLDBName = [Parameter2]))";
			oUpdComm.CommandType = System.Data.CommandType.Text;
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter1";
			oParam.IsNullable = true;
			oParam.SourceColumn = "SQLServer";
			// Empty key strings become NULL here. An equality test against NULL matches no row, so
			// UPDATE with an empty SQLServer or SQLDBName returns 0 without an error.
			if (_SQLServer.Length == 0) oParam.Value = System.DBNull.Value; else oParam.Value = _SQLServer;
			oUpdComm.Parameters.Add(oParam);
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter2";
			oParam.IsNullable = true;
			oParam.SourceColumn = "SQLDBName";
			if (_SQLDBName.Length == 0) oParam.Value = System.DBNull.Value; else oParam.Value = _SQLDBName;
			oUpdComm.Parameters.Add(oParam);
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter3";
			oParam.IsNullable = true;
			oParam.SourceColumn = "SQLUser";
			// Non-key strings follow the same rule as INSERT: empty means store NULL.
			if (_SQLUser.Length == 0) oParam.Value = System.DBNull.Value; else oParam.Value = _SQLUser;
			oUpdComm.Parameters.Add(oParam);
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter4";
			oParam.IsNullable = true;
			oParam.SourceColumn = "SQLPassw";
			if (_SQLPassw.Length == 0) oParam.Value = System.DBNull.Value; else oParam.Value = _SQLPassw;
			oUpdComm.Parameters.Add(oParam);
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter5";
			oParam.IsNullable = true;
			oParam.SourceColumn = "IDAzienda";
			if (_IDAzienda.Length == 0) oParam.Value = System.DBNull.Value; else oParam.Value = _IDAzienda;
			oUpdComm.Parameters.Add(oParam);
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter6";
			oParam.IsNullable = true;
			oParam.SourceColumn = "RagSoc";
			if (_RagSoc.Length == 0) oParam.Value = System.DBNull.Value; else oParam.Value = _RagSoc;
			oUpdComm.Parameters.Add(oParam);
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter7";
			oParam.IsNullable = true;
			oParam.SourceColumn = "fAuto";
			oParam.Value = _fAuto;
			oUpdComm.Parameters.Add(oParam);
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter8";
			oParam.IsNullable = true;
			oParam.SourceColumn = "fDelete";
			oParam.Value = _fDelete;
			oUpdComm.Parameters.Add(oParam);
			oParam = new System.Data.OleDb.OleDbParameter();
			oParam.ParameterName = "Parameter9";
			oParam.IsNullable = true;
			oParam.SourceColumn = "fSelect";
			oParam.Value = _fSelect;
			oUpdComm.Parameters.Add(oParam);
			// ==========================================
			try
			{
				// 0 may mean no matching key, not a failure; ErrorCode stays 0 in that case.
				retval = oUpdComm.ExecuteNonQuery();
			}
			catch (System.Data.OleDb.OleDbException exc)
			{
				m_errdescription = exc.Message;
				m_errnumber = exc.ErrorCode;
				retval = 0;
			}
			finally
			{
				oUpdComm.Dispose();
			}
			// =========================================
			if (oConn.State == System.Data.ConnectionState.Open)
			{
				oConn.Close();
			}
			oConn.Dispose();
			return retval;
		}


		/// <summary>
		/// Restores field defaults only. EOF, the error fields and the connection string are left
		/// as they are.
		/// </summary>
		public void Reset()
		{
			m_SQLServer = "";
			m_SQLDBName = "";
			m_SQLUser = "";
			m_SQLPassw = "";
			m_IDAzienda = "";
			m_RagSoc = "";
			m_fAuto = false;
			m_fDelete = false;
			m_fSelect = true;
		}

		/// <summary>
		/// Reports whether a name is one the string indexer recognises, using the same exact,
		/// case-sensitive names.
		/// </summary>
		public bool Contains(string fieldname)
		{
			switch (fieldname)
			{
				case "SQLServer": 
					return true;
				case "SQLDBName": 
					return true;
				case "SQLUser": 
					return true;
				case "SQLPassw": 
					return true;
				case "IDAzienda": 
					return true;
				case "RagSoc": 
					return true;
				case "fAuto": 
					return true;
				case "fDelete": 
					return true;
				case "fSelect": 
					return true;
				default:
					return false;
			}
		}
		/// <summary>
		/// Aliases for the two key columns that go through the same truncating setters.
		/// </summary>
		public string PK0_SQLServer
		{
			get
			{
				return _SQLServer;
			}
			set
			{
				_SQLServer = value;
			}
		}
		public string PK1_SQLDBName
		{
			get
			{
				return _SQLDBName;
			}
			set
			{
				_SQLDBName = value;
			}
		}
		/// <summary>
		/// Values longer than 64 characters are cut to their first 64. The value must not be null,
		/// because its Length is read before any check.
		/// </summary>
		public string _SQLServer
		{
			get
			{
				return m_SQLServer;
			}
			set
			{
				if (value.Length > 64 )
				{
					m_SQLServer = value.Substring(0, 64);
				}
				else
				{
					m_SQLServer = value; 
				}
			}
		}
		public string _SQLDBName
		{
			get
			{
				return m_SQLDBName;
			}
			set
			{
				if (value.Length > 64 )
				{
					m_SQLDBName = value.Substring(0, 64);
				}
				else
				{
					m_SQLDBName = value; 
				}
			}
		}
		public string _SQLUser
		{
			get
			{
				return m_SQLUser;
			}
			set
			{
				if (value.Length > 64 )
				{
					m_SQLUser = value.Substring(0, 64);
				}
				else
				{
					m_SQLUser = value; 
				}
			}
		}
		public string _SQLPassw
		{
			get
			{
				return m_SQLPassw;
			}
			set
			{
				if (value.Length > 64 )
				{
					m_SQLPassw = value.Substring(0, 64);
				}
				else
				{
					m_SQLPassw = value; 
				}
			}
		}
		/// <summary>
		/// Limit is 7 characters. For example, "ABCDEFGHI" is stored as "ABCDEFG".
		/// </summary>
		public string _IDAzienda
		{
			get
			{
				return m_IDAzienda;
			}
			set
			{
				if (value.Length > 7 )
				{
					m_IDAzienda = value.Substring(0, 7);
				}
				else
				{
					m_IDAzienda = value; 
				}
			}
		}
		/// <summary>
		/// Limit is 60 characters.
		/// </summary>
		public string _RagSoc
		{
			get
			{
				return m_RagSoc;
			}
			set
			{
				if (value.Length > 60 )
				{
					m_RagSoc = value.Substring(0, 60);
				}
				else
				{
					m_RagSoc = value; 
				}
			}
		}
		/// <summary>
		/// The flag properties store their value as given, with no checks.
		/// </summary>
		public bool _fAuto
		{
			get
			{
				return m_fAuto;
			}
			set
			{
				m_fAuto = value;
			}
		}
		public bool _fDelete
		{
			get
			{
				return m_fDelete;
			}
			set
			{
				m_fDelete = value;
			}
		}
		public bool _fSelect
		{
			get
			{
				return m_fSelect;
			}
			set
			{
				m_fSelect = value;
			}
		}



		/// <summary>
		/// Message of the last caught OleDbException, or empty if the last database call raised
		/// none.
		/// </summary>
		public string ErrorDescription
		{
			get
			{
				return m_errdescription;
			}
		}
		/// <summary>
		/// HRESULT from the last caught OleDbException, or 0.
		/// </summary>
		public int ErrorCode
		{
			get
			{
				return m_errnumber;
			}
		}
		/// <summary>
		/// True until a SELECT finds a row. The setter lets callers change it directly, and nothing
		/// but SELECT resets it.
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
