/*
 * Reads the company databases of a version 3 server and records them locally.
 * ServerConnectionString reads a key=value file in the server folder and builds a SQL Server
 * connection string from it. Read runs a query on that administration database and passes the
 * reader to Copy, which inserts or updates one SYS_Databases row per company. The server folder
 * comes from the constructor argument, or else from record 1 of SYS_Settings. GestOld calls Copy
 * too, with readers from its own file.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using SyriFen.AppData;

namespace SyriFen.AppCode
{
    /// <summary>
    /// Lettura delle aziende dal server Diogene versione 3 (AppCfg.sys e database di amministrazione)
    /// </summary>
    public class GestNew
    {
        /// <summary>
        /// An empty path means no server is configured, so ServerConnectionString returns empty and
        /// Read fails.
        /// </summary>
        private string m_ServerPath = string.Empty;

        public GestNew()
        {
            m_ServerPath = SettingsServerPath();
        }

        public GestNew(string ServerPath)
        {
            m_ServerPath = ServerPath;
        }

        /// <summary>
        /// Stringa di connessione al database di amministrazione indicato in AppCfg.sys
        /// </summary>
        public string ServerConnectionString()
        {
            // Empty is returned both for no server path and for a missing file, and Read reports
            // either case as an unreadable file.
            if (m_ServerPath.Length == 0) return string.Empty;
            string szFile = AppUtils.PathCombine(m_ServerPath, AppUtils.DBVersion3);
            if (!File.Exists(szFile)) return string.Empty;

            string sServer = string.Empty, sDatabase = string.Empty, sUser = string.Empty, sPassw = string.Empty;
            foreach (string szLine in File.ReadAllLines(szFile))
            {
                // Lines without '=' are skipped. The value is everything after the first '=', so a
                // value that contains '=' stays whole.
                int i = szLine.IndexOf('=');
                if (i < 0) continue;
                string szValue = szLine.Substring(i + 1).Trim();
                // Keys are trimmed and matched case-insensitively, and unknown keys are ignored. A
                // repeated key keeps its last value, and a missing key stays empty.
                switch (szLine.Substring(0, i).Trim().ToUpper())
                {
                    case "SQLSERVER": sServer = szValue; break;
                    case "SQLDBNAME": sDatabase = szValue; break;
                    case "SQLUSER": sUser = szValue; break;
                    case "SQLPASSW": sPassw = cript.DecriptString(szValue); break;
                }
            }
            return DataAccess.BuildSqlConnectionString(sServer, sUser, sPassw, sDatabase);
        }

        /// <summary>
        /// Copia in SYS_Databases i database delle aziende del server
        /// </summary>
        public bool Read()
        {
            string cnnString = ServerConnectionString();
            if (cnnString.Length == 0)
            {
                AppUtils.DoMsgErr("Impossibile leggere il file '" + AppUtils.PathCombine(m_ServerPath, AppUtils.DBVersion3) + "' !");
                return false;
            }

            // Copy reads the columns by position (0 code, 1 name, 2 server, 3 database, 4 user, 5
            // password), so this order must not change. The RIGHT JOIN keeps areas without a
            // connection, and Copy skips them.
            string cmdSQL = "SELECT ADM_Aree.IDArea, ADM_Aree.Descrizione, ADM_Connections.SQLServer, ADM_Connections.SQLDBName, ADM_Connections.SQLUser, ADM_Connections.SQLPassw FROM ADM_Connections RIGHT JOIN ADM_Aree ON ADM_Connections.IDConnect = ADM_Aree.IDConnect";
            Zeta oZeta = new Zeta(cnnString, cmdSQL, CommandType.Text);
            // The reader is opened only if Zeta was built without error; otherwise Rsx stays null
            // and the stored error is shown.
            SqlDataReader Rsx = oZeta.ErrorDescription.Length == 0 ? oZeta.ExecuteReader() : null;
            if (Rsx == null)
            {
                AppUtils.DoMsgErr(oZeta.ErrorDescription);
                oZeta.Close();
                return false;
            }

            Copy(Rsx, true);
            oZeta.Close();
            return true;
        }

        /// <summary>
        /// Percorso server registrato in SYS_Settings
        /// </summary>
        internal static string SettingsServerPath()
        {
            SYS_Settings dbe = new SYS_Settings(AppUtils.CfgConnectionString);
            dbe.PK_IDRecord = 1;
            // Gives empty when record 1 cannot be read.
            return dbe.SELECT() ? dbe._ServerPath : string.Empty;
        }

        /// <summary>
        /// Registra in SYS_Databases i database aziendali letti (codice, ragione sociale, server, database, utente, password):
        /// un nuovo record è selezionato per il backup, uno esistente mantiene la sua scelta
        /// </summary>
        internal static void Copy(IDataReader Rsx, bool fCript)
        {
            SYS_Databases tb = new SYS_Databases(AppUtils.CfgConnectionString);
            while (Rsx.Read())
            {
                // Rows without a database name are skipped, including those the RIGHT JOIN yields
                // for areas with no connection.
                if (Rsx[3].ToString().Trim().Length == 0) continue;

                // One SYS_Databases object serves every row, so it is reset before the next row's
                // server and database are set as key.
                tb.Reset();
                tb.PK0_SQLServer = Rsx[2].ToString().Trim();
                tb.PK1_SQLDBName = Rsx[3].ToString().Trim();
                // On an existing record, fields not assigned below keep the values SELECT loaded.
                bool fExists = tb.SELECT();

                tb._IDAzienda = Rsx[0].ToString().Trim();
                tb._RagSoc = Rsx[1].ToString().Trim();
                tb._SQLUser = Rsx[4].ToString().Trim();
                // Version 3 passwords are decrypted with cript before being stored. GestOld passes
                // false, so its passwords are stored as read.
                tb._SQLPassw = fCript ? cript.DecriptString(Rsx[5].ToString().Trim()) : Rsx[5].ToString().Trim();
                tb._fAuto = true;

                // If two rows share a server and database, the first is inserted and the second
                // finds it and updates it, so the last company code and name win.
                if (fExists) tb.UPDATE(); else tb.INSERT();
            }
        }
    }
}
