/*
 * Runs T-SQL scripts, given as text or read from a file, against one SQL Server database. Each
 * script is split into batches at GO lines, and each batch is sent as its own command on a shared
 * connection. A failed batch does not stop the run: it is counted and appended to a text log that
 * starts with the server, user and database. Only a connection that cannot be opened ends a script
 * early. The error count builds up across Execute calls until Clear resets it, and an optional
 * ToolStripProgressBar moves one step per executed batch.
 */
using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Text;
using System.IO;
using System.Data;
using System.Windows.Forms;

namespace SyriFen.AppCode
{
    /// <summary>
    /// Classe per la creazione dei database
    /// </summary>

    public class tSQL
    {
        /// <summary>
        /// Opened once in Run and reused by every batch; OpenConnection replaces it only when it is
        /// not open.
        /// </summary>
        private SqlConnection m_sqlConnection; // Connessione da utilizzare per l'esecuzione degli script
        private StringBuilder m_LogErr; // Contiene gli Errori che si possono presentare durante l'esecuzione dello script
        private string m_cnnString = String.Empty;  // Stringa di connessione
        /// <summary>
        /// Set when a batch cannot get a connection; Run checks it to drop the remaining batches.
        /// </summary>
        private bool bCantOpenConnection = false; // Connessione non disponibile
        private int m_ErrCount = 0; // Conteggio errori
        private bool m_Error = false; // True = è stato generato un errore.

        private string m_sqlServer = String.Empty;
        private string m_sqlUser = String.Empty;
        private string m_sqlDatabase = String.Empty;

        private ToolStripProgressBar m_pBar = null;
        private bool m_UpdateProgBar = false;
        // Costruttore
        public tSQL(string sqlServer, string sqlUser, string sqlPassword, string sqlDatabase)
        {
            // The connection string is built once here and reused every time the connection is
            // opened again.
            m_cnnString = DataAccess.BuildSqlConnectionString(sqlServer, sqlUser, sqlPassword, sqlDatabase);
            m_sqlServer = sqlServer;
            m_sqlUser = sqlUser;
            m_sqlDatabase = sqlDatabase;
            m_LogErr = new StringBuilder();
            m_LogErr.Append("SERVER..: " + sqlServer + "\n");
            m_LogErr.Append("UTENTE..: " + sqlUser + "\n");
            m_LogErr.Append("DATABASE: " + sqlDatabase + "\n");
        }
        // Permette di eseguire l'operazione di pulitura interna della classe
        public void Clear()
        {
            m_ErrCount = 0;
            m_Error = false;
            bCantOpenConnection = false;
            m_UpdateProgBar = false;
            // Resets the count, the flags and the log to the state right after construction,
            // keeping the connection details. The same object can then run another script and get
            // a fresh result from Execute.
            m_LogErr = null;
            m_LogErr = new StringBuilder();
            m_LogErr.Append("SERVER..: " + m_sqlServer + "\n");
            m_LogErr.Append("UTENTE..: " + m_sqlUser + "\n");
            m_LogErr.Append("DATABASE: " + m_sqlDatabase + "\n");
        }
        //
        // Esegue una stringa di script SQL
        //
        public bool Execute(string SQLText)
        {
            m_UpdateProgBar = false;
            Run(SQLText);
            // The result is false if any error was counted since construction or the last Clear,
            // not only in this script.
            return ((m_ErrCount == 0) ? true : false);
        }
        //
        // Esegue una stringa di script SQL
        //
        public bool Execute(string SQLText, ref ToolStripProgressBar tProgBar)
        {
            // PerformStep is called once per executed batch. A bar with Step 1 fills up when its
            // Maximum equals the number of non-empty batches.
            m_pBar = tProgBar;
            m_UpdateProgBar = true;
            Run(SQLText);
            return ((m_ErrCount == 0) ? true : false);
        }
        //
        // Esegue il file specificato
        //

        public bool Execute(string filePath, string fileName)
        {
            m_UpdateProgBar = false;
            string szPath = System.IO.Path.Combine(filePath, fileName);
            // A missing file counts as one error and is logged with its full path; no connection
            // is opened.
            if (File.Exists(szPath) == false)
            {
                m_ErrCount += 1;
                m_Error = true;
                m_LogErr.Append("\nIl file '" + szPath + "' non esiste.\n");
                return false;
            }
            else
            {
                string TSQL = string.Empty;
                try
                {
                    using (StreamReader sr = new StreamReader(szPath))
                    {
                        // The whole file is read into memory. StreamReader decodes it as UTF-8
                        // unless a byte-order mark says otherwise.
                        TSQL = sr.ReadToEnd();
                    }

                }
                catch (Exception e)
                {
                    m_ErrCount += 1;
                    m_Error = true;
                    m_LogErr.Append("\n" + e.Message + "\n");
                    return false;
                }
                Run(TSQL);
                return ((m_ErrCount == 0) ? true : false);
            }
        }

