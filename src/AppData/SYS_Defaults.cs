/*
 * Maps one row of the SYS_Defaults table in an OLE DB database to in-memory fields and runs
 * SELECT, INSERT, UPDATE and DELETE on that row, keyed on IDRecord. Each operation opens its own
 * connection from the string given to the constructor, binds the current field values as
 * parameters, and closes the connection before returning. Callers set IDRecord first, through
 * PK_IDRecord, _IDRecord or an indexer; INSERT and UPDATE also write the other five fields.
 * OleDbException failures are caught and stored in ErrorDescription and ErrorCode, which every
 * operation clears at its start, and the method then returns false or zero.
 */
using System;
using Microsoft.VisualBasic;

namespace SyriFen
{
	namespace AppData
	{
		[System.Runtime.InteropServices.ComVisible(false)] public class SYS_Defaults
		{
			/// <summary>
			/// Kept only to open a new connection inside each operation; no connection outlives a
			/// single call.
			/// </summary>
			private string m_connectionstring = "";
			/// <summary>
			/// Backing fields for the six columns. The strings start empty, and INSERT and UPDATE
			/// send an empty string as NULL.
			/// </summary>
			private int m_IDRecord = 0;
			private string m_defOutPath = "";
			private string m_defInPath = "";
			private string m_defiAnno = "";
			private string m_defeAnno = "";
			private bool m_defAddDateTime = false;


			private string m_errdescription = "";
			private int m_errnumber = 0;
			/// <summary>
			/// Starts true and only a SELECT that finds a row sets it to false.
			/// </summary>
			private bool m_eof = true;
			public SYS_Defaults(string ConnectionString)
			{
				m_connectionstring = ConnectionString;
			}

			/// <summary>
			/// Positions 0 to 5 follow the column order of the SELECT. An unknown index returns
			/// null on get and is ignored on set. The setter casts directly, so a value of another
			/// boxed type, such as a long at index 0, throws InvalidCastException. String values
			/// pass through the truncating properties.
			/// </summary>
			public object this[int index] {
				get {
					switch (index) {
						case 0:
							return _IDRecord;
						case 1:
							return _defOutPath;
						case 2:
							return _defInPath;
						case 3:
							return _defiAnno;
						case 4:
							return _defeAnno;
						case 5:
							return _defAddDateTime;
						default:
							return null;
					}
				}
				set {
					switch (index) {
						case 0:
							_IDRecord = (int)value;
							break;
						case 1:
							_defOutPath = (string)value;
							break;
						case 2:
							_defInPath = (string)value;
							break;
						case 3:
							_defiAnno = (string)value;
							break;
						case 4:
							_defeAnno = (string)value;
							break;
						case 5:
							_defAddDateTime = (bool)value;
							break;

					}
				}
			}

			/// <summary>
			/// Names must match exactly, case included; an unknown name returns null on get and is
			/// ignored on set. Contains reports the same six names.
			/// </summary>
			public object this[string fieldname] {
				get {
					switch (fieldname) {
						case "IDRecord":
							return _IDRecord;
						case "defOutPath":
							return _defOutPath;
						case "defInPath":
							return _defInPath;
						case "defiAnno":
							return _defiAnno;
						case "defeAnno":
							return _defeAnno;
						case "defAddDateTime":
							return _defAddDateTime;
						default:
							return null;
					}
				}
				set {
					switch (fieldname) {
						case "IDRecord":
							_IDRecord = (int)value;
							break;
						case "defOutPath":
							_defOutPath = (string)value;
							break;
						case "defInPath":
							_defInPath = (string)value;
							break;
						case "defiAnno":
							_defiAnno = (string)value;
							break;
						case "defeAnno":
							_defeAnno = (string)value;
							break;
						case "defAddDateTime":
							_defAddDateTime = (bool)value;
							break;

					}

				}
			}

			/// <summary>
			/// Loads the row whose IDRecord equals the current _IDRecord into the fields. Returns
			/// true only when a row was found. If no row exists or an OleDbException occurs, it
			/// returns false and the fields keep their earlier values.
			/// </summary>
			public bool SELECT()
			{
				bool retVal = true;

				m_eof = true;
				m_errdescription = "";
				m_errnumber = 0;

				System.Data.OleDb.OleDbConnection myConnection = null;

				try {
					myConnection = new System.Data.OleDb.OleDbConnection(m_connectionstring);
					myConnection.Open();
				} catch (System.Data.OleDb.OleDbException excError) {
					m_errdescription = excError.Message;
					m_errnumber = excError.ErrorCode;
					return false;
				}

				System.Data.OleDb.OleDbCommand myCommand = new System.Data.OleDb.OleDbCommand();
				System.Data.OleDb.OleDbDataReader myDataReader = null;
				System.Data.OleDb.OleDbParameter myParam = null;
				myCommand.Connection = myConnection;
				// The PARAMETERS clause gives Parameter1 a declared Long type. OLE DB text
				// commands bind parameters by position, so there is exactly one parameter here.
				myCommand.CommandText = "PARAMETERS Parameter1 Long; SELECT [IDRecord], [defOutPath], [defInPath], [defiAnno], [defeAnno], [defAddDateTime] FROM [SYS_Defaults] WHERE ((IDRecord = [Parameter1]))";
				myCommand.CommandType = System.Data.CommandType.Text;
				myParam = new System.Data.OleDb.OleDbParameter();
				myParam.ParameterName = "Parameter1";
				myParam.IsNullable = true;
				myParam.SourceColumn = "IDRecord";
				// SourceColumn and SourceVersion only matter when a data adapter drives the
				// command; here the Value set below is what gets sent.
				myParam.SourceVersion = System.Data.DataRowVersion.Original;
				myParam.Value = _IDRecord;
				myCommand.Parameters.Add(myParam);
				try {
					myDataReader = myCommand.ExecuteReader();
					// Only the first row is used; if several rows shared an IDRecord, the rest
					// would be ignored.
					myDataReader.Read();
					if (myDataReader.HasRows) {
						m_eof = false;
						// A NULL key becomes 0. The (int) cast requires the provider to return
						// Int32 for this column.
						if (myDataReader["IDRecord"] == DBNull.Value)
							_IDRecord = 0;
						else
							_IDRecord = (int)myDataReader["IDRecord"];
						// ToString on DBNull gives an empty string, so NULL text columns come back
						// as "", which matches how INSERT and UPDATE store empty strings as NULL.
						// Trim strips padding, and the property setters then truncate.
						_defOutPath = myDataReader["defOutPath"].ToString().Trim();
						_defInPath = myDataReader["defInPath"].ToString().Trim();
						_defiAnno = myDataReader["defiAnno"].ToString().Trim();
						_defeAnno = myDataReader["defeAnno"].ToString().Trim();
						if (myDataReader["defAddDateTime"] == DBNull.Value)
							_defAddDateTime = false;
						else
							_defAddDateTime = (bool)myDataReader["defAddDateTime"];
					} else {
						// With no row, m_eof stays true from the start of the method.
						retVal = false;
					}

				} catch (System.Data.OleDb.OleDbException excError) {
					m_errdescription = excError.Message;
					m_errnumber = excError.ErrorCode;
					retVal = false;
				} finally {
					// The reader is still null when ExecuteReader threw, so the check avoids
					// calling Close on null.
					if (myDataReader != null) {
						myDataReader.Close();
						myDataReader.Dispose();
					}
					myDataReader = null;
					myCommand.Dispose();
					myCommand = null;
				}

				if (myConnection.State == System.Data.ConnectionState.Open)
				{
					myConnection.Close();
				}

				myConnection.Dispose();
				return retVal;
			}
			/// <summary>
			/// Deletes the rows matching the current _IDRecord. Returns the number of rows removed:
			/// 0 means either no match or an OleDbException, and ErrorCode tells the two apart. The
			/// in-memory fields are left as they were.
			/// </summary>
			public int DELETE()
			{
				int retVal = 0;

				m_errdescription = "";
				m_errnumber = 0;

				System.Data.OleDb.OleDbConnection myConnection = null;

				try {
					myConnection = new System.Data.OleDb.OleDbConnection(m_connectionstring);
					myConnection.Open();
				} catch (System.Data.OleDb.OleDbException excError) {
					m_errdescription = excError.Message;
					m_errnumber = excError.ErrorCode;
					return 0;
				}

				System.Data.OleDb.OleDbCommand myCommand = new System.Data.OleDb.OleDbCommand();
				System.Data.OleDb.OleDbParameter myParam = null;

				myCommand.Connection = myConnection;
				// DELETE * is the Access SQL form of the statement.
				myCommand.CommandText = "PARAMETERS Parameter1 Long; DELETE * FROM [SYS_Defaults] WHERE ((IDRecord = [Parameter1]))";
				myCommand.CommandType = System.Data.CommandType.Text;
				myParam = new System.Data.OleDb.OleDbParameter();
				myParam.ParameterName = "Parameter1";
				myParam.IsNullable = true;
				myParam.SourceColumn = "IDRecord";
				myParam.SourceVersion = System.Data.DataRowVersion.Original;
				myParam.Value = _IDRecord;
				myCommand.Parameters.Add(myParam);

				try {
					retVal = myCommand.ExecuteNonQuery();
				} catch (System.Data.OleDb.OleDbException excError) {
					m_errdescription = excError.Message;
					m_errnumber = excError.ErrorCode;
					retVal = 0;
				} finally {
					myCommand.Dispose();
				}

				if (myConnection.State == System.Data.ConnectionState.Open)
				{
					myConnection.Close();
				}

				myConnection.Dispose();
				return retVal;
			}
			/// <summary>
			/// Inserts a new row from all six fields. Returns the rows affected, normally 1, or 0
			/// when the command fails, for example on a key the table rejects, with the details in
			/// ErrorDescription and ErrorCode.
			/// </summary>
			public int INSERT()
			{
				int retVal = 0;

				m_errdescription = "";
				m_errnumber = 0;

				System.Data.OleDb.OleDbConnection myConnection = null;

				try {
					myConnection = new System.Data.OleDb.OleDbConnection(m_connectionstring);
					myConnection.Open();
				} catch (System.Data.OleDb.OleDbException excError) {
					m_errdescription = excError.Message;
					m_errnumber = excError.ErrorCode;
					return 0;
				}

				System.Data.OleDb.OleDbCommand myCommand = new System.Data.OleDb.OleDbCommand();
				System.Data.OleDb.OleDbParameter myParam = null;

				myCommand.Connection = myConnection;
				// The parameters are added in the same order as the PARAMETERS declaration,
				// Parameter1 through Parameter6, because binding is positional. Reordering the Add
				// calls would put values in the wrong columns.
				myCommand.CommandText = "PARAMETERS Parameter1 Long, Parameter2 Text ( 255 ), Parameter3 Text ( 255 ), Parameter4 Text ( 255 ), Parameter5 Text ( 255 ), Parameter6 Bit; INSERT INTO [SYS_Defaults] ([IDRecord], [defOutPath], [defInPath], [defiAnno], [defeAnno], [defAddDateTime]) VALUES ([Parameter1], [Parameter2], [Parameter3], [Parameter4], [Parameter5], [Parameter6])";
				myCommand.CommandType = System.Data.CommandType.Text;
				myParam = new System.Data.OleDb.OleDbParameter();
				myParam.ParameterName = "Parameter1";
				myParam.IsNullable = true;
				myParam.SourceColumn = "IDRecord";
				myParam.Value = _IDRecord;
				myCommand.Parameters.Add(myParam);
				myParam = new System.Data.OleDb.OleDbParameter();
				myParam.ParameterName = "Parameter2";
				myParam.IsNullable = true;
				myParam.SourceColumn = "defOutPath";
				// An empty string is stored as NULL rather than as "". The same rule applies to
				// the other three text fields.
				if (_defOutPath.Length == 0)
					myParam.Value = System.DBNull.Value;
				else
					myParam.Value = _defOutPath;
				myCommand.Parameters.Add(myParam);
				myParam = new System.Data.OleDb.OleDbParameter();
				myParam.ParameterName = "Parameter3";
				myParam.IsNullable = true;
				myParam.SourceColumn = "defInPath";
				if (_defInPath.Length == 0)
					myParam.Value = System.DBNull.Value;
				else
					myParam.Value = _defInPath;
				myCommand.Parameters.Add(myParam);
				myParam = new System.Data.OleDb.OleDbParameter();
				myParam.ParameterName = "Parameter4";
				myParam.IsNullable = true;
				myParam.SourceColumn = "defiAnno";
				if (_defiAnno.Length == 0)
					myParam.Value = System.DBNull.Value;
				else
					myParam.Value = _defiAnno;
				myCommand.Parameters.Add(myParam);
				myParam = new System.Data.OleDb.OleDbParameter();
				myParam.ParameterName = "Parameter5";
				myParam.IsNullable = true;
				myParam.SourceColumn = "defeAnno";
				if (_defeAnno.Length == 0)
					myParam.Value = System.DBNull.Value;
				else
					myParam.Value = _defeAnno;
				myCommand.Parameters.Add(myParam);
				myParam = new System.Data.OleDb.OleDbParameter();
				myParam.ParameterName = "Parameter6";
				myParam.IsNullable = true;
				myParam.SourceColumn = "defAddDateTime";
				// The bool is sent as-is for the Bit column; false is stored, never NULL.
				myParam.Value = _defAddDateTime;
				myCommand.Parameters.Add(myParam);

				try {
					retVal = myCommand.ExecuteNonQuery();
				} catch (System.Data.OleDb.OleDbException excError) {
					m_errdescription = excError.Message;
					m_errnumber = excError.ErrorCode;
					retVal = 0;
				} finally {
					myCommand.Dispose();
				}

				if (myConnection.State == System.Data.ConnectionState.Open)
				{
					myConnection.Close();
				}

				myConnection.Dispose();
				return retVal;
			}
			/// <summary>
			/// Writes the five non-key fields to the row whose IDRecord equals _IDRecord. Returns
			/// the rows affected: 0 when no row has that ID or when an OleDbException occurs.
			/// </summary>
			public int UPDATE()
			{
				int retVal = 0;

				m_errdescription = "";
				m_errnumber = 0;

				System.Data.OleDb.OleDbConnection myConnection = null;
				try {
					myConnection = new System.Data.OleDb.OleDbConnection(m_connectionstring);
					myConnection.Open();
				} catch (System.Data.OleDb.OleDbException excError) {
					m_errdescription = excError.Message;
					m_errnumber = excError.ErrorCode;
					return 0;
				}

				System.Data.OleDb.OleDbCommand myCommand = new System.Data.OleDb.OleDbCommand();
				System.Data.OleDb.OleDbParameter myParam = null;
				myCommand.Connection = myConnection;
				// Parameter1 is used last, in WHERE, but is still added first because binding
				// follows the declaration order in the PARAMETERS clause.
				myCommand.CommandText = "PARAMETERS Parameter1 Long, Parameter2 Text ( 255 ), Parameter3 Text ( 255 ), Parameter4 Text ( 255 ), Parameter5 Text ( 255 ), Parameter6 Bit; UPDATE [SYS_Defaults] SET [defOutPath] = [Parameter2], [defInPath] = [Parameter3], [defiAnno] = [Parameter4], [defeAnno] = [Parameter5], [defAddDateTime] = [Parameter6] WHERE ((IDRecord = [Parameter1]))";
				myCommand.CommandType = System.Data.CommandType.Text;
				myParam = new System.Data.OleDb.OleDbParameter();
				myParam.ParameterName = "Parameter1";
				myParam.IsNullable = true;
				myParam.SourceColumn = "IDRecord";
				myParam.Value = _IDRecord;
				myCommand.Parameters.Add(myParam);
				myParam = new System.Data.OleDb.OleDbParameter();
				myParam.ParameterName = "Parameter2";
				myParam.IsNullable = true;
				myParam.SourceColumn = "defOutPath";
				if (_defOutPath.Length == 0)
					myParam.Value = System.DBNull.Value;
				else
					myParam.Value = _defOutPath;
				myCommand.Parameters.Add(myParam);
				myParam = new System.Data.OleDb.OleDbParameter();
				myParam.ParameterName = "Parameter3";
				myParam.IsNullable = true;
				myParam.SourceColumn = "defInPath";
				if (_defInPath.Length == 0)
					myParam.Value = System.DBNull.Value;
				else
					myParam.Value = _defInPath;
				myCommand.Parameters.Add(myParam);
				myParam = new System.Data.OleDb.OleDbParameter();
				myParam.ParameterName = "Parameter4";
				myParam.IsNullable = true;
				myParam.SourceColumn = "defiAnno";
				if (_defiAnno.Length == 0)
					myParam.Value = System.DBNull.Value;
				else
					myParam.Value = _defiAnno;
				myCommand.Parameters.Add(myParam);
				myParam = new System.Data.OleDb.OleDbParameter();
				myParam.ParameterName = "Parameter5";
				myParam.IsNullable = true;
				myParam.SourceColumn = "defeAnno";
				if (_defeAnno.Length == 0)
					myParam.Value = System.DBNull.Value;
				else
					myParam.Value = _defeAnno;
				myCommand.Parameters.Add(myParam);
				myParam = new System.Data.OleDb.OleDbParameter();
				myParam.ParameterName = "Parameter6";
				myParam.IsNullable = true;
				myParam.SourceColumn = "defAddDateTime";
				myParam.Value = _defAddDateTime;
				myCommand.Parameters.Add(myParam);

				try {
					retVal = myCommand.ExecuteNonQuery();
				} catch (System.Data.OleDb.OleDbException excError) {
					m_errdescription = excError.Message;
					m_errnumber = excError.ErrorCode;
					retVal = 0;
				} finally {
					myCommand.Dispose();
				}

				if (myConnection.State == System.Data.ConnectionState.Open)
				{
					myConnection.Close();
				}

				myConnection.Dispose();
				return retVal;
			}

			/// <summary>
			/// Clears only the column fields. The connection string, the error state and EOF keep
			/// their values.
			/// </summary>
			public void Reset()
			{
				m_IDRecord = 0;
				m_defOutPath = "";
				m_defInPath = "";
				m_defiAnno = "";
				m_defeAnno = "";
				m_defAddDateTime = false;
			}

			public bool Contains(string fieldname)
			{
				switch (fieldname) {
					case "IDRecord":
					case "defOutPath":
					case "defInPath":
					case "defiAnno":
					case "defeAnno":
					case "defAddDateTime":
						return true;
					default:
						return false;
				}
			}

			/// <summary>
			/// Another name for _IDRecord; both read and write the same field.
			/// </summary>
			public int PK_IDRecord {
				get { return _IDRecord; }
				set { _IDRecord = value; }
			}
			public int _IDRecord {
				get { return m_IDRecord; }
				set { m_IDRecord = value; }

			}
			/// <summary>
			/// Cuts values longer than 255 characters down to their first 255, to fit the Text
			/// (255) parameter. Passing null throws, because the setter reads value.Length.
			/// </summary>
			public string _defOutPath {
				get { return m_defOutPath; }
				set {
					if (value.Length > 255) {
						m_defOutPath = value.Substring(0, 255);
					} else {
						m_defOutPath = value;
					}
				}

			}
			/// <summary>
			/// Same 255-character cut as _defOutPath.
			/// </summary>
			public string _defInPath {
				get { return m_defInPath; }
				set {
					if (value.Length > 255) {
						m_defInPath = value.Substring(0, 255);
					} else {
						m_defInPath = value;
					}
				}

			}
			/// <summary>
			/// Keeps at most 4 characters, e.g. "abcdef" becomes "abcd", even though the parameter
			/// is declared as Text (255).
			/// </summary>
			public string _defiAnno {
				get { return m_defiAnno; }
				set {
					if (value.Length > 4) {
						m_defiAnno = value.Substring(0, 4);
					} else {
						m_defiAnno = value;
					}
				}

			}
			/// <summary>
			/// Same 4-character cut as _defiAnno.
			/// </summary>
			public string _defeAnno {
				get { return m_defeAnno; }
				set {
					if (value.Length > 4) {
						m_defeAnno = value.Substring(0, 4);
					} else {
						m_defeAnno = value;
					}
				}

			}
			public bool _defAddDateTime {
				get { return m_defAddDateTime; }
				set { m_defAddDateTime = value; }

			}

			/// <summary>
			/// Describes the last OleDbException caught by an operation; it is empty after any call
			/// that succeeded.
			/// </summary>
			public string ErrorDescription {
				get { return m_errdescription; }
			}
			/// <summary>
			/// Holds the HRESULT from that exception, or 0 when the last call succeeded.
			/// </summary>
			public int ErrorCode {
				get { return m_errnumber; }
			}
			/// <summary>
			/// Set by SELECT, but also publicly writable, so a caller can change it without any
			/// query having run.
			/// </summary>
			public bool EOF {
				get { return m_eof; }
				set { m_eof = value; }
			}
		}

	}
}
