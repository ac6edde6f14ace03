/*
 * Maps one row of the SRV_DBMS table, keyed by IDDBMS, onto an in-memory record and moves it to
 * and from the database over OleDb. Callers build it with a connection string and fill fields
 * through the typed properties or the two indexers. They then call SELECT, INSERT, UPDATE or
 * DELETE, and each of these opens its own connection, runs one parameterised statement and closes
 * it again. SELECT loads the row matching the current key into these same fields, so the key must
 * be set before it is called. OleDb errors do not throw: they leave ErrorDescription and ErrorCode
 * set and make the call return false or zero, while EOF tells whether SELECT found a row.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Runtime.InteropServices;
namespace SyriFen.AppData
{
    /// <summary>
    /// Keeps this class out of the COM type library, even if the assembly is otherwise exposed to
    /// COM.
    /// </summary>
    [ComVisible(false)]
    public class DbmsConfig
    {
        /// <summary>
        /// Only stores the connection string. Nothing connects until one of the four data methods
        /// runs.
        /// </summary>
        public DbmsConfig(string ConnectionString)
        {
            m_connectionstring = ConnectionString;
        }

        /// <summary>
        /// Positions 0 to 9 follow the column order of the SELECT list and of the INSERT
        /// parameters. A get outside that range returns null, and a set outside it is silently
        /// ignored.
        /// </summary>
        public object this[int index]
        {
            get { switch (index) { case 0: return _IDDBMS; case 1: return _TipoGest; case 2: return _Descrizione; case 3: return _TipoDB; case 4: return _PathDB; case 5: return _SQLServer; case 6: return _SQLUser; case 7: return _SQLPassw; case 8: return _SQLDBName; case 9: return _Audit; default: return null; } }
            // Each cast needs the exact boxed type. Setting index 1 with a boxed int 3 throws
            // InvalidCastException, while (short)3 works. String values still pass through the
            // truncating properties below, and TipoDB and Audit accept any object.
            set { switch (index) { case 0: _IDDBMS = (string)value; break; case 1: _TipoGest = (short)value; break; case 2: _Descrizione = (string)value; break; case 3: _TipoDB = value; break; case 4: _PathDB = (string)value; break; case 5: _SQLServer = (string)value; break; case 6: _SQLUser = (string)value; break; case 7: _SQLPassw = (string)value; break; case 8: _SQLDBName = (string)value; break; case 9: _Audit = value; break; } }
        }
        /// <summary>
        /// Names must match the column names exactly, because string switches are case-sensitive.
        /// Unknown or null names return null on get and are ignored on set, the same rule as the
        /// positional indexer.
        /// </summary>
        public object this[string fieldname]
        {
            get { switch (fieldname) { case "IDDBMS": return _IDDBMS; case "TipoGest": return _TipoGest; case "Descrizione": return _Descrizione; case "TipoDB": return _TipoDB; case "PathDB": return _PathDB; case "SQLServer": return _SQLServer; case "SQLUser": return _SQLUser; case "SQLPassw": return _SQLPassw; case "SQLDBName": return _SQLDBName; case "Audit": return _Audit; default: return null; } }
            set { switch (fieldname) { case "IDDBMS": _IDDBMS = (string)value; break; case "TipoGest": _TipoGest = (short)value; break; case "Descrizione": _Descrizione = (string)value; break; case "TipoDB": _TipoDB = value; break; case "PathDB": _PathDB = (string)value; break; case "SQLServer": _SQLServer = (string)value; break; case "SQLUser": _SQLUser = (string)value; break; case "SQLPassw": _SQLPassw = (string)value; break; case "SQLDBName": _SQLDBName = (string)value; break; case "Audit": _Audit = value; break; } }
        }
        /// <summary>
        /// Loads the row whose IDDBMS equals the current key into this object. It returns true only
        /// when a row was read. It returns false when the connection fails, when no row matches, or
        /// on an OleDb error, and ErrorDescription and ErrorCode tell these cases apart.
        /// </summary>
        public bool SELECT()
        {
            bool rows = true;
            // Clears the status first so EOF and the error fields describe only this call and not
            // an earlier one.
            m_eof = true;
            m_errdescription = "";
            m_errnumber = 0;
            OleDbConnection cn = null;
            try
            {
                cn = new OleDbConnection(m_connectionstring);
                cn.Open();
            }
            catch (OleDbException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.ErrorCode;
                // Returns before any command exists. EOF stays true and the fields keep their
                // earlier values.
                return false;
            }
            OleDbCommand cmd = new OleDbCommand();
            OleDbDataReader reader = null;

            OleDbParameter param = null;
            cmd.Connection = cn;
            // The PARAMETERS clause declares the typed placeholder that the WHERE clause compares
            // against.
            cmd.CommandText = "PARAMETERS Parameter1 Text ( 255 ); SELECT [IDDBMS], [TipoGest], [Descrizione], [TipoDB], [PathDB], [SQLServer], [SQLUser], [SQLPassw], [SQLDBName], [Audit] FROM [SRV_DBMS] WHERE ((IDDBMS = [Parameter1]))";
            cmd.CommandType = CommandType.Text;
            param = new OleDbParameter();
            param.ParameterName = "Parameter1";
            param.IsNullable = true;
            param.SourceColumn = "IDDBMS";
            param.SourceVersion = DataRowVersion.Original;
            // The key is sent exactly as stored, even when it is empty, unlike INSERT and UPDATE,
            // which turn an empty key into DBNull.
            param.Value = _IDDBMS;
            cmd.Parameters.Add(param);
            try
            {
                reader = cmd.ExecuteReader();
                // Only the first matching row is read, so the object always holds a single record.
                reader.Read();
                if (reader.HasRows)
                {
                    m_eof = false;
                    // For text columns, DBNull.ToString() yields an empty string, so a NULL column
                    // comes back as "". Trim removes padding, and the values pass through the
                    // setters, so the length limits apply here too.
                    _IDDBMS = reader["IDDBMS"].ToString().Trim();
                    // The cast needs the provider to return an Int16 for this column. A NULL value
                    // becomes 0.
                    if (reader["TipoGest"] == DBNull.Value) _TipoGest = 0; else _TipoGest = (System.Int16)reader["TipoGest"];
                    _Descrizione = reader["Descrizione"].ToString().Trim();
                    // TipoDB and Audit keep whatever object the provider returns, or null for
                    // NULL. INSERT and UPDATE can then send null back as DBNull.
                    if (reader["TipoDB"] == DBNull.Value) _TipoDB = null; else _TipoDB = reader["TipoDB"];
                    _PathDB = reader["PathDB"].ToString().Trim();
                    _SQLServer = reader["SQLServer"].ToString().Trim();
                    _SQLUser = reader["SQLUser"].ToString().Trim();
                    _SQLPassw = reader["SQLPassw"].ToString().Trim();
                    _SQLDBName = reader["SQLDBName"].ToString().Trim();
                    if (reader["Audit"] == DBNull.Value) _Audit = null; else _Audit = reader["Audit"];
                }
                else
                {
                    // No matching key: the result is false with ErrorCode still 0, and the fields
                    // are not changed.
                    rows = false;
                }
            }
            catch (OleDbException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.ErrorCode;
                rows = false;
            }
            finally
            {
                // Releases the reader before the command and, further down, the connection.
                if (reader != null) { reader.Close(); reader.Dispose(); }
                reader = null;
                cmd.Dispose();
                cmd = null;
            }
            // The connection is closed only after the reader and command are released in the
            // finally block.
            if (cn.State == ConnectionState.Open) { cn.Close(); };
            cn.Dispose();
            return rows;
        }
        /// <summary>
        /// Deletes every row whose IDDBMS equals the current key and returns how many were removed.
        /// A return of 0 means either no match (ErrorCode 0) or an OleDb failure (ErrorCode set).
        /// </summary>
        public int DELETE()
        {
            int numrows = 0;

            m_errdescription = "";
            m_errnumber = 0;
            OleDbConnection cn = null;
            try
            {
                cn = new OleDbConnection(m_connectionstring);
                cn.Open();
            }
            catch (OleDbException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.ErrorCode;
                return 0;
            }
            OleDbCommand cmd = new OleDbCommand();
            OleDbParameter param = null;
            cmd.Connection = cn;
            cmd.CommandText = "PARAMETERS Parameter1 Text ( 255 ); DELETE * FROM [SRV_DBMS] WHERE ((IDDBMS = [Parameter1]))";
            cmd.CommandType = CommandType.Text;
            param = new OleDbParameter();
            param.ParameterName = "Parameter1";
            param.IsNullable = true;
            param.SourceColumn = "IDDBMS";
            param.SourceVersion = DataRowVersion.Original;
            // As in SELECT, the key is passed through unchanged.
            param.Value = _IDDBMS;
            cmd.Parameters.Add(param);
            try
            {
                numrows = cmd.ExecuteNonQuery();
            }
            catch (OleDbException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.ErrorCode;
                numrows = 0;
            }
            finally
            {
                cmd.Dispose();
            }
            if (cn.State == ConnectionState.Open) { cn.Close(); }
            cn.Dispose();
            return numrows;
        }

        /// <summary>
        /// Adds the current field values as a new row and returns the number of rows inserted, or 0
        /// with error details on failure.
        /// </summary>
        public int INSERT()
        {
            int numrows = 0;

            m_errdescription = "";
            m_errnumber = 0;
            OleDbConnection cn = null;
            try
            {
                cn = new OleDbConnection(m_connectionstring);
                cn.Open();
            }
            catch (OleDbException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.ErrorCode;
                return 0;
            }
            OleDbCommand cmd = new OleDbCommand();
            OleDbParameter param = null;
            cmd.Connection = cn;
            // TipoDB is declared Short and Audit DateTime, so their object values must convert to
            // those types. OleDb binds parameters by position, so they are added below in the same
            // order as this clause declares them. Keep the two in step when adding a column.
            cmd.CommandText = "PARAMETERS Parameter1 Text ( 255 ), Parameter2 Short, Parameter3 Text ( 255 ), Parameter4 Short, Parameter5 Text ( 255 ), Parameter6 Text ( 255 ), Parameter7 Text ( 255 ), Parameter8 Text ( 255 ), Parameter9 Text ( 255 ), Parameter10 DateTime; INSERT INTO [SRV_DBMS] ([IDDBMS], [TipoGest], [Descrizione], [TipoDB], [PathDB], [SQLServer], [SQLUser], [SQLPassw], [SQLDBName], [Audit]) VALUES ([Parameter1], [Parameter2], [Parameter3], [Parameter4], [Parameter5], [Parameter6], [Parameter7], [Parameter8], [Parameter9], [Parameter10])";
            cmd.CommandType = CommandType.Text;

            param = new OleDbParameter();
            param.ParameterName = "Parameter1";
            param.IsNullable = true;
            param.SourceColumn = "IDDBMS";
            // An empty string is stored as NULL. For example, an unset _SQLUser ("") is inserted
            // as NULL, and a later SELECT reads it back as "".
            if (_IDDBMS.Length == 0) param.Value = DBNull.Value; else param.Value = _IDDBMS;
            cmd.Parameters.Add(param);

            param = new OleDbParameter();
            param.ParameterName = "Parameter2";
            param.IsNullable = true;
            param.SourceColumn = "TipoGest";
            // TipoGest is always sent as a number, so 0 is stored as 0 rather than NULL, though
            // SELECT also turns NULL into 0.
            param.Value = _TipoGest;
            cmd.Parameters.Add(param);

            param = new OleDbParameter();
            param.ParameterName = "Parameter3";
            param.IsNullable = true;
            param.SourceColumn = "Descrizione";
            if (_Descrizione.Length == 0) param.Value = DBNull.Value; else param.Value = _Descrizione;
            cmd.Parameters.Add(param);

            param = new OleDbParameter();
            param.ParameterName = "Parameter4";
            param.IsNullable = true;
            param.SourceColumn = "TipoDB";
            // Object-typed fields map null to DBNull instead of checking for empty text.
            if (_TipoDB == null) param.Value = DBNull.Value; else param.Value = _TipoDB;
            cmd.Parameters.Add(param);

            param = new OleDbParameter();
            param.ParameterName = "Parameter5";
            param.IsNullable = true;
            param.SourceColumn = "PathDB";
            if (_PathDB.Length == 0) param.Value = DBNull.Value; else param.Value = _PathDB;
            cmd.Parameters.Add(param);

            param = new OleDbParameter();
            param.ParameterName = "Parameter6";
            param.IsNullable = true;
            param.SourceColumn = "SQLServer";
            if (_SQLServer.Length == 0) param.Value = DBNull.Value; else param.Value = _SQLServer;
            cmd.Parameters.Add(param);

            param = new OleDbParameter();
            param.ParameterName = "Parameter7";
            param.IsNullable = true;
            param.SourceColumn = "SQLUser";
            if (_SQLUser.Length == 0) param.Value = DBNull.Value; else param.Value = _SQLUser;
            cmd.Parameters.Add(param);

            param = new OleDbParameter();
            param.ParameterName = "Parameter8";
            param.IsNullable = true;
            param.SourceColumn = "SQLPassw";
            if (_SQLPassw.Length == 0) param.Value = DBNull.Value; else param.Value = _SQLPassw;
            cmd.Parameters.Add(param);

            param = new OleDbParameter();
            param.ParameterName = "Parameter9";
            param.IsNullable = true;
            param.SourceColumn = "SQLDBName";
            if (_SQLDBName.Length == 0) param.Value = DBNull.Value; else param.Value = _SQLDBName;
            cmd.Parameters.Add(param);

            param = new OleDbParameter();
            param.ParameterName = "Parameter10";
            param.IsNullable = true;
            param.SourceColumn = "Audit";
            if (_Audit == null) param.Value = DBNull.Value; else param.Value = _Audit;
            cmd.Parameters.Add(param);
            try
            {
                // Any OleDb failure is caught, recorded in the error fields and returned as 0,
                // instead of throwing.
                numrows = cmd.ExecuteNonQuery();
            }
            catch (OleDbException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.ErrorCode;
                numrows = 0;
            }
            finally
            {
                cmd.Dispose();
            }

            if (cn.State == ConnectionState.Open) { cn.Close(); }
            cn.Dispose();
            return numrows;
        }
        /// <summary>
        /// Overwrites all nine non-key columns of the rows matching the current key and returns how
        /// many rows changed. Every column is written, so fields never loaded or set go out as
        /// NULL, or as 0 for TipoGest. Calling SELECT first keeps the other values.
        /// </summary>
        public int UPDATE()
        {
            int numrows = 0;
            m_errdescription = "";
            m_errnumber = 0;
            OleDbConnection cn = null;
            try
            {
                cn = new OleDbConnection(m_connectionstring);
                cn.Open();
            }
            catch (OleDbException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.ErrorCode;
                return 0;
            }
            OleDbCommand cmd = new OleDbCommand();
            OleDbParameter param = null;

            cmd.Connection = cn;
            // IDDBMS appears only in the WHERE clause, so changing _IDDBMS makes this target a
            // different row rather than renaming the current one.
            cmd.CommandText = "PARAMETERS Parameter1 Text ( 255 ), Parameter2 Short, Parameter3 Text ( 255 ), Parameter4 Short, Parameter5 Text ( 255 ), Parameter6 Text ( 255 ), Parameter7 Text ( 255 ), Parameter8 Text ( 255 ), Parameter9 Text ( 255 ), Parameter10 DateTime; UPDATE [SRV_DBMS] SET [TipoGest] = [Parameter2], [Descrizione] = [Parameter3], [TipoDB] = [Parameter4], [PathDB] = [Parameter5], [SQLServer] = [Parameter6], [SQLUser] = [Parameter7], [SQLPassw] = [Parameter8], [SQLDBName] = [Parameter9], [Audit] = [Parameter10] WHERE ((IDDBMS = [Parameter1]))";
            cmd.CommandType = CommandType.Text;

            param = new OleDbParameter();
            param.ParameterName = "Parameter1";
            param.IsNullable = true;
            param.SourceColumn = "IDDBMS";
            // An empty key becomes NULL. Because a comparison with NULL is never true, the WHERE
            // clause then matches nothing and the call returns 0 with no error set.
            if (_IDDBMS.Length == 0) param.Value = DBNull.Value; else param.Value = _IDDBMS;
            cmd.Parameters.Add(param);

            param = new OleDbParameter();
            param.ParameterName = "Parameter2";
            param.IsNullable = true;
            param.SourceColumn = "TipoGest";
            param.Value = _TipoGest;
            cmd.Parameters.Add(param);

            param = new OleDbParameter();
            param.ParameterName = "Parameter3";
            param.IsNullable = true;
            param.SourceColumn = "Descrizione";
            if (_Descrizione.Length == 0) param.Value = DBNull.Value; else param.Value = _Descrizione;
            cmd.Parameters.Add(param);

            param = new OleDbParameter();
            param.ParameterName = "Parameter4";
            param.IsNullable = true;
            param.SourceColumn = "TipoDB";
            if (_TipoDB == null) param.Value = DBNull.Value; else param.Value = _TipoDB;
            cmd.Parameters.Add(param);

            param = new OleDbParameter();
            param.ParameterName = "Parameter5";
            param.IsNullable = true;
            param.SourceColumn = "PathDB";
            if (_PathDB.Length == 0) param.Value = DBNull.Value; else param.Value = _PathDB;
            cmd.Parameters.Add(param);

            param = new OleDbParameter();
            param.ParameterName = "Parameter6";
            param.IsNullable = true;
            param.SourceColumn = "SQLServer";
            if (_SQLServer.Length == 0) param.Value = DBNull.Value; else param.Value = _SQLServer;
            cmd.Parameters.Add(param);

            param = new OleDbParameter();
            param.ParameterName = "Parameter7";
            param.IsNullable = true;
            param.SourceColumn = "SQLUser";
            if (_SQLUser.Length == 0) param.Value = DBNull.Value; else param.Value = _SQLUser;
            cmd.Parameters.Add(param);

            param = new OleDbParameter();
            param.ParameterName = "Parameter8";
            param.IsNullable = true;
            param.SourceColumn = "SQLPassw";
            if (_SQLPassw.Length == 0) param.Value = DBNull.Value; else param.Value = _SQLPassw;
            cmd.Parameters.Add(param);

            param = new OleDbParameter();
            param.ParameterName = "Parameter9";
            param.IsNullable = true;
            param.SourceColumn = "SQLDBName";
            if (_SQLDBName.Length == 0) param.Value = DBNull.Value; else param.Value = _SQLDBName;
            cmd.Parameters.Add(param);

            param = new OleDbParameter();
            param.ParameterName = "Parameter10";
            param.IsNullable = true;
            param.SourceColumn = "Audit";
            if (_Audit == null) param.Value = DBNull.Value; else param.Value = _Audit;
            cmd.Parameters.Add(param);
            try
            {
                // A result of 0 with ErrorCode 0 means no row had this key.
                numrows = cmd.ExecuteNonQuery();
            }
            catch (OleDbException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.ErrorCode;
                numrows = 0;
            }
            finally
            {
                cmd.Dispose();
            }

            if (cn.State == ConnectionState.Open) { cn.Close(); }
            cn.Dispose();
            return numrows;
        }

        /// <summary>
        /// Restores the field values to the same defaults the field initialisers use. The
        /// connection string, the error fields and EOF are left as they are.
        /// </summary>
        public void Reset()
        {
            m_IDDBMS = "";
            m_TipoGest = 0;
            m_Descrizione = "";
            m_TipoDB = null;
            m_PathDB = "";
            m_SQLServer = "";
            m_SQLUser = "";
            m_SQLPassw = "";
            m_SQLDBName = "";
            m_Audit = null;
        }

        /// <summary>
        /// Accepts exactly the ten names the string indexer handles, case-sensitively, and returns
        /// false for null. The indexer returns null both for unknown names and for NULL-valued
        /// fields, so this is the way to tell them apart.
        /// </summary>
        public bool Contains(string fieldname)
        {
            switch (fieldname)
            {
                case "IDDBMS":
                case "TipoGest":
                case "Descrizione":
                case "TipoDB":
                case "PathDB":
                case "SQLServer":
                case "SQLUser":
                case "SQLPassw":
                case "SQLDBName":
                case "Audit":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Another name for _IDDBMS. It goes through the same setter, so the same truncation
        /// applies.
        /// </summary>
        public string PK_IDDBMS
        {
            get { return _IDDBMS; }
            set { _IDDBMS = value; }
        }
        public string _IDDBMS
        {
            get { return m_IDDBMS; }
            // Keeps at most 4 characters: "ABCDE" is stored as "ABCD", so two longer keys with the
            // same first four characters become the same key. A null value throws
            // NullReferenceException at Length, and the other string setters below behave the same
            // way.
            set { if (value.Length > 4) { m_IDDBMS = value.Substring(0, 4); } else { m_IDDBMS = value; } }
        }
        public short _TipoGest
        {
            get { return m_TipoGest; }
            set { m_TipoGest = value; }
        }
        public string _Descrizione
        {
            get { return m_Descrizione; }
            // Limit of 60 characters. The other text fields allow 255 for PathDB and 30 for the
            // SQL connection fields.
            set { if (value.Length > 60) { m_Descrizione = value.Substring(0, 60); } else { m_Descrizione = value; } }
        }
        /// <summary>
        /// Held as an object because SELECT stores whatever the provider returns. INSERT and UPDATE
        /// send it as a Short parameter.
        /// </summary>
        public object _TipoDB
        {
            get { return m_TipoDB; }
            set { m_TipoDB = value; }
        }
        public string _PathDB
        {
            get { return m_PathDB; }
            set { if (value.Length > 255) { m_PathDB = value.Substring(0, 255); } else { m_PathDB = value; } }
        }
        public string _SQLServer
        {
            get { return m_SQLServer; }
            set { if (value.Length > 30) { m_SQLServer = value.Substring(0, 30); } else { m_SQLServer = value; } }
        }
        public string _SQLUser
        {
            get { return m_SQLUser; }
            set { if (value.Length > 30) { m_SQLUser = value.Substring(0, 30); } else { m_SQLUser = value; } }
        }
        public string _SQLPassw
        {
            get { return m_SQLPassw; }
            set { if (value.Length > 30) { m_SQLPassw = value.Substring(0, 30); } else { m_SQLPassw = value; } }
        }
        public string _SQLDBName
        {
            get { return m_SQLDBName; }
            set { if (value.Length > 30) { m_SQLDBName = value.Substring(0, 30); } else { m_SQLDBName = value; } }
        }
        /// <summary>
        /// Held as an object for the same reason. It is sent as a DateTime parameter.
        /// </summary>
        public object _Audit
        {
            get { return m_Audit; }
            set { m_Audit = value; }
        }
        /// <summary>
        /// Holds the message of the last OleDbException caught by a data method, or "" when that
        /// call raised none.
        /// </summary>
        public string ErrorDescription
        {
            get { return m_errdescription; }
        }
        /// <summary>
        /// Holds the ErrorCode (an HRESULT) of that same exception, or 0 when there was none.
        /// </summary>
        public int ErrorCode
        {
            get { return m_errnumber; }
        }
        /// <summary>
        /// Only SELECT changes this: it is true on construction and after any SELECT that loads no
        /// row, and false after a row is loaded. The setter lets callers change it directly.
        /// </summary>
        public bool EOF
        {
            get { return m_eof; }
            set { m_eof = value; }
        }

        /// <summary>
        /// The string fields start as "", and every way of assigning them (setters, Reset, SELECT's
        /// ToString) gives a non-null string, so the Length checks in INSERT and UPDATE never meet
        /// null.
        /// </summary>
        private string m_connectionstring = "";
        private string m_IDDBMS = "";
        private Int16 m_TipoGest = 0;
        private string m_Descrizione = "";
        private Object m_TipoDB = null;
        private string m_PathDB = "";
        private string m_SQLServer = "";
        private string m_SQLUser = "";
        private string m_SQLPassw = "";
        private string m_SQLDBName = "";
        private Object m_Audit = null;

        /// <summary>
        /// Status of the most recent data call. Every data method clears it at the start.
        /// </summary>
        private string m_errdescription = "";
        private int m_errnumber = 0;
        private bool m_eof = true;
    }
}
