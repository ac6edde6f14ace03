/*
 * Opens and tests SQL Server and OLE DB connections, runs multi-batch scripts and reads
 * server-side facts used by the backup routine. Every connection string is put together the same
 * way, from server, user, password and catalog as Data Source, User ID, Password and Initial
 * Catalog. Each method opens its own connection and closes and disposes it before returning,
 * except the sqlConnection overloads, which hand an open connection to the caller. Most failures
 * are shown at once through AppUtils message boxes. Only the seven-argument TestConnection can
 * instead keep the message in the shared static error text read through LastError, which DBVersion
 * also clears.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Text;
using System.Text.RegularExpressions;
using Ionic.Zip;

namespace SyriFen.AppCode
{
    public static class DataAccess
    {
        /// <summary>
        /// Selects the ADO.NET provider TestConnection uses: OleDb for the Access branch, SqlClient
        /// for SQL Server.
        /// </summary>
        public enum AdoLibrary
        {
            OleDbLibrary,
            SqlClientLibrary
        }

        /// <summary>
        /// Last connection error text, shared by every caller of the class. The seven-argument
        /// TestConnection clears it and fills it only when not verbose, and DBVersion clears it, so
        /// it reflects only the most recent of those calls.
        /// </summary>
        private static string m_error = string.Empty;

        /// <summary>
        /// Opens and then closes a connection from a ready-made string to prove it works. Only the
        /// chosen provider's exception is caught, and it turns the result to false; with Verbose
        /// the message is shown, otherwise it is dropped and LastError is not touched. A library
        /// value matching neither branch skips both and returns true.
        /// </summary>
        public static bool TestConnection(string ConnectionString, AdoLibrary AdoLib, bool Verbose, bool Notify)
        {
            bool fSuccess = true;

            if (AdoLib == AdoLibrary.SqlClientLibrary)
            {
                // SQL SERVER DATABASE
                SqlConnection Conn = null;

                try
                {
                    Conn = new SqlConnection(ConnectionString);
                    Conn.Open();
                }
                catch (SqlException ex)
                {
                    fSuccess = false;
                    if (Verbose) AppUtils.DoMsgErr(ex.Message);
                }

                // Cleanup sits outside the try, so a connection that was created but failed to
                // open is still disposed.
                if (Conn != null)
                {
                    if (Conn.State == ConnectionState.Open) Conn.Close();
                    Conn.Dispose();
                }
            }
            else if (AdoLib == AdoLibrary.OleDbLibrary)
            {
                // MS-ACCESS DATABASE
                OleDbConnection Conn = null;

                try
                {
                    Conn = new OleDbConnection(ConnectionString);
                    Conn.Open();
                }
                catch (OleDbException ex)
                {
                    fSuccess = false;
                    if (Verbose) AppUtils.DoMsgErr(ex.Message);
                }

                if (Conn != null)
                {
                    if (Conn.State == ConnectionState.Open) Conn.Close();
                    Conn.Dispose();
                }
            }


            // The success box appears only when the open worked and Notify is set; failures
            // surface only through Verbose.
            if (fSuccess && Notify) AppUtils.DoMsg("Connessione verificata con successo !");
            return fSuccess;
        }

        /// <summary>
        /// The same test, built from the parts of a SQL Server connection string. Unlike the other
        /// overload, a non-verbose failure stores its message for LastError, which BackExec copies
        /// into its log. The OleDb branch catches every exception, while the SqlClient branch
        /// catches only SqlException, so other exceptions propagate from it.
        /// </summary>
        public static bool TestConnection(string SQLServer, string SQLUser, string SQLPassword, string SQLDatabase, AdoLibrary AdoLib, bool Verbose, bool Notify)
        {
            string ConnectionString = "Data Source=" + SQLServer + ";User ID=" + SQLUser + ";Password=" + SQLPassword + ";Initial Catalog=" + SQLDatabase + ";";
            bool fSuccess = true;

            if (AdoLib == AdoLibrary.SqlClientLibrary)
            {
                // SQL SERVER DATABASE
                m_error = string.Empty;
                SqlConnection Conn = null;

                try
                {
                    Conn = new SqlConnection(ConnectionString);
                    Conn.Open();
                }
                catch (SqlException ex)
                {
                    fSuccess = false;
                    if (Verbose) AppUtils.DoMsgErr(ex.Message);else m_error = ex.Message;
                }

                if (Conn != null)
                {
                    if (Conn.State == ConnectionState.Open) Conn.Close();
                    Conn.Dispose();
                }
            }
            else if (AdoLib == AdoLibrary.OleDbLibrary)
            {
                // MS-ACCESS DATABASE
                m_error = string.Empty;
                OleDbConnection Conn = null;

                try
                {
                    Conn = new OleDbConnection(ConnectionString);
                    Conn.Open();
                }
                catch (Exception ex)
                {
                    fSuccess = false;
                    if (Verbose) AppUtils.DoMsgErr(ex.Message);else m_error = ex.Message;
                }

                if (Conn != null)
                {
                    if (Conn.State == ConnectionState.Open) Conn.Close();
                    Conn.Dispose();
                }
            }


            if (fSuccess && Notify) AppUtils.DoMsg("Connessione verificata con successo !");
            return fSuccess;
        }
        /// <summary>
        /// Returns an already opened connection, or null after showing the SqlException message.
        /// The caller owns a non-null result and must close and dispose it.
        /// </summary>
        public static SqlConnection sqlConnection(string SQLServer, string SQLUser, string SQLPassword, string SQLDatabase)
        {
            SqlConnection Conn = null;

	        string ConnectionString = "Data Source=" + SQLServer 
                                    + ";User ID=" + SQLUser 
                                    + ";Password=" + SQLPassword 
                                    + ";Initial Catalog=" + SQLDatabase + ";";

	        try
	        {
		        Conn = new SqlConnection(ConnectionString);
		        Conn.Open();
	        }
	        catch (SqlException ex)
	        {
		        Conn = null;
                AppUtils.DoMsgErr(ex.Message);
	        }

	        return Conn;
        }
        
        /// <summary>
        /// Same as the string overload, but reads each part from a control's Text.
        /// </summary>
        public static SqlConnection sqlConnection(Control SQLServer, Control SQLUser, Control SQLPassword, Control SQLDatabase)
        {
            SqlConnection Conn = null;

            string ConnectionString = "Data Source=" + SQLServer.Text
                                    + ";User ID=" + SQLUser.Text
                                    + ";Password=" + SQLPassword.Text
                                    + ";Initial Catalog=" + SQLDatabase.Text + ";";

            try
            {
                Conn = new SqlConnection(ConnectionString);
                Conn.Open();
            }
            catch (SqlException ex)
            {
                Conn = null;
                AppUtils.DoMsgErr(ex.Message);
            }

            return Conn;
        }

        /// <summary>
        /// Mixed form: server, user and password come from controls, while the catalog name is
        /// passed in directly.
        /// </summary>
        public static SqlConnection sqlConnection(Control SQLServer, Control SQLUser, Control SQLPassword, string SQLDatabase)
        {
            SqlConnection Conn = null;

            string ConnectionString = "Data Source=" + SQLServer.Text
                                    + ";User ID=" + SQLUser.Text
                                    + ";Password=" + SQLPassword.Text
                                    + ";Initial Catalog=" + SQLDatabase + ";";

            try
            {
                Conn = new SqlConnection(ConnectionString);
                Conn.Open();
            }
            catch (SqlException ex)
            {
                Conn = null;
                AppUtils.DoMsgErr(ex.Message);
            }

            return Conn;
        }

        /// <summary>
        /// Builds the string without opening anything; GetDefaultDataFolder and DBVersion use it to
        /// point their Zeta commands at a chosen catalog.
        /// </summary>
        public static string BuildSqlConnectionString(string SQLServer, string SQLUser, string SQLPassword, string SQLDatabase)
        {
            return "Data Source=" + SQLServer
                                    + ";User ID=" + SQLUser
                                    + ";Password=" + SQLPassword
                                    + ";Initial Catalog=" + SQLDatabase + ";";
        }
        
        /// <summary>
        /// Runs a script made of batches separated by GO lines on one connection, showing a wait
        /// cursor meanwhile. Returns false if the connection cannot be opened or a batch fails. The
        /// first failing batch stops the rest, and batches already run stay applied.
        /// </summary>
        public static bool ExecuteNonQuery(string ConnectionString, string CommandText)
        {
            bool fSuccess = true;
            Cursor.Current = Cursors.WaitCursor;

            SqlConnection Conn = null;
            SqlCommand Cmd = null;

            try
            {
                Conn = new SqlConnection(ConnectionString);
                Conn.Open();
            }
            catch (SqlException SqlExc)
            {
                Conn = null;
                Cursor.Current = Cursors.Default;

                AppUtils.DoMsgErr(SqlExc.Message);
                return false;
            }
            
            // GO is not T-SQL, so the text is cut at each GO that follows a newline, in any case.
            // \b keeps words such as GOTO whole. Example: "SELECT 1\nGO\nSELECT 2" yields two
            // batches. A GO on the very first line has no newline before it and is not split off.
            string[] Commands = Regex.Split(CommandText, "\\nGO\\b", RegexOptions.IgnoreCase);

            if (Commands.Length == 0)
            {
                if (Conn.State == ConnectionState.Open) Conn.Close();
                Conn.Dispose();
                Cursor.Current = Cursors.Default;
                AppUtils.DoMsg("ATTENZIONE, nessun script da eseguire !", MessageBoxIcon.Hand);

                return false;
            }

            Cmd = new SqlCommand();
            Cmd.Connection = Conn;
            Cmd.CommandType = CommandType.Text;

            try
            {
                for (int i = 0; i != Commands.Length; i++)
                {
                    // Empty or whitespace-only pieces, such as the text after a final GO, are
                    // skipped so no empty command is executed.
                    if (Commands[i].Trim().Length != 0)
                    {
                        Cmd.CommandText = Commands[i];
                        Cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (SqlException SqlExc)
            {
                AppUtils.DoMsgErr(SqlExc.Message);
                fSuccess = false;
            }
            finally
            {
                // The finally block runs on success and failure alike, so the command and
                // connection are released and the cursor restored even when a non-Sql exception
                // passes through.
                Cmd.Dispose();
                
                if (Conn.State == ConnectionState.Open) Conn.Close();
                Conn.Dispose();

                Cursor.Current = Cursors.Default;
            }

            return fSuccess;
        }
        
        /// <summary>
        /// Finds the server's default data folder, returned upper-cased with a trailing backslash,
        /// or empty if both lookups give nothing. It first reads the DefaultData registry value
        /// through xp_instance_regread in master. When that is empty, it falls back to the folder
        /// of master's first file in sysfiles.
        /// </summary>
        public static string GetDefaultDataFolder(string sqlServer, string sqlUser, string sqlPassword)
        {
            string strResult = string.Empty;

            string cnnString = DataAccess.BuildSqlConnectionString(sqlServer,sqlUser, sqlPassword, "master");
	        StringBuilder SQL = new StringBuilder();

	        /* Cerco il default secondo il metodo di SQL2005 */

	        SQL.AppendLine("declare @SmoDefaultFile nvarchar(512)");
	        SQL.AppendLine("exec master.dbo.xp_instance_regread N'HKEY_LOCAL_MACHINE', N'Software\\Microsoft\\MSSQLServer\\MSSQLServer', N'DefaultData', @SmoDefaultFile OUTPUT");
	        SQL.AppendLine("SELECT ISNULL(@SmoDefaultFile,N'') AS [DefaultFile]");

	        Zeta oZeta = new Zeta(cnnString, SQL.ToString(), CommandType.Text);
	        // ISNULL in the query and nz here together turn a missing value into an empty string,
	        // so the length test below can pick the fallback.
	        strResult = ValueConverter.nz(oZeta.ZeroValue(), string.Empty).ToString().Trim();
            oZeta.Close();
	        oZeta = null;

	        /* Se questo mi fallisce, cerco il default secondo il metodo di SQL2000 */
	        if (strResult.Length == 0)
	        {
		        // Setting Length to zero empties the builder so the fallback query can reuse it.
		        SQL.Length = 0;
		        SQL.AppendLine("SELECT TOP 1 filename FROM master.dbo.sysfiles");

		        oZeta = new Zeta(cnnString, SQL.ToString(), CommandType.Text);
                strResult = ValueConverter.nz(oZeta.ZeroValue(), string.Empty).ToString().Trim();
                oZeta.Close();
		        oZeta = null;

		        /* Estraggo la stringa cercando di togliere il MASTER.MDF / MASTER.LDF dal percorso dell'istanza. */
		        string RegEx = @"^(.+?)\\master\.[a-z]df$";
		        // Only a path ending in \master. plus one letter and df, in any case, is trimmed.
		        // Example: C:\SQL\DATA\master.mdf loses its last 10 characters, master.mdf, and
		        // leaves C:\SQL\DATA\. Any other file name is kept whole.
		        Match mt = Regex.Match(strResult, RegEx, RegexOptions.IgnoreCase);
		        if (mt.Success)
		        {
			        strResult = strResult.Substring(0, strResult.Length - 10);
		        }
	        }

            // Fisso uno slash finale se non c'e'
            if (strResult.Length != 0 && strResult.Substring(strResult.Length-1, 1) != "\\") strResult += "\\";
	        // An empty result gets no slash and stays empty; anything else ends with exactly one
	        // backslash before upper-casing.
	        return strResult.ToUpper();
        }
        
        /// <summary>
        /// Derives the backup folder as a BACKUP sibling of the default data folder. Example:
        /// C:\SQL\DATA\ ends with \data\, so its last five characters, data\, are cut and backup\
        /// is appended, giving C:\SQL\BACKUP\. Any other ending, or an empty data folder, yields an
        /// empty string, which BackExec logs as an error.
        /// </summary>
        public static string GetDefaultBackupFolder(string sqlServer, string sqlUser, string sqlPassword)
        {
	        string strResult = GetDefaultDataFolder(sqlServer, sqlUser, sqlPassword);

	        if (strResult.ToLower().EndsWith("\\data\\"))
		        strResult = strResult.Substring(0, strResult.Length - 5) + "backup\\";
	        else
		        strResult = string.Empty;
                
            return  strResult.ToUpper();
        }

        /// <summary>
        /// Reads the newest Versione from SYS_Versione, the row with the highest IDrec, in the
        /// given database. Returns 0.0.0 when any argument is empty (checked before any connection
        /// is tried), when no row exists or when the reader is null.
        /// </summary>
        public static string DBVersion(string sqlServer, string sqlUser, string sqlPassword, string sqlDatabase)
        {
            m_error = string.Empty;
            
            if (sqlServer.Length == 0 ||
                sqlUser.Length == 0 ||
                sqlPassword.Length == 0 ||
                sqlDatabase.Length == 0
                ) return "0.0.0";


            string strResult = string.Empty;

            string cnnString = DataAccess.BuildSqlConnectionString(sqlServer, sqlUser, sqlPassword, sqlDatabase);
            string strSQL = "SELECT TOP 1 SYS_Versione.Versione FROM SYS_Versione ORDER BY SYS_Versione.IDrec DESC;";

            Zeta oZeta = new Zeta(cnnString, strSQL, CommandType.Text);
            SqlDataReader Rsx = oZeta.ExecuteReader();

            if (Rsx != null)
            {
                // Only the first column of the single row is read; a DBNull value prints as an
                // empty string and so becomes 0.0.0 below.
                if (Rsx.HasRows) { Rsx.Read(); strResult = Rsx[0].ToString(); }

                Rsx.Close();
                Rsx.Dispose();
            }
            
            oZeta.Close();
            oZeta = null;

            if (strResult.Length == 0) strResult = "0.0.0";
            return strResult;
        }
        /// <summary>
        /// Read this right after the seven-argument TestConnection, because DBVersion and later
        /// tests clear it.
        /// </summary>
        public static string LastError
        {
            get { return m_error; }
        }

    }
}
