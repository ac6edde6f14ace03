/*
 * Reads the company databases of a version 2 server from a Jet file in the server folder through
 * OleDb. It records them with GestNew.Copy, the same way as the version 3 path. The server folder
 * comes from the constructor argument, or else from the SYS_Settings record that GestNew reads.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace SyriFen.AppCode
{
    /// <summary>
    /// Lettura delle aziende dal server Diogene versione 2 (EosCfg.mdt)
    /// </summary>
    public class GestOld
    {
        private string m_ServerPath = string.Empty;

        public GestOld()
        {
            m_ServerPath = GestNew.SettingsServerPath();
        }

        public GestOld(string ServerPath)
        {
            m_ServerPath = ServerPath;
        }

        /// <summary>
        /// Stringa di connessione al file EosCfg.mdt del server
        /// </summary>
        public string ServerConnectionString
        {
            get
            {
                if (m_ServerPath.Length == 0) return string.Empty;
                string szFile = AppUtils.PathCombine(m_ServerPath, AppUtils.DBVersion2);
                if (!System.IO.File.Exists(szFile)) return string.Empty;
                // The path goes through StrQuote before being enclosed in single quotes.
                return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + AppUtils.StrQuote(szFile) + "';";
            }
        }

        /// <summary>
        /// Copia in SYS_Databases i database delle aziende del server
        /// </summary>
        public bool Read()
        {
            string cnnString = ServerConnectionString;
            if (cnnString.Length == 0)
            {
                AppUtils.DoMsgErr("Impossibile leggere il file '" + AppUtils.PathCombine(m_ServerPath, AppUtils.DBVersion2) + "' !");
                return false;
            }

            // The columns follow the same order as GestNew's query, because Copy reads them by
            // position. Companies without a DBMS row come back with an empty database and are
            // skipped.
            string cmdSQL = "SELECT SRV_Aziende.IDCoGe, SRV_Aziende.RagSoc, SRV_DBMS.SQLServer, SRV_DBMS.SQLDBName, SRV_DBMS.SQLUser, SRV_DBMS.SQLPassw FROM SRV_DBMS RIGHT JOIN SRV_Aziende ON SRV_DBMS.IDDBMS = SRV_Aziende.DBCoGe";
            ZetaOleDb oZeta = new ZetaOleDb(cnnString, cmdSQL, CommandType.Text);
            OleDbDataReader Rsx = oZeta.ErrorDescription.Length == 0 ? oZeta.ExecuteReader() : null;
            if (Rsx == null)
            {
                AppUtils.DoMsgErr(oZeta.ErrorDescription);
                oZeta.Close();
                return false;
            }

            // fCript is false: passwords from this file are stored without being decrypted.
            GestNew.Copy(Rsx, false);
            oZeta.Close();
            return true;
        }
    }
}
