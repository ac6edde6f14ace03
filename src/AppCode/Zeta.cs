/*
 * Two parallel wrappers, each around one command: Zeta over SqlClient and ZetaOleDb over OLE DB.
 * The constructor opens the connection and sets the command text and type. The caller then adds
 * parameters, runs one of the execute methods or the HasRows and Rows pair, and ends with Close,
 * which disposes the reader, the command and the connection. Database failures are caught rather
 * than thrown, and stored as a description and a number exposed by ErrorDescription and ErrorCode.
 * These fields are written only when something fails, so after a later success they still hold the
 * earlier failure.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace SyriFen.AppCode
{

    /// <summary>
    /// Keeps one open SqlConnection, one SqlCommand and the last reader from HasRows or
    /// ExecuteReader for the life of the object, so one instance serves one command text.
    /// </summary>
    public class Zeta
    {

        private string m_errdescription = "";
        private int m_errnumber = 0;
        private int m_index = 0;
        private System.Data.SqlClient.SqlConnection sqlConnection = null;
        private System.Data.SqlClient.SqlCommand sqlCommand = null;
        private System.Data.SqlClient.SqlDataReader sqlDataReader = null;

        public Zeta(string connectionString, string commandText, System.Data.CommandType commandType)
        {
            // With an empty connection string only the error box is shown, and no connection or
            // command is created. The "@" signs become line breaks, so "CommandText:" and the
            // command text each sit on their own line under a blank line.
            if (connectionString.Length == 0)
            {
                AppUtils.DoMsgErr("ATTENZIONE, a stringa di connessione è vuota !@@CommandText:@" + commandText);
            }
            else
            {

                try
                {
                    sqlConnection = new System.Data.SqlClient.SqlConnection(connectionString);
                    sqlConnection.Open();
                }
                catch (SqlException ex)
                {
                    m_errdescription = ex.Message;
                    m_errnumber = ex.Number;
                    // A failed open returns early, so sqlCommand stays null and the error fields
                    // hold the reason.
                    return;
                }

                sqlCommand = new System.Data.SqlClient.SqlCommand();

                try
                {
                    sqlCommand.Connection = sqlConnection;
                    sqlCommand.CommandText = commandText;
                    sqlCommand.CommandType = commandType;
                }
                catch (SqlException ex)
                {
                    m_errdescription = ex.Message;
                    m_errnumber = ex.Number;
                }
            }

        }

        public bool AppendParam(object value)
        {
            bool exit = true;
            // The counter goes up before the name is built, so the first call adds @Parameter1 and
            // the second adds @Parameter2. The command text must refer to these names.
            m_index++;
            System.Data.SqlClient.SqlParameter param = new System.Data.SqlClient.SqlParameter();

            try
            {
                param.ParameterName = "@Parameter" + m_index.ToString().Trim();
                param.IsNullable = true;
                param.SourceVersion = DataRowVersion.Original;
                param.Value = value;
                sqlCommand.Parameters.Add(param);
            }
            catch (SqlException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.Number;
                exit = false;
            }
            catch (NullReferenceException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = 0;
                exit = false;
            }
            catch (Exception ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = 0;
                exit = false;
            }
            return exit;
        }

        public bool AppendParam(string ParameterName, object value)
        {
            bool exit = true;
            System.Data.SqlClient.SqlParameter param = new System.Data.SqlClient.SqlParameter();

            try
            {
                param.ParameterName = "@" + ParameterName.Trim();
                param.IsNullable = true;
                param.SourceVersion = DataRowVersion.Original;
                param.Value = value;
                sqlCommand.Parameters.Add(param);
            }
            catch (SqlException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.Number;
                exit = false;
            }

            return exit;
        }

        public bool HasRows
        {
            get
            {
                bool myresult = false;

                // Reading this property runs the command every time, so checking it twice runs the
                // query twice. A reader that is still open is closed first, because a
                // SqlConnection without multiple active result sets allows only one open reader.
                if (sqlDataReader != null) if (sqlDataReader.IsClosed == false)
                        sqlDataReader.Close();

                try
                {
                    sqlDataReader = sqlCommand.ExecuteReader();
                }
                catch (SqlException ex)
                {
                    m_errdescription = ex.Message;
                    m_errnumber = ex.Number;
                    // Returns false on an SQL error, so false can mean either no rows or a
                    // failure; the error fields tell the two apart.
                    return false;
                }

                // The new reader is left open, before its first row, in sqlDataReader. The caller
                // reads it through Rows, and Close closes it.
                if (sqlDataReader != null) myresult = sqlDataReader.HasRows;

                return myresult;
            }
        }

        /// <summary>
        /// Holds only the reader from the last HasRows or ExecuteReader call, and is null before
        /// either has run.
        /// </summary>
        public SqlDataReader Rows
        {
            get { return sqlDataReader; }
        }

        /// <summary>
        /// Runs the command through a separate reader, moves to the first row and returns its first
        /// column. With no rows it returns null, and a database NULL comes back as DBNull.Value.
        /// The stored reader used by Rows is not touched.
        /// </summary>
        public object ZeroValue()
        {
            object myvalue = null;

            // Questa procedura chiude definitivamente il reader
            try
            {
                SqlDataReader mydr = sqlCommand.ExecuteReader();
                mydr.Read();
                if (mydr.HasRows) myvalue = mydr[0];
                mydr.Close();
            }
            catch (SqlException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.Number;
                return null;
            }

            return myvalue;
        }

        /// <summary>
        /// The reader is also kept in the field, so Close disposes it later. Returns null on an SQL
        /// error.
        /// </summary>
        public SqlDataReader ExecuteReader()
        {
            try
            {
                sqlDataReader = sqlCommand.ExecuteReader();
                return sqlDataReader;
            }
            catch (SqlException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.Number;
                return null;
            }
        }

        /// <summary>
        /// Returns the number of affected rows, or 0 on an SQL error. A statement that touches no
        /// rows also returns 0, so the error fields are the way to tell the two apart.
        /// </summary>
        public int ExecuteNonQuery()
        {
            try
            {
                return sqlCommand.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.Number;
                return 0;
            }
        }

        /// <summary>
        /// Unlike the other execute methods, this one catches every exception and stores -1 as the
        /// number for non-SQL failures. The result is null both on failure and when the query
        /// returns no rows.
        /// </summary>
        public object ExecuteScalar()
        {
            object valore = null;
            try
            {
                valore = sqlCommand.ExecuteScalar();
            }
            catch (SqlException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.Number;
            }
            catch (ArgumentException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = -1;
            }
            catch (Exception ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = -1;
            }

            return valore;
        }

        /// <summary>
        /// Releases the reader, then the command, then the connection, and checks each for null, so
        /// Close also works after a constructor that created nothing. The connection is closed only
        /// if it is still open, and it is disposed in every case.
        /// </summary>
        public void Close()
        {
            if (sqlDataReader != null)
            {
                sqlDataReader.Close();
                sqlDataReader.Dispose();
            }
            if (sqlCommand != null)
            {
                sqlCommand.Dispose();
            }
            if (sqlConnection != null)
            {
                if (sqlConnection.State == ConnectionState.Open)
                {
                    sqlConnection.Close();
                }
                sqlConnection.Dispose();
            }
        }

        public string ErrorDescription
        {
            get { return m_errdescription; }
        }

        public int ErrorCode
        {
            get { return m_errnumber; }
        }
    }

    /// <summary>
    /// Same life cycle as Zeta, over OleDbConnection. It adds Clear so the command can run again
    /// with new parameter values.
    /// </summary>
    public class ZetaOleDb
    {

        private string m_errdescription = "";
        private int m_errnumber = 0;
        private int m_index = 0;
        private System.Data.OleDb.OleDbConnection oledbConnection = null;
        private System.Data.OleDb.OleDbCommand oledbCommand = null;
        private System.Data.OleDb.OleDbDataReader oledbDataReader = null;

        public ZetaOleDb(string connectionString, string commandText, System.Data.CommandType commandType)
        {
            if (connectionString.Length == 0)
            {
                AppUtils.DoMsgErr("ATTENZIONE, a stringa di connessione è vuota !@@CommandText:@" + commandText);
            }
            else
            {
                try
                {
                    oledbConnection = new System.Data.OleDb.OleDbConnection(connectionString);
                    oledbConnection.Open();
                }
                catch (System.Data.OleDb.OleDbException ex)
                {
                    m_errdescription = ex.Message;
                    // OleDbException.ErrorCode is the HRESULT of the failure, not a server error
                    // number like SqlException.Number.
                    m_errnumber = ex.ErrorCode;
                    return;
                }

                oledbCommand = new System.Data.OleDb.OleDbCommand();

                try
                {
                    oledbCommand.Connection = oledbConnection;
                    oledbCommand.CommandText = commandText;
                    oledbCommand.CommandType = commandType;
                }
                catch (System.Data.OleDb.OleDbException ex)
                {
                    m_errdescription = ex.Message;
                    m_errnumber = ex.ErrorCode;
                }
            }
        }

        public bool AppendParam(object value)
        {
            bool exit = true;
            m_index++;
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter();

            try
            {
                // OLE DB binds parameters of a text command by position, so the order of
                // AppendParam calls must match the placeholders in the command text. The generated
                // names only label the parameters.
                param.ParameterName = "@Parameter" + m_index.ToString().Trim();
                param.IsNullable = true;
                param.SourceVersion = DataRowVersion.Original;
                param.Value = value;
                oledbCommand.Parameters.Add(param);
            }
            catch (System.Data.OleDb.OleDbException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.ErrorCode;
                exit = false;
            }
            return exit;
        }

        public bool AppendParam(string ParameterName, object value)
        {
            bool exit = true;
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter();

            try
            {
                param.ParameterName = "@" + ParameterName.Trim();
                param.IsNullable = true;
                param.SourceVersion = DataRowVersion.Original;
                param.Value = value;
                oledbCommand.Parameters.Add(param);
            }
            catch (System.Data.OleDb.OleDbException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.ErrorCode;
                exit = false;
            }

            return exit;
        }

        public void Clear()
        {
            oledbCommand.Parameters.Clear();

            m_index = 0;
        }

        public object ZeroValue()
        {
            object myvalue = null;

            // Questa procedura chiude definitivamente il reader
            try
            {
                System.Data.OleDb.OleDbDataReader mydr = oledbCommand.ExecuteReader();
                mydr.Read();
                // HasRows does not depend on the read position, so a result with no rows skips the
                // indexer and the method returns null.
                if (mydr.HasRows) myvalue = mydr[0];
                mydr.Close();
            }
            catch (System.Data.OleDb.OleDbException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.ErrorCode;
                return null;
            }

            return myvalue;
        }

        public bool HasRows
        {
            get
            {
                bool myresult = false;

                // As in Zeta, every read of HasRows closes any open reader and runs the command
                // again.
                if (oledbDataReader != null) if (oledbDataReader.IsClosed == false)
                        oledbDataReader.Close();

                try
                {
                    oledbDataReader = oledbCommand.ExecuteReader();
                }
                catch (System.Data.OleDb.OleDbException ex)
                {
                    m_errdescription = ex.Message;
                    m_errnumber = ex.ErrorCode;
                    return false;
                }

                // The open reader stays in oledbDataReader for Rows until the next HasRows,
                // ExecuteReader or Close.
                if (oledbDataReader != null) myresult = oledbDataReader.HasRows;

                return myresult;
            }
        }

        public System.Data.OleDb.OleDbDataReader Rows
        {
            get { return oledbDataReader; }
        }

        public System.Data.OleDb.OleDbDataReader ExecuteReader()
        {
            try
            {
                // The reader is kept for Close. Returns null on an OLE DB error.
                oledbDataReader = oledbCommand.ExecuteReader();
                return oledbDataReader;
            }
            catch (System.Data.OleDb.OleDbException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.ErrorCode;
                return null;
            }
        }

        public int ExecuteNonQuery()
        {
            try
            {
                return oledbCommand.ExecuteNonQuery();
            }
            catch (System.Data.OleDb.OleDbException ex)
            {
                m_errdescription = ex.Message;
                m_errnumber = ex.ErrorCode;
                // 0 on failure is the same value as no affected rows; check the error fields.
                return 0;
            }
        }

        /// <summary>
        /// Same release order and null checks as Zeta.Close.
        /// </summary>
        public void Close()
        {
            if (oledbDataReader != null)
            {
                oledbDataReader.Close();
                oledbDataReader.Dispose();
            }
            if (oledbCommand != null)
            {
                oledbCommand.Dispose();
            }
            if (oledbConnection != null)
            {
                if (oledbConnection.State == System.Data.ConnectionState.Open)
                {
                    oledbConnection.Close();
                }
                oledbConnection.Dispose();
            }
        }

        public string ErrorDescription
        {
            get { return m_errdescription; }
        }

        public int ErrorCode
        {
            get { return m_errnumber; }
        }
    }

}
