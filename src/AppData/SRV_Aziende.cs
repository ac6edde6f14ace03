/*
 * Maps one row of the SRV_Aziende table, keyed by IDAzienda, onto in-memory fields that callers
 * read and write through typed properties or two indexers. Each of SELECT, DELETE, INSERT and
 * UPDATE opens its own OleDb connection from the string given to the constructor, runs a
 * parameterized statement with a PARAMETERS declaration built from the current field values, and
 * then closes that connection. SELECT copies the matched row back into the fields and sets EOF,
 * while the other three return the affected row count. OleDbExceptions are not rethrown: they are
 * stored in ErrorDescription and ErrorCode, which each operation clears first. Set _IDAzienda or
 * PK_IDAzienda before calling SELECT, DELETE or UPDATE, because those use it as the key.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace SyriFen.AppData
{
	/// <summary>
	/// Public Class per la tabella "SRV_Aziende".
	/// </summary> 
	[System.Runtime.InteropServices.ComVisible(false)]
	public class SRV_Aziende
	{
		// Dichiarazione delle variabili di classe
		private string m_connectionstring = "";
		/// <summary>
		/// Backing fields for the current record. The underscore property setters truncate strings,
		/// so these hold at most 7, 50, 4, 7 and 4 characters respectively.
		/// </summary>
		private string m_IDAzienda = "";
		private string m_RagSoc = "";
		private string m_DBGeVe = "";
		private string m_IDCoGe = "";
		private string m_DBCoGe = "";
		private short m_TpSincro = 0;
		/// <summary>
		/// Kept as object. INSERT and UPDATE declare its parameter as DateTime, and null is sent as
		/// DBNull.
		/// </summary>
		private object m_Audit = null;
		private string m_errdescription = "";
		private int m_errnumber = 0;
		/// <summary>
		/// Starts true and becomes false only when SELECT finds a row.
		/// </summary>
		private bool m_eof = true;



		/// <summary>
		/// Costruttore della classe SRV_Aziende.
		/// </summary>
		public SRV_Aziende(string ConnectionString)
		{
			// Only stored here. No connection is opened until an operation runs.
			m_connectionstring = ConnectionString;
		}
		/// <summary>
		/// Indexer esplicito per gli elementi della classe SRV_Aziende.
		/// </summary>
		public object this[int index]
		{
			get 
			{ 
				// Indexes 0 to 6 follow the column order of the SELECT list. Any other index
				// returns null.
				switch (index)
				{
					case 0: 
						return _IDAzienda;
					case 1: 
						return _RagSoc;
					case 2: 
						return _DBGeVe;
					case 3: 
						return _IDCoGe;
					case 4: 
						return _DBCoGe;
					case 5: 
						return _TpSincro;
					case 6: 
						return _Audit;
					default: 
						return null;
				}
			}
			set
			{
				// The casts need the exact type: index 5 needs a boxed short, so a boxed int 3
				// throws InvalidCastException. Strings pass through the truncating setters, and an
				// unknown index is silently ignored.
				switch (index)
				{
					case 0: 
						_IDAzienda = (string)value;
						break;
					case 1: 
						_RagSoc = (string)value;
						break;
					case 2: 
						_DBGeVe = (string)value;
						break;
					case 3: 
						_IDCoGe = (string)value;
						break;
					case 4: 
						_DBCoGe = (string)value;
						break;
					case 5: 
						_TpSincro = (short)value;
						break;
					case 6: 
						_Audit = value;
						break;
				}
			}
		}

		/// <summary>
		/// Indexer esplicito per gli elementi della classe SRV_Aziende.
		/// </summary>
		public object this[string fieldname]
		{
			get 
			{ 
				// The match is an ordinal, case-sensitive string comparison, so "idazienda"
				// returns null.
				switch (fieldname)
				{
					case "IDAzienda": 
						return _IDAzienda;
					case "RagSoc": 
						return _RagSoc;
					case "DBGeVe": 
						return _DBGeVe;
					case "IDCoGe": 
						return _IDCoGe;
					case "DBCoGe": 
						return _DBCoGe;
					case "TpSincro": 
						return _TpSincro;
					case "Audit": 
						return _Audit;
					default: 
						return null;
				}
			}
			set
			{
				// Uses the same casts and truncation as the int indexer. Unknown names are
				// ignored.
				switch (fieldname)
				{
					case "IDAzienda": 
						_IDAzienda = (string)value;
						break;
					case "RagSoc": 
						_RagSoc = (string)value;
						break;
					case "DBGeVe": 
						_DBGeVe = (string)value;
						break;
					case "IDCoGe": 
						_IDCoGe = (string)value;
						break;
					case "DBCoGe": 
						_DBCoGe = (string)value;
						break;
					case "TpSincro": 
						_TpSincro = (short)value;
						break;
					case "Audit": 
						_Audit = value;
						break;
				}
			}
		}


		/// <summary>
		/// Esegue lo statement SQL "SELECT * FROM [SRV_Aziende] WHERE ((IDAzienda = @IDAzienda))" utilizzando i valori attualmente impostati delle proprietà.
		/// </summary>
		public bool SELECT()
		{
			bool rtn = true;
			// EOF is reset before anything else, so any failure or empty result leaves it true.
			m_eof = true;

			m_errdescription = "";
			m_errnumber = 0;

			OleDbConnection cnt = null;
			try
			{
				cnt = new OleDbConnection(m_connectionstring);
				cnt.Open();
			}
			catch(OleDbException ex)
			{
				m_errdescription = ex.Message;
				m_errnumber = ex.ErrorCode;
				// If the connection fails, the method returns at once and leaves the fields
				// untouched.
				return false;
			}

			OleDbCommand cmd = new OleDbCommand();
			OleDbDataReader dr = null;
			OleDbParameter par = null;
			cmd.Connection = cnt;
			// OleDb binds parameters by position, so the single added parameter fills Parameter1
			// whatever its name.
			cmd.CommandText = "PARAMETERS Parameter1 Text ( 255 ); " +
				"SELECT [IDAzienda], [RagSoc], [DBGeVe], [IDCoGe], [DBCoGe], [TpSincro], [Audit] " +
				"FROM [SRV_Aziende] WHERE ((IDAzienda = [Parameter1]))";
			cmd.CommandType = CommandType.Text;

			par = new OleDbParameter();
			par.ParameterName = "Parameter1";
			par.IsNullable = true;
			par.SourceColumn = "IDAzienda";
			// SourceColumn and SourceVersion only matter to a DataAdapter. Here only Value is
			// sent.
			par.SourceVersion = DataRowVersion.Original;
			// Unlike INSERT and UPDATE, an empty ID is sent as an empty string here, not as
			// DBNull.
			par.Value = _IDAzienda;
			cmd.Parameters.Add(par);

			try
			{
				dr = cmd.ExecuteReader();
				// Only the first row is read. Any further rows with the same ID are ignored.
				dr.Read();
				if (dr.HasRows)
				{
					m_eof = false;
					// DBNull.ToString() yields "", so NULL text columns come back as empty
					// strings. The values are trimmed and then pass through the truncating
					// setters.
					_IDAzienda = dr["IDAzienda"].ToString().Trim();
					_RagSoc = dr["RagSoc"].ToString().Trim();
					_DBGeVe = dr["DBGeVe"].ToString().Trim();
					_IDCoGe = dr["IDCoGe"].ToString().Trim();
					_DBCoGe = dr["DBCoGe"].ToString().Trim();
					// A NULL TpSincro becomes 0, which cannot be told apart from a stored 0. The
					// unboxing cast succeeds only if the provider returns a short.
					if (dr["TpSincro"] == System.DBNull.Value)
						_TpSincro = 0;
					else
						_TpSincro = (short)dr["TpSincro"];
					if (dr["Audit"] == System.DBNull.Value)
						_Audit = null;
					else
						_Audit = dr["Audit"];
				}
				else
				{
					// When no row matches, the method returns false with ErrorDescription still
					// empty, which is how a caller tells "not found" from a failure. The fields
					// keep their previous values.
					rtn = false;
				}
			}
			catch(OleDbException ex)
			{
				m_errdescription = ex.Message;
				m_errnumber = ex.ErrorCode;
				rtn = false;
			}
			finally
			{
				// The reader is closed before the command is disposed. The connection is closed
				// after this block.
				if (dr != null)
				{
					dr.Close();
					dr.Dispose();
				}
				dr = null;
				cmd.Dispose();
				cmd = null;
			}

			if (cnt.State == ConnectionState.Open)
			{
				cnt.Close();
			}
			cnt.Dispose();
			return rtn;
		}


		/// <summary>
		/// Esegue lo statement SQL "DELETE * FROM [SRV_Aziende] WHERE ((IDAzienda = @IDAzienda))" utilizzando i valori attualmente impostati delle proprietà.
		/// </summary>
		public int DELETE()
		{
			// A result of 0 means either that nothing matched or that an error occurred. Check
			// ErrorDescription to tell them apart.
			int rtn = 0;

			m_errdescription = "";
			m_errnumber = 0;

			OleDbConnection cnt = null;
			try
			{
				cnt = new OleDbConnection(m_connectionstring);
				cnt.Open();
			}
			catch(OleDbException ex)
			{
				m_errdescription = ex.Message;
				m_errnumber = ex.ErrorCode;
				return 0;
			}

			OleDbCommand cmd = new OleDbCommand();
			OleDbParameter par = null;
			cmd.Connection = cnt;
			// The asterisk form is accepted by this SQL dialect. Every row whose IDAzienda equals
			// the parameter is removed.
			cmd.CommandText = "PARAMETERS Parameter1 Text ( 255 ); " +
				"DELETE * FROM [SRV_Aziende] WHERE ((IDAzienda = [Parameter1]))";
			cmd.CommandType = CommandType.Text;

			par = new OleDbParameter();
			par.ParameterName = "Parameter1";
			par.IsNullable = true;
			par.SourceColumn = "IDAzienda";
			par.SourceVersion = DataRowVersion.Original;
			par.Value = _IDAzienda;
			cmd.Parameters.Add(par);

			try
			{
				rtn = cmd.ExecuteNonQuery();
			}
			catch(OleDbException ex)
			{
				m_errdescription = ex.Message;
				m_errnumber = ex.ErrorCode;
				rtn = 0;
			}
			finally
			{
				cmd.Dispose();
			}

			if (cnt.State == ConnectionState.Open)
			{
				cnt.Close();
			}
			cnt.Dispose();
			return rtn;
		}


		/// <summary>
		/// Esegue lo statement SQL "INSERT INTO [SRV_Aziende] ([IDAzienda], [RagSoc], [DBGeVe], [IDCoGe], [DBCoGe], [TpSincro], [Audit]) VALUES (@IDAzienda, @RagSoc, @DBGeVe, @IDCoGe, @DBCoGe, @TpSincro, @Audit)" utilizzando i valori attualmente impostati delle proprietà.
		/// </summary>
		public int INSERT()
		{
			int rtn = 0;

			m_errdescription = "";
			m_errnumber = 0;

			OleDbConnection cnt = null;
			try
			{
				cnt = new OleDbConnection(m_connectionstring);
				cnt.Open();
			}
			catch(OleDbException ex)
			{
				m_errdescription = ex.Message;
				m_errnumber = ex.ErrorCode;
				return 0;
			}

			OleDbCommand cmd = new OleDbCommand();
			OleDbParameter par = null;
			cmd.Connection = cnt;
			// The seven parameters are bound in the order of the Parameters.Add calls below.
			// Reordering those calls would shift values into the wrong columns.
			cmd.CommandText = "PARAMETERS Parameter1 Text ( 255 ), Parameter2 Text ( 255 ), Parameter3 Text ( 255 ), Parameter4 Text ( 255 ), Parameter5 Text ( 255 ), Parameter6 Short, Parameter7 DateTime; " +
				"INSERT INTO [SRV_Aziende] ([IDAzienda], [RagSoc], [DBGeVe], [IDCoGe], [DBCoGe], [TpSincro], [Audit])" +
				" VALUES ([Parameter1], [Parameter2], [Parameter3], [Parameter4], [Parameter5], [Parameter6], [Parameter7])";
			cmd.CommandType = CommandType.Text;

			par = new OleDbParameter();
			par.ParameterName = "Parameter1";
			par.IsNullable = true;
			par.SourceColumn = "IDAzienda";
			// Empty strings are stored as NULL. SELECT turns NULL back into "", so a round trip
			// gives the same field value.
			if (_IDAzienda.Length == 0)
				par.Value = System.DBNull.Value;
			else
				par.Value = _IDAzienda;
			cmd.Parameters.Add(par);
			par = new OleDbParameter();
			par.ParameterName = "Parameter2";
			par.IsNullable = true;
			par.SourceColumn = "RagSoc";
			if (_RagSoc.Length == 0)
				par.Value = System.DBNull.Value;
			else
				par.Value = _RagSoc;
			cmd.Parameters.Add(par);
			par = new OleDbParameter();
			par.ParameterName = "Parameter3";
			par.IsNullable = true;
			par.SourceColumn = "DBGeVe";
			if (_DBGeVe.Length == 0)
				par.Value = System.DBNull.Value;
			else
				par.Value = _DBGeVe;
			cmd.Parameters.Add(par);
			par = new OleDbParameter();
			par.ParameterName = "Parameter4";
			par.IsNullable = true;
			par.SourceColumn = "IDCoGe";
			if (_IDCoGe.Length == 0)
				par.Value = System.DBNull.Value;
			else
				par.Value = _IDCoGe;
			cmd.Parameters.Add(par);
			par = new OleDbParameter();
			par.ParameterName = "Parameter5";
			par.IsNullable = true;
			par.SourceColumn = "DBCoGe";
			if (_DBCoGe.Length == 0)
				par.Value = System.DBNull.Value;
			else
				par.Value = _DBCoGe;
			cmd.Parameters.Add(par);
			par = new OleDbParameter();
			par.ParameterName = "Parameter6";
			par.IsNullable = true;
			par.SourceColumn = "TpSincro";
			// TpSincro is always sent as a value, never NULL, so 0 is written as 0.
			par.Value = _TpSincro;
			cmd.Parameters.Add(par);
			par = new OleDbParameter();
			par.ParameterName = "Parameter7";
			par.IsNullable = true;
			par.SourceColumn = "Audit";
			// Null is sent as NULL. Any other value must be convertible to the DateTime declared
			// for Parameter7.
			if (_Audit == null)
				par.Value = System.DBNull.Value;
			else
				par.Value = _Audit;
			cmd.Parameters.Add(par);

			try
			{
				// A successful single-row insert returns 1. A provider error is caught and returns
				// 0.
				rtn = cmd.ExecuteNonQuery();
			}
			catch(OleDbException ex)
			{
				m_errdescription = ex.Message;
				m_errnumber = ex.ErrorCode;
				rtn = 0;
			}
			finally
			{
				cmd.Dispose();
			}

			if (cnt.State == ConnectionState.Open)
			{
				cnt.Close();
			}
			cnt.Dispose();
			return rtn;
		}


		/// <summary>
		/// Esegue lo statement SQL "UPDATE [SRV_Aziende] SET [RagSoc] = @RagSoc, [DBGeVe] = @DBGeVe, [IDCoGe] = @IDCoGe, [DBCoGe] = @DBCoGe, [TpSincro] = @TpSincro, [Audit] = @Audit WHERE ((IDAzienda = @IDAzienda))" utilizzando i valori attualmente impostati delle proprietà.
		/// </summary>
		public int UPDATE()
		{
			int rtn = 0;

			m_errdescription = "";
			m_errnumber = 0;

			OleDbConnection cnt = null;
			try
			{
				cnt = new OleDbConnection(m_connectionstring);
				cnt.Open();
			}
			catch(OleDbException ex)
			{
				m_errdescription = ex.Message;
				m_errnumber = ex.ErrorCode;
				return 0;
			}

			OleDbCommand cmd = new OleDbCommand();
			OleDbParameter par = null;
			cmd.Connection = cnt;
			// Parameter1 is the key and appears last in the statement, but it is declared and
			// added first. The Add order must keep following the declaration order.
			cmd.CommandText = "PARAMETERS Parameter1 Text ( 255 ), Parameter2 Text ( 255 ), Parameter3 Text ( 255 ), Parameter4 Text ( 255 ), Parameter5 Text ( 255 ), Parameter6 Short, Parameter7 DateTime; " +
				"UPDATE [SRV_Aziende] SET [RagSoc] = [Parameter2], [DBGeVe] = [Parameter3], [IDCoGe] = [Parameter4], [DBCoGe] = [Parameter5], [TpSincro] = [Parameter6], [Audit] = [Parameter7] WHERE ((IDAzienda = [Parameter1]))";
			cmd.CommandType = CommandType.Text;

			par = new OleDbParameter();
			par.ParameterName = "Parameter1";
			par.IsNullable = true;
			par.SourceColumn = "IDAzienda";
			// An empty ID becomes NULL. Because "IDAzienda = NULL" is never true in SQL, the
			// update then matches no row and returns 0.
			if (_IDAzienda.Length == 0)
				par.Value = System.DBNull.Value;
			else
				par.Value = _IDAzienda;
			cmd.Parameters.Add(par);
			par = new OleDbParameter();
			par.ParameterName = "Parameter2";
			par.IsNullable = true;
			par.SourceColumn = "RagSoc";
			if (_RagSoc.Length == 0)
				par.Value = System.DBNull.Value;
			else
				par.Value = _RagSoc;
			cmd.Parameters.Add(par);
			par = new OleDbParameter();
			par.ParameterName = "Parameter3";
			par.IsNullable = true;
			par.SourceColumn = "DBGeVe";
			if (_DBGeVe.Length == 0)
				par.Value = System.DBNull.Value;
			else
				par.Value = _DBGeVe;
			cmd.Parameters.Add(par);
			par = new OleDbParameter();
			par.ParameterName = "Parameter4";
			par.IsNullable = true;
			par.SourceColumn = "IDCoGe";
			if (_IDCoGe.Length == 0)
				par.Value = System.DBNull.Value;
			else
				par.Value = _IDCoGe;
			cmd.Parameters.Add(par);
			par = new OleDbParameter();
			par.ParameterName = "Parameter5";
			par.IsNullable = true;
			par.SourceColumn = "DBCoGe";
			if (_DBCoGe.Length == 0)
				par.Value = System.DBNull.Value;
			else
				par.Value = _DBCoGe;
			cmd.Parameters.Add(par);
			par = new OleDbParameter();
			par.ParameterName = "Parameter6";
			par.IsNullable = true;
			par.SourceColumn = "TpSincro";
			par.Value = _TpSincro;
			cmd.Parameters.Add(par);
			par = new OleDbParameter();
			par.ParameterName = "Parameter7";
			par.IsNullable = true;
			par.SourceColumn = "Audit";
			if (_Audit == null)
				par.Value = System.DBNull.Value;
			else
				par.Value = _Audit;
			cmd.Parameters.Add(par);
			try
			{
				// A result of 0 means no row has this ID or an error occurred. ErrorDescription
				// distinguishes the two.
				rtn = cmd.ExecuteNonQuery();
			}
			catch(OleDbException ex)
			{
				m_errdescription = ex.Message;
				m_errnumber = ex.ErrorCode;
				rtn = 0;
			}
			finally
			{
				cmd.Dispose();
			}

			if (cnt.State == ConnectionState.Open)
			{
				cnt.Close();
			}
			cnt.Dispose();
			return rtn;
		}


		/// <summary>
		/// Ripristina i valori di default delle proprietà.
		/// </summary>
		public void Reset()
		{
			// Writes the backing fields directly and bypasses the setters. It does not touch EOF,
			// ErrorDescription or ErrorCode.
			m_IDAzienda = "";
			m_RagSoc = "";
			m_DBGeVe = "";
			m_IDCoGe = "";
			m_DBCoGe = "";
			m_TpSincro = 0;
			m_Audit = null;
		}


		/// <summary>
		/// Verifica l'esistenza del campo specificato.
		/// </summary>
		public bool Contains(string fieldname)
		{
			// Accepts the same seven case-sensitive names as the string indexer.
			switch (fieldname)
			{
				case "IDAzienda": 
					return true;
				case "RagSoc": 
					return true;
				case "DBGeVe": 
					return true;
				case "IDCoGe": 
					return true;
				case "DBCoGe": 
					return true;
				case "TpSincro": 
					return true;
				case "Audit": 
					return true;
				default: 
					return false;
			}
		}


		// Dichiarazione delle proprietà
		public string PK_IDAzienda
		{
			// An alias of _IDAzienda, so the same 7-character truncation applies.
			get { return _IDAzienda; }
			set { _IDAzienda = value; }
		}


		public string _IDAzienda
		{
			get { return m_IDAzienda; }
			set
			{
				// For example, "ABCDEFGHI" is stored as "ABCDEFG". Assigning null throws
				// NullReferenceException on value.Length, and this holds for every string setter
				// below.
				if (value.Length > 7)
				{
					m_IDAzienda = value.Substring(0, 7);
				}
				else
				{
					m_IDAzienda = value;
				}
			}
		}
		public string _RagSoc
		{
			get { return m_RagSoc; }
			set
			{
				// Truncates to 50 characters.
				if (value.Length > 50)
				{
					m_RagSoc = value.Substring(0, 50);
				}
				else
				{
					m_RagSoc = value;
				}
			}
		}
		public string _DBGeVe
		{
			get { return m_DBGeVe; }
			set
			{
				// Truncates to 4 characters.
				if (value.Length > 4)
				{
					m_DBGeVe = value.Substring(0, 4);
				}
				else
				{
					m_DBGeVe = value;
				}
			}
		}
		public string _IDCoGe
		{
			get { return m_IDCoGe; }
			set
			{
				// Truncates to 7 characters, like IDAzienda.
				if (value.Length > 7)
				{
					m_IDCoGe = value.Substring(0, 7);
				}
				else
				{
					m_IDCoGe = value;
				}
			}
		}
		public string _DBCoGe
		{
			get { return m_DBCoGe; }
			set
			{
				// Truncates to 4 characters.
				if (value.Length > 4)
				{
					m_DBCoGe = value.Substring(0, 4);
				}
				else
				{
					m_DBCoGe = value;
				}
			}
		}
		public short _TpSincro
		{
			get { return m_TpSincro; }
			// Stored without checks. INSERT and UPDATE send it as is, including 0.
			set { m_TpSincro = value; }
		}
		public object _Audit
		{
			get { return m_Audit; }
			// Any object is accepted here. Only INSERT and UPDATE check it, by sending null as
			// DBNull.
			set { m_Audit = value; }
		}
		/// <summary>
		/// Restituisce la descrizione dell'eccezione occorsa.
		/// </summary>
		public string ErrorDescription
		{
			// Holds the message of the last OleDbException, and is empty after an operation that
			// did not fail.
			get { return m_errdescription; }
		}
		/// <summary>
		/// Restituisce il valore del codice di errore.
		/// </summary>
		public int ErrorCode
		{
			// Holds the OleDbException.ErrorCode of the last failure, and 0 when the last
			// operation raised none.
			get { return m_errnumber; }
		}

		public bool EOF
		{
			// Callers may set it, but the next SELECT overwrites it.
			get { return m_eof; }
			set { m_eof = value; }
		}
	}
	// Chiusura della Class "SRV_Aziende".
}
