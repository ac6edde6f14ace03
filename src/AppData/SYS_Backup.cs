/*
 * Maps one row of the SYS_Backup table, picked by IDRecord, onto seven in-memory fields and moves
 * it to and from an OLE DB database. SELECT, DELETE, INSERT and UPDATE each open their own
 * connection from the stored string, run one parameterized statement with a PARAMETERS
 * declaration, and close the connection again. Each of them clears the error state on entry, and
 * any OleDbException it catches is recorded in ErrorDescription and ErrorCode instead of being
 * thrown. The caller sets the key through PK_IDRecord or _IDRecord before SELECT, UPDATE or
 * DELETE. The two indexers and Contains expose the same seven columns by position or by name.
 */
using System;
namespace SyriFen.AppData
{
	/// <summary>
	/// Clase para la tabla <SYS_Backup> 
	/// </summary>
	[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class SYS_Backup
	{
		#region Declaración de campos
		/// <summary>
		/// Kept only to open a new connection inside each data method; no connection lives between
		/// calls.
		/// </summary>
		private string m_connectionstring = "";
		/// <summary>
		/// These starting values match Reset and the fallbacks SELECT uses for DBNull columns, so a
		/// fresh object, a reset object and a row of nulls all hold the same values.
		/// </summary>
		private Int16 m_IDRecord = 1;
		private Boolean m_fShrink = false;
		private Byte m_tNaming = 1;
		private string m_BackPath = "";
		private string m_CopyPath = "";
		private Boolean m_fZIP = false;
		private Boolean m_fDelAfter = false;
		/// <summary>
		/// Set only by the catch blocks and cleared at the start of every data method, so it
		/// describes the most recent call only.
		/// </summary>
		private string m_errdescription = "";
		private int m_errnumber = 0;
		/// <summary>
		/// Starts true; only SELECT changes it, and it becomes false only when a row was actually
		/// read.
		/// </summary>
		private bool m_eof = true;
		#endregion
		/// <summary>
		/// Constructor de la clase
		/// </summary>
		/// <param name="ConnectionString">Cadena de conexión con la base de datos</param>
		public SYS_Backup(string ConnectionString)
		{
		   // Only stores the string, so a bad connection string first shows up as a failed data
		   // call with ErrorCode set.
		   m_connectionstring   = ConnectionString;
		}
		#region Indice por ordinal
		/// <summary>
		/// Positions 0 to 6 follow the column order of the SELECT statement. An unknown index reads
		/// as null, and a write to it is ignored. Writes unbox, so the value must already be the
		/// exact type: an int 5 for position 2 throws InvalidCastException because it needs a Byte.
		/// </summary>
		public object this[int index]
		{
			get
			{
				switch(index) 
				{
					case 0:
						return (this._IDRecord);
					case 1:
						return (this._fShrink);
					case 2:
						return (this._tNaming);
					case 3:
						return (this._BackPath);
					case 4:
						return (this._CopyPath);
					case 5:
						return (this._fZIP);
					case 6:
						return (this._fDelAfter);
					default:
						return (null);
				}
			}
			set
			{
				switch(index) 
				{
					case 0:
						this._IDRecord = (Int16) value;
						break;
					case 1:
						this._fShrink = (Boolean) value;
						break;
					case 2:
						this._tNaming = (Byte) value;
						break;
					case 3:
						this._BackPath = (string) value;
						break;
					case 4:
						this._CopyPath = (string) value;
						break;
					case 5:
						this._fZIP = (Boolean) value;
						break;
					case 6:
						this._fDelAfter = (Boolean) value;
						break;
				}
			}
		}
		#endregion
		#region Indice por nombre
		/// <summary>
		/// Names are matched case-sensitively and are the same seven that Contains accepts. An
		/// unknown name reads as null, and a write to it is ignored. Writes go through the
		/// properties, so paths are still cut to 255 characters.
		/// </summary>
		public object this[string fieldname]
		{
			get
			{
				switch(fieldname)  
				{
					case "IDRecord":
						return (this._IDRecord);
					case "fShrink":
						return (this._fShrink);
					case "tNaming":
						return (this._tNaming);
					case "BackPath":
						return (this._BackPath);
					case "CopyPath":
						return (this._CopyPath);
					case "fZIP":
						return (this._fZIP);
					case "fDelAfter":
						return (this._fDelAfter);
					default:
						return (null);
				}
			}
			set
			{
				switch(fieldname) 
				{
					case "IDRecord":
						this._IDRecord = (Int16) value;
						break;
					case "fShrink":
						this._fShrink = (Boolean) value;
						break;
					case "tNaming":
						this._tNaming = (Byte) value;
						break;
					case "BackPath":
						this._BackPath = (string) value;
						break;
					case "CopyPath":
						this._CopyPath = (string) value;
						break;
					case "fZIP":
						this._fZIP = (Boolean) value;
						break;
					case "fDelAfter":
						this._fDelAfter = (Boolean) value;
						break;
				}
			}
		}
		#endregion
		#region Métodos públicos

		/// <summary>
		/// Returns true only when a row with the current _IDRecord was found and loaded. It returns
		/// false both when no row exists and on a database error; ErrorCode is 0 in the first case
		/// and nonzero in the second.
		/// </summary>
		public bool SELECT()
		{
			bool result = true;
			// Reset first so that a failed or empty lookup never leaves a false EOF from an
			// earlier call.
			m_eof = true;
			m_errdescription = "";
			m_errnumber = 0;
			System.Data.OleDb.OleDbConnection sqlconnection1 = null;
			try
			{
				sqlconnection1 = new System.Data.OleDb.OleDbConnection(m_connectionstring);
				sqlconnection1.Open();
			}
			catch (System.Data.OleDb.OleDbException ex)
			{
				m_errdescription = ex.Message;
				m_errnumber      = ex.ErrorCode;
				return false;
			}
			
			System.Data.OleDb.OleDbCommand sqlselectcommand1 = new System.Data.OleDb.OleDbCommand();
			System.Data.OleDb.OleDbDataReader dataReader = null;
			System.Data.OleDb.OleDbParameter oledbparameter;
			
			sqlselectcommand1.Connection = sqlconnection1;
			// Parameter1 is declared as Short to match the Int16 key.
			sqlselectcommand1.CommandText = "PARAMETERS Parameter1 Short; SELECT [IDRecord], [fShrink], [tNaming], [BackPath], [CopyPath], [fZIP], [fDelAfter] FROM [SYS_Backup] WHERE ((IDRecord = [Parameter1]))";
			sqlselectcommand1.CommandType = System.Data.CommandType.Text;
			
			oledbparameter = new System.Data.OleDb.OleDbParameter();
			oledbparameter.ParameterName = "Parameter1";
			oledbparameter.IsNullable = true;
			oledbparameter.SourceColumn = "IDRecord";
	  	// SourceColumn and SourceVersion matter only when the command is used by a data adapter;
	  	// here the Value set below is what gets sent.
	  	oledbparameter.SourceVersion = System.Data.DataRowVersion.Original;
			oledbparameter.Value = this._IDRecord;
			sqlselectcommand1.Parameters.Add(oledbparameter);
			
			try
			{
				dataReader  = sqlselectcommand1.ExecuteReader();
				// Read is called once, so only the first matching row is used. When no row
				// matches, the fields keep their earlier values and only result changes.
				dataReader.Read();
				if (dataReader.HasRows)
				{
					m_eof = false;
					// Each DBNull falls back to its declared default. Each non-null value is cast
					// straight to the column's type (Short to Int16, Bit to Boolean, Byte to
					// Byte); a column of any other type throws InvalidCastException, which is not
					// caught here.
					if (dataReader["IDRecord"] == System.DBNull.Value)	_IDRecord = 1; else _IDRecord = (Int16) dataReader["IDRecord"];
					if (dataReader["fShrink"] == System.DBNull.Value)	_fShrink = false; else _fShrink = (Boolean) dataReader["fShrink"];
					if (dataReader["tNaming"] == System.DBNull.Value)	_tNaming = 1; else _tNaming = (Byte) dataReader["tNaming"];
					// For a NULL text column, DBNull's ToString gives an empty string, so a NULL
					// path reads back as "". This mirrors INSERT and UPDATE, which write "" as
					// NULL. The property setter then cuts the value to 255 characters.
					_BackPath = dataReader["BackPath"].ToString().Trim();
					_CopyPath = dataReader["CopyPath"].ToString().Trim();
					if (dataReader["fZIP"] == System.DBNull.Value)	_fZIP = false; else _fZIP = (Boolean) dataReader["fZIP"];
					if (dataReader["fDelAfter"] == System.DBNull.Value)	_fDelAfter = false; else _fDelAfter = (Boolean) dataReader["fDelAfter"];
				}
				else 
				{
					result = false;
				}

			}
			catch (System.Data.OleDb.OleDbException ex)
			{
				m_errdescription = ex.Message;
				m_errnumber      = ex.ErrorCode;
				// Disposed here because the early return skips the closing code below. The finally
				// block still disposes the reader and the command afterwards.
				sqlconnection1.Dispose();
				return false;
			}
			finally
			{
				if (dataReader != null)
				{
				  dataReader.Close();
				  dataReader.Dispose();
				}
				dataReader = null;
				sqlselectcommand1.Dispose();
				sqlselectcommand1 = null;
			}
			// Reached on success and on the no-row path, both of which still hold an open
			// connection.
			if (sqlconnection1.State == System.Data.ConnectionState.Open)
			{
				sqlconnection1.Close();
			}
			sqlconnection1.Dispose();
			return result;
		}

		/// <summary>
		/// Returns the number of rows ExecuteNonQuery removed. A result of 0 means either no row
		/// had that IDRecord or an error occurred; ErrorCode tells the two apart. The fields and
		/// EOF are left unchanged.
		/// </summary>
		public int DELETE()
		{
			int result = 0;
			m_errdescription = "";
			m_errnumber = 0;
			System.Data.OleDb.OleDbConnection sqlconnection1 = null;
			try
			{
				sqlconnection1 = new System.Data.OleDb.OleDbConnection(m_connectionstring);
				sqlconnection1.Open();
			}
			catch (System.Data.OleDb.OleDbException ex)
			{
				m_errdescription = ex.Message;
				m_errnumber      = ex.ErrorCode;
				return 0;
			}
			System.Data.OleDb.OleDbCommand sqldeletecommand1 = new System.Data.OleDb.OleDbCommand();
			System.Data.OleDb.OleDbParameter oledbparameter;
			
			sqldeletecommand1.Connection = sqlconnection1;
			// DELETE * is the Access (Jet) SQL form of a delete.
			sqldeletecommand1.CommandText = "PARAMETERS Parameter1 Short; DELETE * FROM [SYS_Backup] WHERE ((IDRecord = [Parameter1]))";
			sqldeletecommand1.CommandType = System.Data.CommandType.Text;
			
			oledbparameter = new System.Data.OleDb.OleDbParameter();
			oledbparameter.ParameterName = "Parameter1";
			oledbparameter.IsNullable = true;
			oledbparameter.SourceColumn = "IDRecord";
	  	oledbparameter.SourceVersion = System.Data.DataRowVersion.Original;
			oledbparameter.Value = this._IDRecord;
			sqldeletecommand1.Parameters.Add(oledbparameter);
			
			
			try
			{
				// An OleDbException here becomes a result of 0 plus error state; the command is
				// disposed in finally either way.
				result = sqldeletecommand1.ExecuteNonQuery();
			}
			catch (System.Data.OleDb.OleDbException ex)
			{
				m_errdescription = ex.Message;
				m_errnumber      = ex.ErrorCode;
				result = 0;
			}
			finally
			{
				sqldeletecommand1.Dispose();
			}
			if (sqlconnection1.State == System.Data.ConnectionState.Open)
			{
				sqlconnection1.Close();
			}
			sqlconnection1.Dispose();
			return result;
		}

		/// <summary>
		/// Writes all seven fields, the key included, as a new row and returns the row count that
		/// ExecuteNonQuery reports. If the database rejects the row, the result is 0 and ErrorCode
		/// is set.
		/// </summary>
		public int INSERT()
		{
			int result = 0;
			m_errdescription = "";
			m_errnumber = 0;
			System.Data.OleDb.OleDbConnection sqlconnection1 = null;
			try
			{
				sqlconnection1 = new System.Data.OleDb.OleDbConnection(m_connectionstring);
				sqlconnection1.Open();
			}
			catch (System.Data.OleDb.OleDbException ex)
			{
				m_errdescription = ex.Message;
				m_errnumber      = ex.ErrorCode;
				return 0;
			}
			System.Data.OleDb.OleDbCommand sqlinsertcommand1 = new System.Data.OleDb.OleDbCommand();
			System.Data.OleDb.OleDbParameter oledbparameter;
		
		
			sqlinsertcommand1.Connection = sqlconnection1;
			// Parameters are added in the same order as the PARAMETERS declaration, which is what
			// the binding follows. Text ( 255 ) matches the 255-character cut in the path setters.
			sqlinsertcommand1.CommandText = "PARAMETERS Parameter1 Short, Parameter2 Bit, Parameter3 Byte, Parameter4 Text ( 255 ), Parameter5 Text ( 255 ), Parameter6 Bit, Parameter7 Bit; INSERT INTO [SYS_Backup] ([IDRecord], [fShrink], [tNaming], [BackPath], [CopyPath], [fZIP], [fDelAfter]) VALUES ([Parameter1], [Parameter2], [Parameter3], [Parameter4], [Parameter5], [Parameter6], [Parameter7])";
			sqlinsertcommand1.CommandType = System.Data.CommandType.Text;
		
			oledbparameter = new System.Data.OleDb.OleDbParameter();
			oledbparameter.ParameterName = "Parameter1";
			oledbparameter.IsNullable = true;
			oledbparameter.SourceColumn = "IDRecord";
			// This parameter has no SourceVersion, unlike SELECT and DELETE; it makes no
			// difference here because Value is set directly.
			oledbparameter.Value = this._IDRecord;
			sqlinsertcommand1.Parameters.Add(oledbparameter);
			
			oledbparameter = new System.Data.OleDb.OleDbParameter();
			oledbparameter.ParameterName = "Parameter2";
			oledbparameter.IsNullable = true;
			oledbparameter.SourceColumn = "fShrink";
			oledbparameter.Value = this._fShrink;
			sqlinsertcommand1.Parameters.Add(oledbparameter);
			
			oledbparameter = new System.Data.OleDb.OleDbParameter();
			oledbparameter.ParameterName = "Parameter3";
			oledbparameter.IsNullable = true;
			oledbparameter.SourceColumn = "tNaming";
			oledbparameter.Value = this._tNaming;
			sqlinsertcommand1.Parameters.Add(oledbparameter);
			
			oledbparameter = new System.Data.OleDb.OleDbParameter();
			oledbparameter.ParameterName = "Parameter4";
			oledbparameter.IsNullable = true;
			oledbparameter.SourceColumn = "BackPath";
			// An empty path is stored as NULL, and SELECT turns NULL back into "". The empty
			// string therefore survives a round trip.
			if (this._BackPath.Length == 0)	oledbparameter.Value = System.DBNull.Value; else	oledbparameter.Value = this._BackPath;
			sqlinsertcommand1.Parameters.Add(oledbparameter);
			
			oledbparameter = new System.Data.OleDb.OleDbParameter();
			oledbparameter.ParameterName = "Parameter5";
			oledbparameter.IsNullable = true;
			oledbparameter.SourceColumn = "CopyPath";
			if (this._CopyPath.Length == 0)	oledbparameter.Value = System.DBNull.Value; else	oledbparameter.Value = this._CopyPath;
			sqlinsertcommand1.Parameters.Add(oledbparameter);
			
			oledbparameter = new System.Data.OleDb.OleDbParameter();
			oledbparameter.ParameterName = "Parameter6";
			oledbparameter.IsNullable = true;
			oledbparameter.SourceColumn = "fZIP";
			oledbparameter.Value = this._fZIP;
			sqlinsertcommand1.Parameters.Add(oledbparameter);
			
			oledbparameter = new System.Data.OleDb.OleDbParameter();
			oledbparameter.ParameterName = "Parameter7";
			oledbparameter.IsNullable = true;
			oledbparameter.SourceColumn = "fDelAfter";
			oledbparameter.Value = this._fDelAfter;
			sqlinsertcommand1.Parameters.Add(oledbparameter);
			
			
			try
			{
				result = sqlinsertcommand1.ExecuteNonQuery();
			}
			catch (System.Data.OleDb.OleDbException ex)
			{
				m_errdescription = ex.Message;
				m_errnumber      = ex.ErrorCode;
				result = 0;
			}
			finally
			{
				sqlinsertcommand1.Dispose();
			}
			
			if (sqlconnection1.State == System.Data.ConnectionState.Open)
			{
				sqlconnection1.Close();
			}
			sqlconnection1.Dispose();
			return result;
		}

		/// <summary>
		/// Changes every column except IDRecord in the row whose IDRecord equals _IDRecord. It
		/// returns the affected row count, which is 0 when no such row exists, since no row is
		/// inserted. A 0 with ErrorCode 0 therefore means the key was not found.
		/// </summary>
		public int UPDATE()
		{
			int result = 0;
			m_errdescription = "";
			m_errnumber = 0;
			System.Data.OleDb.OleDbConnection sqlconnection1 = null;
			try
			{
				sqlconnection1 = new System.Data.OleDb.OleDbConnection(m_connectionstring);
				sqlconnection1.Open();
			}
			catch (System.Data.OleDb.OleDbException ex)
			{
				m_errdescription = ex.Message;
				m_errnumber      = ex.ErrorCode;
				return 0;
			}
			System.Data.OleDb.OleDbCommand sqlupdatecommand1 = new System.Data.OleDb.OleDbCommand();
			System.Data.OleDb.OleDbParameter oledbparameter;
		
		
			sqlupdatecommand1.Connection = sqlconnection1;
			// Parameter1 is declared and added first even though the WHERE clause uses it last.
			// The PARAMETERS declaration fixes the order, so the Parameters collection must follow
			// the declaration, not the position in the statement.
			sqlupdatecommand1.CommandText = "PARAMETERS Parameter1 Short, Parameter2 Bit, Parameter3 Byte, Parameter4 Text ( 255 ), Parameter5 Text ( 255 ), Parameter6 Bit, Parameter7 Bit; UPDATE [SYS_Backup] SET [fShrink] = [Parameter2], [tNaming] = [Parameter3], [BackPath] = [Parameter4], [CopyPath] = [Parameter5], [fZIP] = [Parameter6], [fDelAfter] = [Parameter7] WHERE ((IDRecord = [Parameter1]))";
			sqlupdatecommand1.CommandType = System.Data.CommandType.Text;
		
			oledbparameter = new System.Data.OleDb.OleDbParameter();
			oledbparameter.ParameterName = "Parameter1";
			oledbparameter.IsNullable = true;
			oledbparameter.SourceColumn = "IDRecord";
			oledbparameter.Value = this._IDRecord;
			sqlupdatecommand1.Parameters.Add(oledbparameter);
			
			oledbparameter = new System.Data.OleDb.OleDbParameter();
			oledbparameter.ParameterName = "Parameter2";
			oledbparameter.IsNullable = true;
			oledbparameter.SourceColumn = "fShrink";
			oledbparameter.Value = this._fShrink;
			sqlupdatecommand1.Parameters.Add(oledbparameter);
			
			oledbparameter = new System.Data.OleDb.OleDbParameter();
			oledbparameter.ParameterName = "Parameter3";
			oledbparameter.IsNullable = true;
			oledbparameter.SourceColumn = "tNaming";
			oledbparameter.Value = this._tNaming;
			sqlupdatecommand1.Parameters.Add(oledbparameter);
			
			oledbparameter = new System.Data.OleDb.OleDbParameter();
			oledbparameter.ParameterName = "Parameter4";
			oledbparameter.IsNullable = true;
			oledbparameter.SourceColumn = "BackPath";
			// Same rule as in INSERT: an empty path becomes NULL in the database.
			if (this._BackPath.Length == 0)	oledbparameter.Value = System.DBNull.Value; else	oledbparameter.Value = this._BackPath;
			sqlupdatecommand1.Parameters.Add(oledbparameter);
			
			oledbparameter = new System.Data.OleDb.OleDbParameter();
			oledbparameter.ParameterName = "Parameter5";
			oledbparameter.IsNullable = true;
			oledbparameter.SourceColumn = "CopyPath";
			if (this._CopyPath.Length == 0)	oledbparameter.Value = System.DBNull.Value; else 	oledbparameter.Value = this._CopyPath;
			sqlupdatecommand1.Parameters.Add(oledbparameter);
			
			oledbparameter = new System.Data.OleDb.OleDbParameter();
			oledbparameter.ParameterName = "Parameter6";
			oledbparameter.IsNullable = true;
			oledbparameter.SourceColumn = "fZIP";
			oledbparameter.Value = this._fZIP;
			sqlupdatecommand1.Parameters.Add(oledbparameter);
			
			oledbparameter = new System.Data.OleDb.OleDbParameter();
			oledbparameter.ParameterName = "Parameter7";
			oledbparameter.IsNullable = true;
			oledbparameter.SourceColumn = "fDelAfter";
			oledbparameter.Value = this._fDelAfter;
			sqlupdatecommand1.Parameters.Add(oledbparameter);
			
			
			try
			{
				result = sqlupdatecommand1.ExecuteNonQuery();
			}
			catch (System.Data.OleDb.OleDbException ex)
			{
				m_errdescription = ex.Message;
				m_errnumber      = ex.ErrorCode;
				result = 0;
			}
			finally
			{
				sqlupdatecommand1.Dispose();
			}
			
			if (sqlconnection1.State == System.Data.ConnectionState.Open)
			{
				sqlconnection1.Close();
			}
			sqlconnection1.Dispose();
			return result;
		}

		/// <summary>
		/// Inicializa los campos de la clase inicializándolos al valor declaratitvo 
		/// </summary>
		public void Reset()
		{
			  // Restores the declared defaults for the seven column fields only. The connection
			  // string, the error state and EOF are left alone.
			  m_IDRecord = 1;
			  m_fShrink = false;
			  m_tNaming = 1;
			  m_BackPath = "";
			  m_CopyPath = "";
			  m_fZIP = false;
			  m_fDelAfter = false;
		}
		/// <summary>
		/// Devuelve un valor que indica si la clase contiene ese campo
		/// </summary>
		/// <param name="fieldname">Nombre del campo</param>
		public bool Contains(string fieldname)
		{
			// Accepts exactly the names the string indexer handles, matched case-sensitively.
			switch(fieldname)  
			{
				case "IDRecord":
				case "fShrink":
				case "tNaming":
				case "BackPath":
				case "CopyPath":
				case "fZIP":
				case "fDelAfter":
        	return true;
				default:
					return false;
			}
		}
		#endregion
		#region Propiedades de acceso a los campos
		/// <summary>
		/// An alias for _IDRecord. Set it before SELECT, UPDATE or DELETE, because all three match
		/// on this value.
		/// </summary>
		public Int16 PK_IDRecord
		{
			get { return (this._IDRecord); }
			set { this._IDRecord = value; }
		}
		public Int16 _IDRecord
		{
			get { return (this.m_IDRecord); }
			set 
			{     
				this.m_IDRecord = value;      
			}
		}
		public Boolean _fShrink
		{
			get { return (this.m_fShrink); }
			set 
			{     
				this.m_fShrink = value;      
			}
		}
		public Byte _tNaming
		{
			get { return (this.m_tNaming); }
			set 
			{     
				this.m_tNaming = value;      
			}
		}
		public string _BackPath
		{
			get { return (this.m_BackPath); }
			set 
			{    
		  	// Values longer than 255 characters are cut to their first 255 to fit the Text ( 255 )
		  	// parameter; a 300-character path keeps characters 0 to 254. The value must not be
		  	// null, because reading Length on null throws NullReferenceException.
		  	if (value.Length > 255)
				{
					this.m_BackPath = value.Substring(0, 255);
				}
				else
				{
					this.m_BackPath = value;
				}
			}
		}
		public string _CopyPath
		{
			get { return (this.m_CopyPath); }
			set 
			{    
		  	// Same 255-character cut and non-null rule as _BackPath.
		  	if (value.Length > 255)
				{
					this.m_CopyPath = value.Substring(0, 255);
				}
				else
				{
					this.m_CopyPath = value;
				 }
			}
		}
		public Boolean _fZIP
		{
			get { return (this.m_fZIP); }
			set 
			{     
				this.m_fZIP = value;      
			}
		}
		public Boolean _fDelAfter
		{
			get { return (this.m_fDelAfter); }
			set 
			{     
				this.m_fDelAfter = value;      
			}
		}
		/// <summary>
		/// The message of the last caught OleDbException, or empty after a call that raised none.
		/// </summary>
		public string ErrorDescription
		{
			get { return (this.m_errdescription); }
		}
		/// <summary>
		/// The ErrorCode (HRESULT) of the last caught OleDbException, or 0 after a call that raised
		/// none.
		/// </summary>
		public int ErrorCode
		{
			get { return (this.m_errnumber); }
		}
		/// <summary>
		/// True after a SELECT that found no row or failed. Only SELECT and direct assignment
		/// change it.
		/// </summary>
		public bool EOF
		{
			get { return m_eof; }
			set { m_eof = value; }
		}
		#endregion
	}
}
