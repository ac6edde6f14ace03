/*
 * Runs SQL Server backups for databases registered in the configuration store and writes a text
 * log of the outcome. Each constructor does the whole job: it gathers the settings (from the
 * SYS_Backup record or from a frmBackOne form), calls Execute once per database, then SaveLog.
 * Execute looks up each database's credentials in SYS_Databases, tests the connection, picks a
 * target folder and file name, builds and runs a BACKUP script, then may copy or zip the .BAK and
 * delete the original. Results pile up in m_LogErr and m_Error, which SaveLog writes to the log
 * file and, for unattended runs, may mail.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net;
using System.Net.Mail;
using SyriFen.AppForm;
using Ionic.Zip;

namespace SyriFen.AppCode
{
    public class BackExec
    {
        /// <summary>
        /// True when a user started the run. It enables the error prompt in SaveLog and suppresses
        /// the log e-mail.
        /// </summary>
        bool m_Manual                           = false;
        bool m_Error                            = false;
        /// <summary>
        /// The whole log text, header included, written to the log file by SaveLog.
        /// </summary>
        StringBuilder m_LogErr		            = new StringBuilder();
        bool m_fShrink                          = false;
        /// <summary>
        /// Naming scheme for the .BAK file, 1 to 3 as handled in Execute. 3, the timestamped name,
        /// stays in force when no SYS_Backup record is read.
        /// </summary>
        byte m_tNaming                          = 3;
        string m_BackPath	                    = AppUtils.DefaultBakPath;	
        string m_CopyPath                       = string.Empty;	
        bool m_fZIP                             = false;
        bool m_fDelAfter                        = false;
        /// <summary>
        /// Running count of databases processed. It feeds the three-digit prefix and adds a
        /// separator before every entry after the first.
        /// </summary>
        int iProg                               = 0;
        /// <summary>
        /// Folder chosen for the previous database, together with that database's server, so later
        /// databases on the same server skip the default-folder query.
        /// </summary>
        string m_LastBackDir                    = string.Empty;
        string m_LastServer                     = string.Empty;
        /// <summary>
        /// Length of the header line, reused to draw dash separators of the same width.
        /// </summary>
        int m_SepLength                         = 0;
        /// <summary>
        /// Per-database connection data table. It exists only while a constructor runs Execute and
        /// is cleared afterwards.
        /// </summary>
        SyriFen.AppData.SYS_Databases tbBAK     = null;

        /// <summary>
        /// Backs up every database returned by the sp_S0003DATA stored procedure in the
        /// configuration database, in reader order. An empty result is logged as an error. Manual
        /// decides whether errors are offered to the user or the log may be mailed.
        /// </summary>
        public BackExec(bool Manual)
        {
            m_Manual = Manual;
            LoadDefaults();

            tbBAK = new SyriFen.AppData.SYS_Databases(AppUtils.CfgConnectionString);

            int DBCount = 0;

            ZetaOleDb oZeta = new ZetaOleDb(AppUtils.CfgConnectionString, "sp_S0003DATA", CommandType.StoredProcedure);      
            OleDbDataReader Rs = oZeta.ExecuteReader();
            
            if (Rs != null)
            {
                if (Rs.HasRows)
                {
                    while (Rs.Read())
                    {
                        DBCount++;
                        // Each row gives the server and database name that Execute uses as the
                        // SYS_Databases key.
                        Execute(Rs["SQLServer"].ToString(), Rs["SQLDBName"].ToString());
                    }
                }

                Rs.Close();
                Rs.Dispose();
            }

            oZeta = null;

            if (DBCount == 0)
            {
                m_Error = true;
                m_LogErr.Append("ATTENZIONE, nessun database selezionato per il backup\n");
            }


            tbBAK = null;
            SaveLog();
        }

        /// <summary>
        /// Backs up a single database as a manual run, using the stored SYS_Backup options.
        /// </summary>
        public BackExec(string sqlServer, string sqlDatabase)
        {
            m_Manual = true;
            LoadDefaults();
            tbBAK = new SyriFen.AppData.SYS_Databases(AppUtils.CfgConnectionString);
            Execute(sqlServer, sqlDatabase);
            tbBAK = null;
            SaveLog();
        }

        /// <summary>
        /// Manual single-database backup whose options come from the form's controls instead of
        /// SYS_Backup, so LoadDefaults is not called and the header is written here.
        /// </summary>
        public BackExec(frmBackOne frm)
        {

            string sqlServer = frm.SqlServer.ToString();
            string sqlDatabase = frm.SqlDatabase.ToString();

            m_fShrink = frm.fShrink.Checked;
            m_BackPath = frm.BackPath.Text;
            m_CopyPath = frm.CopyPath.Text;
            m_fZIP = frm.fZIP.Checked;
            m_fDelAfter = frm.fDelAfter.Checked;

            // The option buttons map to naming schemes 1 to 3; when none is checked, scheme 1 (the
            // plain database name) is used.
            if (frm.optNaming1.Checked) m_tNaming = 1;
            else if (frm.optNaming2.Checked) m_tNaming = 2;
            else if (frm.optNaming3.Checked) m_tNaming = 3;
            else m_tNaming = 1;

            string str1 = "ELENCO DELLE OPERAZIONI DI BACKUP DI " + AppUtils.GetTitle().ToUpper() + " EFFETTUATE " + DateTime.Now.ToString("dddd d MMMM yyyy alle ore HH:mm:ss").ToUpper();
            m_SepLength = str1.Length;

            string str2 = new string('-', m_SepLength);
            m_LogErr.AppendLine(str2);
            m_LogErr.AppendLine(str1);
            m_LogErr.AppendLine(str2);
            m_LogErr.AppendLine();

            m_Manual = true;
            tbBAK = new SyriFen.AppData.SYS_Databases(AppUtils.CfgConnectionString);
            Execute(sqlServer, sqlDatabase);
            tbBAK = null;
            SaveLog();
        }

        /// <summary>
        /// Writes the log, replacing any earlier content of AppUtils.FileLog(). After a manual run
        /// with errors, the user may open the file with its associated program. After an unattended
        /// run, the log is mailed as an attachment when SYS_Settings record 1 enables it.
        /// </summary>
        private void SaveLog()
        {
            TextWriter tw = new StreamWriter(AppUtils.FileLog());

            tw.WriteLine(m_LogErr.ToString());
            tw.Close();
            tw.Dispose();

            if (m_Error && m_Manual)
            {
                string strMsg = "ATTENZIONE, si sono verificati errori.@Visualizzare gli errori ?";

                if (AppUtils.DoMsg(strMsg, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        // Process.Start on a file path opens it through its shell association; a
                        // failure is shown but ends nothing else.
                        Process.Start(AppUtils.FileLog());
                    }
                    catch (Exception ex)
                    {
                        AppUtils.DoMsg(ex.Message, MessageBoxIcon.Hand);
                    }
                }
            }


            if (!m_Manual)
            {
                SyriFen.AppData.SYS_Settings tbSET = new SyriFen.AppData.SYS_Settings(AppUtils.CfgConnectionString);
                tbSET.PK_IDRecord = 1;

                if (tbSET.SELECT())
                {
                    if (tbSET._SmtpSendLog)
                    {
                        string Subject = "File di LOG del backup di " + AppUtils.GetTitle();

                        string strBody = "In allegato si invia il file di LOG del backup di " + AppUtils.GetTitle();
                        if (m_Error) strBody += "\n\nATTENZIONE SI SONO VERIFICATI ERRORI !";

                        MailMessage msg = new MailMessage();
                        SmtpClient s = null;

                        try
                        {
                            string strFrom = string.Empty;
                            // With a display name, the sender becomes Name <address>, a form
                            // MailAddress accepts.
                            if (tbSET._SmtpDisplayName.Length != 0) strFrom = tbSET._SmtpDisplayName + " <" + tbSET._SmtpFrom + ">";
                            else strFrom = tbSET._SmtpFrom;

                            s = new SmtpClient(tbSET._SmtpServer);

                            msg.From = new MailAddress(strFrom);

                            // Recipients are separated by semicolons, and each piece is added as
                            // is. An empty piece, such as one after a trailing semicolon, makes
                            // Add throw, and the error lands in the catch below.
                            string[] Dest = tbSET._SmtpTo.Split(';');
                            for (int i = 0; i != Dest.Length; i++) msg.To.Add(Dest[i]);

                            msg.Subject = Subject;
                            msg.Body = strBody;

                            // The port is set only when its text is non-empty; ValueConverter.Int
                            // gives 0 for text that is not an integer.
                            if (tbSET._SmtpPort.ToString().Length != 0) s.Port = ValueConverter.Int(tbSET._SmtpPort.ToString());

                            if (tbSET._SmtpAuthentication) s.Credentials = new NetworkCredential(tbSET._SmtpUser, tbSET._SmtpPassword);
                            if (tbSET._SmtpSSL) s.EnableSsl = true;

                            // The attachment is the file just written, so the mail carries the log
                            // without any mail error.
                            msg.Attachments.Add(new Attachment(AppUtils.FileLog()));

                            s.Send(msg);
                        }
                        catch (Exception ex)
                        {
                            AppUtils.DoMsgErr(ex.Message);

                            m_LogErr.AppendLine();
                            m_LogErr.AppendLine("ATTENZIONE SI E' VERIFICATO UN ERRORE DURANTE L'INVIO DEL FILE DI LOG");
                            m_LogErr.AppendLine();
                            m_LogErr.AppendLine(ex.Message);

                            // The attachments are released before the log file is reopened for
                            // writing, so the file the attachment opened does not block the
                            // rewrite.
                            msg.Attachments.Dispose();

                            // The log is rewritten with the mail error appended; this version
                            // exists only on disk.
                            TextWriter tw2 = new StreamWriter(AppUtils.FileLog());
                            tw2.WriteLine(m_LogErr.ToString());
                            tw2.Close();
                            tw2.Dispose();
                        }
                        finally
                        {
                            if (msg != null) msg.Dispose();
                            if (s != null) s.Dispose();
                        }
                    }
                }

                tbSET = null;
            }

        }

        /// <summary>
        /// Starts the log with a dashed, upper-cased header that carries the program title and the
        /// current date and time, then loads options from SYS_Backup record 1. If that record
        /// cannot be read, the field initializers stay in force: no shrink, default path, naming 3,
        /// no copy, no zip, no delete.
        /// </summary>
        private void LoadDefaults()
        {
            string str1 = "ELENCO DELLE OPERAZIONI DI BACKUP DI " + AppUtils.GetTitle().ToUpper() + " EFFETTUATE " + DateTime.Now.ToString("dddd d MMMM yyyy alle ore HH:mm:ss").ToUpper();
            m_SepLength = str1.Length;
            
            string str2 = new string('-', m_SepLength);
            m_LogErr.AppendLine(str2);
            m_LogErr.AppendLine(str1);
            m_LogErr.AppendLine(str2);
            m_LogErr.AppendLine();

            SyriFen.AppData.SYS_Backup tb = new SyriFen.AppData.SYS_Backup(AppUtils.CfgConnectionString);
            tb.PK_IDRecord = 1;

            if (tb.SELECT())
            {
                m_fShrink = tb._fShrink;
                m_BackPath = tb._BackPath;
                m_tNaming = tb._tNaming;
                m_CopyPath = tb._CopyPath;
                m_fZIP = tb._fZIP;
                m_fDelAfter = tb._fDelAfter;
            }

            tb = null;
        }
        
        /// <summary>
        /// Backs up one database and appends the outcome to the log. It stops at the first failure:
        /// error 1 is the lookup, 2 a missing server, user or name, 3 the connection, 4 no target
        /// folder, or the message from the script, copy, zip or delete step. Each early return sets
        /// m_Error, and OK is logged only after every step succeeds.
        /// </summary>
        private void Execute(string sqlServer, string sqlDatabase)
        {
            iProg++; if (iProg > 1) m_LogErr.AppendLine(new string('-', m_SepLength));

	        // MakeZ pads the counter, so the second database is numbered 002.
	        string strMsg = ValueConverter.MakeZ(iProg, 3) + " - BACKUP DEL DATABASE '" +  sqlDatabase + "' SUL SERVER '" + sqlServer + "'";
	        m_LogErr.Append(strMsg + "\n\n");

	        tbBAK.PK0_SQLServer = sqlServer; 
	        tbBAK.PK1_SQLDBName = sqlDatabase; 

	        if (!tbBAK.SELECT())
	        {
		        strMsg = "ERRORE 1: impossibile recuperare le informazione per effettuare il backup.";
		        m_LogErr.Append(strMsg + "\n\n");
		        m_Error = true;
                return;
	        }

            string strServer    = tbBAK._SQLServer;
            string strUser      = tbBAK._SQLUser;
            string strPassw     = tbBAK._SQLPassw;
            string strDBName    = tbBAK._SQLDBName;
            string strIDAzienda = tbBAK._IDAzienda;
            string strRagSoc    = tbBAK._RagSoc;
            bool fAuto          = tbBAK._fAuto;
                
	        // The password may be empty; only server, user and database name are required.
	        if (strServer.Length == 0 || strUser.Length == 0 || strDBName.Length == 0)
	        {
		        strMsg = "ERRORE 2: informazioni insufficienti per effettuare il backup.";
		        m_LogErr.Append(strMsg + "\n\n");
		        m_Error = true;
		        return;
            }

	        // A non-verbose test, so a failure is not shown; its text stays in
	        // DataAccess.LastError and is copied into the log.
	        if (!DataAccess.TestConnection(strServer, strUser, strPassw, strDBName, DataAccess.AdoLibrary.SqlClientLibrary, false, false))
	        {
		        strMsg = "ERRORE 3: impossibile connettersi al database.";
		        if (DataAccess.LastError.Length != 0) strMsg += "\n" + DataAccess.LastError;

		        m_LogErr.Append(strMsg + "\n\n");
		        m_Error = true;
		        return;
	        }

	        // SE IL PATH STANDARD E' <BLANK> CERCO DI CREARE IL PERCORSO SPECIFICO 

            string strBackFolder = m_BackPath;

	        // The configured path counts as unset when it equals AppUtils.DefaultBakPath, ignoring
	        // case, or is empty. The server's BACKUP folder is then reused from the previous
	        // database on the same server, or derived from the server's data folder.
	        if (string.Compare(strBackFolder, AppUtils.DefaultBakPath, true) == 0 || strBackFolder.Length == 0)
	        {
                if (string.Compare(m_LastServer, strServer, true) == 0 && m_LastBackDir.Length != 0)
			        strBackFolder = m_LastBackDir;
		        else
			        strBackFolder = DataAccess.GetDefaultBackupFolder(strServer, strUser, strPassw);
	        }

	        // Stored even when the result is empty; the Length check above then makes the next
	        // database on that server query again.
	        m_LastServer = strServer;
	        m_LastBackDir = strBackFolder;

            if (strBackFolder.Length == 0)
	        {
		        strMsg = "ERRORE 4: Impossibile recuperare il percorso di destinazione del backup.";
		        m_LogErr.Append(strMsg + "\n\n");
		        m_Error = true;
		        return;
	        }

	        // OPERAZIONI SUI PATH ED I NOMI DI FILE. 

	        string strBackupFileName = string.Empty;
            string strNameCore = string.Empty;

	        // 1 keeps the bare database name, so every run replaces the same file. 2 adds the
	        // culture's abbreviated weekday, which gives one file per weekday, reused a week
	        // later. 3 adds the year, month, day and time to the second, which gives a new file
	        // per run. Any other value falls back to 1.
	        switch (m_tNaming)
	        {
		        case 1: strBackupFileName = strDBName; break;
                case 2: strBackupFileName = strDBName + DateTime.Now.ToString("_ddd").ToUpper(); break;
                case 3: strBackupFileName = strDBName + DateTime.Now.ToString("_yyyy_MM_dd_HHmmss").ToUpper(); break;
		        default: strBackupFileName = strDBName; break;
	        }
            
            // The name without folder or extension is kept for the copy, which gets .ZIP or .BAK
            // in m_CopyPath.
            strNameCore = strBackupFileName;
            strBackupFileName = Path.Combine(strBackFolder, strBackupFileName + ".BAK");

	        /* Costruisco lo script per il backup */
	        StringBuilder SQL = new StringBuilder();
            // Bracket quoting with every ] doubled keeps the name a single T-SQL identifier: my]db
            // becomes [my]]db].
            string strDBQuoted = "[" + strDBName.Replace("]", "]]") + "]";

	        // The optional shrink runs first, from master. TRUNCATEONLY releases unused space at
	        // the end of the files.
	        if (m_fShrink)
	        {
		        string strShrink = "      " + strDBQuoted + ", 0, TRUNCATEONLY";

		        SQL.AppendLine("USE MASTER");
		        SQL.AppendLine("GO");
		        SQL.AppendLine("DBCC SHRINKDATABASE");
		        SQL.AppendLine("    ( ");
		        SQL.AppendLine(strShrink);
		        SQL.AppendLine("    )");
		        SQL.AppendLine("GO");
	        }

	        // WITH INIT overwrites existing backup sets in the target file, so a repeated name
	        // replaces the previous backup instead of appending to it.
	        SQL.AppendLine("BACKUP DATABASE " + strDBQuoted);
	        // The SQL Server instance writes the file, so this path is read as the server sees it.
	        // Single quotes are doubled to keep the literal valid.
	        SQL.AppendLine("TO DISK='" + strBackupFileName.Replace("'", "''") + "'");
	        SQL.Append("WITH INIT");

	        // Backup-set metadata is added only for databases flagged automatic that have both a
	        // company id and a company name. NAME packs the id, the schema version and the
	        // database name with pipes, e.g. A01|1.2.3|SALES; DESCRIPTION holds the company name
	        // quoted by AppUtils.StrQuote.
	        if (fAuto && strIDAzienda.Length != 0 && strRagSoc.Length != 0)
	        {
		        string DBVers = DataAccess.DBVersion(strServer, strUser, strPassw, strDBName);
		        if (DBVers.Length != 0) strIDAzienda = strIDAzienda + "|" + DBVers;
		        else strIDAzienda += "|0.0.0";

		        strIDAzienda = strIDAzienda + "|" + strDBName;

		        SQL.Append(",\n");
		        SQL.AppendLine("NAME='" + strIDAzienda.Replace("'", "''") + "',");
		        SQL.Append("DESCRIPTION='" + AppUtils.StrQuote(strRagSoc) + "'");
	        }

	        // A closing GO line ends the last batch like the others.
	        SQL.AppendLine("\nGO");

	        tSQL ts = new tSQL(strServer, strUser, strPassw, strDBName);

	        if (!ts.Execute(SQL.ToString()))
	        {
		        m_LogErr.Append(ts.ErrorMessage + "\n");
		        m_Error = true;
	        }
	        else
	        {
                /* Copio il file .BAK nella cartella di destinazione */
                if (m_CopyPath.Length != 0)
                {
                    // File.Exists looks on this machine, so the copy step needs the backup path to
                    // be reachable here as well as on the server; otherwise the run is logged as
                    // failed.
                    if (!File.Exists(strBackupFileName))
                    {
                        m_LogErr.Append("Impossibile copiare il file " + strBackupFileName + ".\n");
                        m_Error = true;
                        return;
                    }

                    string strDestFile = string.Empty;

                    if (m_fZIP)
                    {
                        strDestFile = Path.Combine(m_CopyPath, strNameCore + ".ZIP");
                        try
                        {
                            using (ZipFile zip = new ZipFile())
                            {
                                // The archive holds only the .BAK, at its root, because the
                                // directory path inside the archive is empty.
                                zip.AddFile(strBackupFileName, "");
                                zip.Save(strDestFile);
                            }
                        }
                        catch (ZipException ex)
                        {
                            m_LogErr.Append(ex.Message + "\n");
                            m_Error = true;
                            return;
                        }
                    }
                    else
                    {
                        strDestFile = Path.Combine(m_CopyPath, strNameCore + ".BAK");
                        try
                        {
                            // true lets the copy replace a file left by an earlier run with the
                            // same name.
                            File.Copy(strBackupFileName, strDestFile, true);
                        }
                        catch (Exception ex)
                        {
                            m_LogErr.Append(ex.Message + "\n");
                            m_Error = true;
                            return;
                        }
                    }

                    // The original .BAK is deleted only after the copy or zip succeeded, since
                    // each failure above returns first.
                    if (m_fDelAfter)
                    {
                        try
                        {
                            File.Delete(strBackupFileName);
                        }
                        catch (Exception ex)
                        {
                            m_LogErr.Append(ex.Message + "\n");
                            m_Error= true;
                            return;
                        }
                    }
                }

		        m_LogErr.Append("OK\n\n");
	        }
	    }
        
        /// <summary>
        /// True when any step logged an error during construction; read it after the constructor
        /// returns.
        /// </summary>
        public bool Error
        {
            get { return m_Error; }
        }
    }
}
