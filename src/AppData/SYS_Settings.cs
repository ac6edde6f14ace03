/*
 * Maps the single settings record of the [SYS_Settings] table, read through OLE DB with
 * Access-style PARAMETERS queries, onto an in-memory object. Callers set PK_IDRecord, call SELECT
 * to load that row into the fields, change values through the typed properties or the two
 * indexers, then call UPDATE, INSERT or DELETE to write the current field values back. Each
 * database method opens and closes its own connection from the stored connection string, so no
 * connection is held between calls. Database errors are caught as OleDbException and stored for
 * ErrorDescription and ErrorCode rather than rethrown. Only SELECT changes EOF.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Runtime.InteropServices;

namespace SyriFen.AppData {
	/// <summary>
	/// Hidden from COM clients; everything else is plain .NET access.
	/// </summary>
	[ComVisible(false)]
	public class SYS_Settings {

		/// <summary>
		/// Set once by the constructor and used to open a new OleDbConnection in each of SELECT,
		/// DELETE, INSERT and UPDATE.
		/// </summary>
		private string m_connectionstring = "";

		/// <summary>
		/// One backing field per column of the table. The initial values here are the same defaults
		/// that Reset restores.
		/// </summary>
		private int m_IDRecord = 0;
		private string m_ServerPath = "";
		private string m_UpdateScript = "";
		private string m_CreateScript = "";
		/// <summary>
		/// Defaults to true, unlike the other flags. SELECT also falls back to true when the column
		/// is NULL.
		/// </summary>
		private bool m_fOnLoadUpd = true;
		/// <summary>
		/// Kept as object so that null can stand for a database NULL. INSERT and UPDATE send DBNull
		/// when it is null, and SELECT stores null when the column is NULL.
		/// </summary>
		private object m_IDVersion = null;
		private bool m_SmtpSendLog = false;
		private string m_SmtpServer = "";
		/// <summary>
		/// Also an object, for the same null-to-DBNull mapping as m_IDVersion. Whatever object the
		/// caller stores is passed unchanged as the Parameter9 value.
		/// </summary>
		private object m_SmtpPort = null;
		private bool m_SmtpSSL = false;
		private bool m_SmtpAuthentication = false;
		private string m_SmtpUser = "";
		private string m_SmtpPassword = "";
		private string m_SmtpFrom = "";
		private string m_SmtpDisplayName = "";
		private string m_SmtpTo = "";
		private string m_defOutPath = "";
		/// <summary>
		/// The _defiAnno and _defeAnno setters truncate these two fields to at most 4 characters.
		/// </summary>
		private string m_defiAnno = "";
		private string m_defeAnno = "";
		/// <summary>
		/// Only stores the connection string. No connection is opened until a database method runs.
		/// </summary>
		public SYS_Settings(string ConnectionString) {
			m_connectionstring = ConnectionString;
		}
		/// <summary>
		/// Positional access in column order, 0 = IDRecord through 18 = defeAnno, matching the
		/// SELECT column list. Indexes outside 0..18 read as null.
		/// </summary>
		public object this[int index] {
			get {
				switch (index) {
					case 0: return _IDRecord;
					case 1: return _ServerPath;
					case 2: return _UpdateScript;
					case 3: return _CreateScript;
					case 4: return _fOnLoadUpd;
					case 5: return _IDVersion;
					case 6: return _SmtpSendLog;
					case 7: return _SmtpServer;
					case 8: return _SmtpPort;
					case 9: return _SmtpSSL;
					case 10: return _SmtpAuthentication;
					case 11: return _SmtpUser;
					case 12: return _SmtpPassword;
					case 13: return _SmtpFrom;
					case 14: return _SmtpDisplayName;
					case 15: return _SmtpTo;
					case 16: return _defOutPath;
					case 17: return _defiAnno;
					case 18: return _defeAnno;
					default: return null;
				}
			}
			// Each case casts value to the property's type, so a boxed value of the wrong type
			// throws InvalidCastException. Indexes outside 0..18 are silently ignored. String
			// cases go through the truncating setters, so, for example, a null string throws when
			// the setter reads value.Length.
			set {
				switch (index) {
					case 0: _IDRecord = (int)value; break;
					case 1: _ServerPath = (string)value; break;
					case 2: _UpdateScript = (string)value; break;
					case 3: _CreateScript = (string)value; break;
					case 4: _fOnLoadUpd = (bool)value; break;
					// IDVersion and SmtpPort take the object as is, with no cast, so null or any
					// boxed type is accepted here.
					case 5: _IDVersion = value; break;
					case 6: _SmtpSendLog = (bool)value; break;
					case 7: _SmtpServer = (string)value; break;
					case 8: _SmtpPort = value; break;
					case 9: _SmtpSSL = (bool)value; break;
					case 10: _SmtpAuthentication = (bool)value; break;
					case 11: _SmtpUser = (string)value; break;
					case 12: _SmtpPassword = (string)value; break;
					case 13: _SmtpFrom = (string)value; break;
					case 14: _SmtpDisplayName = (string)value; break;
					case 15: _SmtpTo = (string)value; break;
					case 16: _defOutPath = (string)value; break;
					case 17: _defiAnno = (string)value; break;
					case 18: _defeAnno = (string)value; break;
				}
			}
		}
		/// <summary>
		/// Name-based access using the exact column names. The switch compares case-sensitively, so
		/// "idrecord" falls to default and reads as null.
		/// </summary>
		public object this[string fieldname] {
			get {
				switch (fieldname) {
					case "IDRecord": return _IDRecord;
					case "ServerPath": return _ServerPath;
					case "UpdateScript": return _UpdateScript;
					case "CreateScript": return _CreateScript;
					case "fOnLoadUpd": return _fOnLoadUpd;
					case "IDVersion": return _IDVersion;
					case "SmtpSendLog": return _SmtpSendLog;
					case "SmtpServer": return _SmtpServer;
					case "SmtpPort": return _SmtpPort;
					case "SmtpSSL": return _SmtpSSL;
					case "SmtpAuthentication": return _SmtpAuthentication;
					case "SmtpUser": return _SmtpUser;
					case "SmtpPassword": return _SmtpPassword;
					case "SmtpFrom": return _SmtpFrom;
					case "SmtpDisplayName": return _SmtpDisplayName;
					case "SmtpTo": return _SmtpTo;
					case "defOutPath": return _defOutPath;
					case "defiAnno": return _defiAnno;
					case "defeAnno": return _defeAnno;
					default: return null;
				}
			}
			// Same casts and truncation as the int indexer. An unknown name is ignored without
			// error.
			set {
				switch (fieldname) {
					case "IDRecord": _IDRecord = (int)value; break;
					case "ServerPath": _ServerPath = (string)value; break;
					case "UpdateScript": _UpdateScript = (string)value; break;
					case "CreateScript": _CreateScript = (string)value; break;
					case "fOnLoadUpd": _fOnLoadUpd = (bool)value; break;
					case "IDVersion": _IDVersion = value; break;
					case "SmtpSendLog": _SmtpSendLog = (bool)value; break;
					case "SmtpServer": _SmtpServer = (string)value; break;
					case "SmtpPort": _SmtpPort = value; break;
					case "SmtpSSL": _SmtpSSL = (bool)value; break;
					case "SmtpAuthentication": _SmtpAuthentication = (bool)value; break;
					case "SmtpUser": _SmtpUser = (string)value; break;
					case "SmtpPassword": _SmtpPassword = (string)value; break;
					case "SmtpFrom": _SmtpFrom = (string)value; break;
					case "SmtpDisplayName": _SmtpDisplayName = (string)value; break;
					case "SmtpTo": _SmtpTo = (string)value; break;
					case "defOutPath": _defOutPath = (string)value; break;
					case "defiAnno": _defiAnno = (string)value; break;
					case "defeAnno": _defeAnno = (string)value; break;
				}
			}
		}
		/// <summary>
		/// Cleared at the start of every database method, so they describe only the most recent
		/// call.
		/// </summary>
		private string m_errdescription = "";
		private int m_errnumber = 0;
		/// <summary>
		/// True until SELECT finds a row. It starts true, so a fresh object reports EOF before any
		/// load.
		/// </summary>
		private bool m_eof = true;
		/// <summary>
		/// Loads the row whose IDRecord equals the current PK_IDRecord into the fields. It returns
		/// false on a connection error, a query error or no matching row. When no row matches, the
		/// fields keep their previous values, so callers wanting defaults should call Reset first.
		/// </summary>
		public bool SELECT() {
			bool retval = true;
			// EOF is set to true before the query so that any failure path leaves it true. Only a
			// found row sets it false.
			m_eof = true;
			m_errdescription = ""; m_errnumber = 0;
			OleDbConnection mycnn = null;
			try {
				mycnn = new OleDbConnection(m_connectionstring);
				// Only OleDbException is caught here. Other exceptions from Open propagate to the
				// caller.
				mycnn.Open();
			}
			catch (OleDbException err) {
				m_errdescription = err.Message; m_errnumber = err.ErrorCode;
				return false;
			}
			OleDbCommand mycmd = new OleDbCommand();
			OleDbDataReader dr = null;
			OleDbParameter parm = null;
			mycmd.Connection = mycnn;
			// The PARAMETERS clause declares Parameter1 as Long for the Jet/ACE provider. OLE DB
			// binds parameters by position, so the single added parameter fills it regardless of
			// its name.
			mycmd.CommandText = "PARAMETERS Parameter1 Long; SELECT [IDRecord], [ServerPath], [UpdateScript], [Create" +
				"Script], [fOnLoadUpd], [IDVersion], [SmtpSendLog], [SmtpServer], [SmtpPort], [Sm" +
				"tpSSL], [SmtpAuthentication], [SmtpUser], [SmtpPassword], [SmtpFrom], [SmtpDispl" +
				"ayName], [SmtpTo], [defOutPath], [defiAnno], [defeAnno] FROM [SYS_Settings] WHER" +
				"E ((IDRecord = [Parameter1]))";
			mycmd.CommandType = CommandType.Text;
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter1";
			parm.IsNullable = true;
			parm.SourceColumn = "IDRecord";
			parm.SourceVersion = DataRowVersion.Original;
			// The lookup key is the current m_IDRecord. With the default 0, the query matches only
			// a row whose IDRecord is 0.
			parm.Value = m_IDRecord;
			mycmd.Parameters.Add(parm);
			try {
				dr = mycmd.ExecuteReader();
				// The result of Read is not checked. HasRows decides whether the fields are
				// filled, and at most the first row is read.
				dr.Read();
				if (dr.HasRows) {
					m_eof = false;
					// A NULL key becomes 0. Otherwise the cast to int requires the provider to
					// return the Long column as Int32.
					if (dr["IDRecord"] == System.DBNull.Value)
						m_IDRecord = 0;
					else
						m_IDRecord = (int)dr["IDRecord"];
					// Text columns pass through ToString, which turns DBNull into an empty string,
					// and then through Trim. This is the reverse of INSERT/UPDATE, which store an
					// empty string as NULL. They are assigned through the properties, so over-long
					// stored values are truncated on load.
					_ServerPath = dr["ServerPath"].ToString().Trim();
					_UpdateScript = dr["UpdateScript"].ToString().Trim();
					_CreateScript = dr["CreateScript"].ToString().Trim();
					// NULL falls back to true here but to false for the other flags, matching each
					// field's initial value.
					if (dr["fOnLoadUpd"] == System.DBNull.Value)
						m_fOnLoadUpd = true;
					else
						m_fOnLoadUpd = (bool)dr["fOnLoadUpd"];
					// The raw provider value is kept as an object, whatever .NET type the provider
					// returns for the column.
					if (dr["IDVersion"] == System.DBNull.Value)
						m_IDVersion = null;
					else
						m_IDVersion = dr["IDVersion"];
					if (dr["SmtpSendLog"] == System.DBNull.Value)
						m_SmtpSendLog = false;
					else
						m_SmtpSendLog = (bool)dr["SmtpSendLog"];
					_SmtpServer = dr["SmtpServer"].ToString().Trim();
					if (dr["SmtpPort"] == System.DBNull.Value)
						m_SmtpPort = null;
					else
						m_SmtpPort = dr["SmtpPort"];
					if (dr["SmtpSSL"] == System.DBNull.Value)
						m_SmtpSSL = false;
					else
						m_SmtpSSL = (bool)dr["SmtpSSL"];
					if (dr["SmtpAuthentication"] == System.DBNull.Value)
						m_SmtpAuthentication = false;
					else
						m_SmtpAuthentication = (bool)dr["SmtpAuthentication"];
					_SmtpUser = dr["SmtpUser"].ToString().Trim();
					_SmtpPassword = dr["SmtpPassword"].ToString().Trim();
					_SmtpFrom = dr["SmtpFrom"].ToString().Trim();
					_SmtpDisplayName = dr["SmtpDisplayName"].ToString().Trim();
					// Assigned to the field directly. The _SmtpTo property has no length limit
					// either, so nothing is truncated for this column.
					m_SmtpTo = dr["SmtpTo"].ToString().Trim();
					_defOutPath = dr["defOutPath"].ToString().Trim();
					_defiAnno = dr["defiAnno"].ToString().Trim();
					_defeAnno = dr["defeAnno"].ToString().Trim();
				}
				else {
					// The query succeeded but found no row, so the method returns false while
					// ErrorCode stays 0. This lets a caller tell "not found" apart from a database
					// error.
					retval = false;
				}
			}
			catch (OleDbException err) {
				// A failure during execution or reading is recorded instead of thrown, and EOF
				// stays true unless the row was already being read.
				m_errdescription = err.Message; m_errnumber = err.ErrorCode;
				retval = false;
			}
			finally {
				// The reader is closed before the command is disposed, and the connection is
				// closed after both.
				if (dr != null) {
					dr.Close();
					dr.Dispose();
				}
				dr = null;
				mycmd.Dispose();
				mycmd = null;
			}
			// This runs after the try/finally, so an exception other than OleDbException skips it
			// and leaves the connection to the garbage collector.
			if (mycnn.State == ConnectionState.Open) {
				mycnn.Close();
			}
			mycnn.Dispose();
			return retval;
		}
		/// <summary>
		/// Deletes the row whose IDRecord equals m_IDRecord and returns the number of rows removed.
		/// Both a missing row and a caught error return 0, so check ErrorCode to tell them apart.
		/// The in-memory fields are not cleared.
		/// </summary>
		public int DELETE() {
			int retval = 0;
			m_errdescription = ""; m_errnumber = 0;
			OleDbConnection mycnn = null;
			try {
				mycnn = new OleDbConnection(m_connectionstring);
				mycnn.Open();
			}
			catch (OleDbException err) {
				m_errdescription = err.Message; m_errnumber = err.ErrorCode;
				return 0;
			}
			OleDbCommand mycmd = new OleDbCommand();
			OleDbParameter parm = null;
			mycmd.Connection = mycnn;
			// Jet's DELETE * form, filtered by the same single positional parameter as SELECT.
			mycmd.CommandText = "PARAMETERS Parameter1 Long; DELETE * FROM [SYS_Settings] WHERE ((IDRecord = [Par" +
				"ameter1]))";
			mycmd.CommandType = CommandType.Text;
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter1";
			parm.IsNullable = true;
			parm.SourceColumn = "IDRecord";
			parm.SourceVersion = DataRowVersion.Original;
			parm.Value = m_IDRecord;
			mycmd.Parameters.Add(parm);
			try {
				// ExecuteNonQuery returns the affected row count, normally 1 or 0 because IDRecord
				// is the filter.
				retval = mycmd.ExecuteNonQuery();
			}
			catch (OleDbException err) {
				m_errdescription = err.Message; m_errnumber = err.ErrorCode;
				// Resetting to 0 makes a failed delete look the same as no match, apart from the
				// stored error.
				retval = 0;
			}
			finally {
				mycmd.Dispose();
			}
			if (mycnn.State == ConnectionState.Open) {
				mycnn.Close();
			}
			mycnn.Dispose();
			return retval;
		}
		/// <summary>
		/// Inserts the current field values as a new row, including the IDRecord key, and returns
		/// the number of rows inserted. It returns 0 on a connection or execution error, for
		/// example a duplicate key if the table enforces one.
		/// </summary>
		public int INSERT() {
			int retval = 0;
			m_errdescription = ""; m_errnumber = 0;
			OleDbConnection mycnn = null;
			try {
				mycnn = new OleDbConnection(m_connectionstring);
				mycnn.Open();
			}
			catch (OleDbException err) {
				m_errdescription = err.Message; m_errnumber = err.ErrorCode;
				return 0;
			}
			OleDbCommand mycmd = new OleDbCommand();
			OleDbParameter parm = null;
			mycmd.Connection = mycnn;
			// The nineteen declared parameter types and the VALUES list must stay in the same
			// order as the Parameters.Add calls below, because OLE DB binds by position, not by
			// name. SmtpTo is declared LongText, the only unbounded text parameter.
			mycmd.CommandText = @"PARAMETERS Parameter1 Long, Parameter2 Text ( 255 ), Parameter3 Text ( 255 ), Parameter4 Text ( 255 ), Parameter5 Bit, Parameter6 Long, Parameter7 Bit, Parameter8 Text ( 255 ), Parameter9 Short, Parameter10 Bit, Parameter11 Bit, Parameter12 Text ( 255 ), Parameter13 Text ( 255 ), Parameter14 Text ( 255 ), Parameter15 Text ( 255 ), Parameter16 LongText, Parameter17 Text ( 255 ), Parameter18 Text ( 255 ), Parameter19 Text ( 255 ); 
INSERT INTO [SYS_Settings] ([IDRecord], [ServerPath], [UpdateScript], [CreateScript], [fOnLoadUpd], [IDVersion], [SmtpSendLog], [SmtpServer], [SmtpPort], [SmtpSSL], [SmtpAuthentication], [SmtpUser], [SmtpPassword], [SmtpFrom], [SmtpDisplayName], [SmtpTo], [defOutPath], [defiAnno], [defeAnno]) 
VALUES ([Parameter1], [Parameter2], [Parameter3], [Parameter4], [Parameter5], [Parameter6], [Parameter7], [Parameter8], [Parameter9], [Parameter10], [Parameter11], [Parameter12], [Parameter13], [Parameter14], [Parameter15], [Parameter16], [Parameter17], [Parameter18], [Parameter19])";
			mycmd.CommandType = CommandType.Text;
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter1";
			parm.IsNullable = true;
			parm.SourceColumn = "IDRecord";
			// The key is always sent as a value, never as NULL.
			parm.Value = m_IDRecord;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter2";
			parm.IsNullable = true;
			parm.SourceColumn = "ServerPath";
			// An empty string is written as NULL. Every text parameter follows this rule, so a
			// value of "" reads back as "" after SELECT.
			if (m_ServerPath.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_ServerPath;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter3";
			parm.IsNullable = true;
			parm.SourceColumn = "UpdateScript";
			if (m_UpdateScript.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_UpdateScript;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter4";
			parm.IsNullable = true;
			parm.SourceColumn = "CreateScript";
			if (m_CreateScript.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_CreateScript;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter5";
			parm.IsNullable = true;
			parm.SourceColumn = "fOnLoadUpd";
			// Boolean flags are always sent as true or false, never as NULL.
			parm.Value = m_fOnLoadUpd;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter6";
			parm.IsNullable = true;
			parm.SourceColumn = "IDVersion";
			// A null object becomes DBNull. Any other object is handed to the provider unchanged
			// for the Long parameter.
			if (m_IDVersion == null) parm.Value = System.DBNull.Value; else parm.Value = m_IDVersion;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter7";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpSendLog";
			parm.Value = m_SmtpSendLog;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter8";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpServer";
			if (m_SmtpServer.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_SmtpServer;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter9";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpPort";
			// Parameter9 is declared Short, so the stored port object must be convertible by the
			// provider. A null port writes NULL.
			if (m_SmtpPort == null) parm.Value = System.DBNull.Value; else parm.Value = m_SmtpPort;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter10";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpSSL";
			parm.Value = m_SmtpSSL;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter11";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpAuthentication";
			parm.Value = m_SmtpAuthentication;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter12";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpUser";
			if (m_SmtpUser.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_SmtpUser;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter13";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpPassword";
			if (m_SmtpPassword.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_SmtpPassword;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter14";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpFrom";
			if (m_SmtpFrom.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_SmtpFrom;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter15";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpDisplayName";
			if (m_SmtpDisplayName.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_SmtpDisplayName;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter16";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpTo";
			// SmtpTo uses the same empty-to-NULL rule but has no client-side length cap, because
			// its column is bound as LongText.
			if (m_SmtpTo.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_SmtpTo;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter17";
			parm.IsNullable = true;
			parm.SourceColumn = "defOutPath";
			if (m_defOutPath.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_defOutPath;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter18";
			parm.IsNullable = true;
			parm.SourceColumn = "defiAnno";
			if (m_defiAnno.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_defiAnno;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter19";
			parm.IsNullable = true;
			parm.SourceColumn = "defeAnno";
			if (m_defeAnno.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_defeAnno;
			mycmd.Parameters.Add(parm);
			try {
				// On success this is normally 1. A caught OleDbException leaves 0 and fills the
				// error fields.
				retval = mycmd.ExecuteNonQuery();
			}
			catch (OleDbException err) {
				m_errdescription = err.Message; m_errnumber = err.ErrorCode;
				retval = 0;
			}
			finally {
				mycmd.Dispose();
			}
			if (mycnn.State == ConnectionState.Open) {
				mycnn.Close();
			}
			mycnn.Dispose();
			return retval;
		}
		/// <summary>
		/// Overwrites every non-key column of the row whose IDRecord equals m_IDRecord and returns
		/// the number of rows changed. It returns 0 when no row matches or an error is caught.
		/// IDRecord itself is never changed here, so moving a row to a new key takes DELETE plus
		/// INSERT.
		/// </summary>
		public int UPDATE() {
			int retval = 0;
			m_errdescription = ""; m_errnumber = 0;
			OleDbConnection mycnn = null;
			try {
				mycnn = new OleDbConnection(m_connectionstring);
				mycnn.Open();
			}
			catch (OleDbException err) {
				m_errdescription = err.Message; m_errnumber = err.ErrorCode;
				return 0;
			}
			OleDbCommand mycmd = new OleDbCommand();
			OleDbParameter parm = null;
			mycmd.Connection = mycnn;
			// Parameter1 appears only in the WHERE clause but is still declared and added first,
			// because positional binding requires it in that slot.
			mycmd.CommandText = @"PARAMETERS Parameter1 Long, Parameter2 Text ( 255 ), Parameter3 Text ( 255 ), Parameter4 Text ( 255 ), Parameter5 Bit, Parameter6 Long, Parameter7 Bit, Parameter8 Text ( 255 ), Parameter9 Short, Parameter10 Bit, Parameter11 Bit, Parameter12 Text ( 255 ), Parameter13 Text ( 255 ), Parameter14 Text ( 255 ), Parameter15 Text ( 255 ), Parameter16 LongText, Parameter17 Text ( 255 ), Parameter18 Text ( 255 ), Parameter19 Text ( 255 ); 
UPDATE [SYS_Settings] SET [ServerPath] = [Parameter2], [UpdateScript] = [Parameter3], [CreateScript] = [Parameter4], [fOnLoadUpd] = [Parameter5], [IDVersion] = [Parameter6], [SmtpSendLog] = [Parameter7], [SmtpServer] = [Parameter8], [SmtpPort] = [Parameter9], [SmtpSSL] = [Parameter10], [SmtpAuthentication] = [Parameter11], [SmtpUser] = [Parameter12], [SmtpPassword] = [Parameter13], [SmtpFrom] = [Parameter14], [SmtpDisplayName] = [Parameter15], [SmtpTo] = [Parameter16], [defOutPath] = [Parameter17], [defiAnno] = [Parameter18], [defeAnno] = [Parameter19] 
WHERE ((IDRecord = [Parameter1]))";

			mycmd.CommandType = CommandType.Text;
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter1";
			parm.IsNullable = true;
			parm.SourceColumn = "IDRecord";
			// This key selects the row to change. It is not written.
			parm.Value = m_IDRecord;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter2";
			parm.IsNullable = true;
			parm.SourceColumn = "ServerPath";
			// Parameters 2 to 19 use exactly the same NULL mapping as INSERT, so INSERT and UPDATE
			// store identical values for the same field state.
			if (m_ServerPath.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_ServerPath;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter3";
			parm.IsNullable = true;
			parm.SourceColumn = "UpdateScript";
			if (m_UpdateScript.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_UpdateScript;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter4";
			parm.IsNullable = true;
			parm.SourceColumn = "CreateScript";
			if (m_CreateScript.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_CreateScript;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter5";
			parm.IsNullable = true;
			parm.SourceColumn = "fOnLoadUpd";
			parm.Value = m_fOnLoadUpd;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter6";
			parm.IsNullable = true;
			parm.SourceColumn = "IDVersion";
			if (m_IDVersion == null) parm.Value = System.DBNull.Value; else parm.Value = m_IDVersion;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter7";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpSendLog";
			parm.Value = m_SmtpSendLog;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter8";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpServer";
			if (m_SmtpServer.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_SmtpServer;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter9";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpPort";
			if (m_SmtpPort == null) parm.Value = System.DBNull.Value; else parm.Value = m_SmtpPort;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter10";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpSSL";
			parm.Value = m_SmtpSSL;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter11";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpAuthentication";
			parm.Value = m_SmtpAuthentication;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter12";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpUser";
			if (m_SmtpUser.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_SmtpUser;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter13";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpPassword";
			if (m_SmtpPassword.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_SmtpPassword;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter14";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpFrom";
			if (m_SmtpFrom.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_SmtpFrom;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter15";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpDisplayName";
			if (m_SmtpDisplayName.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_SmtpDisplayName;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter16";
			parm.IsNullable = true;
			parm.SourceColumn = "SmtpTo";
			if (m_SmtpTo.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_SmtpTo;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter17";
			parm.IsNullable = true;
			parm.SourceColumn = "defOutPath";
			if (m_defOutPath.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_defOutPath;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter18";
			parm.IsNullable = true;
			parm.SourceColumn = "defiAnno";
			if (m_defiAnno.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_defiAnno;
			mycmd.Parameters.Add(parm);
			parm = new OleDbParameter();
			parm.ParameterName = "Parameter19";
			parm.IsNullable = true;
			parm.SourceColumn = "defeAnno";
			if (m_defeAnno.Length == 0) parm.Value = System.DBNull.Value; else parm.Value = m_defeAnno;
			mycmd.Parameters.Add(parm);
			try {
				retval = mycmd.ExecuteNonQuery();
			}
			catch (OleDbException err) {
				m_errdescription = err.Message; m_errnumber = err.ErrorCode;
				retval = 0;
			}
			finally {
				mycmd.Dispose();
			}
			if (mycnn.State == ConnectionState.Open) {
				mycnn.Close();
			}
			mycnn.Dispose();
			return retval;
		}
		/// <summary>
		/// Restores every field to its initial default, including IDRecord = 0 and fOnLoadUpd =
		/// true. The connection string, the error fields and EOF are left as they are.
		/// </summary>
		public void Reset() {
			m_IDRecord = 0;
			m_ServerPath = "";
			m_UpdateScript = "";
			m_CreateScript = "";
			m_fOnLoadUpd = true;
			m_IDVersion = null;
			m_SmtpSendLog = false;
			m_SmtpServer = "";
			m_SmtpPort = null;
			m_SmtpSSL = false;
			m_SmtpAuthentication = false;
			m_SmtpUser = "";
			m_SmtpPassword = "";
			m_SmtpFrom = "";
			m_SmtpDisplayName = "";
			m_SmtpTo = "";
			m_defOutPath = "";
			m_defiAnno = "";
			m_defeAnno = "";
		}
		/// <summary>
		/// Reports whether the string indexer recognizes a name. It matches the indexer's
		/// case-sensitive set of 19 column names, so a true result means a get or set on that name
		/// takes effect.
		/// </summary>
		public bool Contains(string fieldname) {
			switch (fieldname) {
				case "IDRecord": return true;
				case "ServerPath": return true;
				case "UpdateScript": return true;
				case "CreateScript": return true;
				case "fOnLoadUpd": return true;
				case "IDVersion": return true;
				case "SmtpSendLog": return true;
				case "SmtpServer": return true;
				case "SmtpPort": return true;
				case "SmtpSSL": return true;
				case "SmtpAuthentication": return true;
				case "SmtpUser": return true;
				case "SmtpPassword": return true;
				case "SmtpFrom": return true;
				case "SmtpDisplayName": return true;
				case "SmtpTo": return true;
				case "defOutPath": return true;
				case "defiAnno": return true;
				case "defeAnno": return true;
				default: return false;
			}
		}

		/// <summary>
		/// Alias for _IDRecord. It is the key used by SELECT, UPDATE and DELETE, and the value
		/// written by INSERT.
		/// </summary>
		public int PK_IDRecord {
			get { return _IDRecord; }
			set { _IDRecord = value; }
		}
		/// <summary>
		/// The key is not truncated or validated, so negative and zero values are passed through to
		/// the queries as is.
		/// </summary>
		public int _IDRecord {
			get { return m_IDRecord; }
			set { m_IDRecord = value; }
		}
		/// <summary>
		/// Values longer than 255 characters are cut to their first 255, for example a
		/// 300-character path keeps characters 0 to 254. A null value throws when Length is read.
		/// </summary>
		public string _ServerPath {
			get { return m_ServerPath; }
			set {
				if (value.Length > 255) {
					m_ServerPath = value.Substring(0, 255);
				}
				else {
					m_ServerPath = value;
				}
			}
		}
		public string _UpdateScript {
			get { return m_UpdateScript; }
			set {
				if (value.Length > 255) {
					m_UpdateScript = value.Substring(0, 255);
				}
				else {
					m_UpdateScript = value;
				}
			}
		}
		public string _CreateScript {
			get { return m_CreateScript; }
			set {
				if (value.Length > 255) {
					m_CreateScript = value.Substring(0, 255);
				}
				else {
					m_CreateScript = value;
				}
			}
		}
		public bool _fOnLoadUpd {
			get { return m_fOnLoadUpd; }
			set { m_fOnLoadUpd = value; }
		}
		public object _IDVersion {
			get { return m_IDVersion; }
			set { m_IDVersion = value; }
		}
		public bool _SmtpSendLog {
			get { return m_SmtpSendLog; }
			set { m_SmtpSendLog = value; }
		}
		/// <summary>
		/// SMTP server, user and password are capped at 64 characters, a tighter limit than the 255
		/// used for paths, scripts, sender and display name.
		/// </summary>
		public string _SmtpServer {
			get { return m_SmtpServer; }
			set {
				if (value.Length > 64) {
					m_SmtpServer = value.Substring(0, 64);
				}
				else {
					m_SmtpServer = value;
				}
			}
		}
		public object _SmtpPort {
			get { return m_SmtpPort; }
			set { m_SmtpPort = value; }
		}
		public bool _SmtpSSL {
			get { return m_SmtpSSL; }
			set { m_SmtpSSL = value; }
		}
		public bool _SmtpAuthentication {
			get { return m_SmtpAuthentication; }
			set { m_SmtpAuthentication = value; }
		}
		public string _SmtpUser {
			get { return m_SmtpUser; }
			set {
				if (value.Length > 64) {
					m_SmtpUser = value.Substring(0, 64);
				}
				else {
					m_SmtpUser = value;
				}
			}
		}
		public string _SmtpPassword {
			get { return m_SmtpPassword; }
			set {
				if (value.Length > 64) {
					m_SmtpPassword = value.Substring(0, 64);
				}
				else {
					m_SmtpPassword = value;
				}
			}
		}
		public string _SmtpFrom {
			get { return m_SmtpFrom; }
			set {
				if (value.Length > 255) {
					m_SmtpFrom = value.Substring(0, 255);
				}
				else {
					m_SmtpFrom = value;
				}
			}
		}
		public string _SmtpDisplayName {
			get { return m_SmtpDisplayName; }
			set {
				if (value.Length > 255) {
					m_SmtpDisplayName = value.Substring(0, 255);
				}
				else {
					m_SmtpDisplayName = value;
				}
			}
		}
		/// <summary>
		/// Unlike the other text properties, this setter applies no length limit.
		/// </summary>
		public string _SmtpTo {
			get { return m_SmtpTo; }
			set { m_SmtpTo = value; }
		}
		public string _defOutPath {
			get { return m_defOutPath; }
			set {
				if (value.Length > 255) {
					m_defOutPath = value.Substring(0, 255);
				}
				else {
					m_defOutPath = value;
				}
			}
		}

		/// <summary>
		/// Keeps at most the first 4 characters, so "20245" is stored as "2024". Shorter values,
		/// including "", are stored unchanged.
		/// </summary>
		public string _defiAnno {
			get {
				return m_defiAnno;
			}
			set {
				if (value.Length > 4) {
					m_defiAnno = value.Substring(0, 4);
				}
				else {
					m_defiAnno = value;
				}
			}
		}
		public string _defeAnno {
			get {
				return m_defeAnno;
			}
			set {
				if (value.Length > 4) {
					m_defeAnno = value.Substring(0, 4);
				}
				else {
					m_defeAnno = value;
				}
			}
		}
		/// <summary>
		/// Message of the last OleDbException caught by a database method, or "" if the last call
		/// raised none.
		/// </summary>
		public string ErrorDescription {
			get { return m_errdescription; }
		}
		/// <summary>
		/// ErrorCode of the last caught OleDbException, or 0 after a call without a caught error.
		/// </summary>
		public int ErrorCode {
			get { return m_errnumber; }
		}
		/// <summary>
		/// Set by SELECT: false only after a row was found. The public setter lets callers
		/// overwrite it, and no other method in this class reads it.
		/// </summary>
		public bool EOF {
			get { return m_eof; }
			set { m_eof = value; }
		}

	}
}