        private void Run(string SQLText)
        {
            // Splits where a line starts with the whole word GO, ignoring case. "CREATE TABLE A (X
            // INT)\r\nGO\r\nINSERT A VALUES (1)" gives "CREATE TABLE A (X INT)\r" and "\r\nINSERT
            // A VALUES (1)", while a line starting with "GOTO" stays inside its batch. A GO on the
            // very first line has no "\n" before it and is not split off.
            string[] SQLBatch = Regex.Split(SQLText, @"\nGO\b", RegexOptions.IgnoreCase);
            if (SQLBatch.Length == 0)
            {
                m_ErrCount += 1;
                m_Error = true;
                m_LogErr.Append("\nNESSUNA ISTRUZIONE DA ESEGUIRE\n");
                return;
            }

            if (OpenConnection() == false) return;

            for (int i = 0; i < SQLBatch.Length; i++)
            {
                // Trim removes the "\r" and line breaks left around each piece. Empty pieces, such
                // as the one after a trailing GO, are skipped.
                string SQLCommand = SQLBatch[i].Trim();
                if (SQLCommand.Length > 0)
                {
                    ExecuteNonQuery(SQLCommand);
                    // When the connection cannot be reopened, the remaining batches are dropped
                    // and the method returns without calling CloseConnection.
                    if (bCantOpenConnection) return;
                }
            }
            CloseConnection();
        }

        private bool ExecuteNonQuery(String TSQL)
        {
            // A failed reopen here is counted twice: once inside OpenConnection with the driver's
            // message, and once here with the interruption notice.
            if (OpenConnection() == false)
            {
                m_ErrCount += 1;
                m_Error = true;
                bCantOpenConnection = true;
                m_LogErr.Append("\n\nATTENZIONE:\n\n");
                m_LogErr.Append("ESECUZIONE DELLO SCRIPT INTERROTTA A CAUSA DELL'IMPOSSIBILITA' DI STABILIRE LA CONNESSIONE AL SERVER\n\n");

                return false;
            }

            bool result = true;

            SqlCommand Command = new SqlCommand(TSQL, m_sqlConnection);
            Command.CommandType = CommandType.Text;
            // The timeout is in seconds: 1600 lets one batch run for about 26 minutes before it is
            // cancelled.
            Command.CommandTimeout = 1600;

            try
            {
                Command.ExecuteNonQuery();
            }
            catch (SqlException e)
            {
                result = false;
                m_ErrCount += 1;
                m_Error = true;

                m_LogErr.Append("\nCOMANDO NON RIUSCITO:\n\n");
                // The log keeps the whole failing batch followed by the server's message, so
                // ErrorMessage can grow large for big scripts.
                m_LogErr.Append(TSQL + "\n\n");
                m_LogErr.Append("ERRORI:\n");
                m_LogErr.Append(e.Message + "\n");
            }
            if (Command != null) Command.Dispose();

            if (m_UpdateProgBar)
            {
                if (m_pBar != null)
                {
                    m_pBar.PerformStep();
                    // DoEvents lets the form repaint the bar between batches, because the batches
                    // run on the same thread as the control.
                    Application.DoEvents();
                }
            }
            return result;
        }

        private bool OpenConnection()
        {
            bool isSucceed = true;

            // An open connection is reused. A null field or any other state gets a brand-new
            // SqlConnection built from m_cnnString.
            if (m_sqlConnection != null)
                if (m_sqlConnection.State == ConnectionState.Open) return isSucceed;

            try
            {
                m_sqlConnection = new SqlConnection(m_cnnString);
                m_sqlConnection.Open();
                isSucceed = true;
            }
            catch (SqlException e1)
            {
                m_ErrCount += 1;
                m_Error = true;
                m_LogErr.Append("\n" + e1.Message + "\n");
                isSucceed = false;
            }
            catch (Exception e2)
            {
                m_ErrCount += 1;
                m_Error = true;
                m_LogErr.Append("\n" + e2.Message + "\n");
                isSucceed = false;
            }
            return isSucceed;
        }

        private void CloseConnection()
        {
            // The field stays set after disposal; the next OpenConnection sees it is not open and
            // builds a new connection.
            if (m_sqlConnection != null)
            {
                if (m_sqlConnection.State == ConnectionState.Open) m_sqlConnection.Close();
                m_sqlConnection.Dispose();
            }
        }

        #region Properties

        public bool HasErrors { get { return m_Error; } }

        public int ErrorCount { get { return m_ErrCount; } }

        /// <summary>
        /// The full log including its header, so it is never empty even when no error occurred; use
        /// HasErrors or ErrorCount to test for failure.
        /// </summary>
        public string ErrorMessage { get { return m_LogErr.ToString(); } }

        #endregion
    }
}
