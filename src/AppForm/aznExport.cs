/*
 * Exports a chosen range of accounting years of one company's database into a compressed backup
 * file. The constructor fills the company list and loads saved defaults. cmdOK_Click does the rest
 * in a fixed order: it checks the input, saves the defaults, reads the company's connection data
 * and backs up its database. It then restores that backup under a random temporary name and runs
 * one script against the copy. The script rebuilds a view of the last registration number per year
 * and, for each table, either runs a catalog query for the chosen years or truncates it. Finally
 * it shrinks, backs up, drops and zips the copy, while SetStatus, PerformSteps and GoToEndBar
 * drive the progress bar.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SyriFen.AppCode;
using SyriFen.DataSet1TableAdapters;
using Ionic.Zip;

namespace SyriFen.AppForm
{
    public partial class aznExport : Form
    {
        /// <summary>
        /// Loads the companies shown in cboAzienda, where RagioneSoc is the visible text and
        /// IDAzienda becomes SelectedValue, which cmdOK_Click later passes to sp_S0005DATA.
        /// </summary>
        public aznExport()
        {
            InitializeComponent();

            // The adapter is created in InitializeComponent, so its connection string has to be
            // set here before Fill queries the table that bsADO is bound to.
            this.taADO.Connection.ConnectionString = AppUtils.CfgConnectionString;
            this.taADO.Fill(this.dsADO.sp_S0004COMB);
            cboAzienda.DataSource = this.bsADO;
            cboAzienda.DisplayMember = "RagioneSoc";
            cboAzienda.ValueMember = "IDAzienda";

            // Recupero parametri di default
            SyriFen.AppData.SYS_Defaults sys_Defaults = new AppData.SYS_Defaults(AppUtils.CfgConnectionString);
            // Defaults live in a single record with key 1, and cmdOK_Click writes back to the same
            // key.
            sys_Defaults.PK_IDRecord = 1;
            if (sys_Defaults.SELECT())
            {
                // Ho recuperato parametri di default
                iAnno.Text = sys_Defaults._defiAnno;
                eAnno.Text = sys_Defaults._defeAnno;
                filePosition.Text = sys_Defaults._defOutPath;
                fAddDateTime.Checked = sys_Defaults._defAddDateTime;
            }
            else
            {
                // With no saved defaults, both years start as the current four-digit year, which
                // gives a one-year export.
                iAnno.Text = DateTime.Now.ToString("yyyy");
                eAnno.Text = DateTime.Now.ToString("yyyy");
            }             

            // SetFormTitle takes its Form by ref, and `this` cannot be passed by ref, so a local
            // copy is used.
            Form f = this;
            AppUtils.SetFormTitle(ref f, "Export anni contabili");
        }

        private void cmdUndo_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void cmdBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbDlg = new FolderBrowserDialog();
            fbDlg.Description = "Selezionare il percorso di salvataggio del file di esportazione:";
            // Only a confirmed choice replaces the path, so cancelling keeps whatever was typed or
            // loaded.
            if (fbDlg.ShowDialog() == DialogResult.OK) filePosition.Text = fbDlg.SelectedPath;
            fbDlg = null;
        }
        
        /// <summary>
        /// Every stage returns early on failure. From the point the view is built onward, failures
        /// also call SetStatus(false, 0), and the later ones also drop the temporary database.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Controllo obbligatori
            if (AppUtils.ZeroLength(cboAzienda, "Nome dell'Azienda da esportare obbligatorio !")) return;
            // Each required field is checked in screen order, so the first empty one found stops
            // the export.
            if (AppUtils.ZeroLength(iAnno, "Anno di inizio esportazione obbligatorio !")) return;
            if (AppUtils.ZeroLength(eAnno, "Anno di fine esportazione obbligatorio !")) return;
            if (AppUtils.ZeroLength(filePosition, "Posizione di salvataggio obbligatoria !")) return;

            // Controllo percorso valido
            if (!Directory.Exists(filePosition.Text))
            {
                AppUtils.DoMsg("ATTENZIONE, posizione di salvataggio errata !", MessageBoxIcon.Warning);
                return;
            }

            // Controllo ordine periodo
            if (string.Compare(iAnno.Text, eAnno.Text, true)>0)
            {
                string strSwap = iAnno.Text;
                iAnno.Text = eAnno.Text;
                eAnno.Text = strSwap;
            }

            // Salvo i default
            SyriFen.AppData.SYS_Defaults sys_Defaults = new AppData.SYS_Defaults(AppUtils.CfgConnectionString);
            sys_Defaults.PK_IDRecord = 1;
            // When no defaults record exists it is inserted first, so that the UPDATE below has a
            // row to write to.
            if (!sys_Defaults.SELECT()) sys_Defaults.INSERT();
            sys_Defaults._defiAnno = iAnno.Text;
            sys_Defaults._defeAnno = eAnno.Text;
            sys_Defaults._defOutPath = filePosition.Text;
            sys_Defaults._defAddDateTime = fAddDateTime.Checked;
            sys_Defaults.UPDATE();
            
            // Prelevo dati connessione all'Azienda da esportare
            string strIDAzienda = cboAzienda.SelectedValue.ToString();
            string strSQLServer = "";
            string strSQLDBName = "";
            string strSQLUser = "";
            string strSQLPassw = "";
            string strRagSoc = "";
            bool fRecovery = false;

            // sp_S0005DATA takes the selected IDAzienda and returns the company's server,
            // database, login and name; only the first row is read.
            ZetaOleDb zOleDb = new ZetaOleDb(AppUtils.CfgConnectionString, "sp_S0005DATA", CommandType.StoredProcedure);
            zOleDb.AppendParam(strIDAzienda);
            if (zOleDb.HasRows)
            {
                System.Data.OleDb.OleDbDataReader rsZoleDb = zOleDb.Rows;
                rsZoleDb.Read();
                //
                strSQLServer=rsZoleDb["SQLServer"].ToString();
                strSQLDBName=rsZoleDb["SQLDBName"].ToString();
                strSQLUser = rsZoleDb["SQLUser"].ToString();
                strSQLPassw = rsZoleDb["SQLPassw"].ToString();                
                strRagSoc = rsZoleDb["RagSoc"].ToString();
                //
                rsZoleDb.Close();
                rsZoleDb.Dispose();
                // fRecovery is reused as a success flag for each stage that follows.
                fRecovery = true;
            }
            else
            {
                AppUtils.DoMsg("ATTENZIONE, impossibile recuperare i dati aziendali!", MessageBoxIcon.Error);
            }
            zOleDb.Close();
            zOleDb = null;
            if (!fRecovery) return;

            // Test connessione ok?
            if (!DataAccess.TestConnection(strSQLServer, strSQLUser, strSQLPassw, strSQLDBName, DataAccess.AdoLibrary.SqlClientLibrary, true, false)) return;
            string strConstr = DataAccess.BuildSqlConnectionString(strSQLServer, strSQLUser, strSQLPassw, strSQLDBName);

            // Numero tabelle da processare
            string sSql = "SELECT COUNT(Name) AS NumTab FROM sysobjects WHERE ((xtype='u') And (name <>'dtproperties'))";            
            Zeta zTab = new Zeta(strConstr, sSql, CommandType.Text);
            int iNumTab = ValueConverter.Int(zTab.ZeroValue());
            zTab.Close();
            zTab = null;

            // Two steps per table plus 50 fixed. For example, 20 tables gives 90 steps, and
            // SetStatus turns that into Maximum 900 with step 10. Any part of the bar not filled
            // by the steps is completed by GoToEndBar.
            int iNumSteps = (iNumTab * 2) + 50;
            
            // Abilito interfaccia di output
            SetStatus(true, iNumSteps);
            
            // Recupero versione database
            PerformSteps();
            string SQLDBVer = DataAccess.DBVersion(strSQLServer, strSQLUser, strSQLPassw, strSQLDBName);

            //
            // Creo view
            //
            PerformSteps();     
            // sbView collects the whole script later run on the temporary copy. It starts with the
            // view, and GO comes before CREATE VIEW because SQL Server requires CREATE VIEW to be
            // the first statement in its batch.
            string strViewName = "vw_IMPCOGE";
            StringBuilder sbView = new StringBuilder();
            sbView.AppendLine("IF EXISTS (SELECT TABLE_NAME FROM INFORMATION_SCHEMA.VIEWS WHERE TABLE_NAME = '" + strViewName + "') ");
            sbView.AppendLine("        DROP VIEW " + strViewName);
            sbView.AppendLine("GO");
            sbView.AppendLine("CREATE VIEW dbo." + strViewName);
            sbView.AppendLine("AS");

            fRecovery = false;
            // This query runs on the live company database, so the view captures its values before
            // any tables of the copy are emptied. The HAVING clause keeps only the chosen years.
            sSql = "SELECT IDAzienda, AnnoComp, MAX(NumProg) AS UltimaReg, GETDATE() AS dtIMP FROM CNT_PNotaHD GROUP BY IDAzienda, AnnoComp HAVING (AnnoComp BETWEEN " + ValueConverter.Int(iAnno.Text).ToString() + " AND " + ValueConverter.Int(eAnno.Text).ToString() + ") ORDER BY IDAzienda, AnnoComp;";            
            Zeta z = new Zeta(strConstr, sSql, CommandType.Text);
            if (z.HasRows)
            {
                System.Data.SqlClient.SqlDataReader Rs = z.Rows;
                // iC starts at -1 so the first row gets no UNION ALL. For example, three rows
                // become SELECT … UNION ALL SELECT … UNION ALL SELECT ….
                int iC = -1;
                while (Rs.Read()) // Tutti i record
                {                    
                    iC++;
                    if (iC > 0) sbView.Append(" UNION ALL\n");
                    // Each row is written as literals, so the view holds fixed values taken at
                    // export time, including the GETDATE() of that query.
                    sbView.Append("            SELECT '" + Rs["IDAzienda"].ToString() + "' AS IDAzienda, "
                                    + Rs["AnnoComp"].ToString() + " AS AnnoComp, '"
                                    + Rs["UltimaReg"].ToString() + "' AS UltimaReg, '"
                                    + Rs["dtIMP"].ToString() + "' AS dtIMP"
                                );                   
                }
                Rs.Close();
                Rs.Dispose();
                sbView.Append("\n");
                sbView.AppendLine("GO");
                fRecovery = true;
            }
            else
            {
                // With no year in range, the UI is reset and nothing has yet been created on the
                // server.
                AppUtils.DoMsg("ATTENZIONE, nessun anno contabile da esportare nei limiti impostati !", MessageBoxIcon.Error);
                SetStatus(false, 0);
            }
            z.Close();
            z = null;
            if (!fRecovery ) return;
            
            //
            // BackUp database aziendale
            //

            // Determino la posizione di default per i file
            string strBakPath = DataAccess.GetDefaultBackupFolder(strSQLServer, strSQLUser, strSQLPassw);
            // If the server reports no default backup folder, C:\ is used.
            if (strBakPath.Length == 0) strBakPath = "C:\\";

            // Determino i files nome e completo
            string strBakName = "TempBackup.BAK";
            // The random name keeps the restored copy apart from the company database that is
            // still in use.
            string strTemp = AppUtils.DBRandomName();
            string strBakFull = Path.Combine(strBakPath, strBakName);

            // Genero il backup
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("BACKUP DATABASE " + strSQLDBName);
            sb.AppendLine("TO DISK='" + strBakFull + "'");
            // WITH INIT overwrites any earlier backup sets in TempBackup.BAK, so the FILELISTONLY
            // and RESTORE below read only this backup.
            sb.AppendLine("WITH INIT");
            sb.AppendLine("GO");
            PerformSteps();
            // The backup runs from master, and pBar is passed to Execute by ref.
            tSQL ts = new tSQL(strSQLServer, strSQLUser, strSQLPassw, "master");
            if (!ts.Execute(sb.ToString(), ref pBar))
            {
                ShowLog(ts.ErrorMessage);
                SetStatus(false, 0);
                ts = null;
                return;
            }
            ts = null;

            //
            // Effettuo il ripristino dei dati nel database temporaneo
            //
            List<MapBackupFiles> BackFiles = new List<MapBackupFiles>();
            PerformSteps();
            // RESTORE FILELISTONLY returns one row per database file with its logical name,
            // physical path and type ('D' for data), which the MOVE clauses below need.
            sSql = "RESTORE FILELISTONLY FROM DISK = '" + strBakFull + "'";
            Zeta zLst = new Zeta(strConstr, sSql, CommandType.Text) ;
            if (zLst.HasRows)
            {
                System.Data.SqlClient.SqlDataReader zRs = zLst.Rows;
                while (zRs.Read()) // Tutti i record
                {
                    BackFiles.Add(new MapBackupFiles(zRs["LogicalName"].ToString().Trim(), zRs["PhysicalName"].ToString().Trim(), zRs["Type"].ToString().Trim()));
                }
                zRs.Close();
                zRs.Dispose() ;
            }
            zLst.Close();
            zLst = null;

            // Without the file list no MOVE clauses can be built, so the restore is not attempted.
            if (BackFiles.Count == 0)
            {
                AppUtils.DoMsg("ATTENZIONE, impossibile leggere le infomazioni dal file '" + strBakName + "' !", MessageBoxIcon.Error);
                SetStatus(false, 0);
                return;
            }

            sb = null;
            sb = new StringBuilder();
            sb.AppendLine("USE MASTER");
            sb.AppendLine("GO");
            sb.AppendLine("IF EXISTS (SELECT name FROM sysdatabases WHERE name = N'" + strTemp + "')");
            sb.AppendLine("   DROP DATABASE " + strTemp);
            sb.AppendLine("GO");
            sb.AppendLine("RESTORE DATABASE " + strTemp);
            sb.AppendLine("   FROM DISK = '" + strBakFull + "'");
            // Each file is moved to its original folder under a name based on strTemp, so the
            // restore does not clash with the company's own files. nData and nLog count the files
            // of each kind.
            int iFile = 0, nData = 0, nLog = 0;
            while (iFile != BackFiles.Count)
            {
                string strMove = "";
                if (iFile == 0)
                    strMove = "   WITH MOVE '" + BackFiles[iFile].LogicalName + "' TO '" ;
                else
                    strMove = "   MOVE '" + BackFiles[iFile].LogicalName + "' TO '";                
                
                // The folder is everything before the last backslash of the file's original
                // physical path.
                string strFileDir = BackFiles[iFile].PhysicalName.Substring(0, BackFiles[iFile].PhysicalName.LastIndexOf("\\"));                
                if (string.Compare(BackFiles[iFile].FileType, "D", true) == 0)
                    strMove = strMove + System.IO.Path.Combine(strFileDir, strTemp + "_Data" + (nData++ == 0 ? "" : nData.ToString()) + ".mdf") + "'";
                else
                    strMove = strMove + System.IO.Path.Combine(strFileDir, strTemp + "_Log" + (nLog++ == 0 ? "" : nLog.ToString()) + ".ldf") + "'";

                // Every clause except the last ends with a comma, as the RESTORE … WITH MOVE list
                // requires.
                if (iFile < BackFiles.Count - 1) strMove += ",";

                sb.AppendLine(strMove);
                iFile++;
            }
            sb.AppendLine("GO");
            PerformSteps();
            ts = new tSQL(strSQLServer, strSQLUser, strSQLPassw, "master");
            if (!ts.Execute(sb.ToString(), ref pBar))
            {
                ShowLog(ts.ErrorMessage);
                SetStatus(false, 0);
                ts = null;
                return;
            }
            ts = null;

            //
            // Svuoto le tabelle del database temporaneo
            //
            strConstr = DataAccess.BuildSqlConnectionString(strSQLServer, strSQLUser, strSQLPassw, strTemp);
            sSql = "SELECT Name FROM sysobjects WHERE ((xtype='u') And (name <>'dtproperties')) ORDER BY Name";
            Zeta zTables = new Zeta(strConstr, sSql, CommandType.Text);
            if (zTables.HasRows)
            {
                // The catalog database holds the per-table rules, looked up by table name.
                SyriFen.AppData.CAT_TableList catTL = new AppData.CAT_TableList(AppUtils.CatConnectionString);
                //
                System.Data.SqlClient.SqlDataReader rsTables = zTables.Rows;
                while (rsTables.Read())
                {
                    string strTableName = rsTables["Name"].ToString();
                    string strArgF = ValueConverter.Int(iAnno.Text).ToString();
                    string strArgT = ValueConverter.Int(eAnno.Text).ToString();

                    catTL.PK_TbName = strTableName;
                    // A catalog row with a query copies only the chosen period. A catalog row
                    // whose query is empty leaves the table as restored. A table with no catalog
                    // row is truncated.
                    if(catTL.SELECT())
                    {
                        // La tabella richiede l'estrazione di uno specifico periodo di dati 
                        sSql = catTL._szQuery;

                        if (sSql.Length != 0)
                        {
                            bool fTriggerDisable = catTL._fTriggerDisable;

                            // The [iAnno] and [eAnno] placeholders are replaced as plain text, so
                            // a rule written as "BETWEEN [iAnno] AND [eAnno]" receives the two
                            // numeric years.
                            sSql = sSql.Replace("[iAnno]", strArgF);
                            sSql = sSql.Replace("[eAnno]", strArgT);

                            // Disabilita i TRIGGER se richiesto
                            if (fTriggerDisable)
                            {
                                // Triggers are disabled only around this table's query and are
                                // re-enabled right after it.
                                sbView.AppendLine("ALTER TABLE " + strTableName +" DISABLE TRIGGER ALL");
                                sbView.AppendLine("GO");                        
                            }
                            // Copio il periodo selezionato della tabella dal database aziendale
                            sbView.AppendLine(sSql);
                            sbView.AppendLine("GO");
                            // Riabilita i TRIGGER se necessario
                            if (fTriggerDisable)
                            {
                                sbView.AppendLine("ALTER TABLE " + strTableName + " ENABLE TRIGGER ALL");
                                sbView.AppendLine("GO");                        
                            }
                        }
                    }
                    else
                    {
                        // Solo truncate della tabella
                        sbView.AppendLine("TRUNCATE TABLE " + strTableName);
                        sbView.AppendLine("GO");                        
                    }
                    // One step per table, which is half of the two steps per table budgeted
                    // earlier.
                    PerformSteps();
                }
                rsTables.Close();
                rsTables.Dispose();
            }
            zTables.Close();
            zTables = null;                       
            
            //
            // Aggiunge dati di import
            //
            ts = new tSQL(strSQLServer, strSQLUser, strSQLPassw, strTemp);
            // The whole collected script runs against the copy. If it fails, the copy is dropped
            // so no temporary database is left behind.
            if (!ts.Execute(sbView.ToString(), ref pBar))
            {
                ShowLog(ts.ErrorMessage);
                SetStatus(false, 0);
                ts = null;
                //
                DropDatabase(strSQLServer, strSQLUser, strSQLPassw, strTemp);

                return;
            }
            ts = null;

            //
            // Effettuo il backup compresso del database ripulito
            //
            string vTAG = strIDAzienda + "|" + SQLDBVer;
            // These are the DBCC SHRINKDATABASE arguments: the database, 0 percent free space as
            // target, and TRUNCATEONLY, which releases unused space at the end of the files
            // without moving pages.
            string vShrink = "      " + strTemp + ", 0, TRUNCATEONLY" ;
            string vZipPathName = string.Empty;
            string vBakPathName = Path.Combine(filePosition.Text, strIDAzienda);
            string vOutPathName = string.Empty;
            // With the option checked, a timestamp suffix is added to the file name, for example
            // <folder>\<id>_<timestamp>.BAK next to a .ZIP of the same name.
            if (fAddDateTime.Checked) vBakPathName += DateTime.Now.ToString("_yyyy_MM_dd_HHmmss").ToUpper();
            vZipPathName = vBakPathName + ".ZIP";
            vBakPathName += ".BAK";
            vOutPathName = vZipPathName;

            sb = new StringBuilder();
            sb.AppendLine("USE MASTER");
            sb.AppendLine("GO");
            // SIMPLE recovery is set before the shrink so that log space can be released, which
            // keeps the final backup small.
            sb.AppendLine("ALTER DATABASE " + strTemp + " SET RECOVERY SIMPLE");
            sb.AppendLine("GO");
            sb.AppendLine("DBCC SHRINKDATABASE");
            sb.AppendLine("    ( ");
            sb.AppendLine(vShrink );
            sb.AppendLine("    )");
            sb.AppendLine("GO");            
            sb.AppendLine("BACKUP DATABASE " + strTemp);
            sb.AppendLine("TO DISK='" + vBakPathName + "'");
            sb.AppendLine("WITH INIT, ");
            sb.AppendLine("NAME='" + vTAG + "', ");
            sb.AppendLine("DESCRIPTION='" + AppUtils.StrQuote(strRagSoc) + "'");
            sb.AppendLine("GO");
            sb.AppendLine("IF EXISTS (SELECT name FROM sysdatabases WHERE name = N'" + strTemp + "')");
            sb.AppendLine("   EXEC msdb.dbo.sp_delete_database_backuphistory N'" + strTemp + "'");
            // ROLLBACK IMMEDIATE disconnects other sessions so the following DROP DATABASE can
            // proceed.
            sb.AppendLine("   ALTER DATABASE " + strTemp + " SET SINGLE_USER WITH ROLLBACK IMMEDIATE");
            sb.AppendLine("   ALTER DATABASE " + strTemp + " SET SINGLE_USER");
            sb.AppendLine("   DROP DATABASE " + strTemp );
            sb.AppendLine("GO");

            ts = new tSQL(strSQLServer, strSQLUser, strSQLPassw, "master");
            if (!ts.Execute(sb.ToString(), ref pBar))
            {
                ShowLog(ts.ErrorMessage);
                SetStatus(false, 0);
                ts = null;
                //
                DropDatabase(strSQLServer, strSQLUser, strSQLPassw, strTemp);
                return;
            }
            ts = null;

            //
            // Eliminazione del file temporaneo
            //
            if (File.Exists(strBakFull))
            {
                // The intermediate full backup is no longer needed; if it cannot be deleted, a
                // warning is shown and the export continues.
                try
                {
                    File.Delete(strBakFull);
                }
                catch (Exception ex)
                {
                    AppUtils.DoMsg(ex.Message, MessageBoxIcon.Warning);
                }
            }            

            //
            // Comprimo il backup in un file ZIP
            //
            fRecovery=false;
            try
            {
                using (ZipFile zip = new ZipFile())
                {
                    // The empty directory argument places the .BAK at the root of the archive.
                    zip.AddFile(vBakPathName, "");
                    zip.Save(vZipPathName);
                    fRecovery = true;
                }                
            }
            catch (ZipException exz)
            {
                AppUtils.DoMsg(exz.Message, MessageBoxIcon.Warning);
                // If zipping fails, the uncompressed backup is kept and reported as the output
                // file instead.
                vOutPathName = vBakPathName;
                fRecovery = false;
            }

            //
            // Eliminazione del file di backup temporaneo
            //
            if (fRecovery)
            {
                // The .BAK is deleted only after a successful zip, so one usable output file
                // remains.
                if (File.Exists(vBakPathName))
                {
                    try
                    {
                        File.Delete(vBakPathName);
                    }
                    catch (Exception ex)
                    {
                        AppUtils.DoMsg(ex.Message, MessageBoxIcon.Warning);
                    }
                }
            }                        

            //
            // Rimetto la barra al massimo
            //
            GoToEndBar();

            // Disabilito interfaccia di output
            SetStatus(false, 0);
            AppUtils.DoMsg("E' stato generato il file '" + vOutPathName + "' !", MessageBoxIcon.Information);
            Close();            
        }

        /// <summary>
        /// Asks whether to view the errors. If the user agrees, it overwrites the file at
        /// AppUtils.FileLog() with the message and opens that file with its associated program; any
        /// failure is shown as an error message.
        /// </summary>
        private void ShowLog(string ErrorMessage)
        {
            string message = "ATTENZIONE, si sono verificati errori durante l'elaborazione.@Visualizzare l'elenco ?";
            if (AppUtils.DoMsg(message, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    TextWriter tw = new StreamWriter(AppUtils.FileLog());
                    tw.WriteLine(ErrorMessage);
                    tw.Close();
                    tw.Dispose();
                    System.Diagnostics.Process.Start(AppUtils.FileLog());
                }
                catch (Exception ex)
                {
                    AppUtils.DoMsg(ex.Message, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Tears down the temporary database as a best effort; the result of Execute is ignored,
        /// because this runs only after another failure has already been reported.
        /// </summary>
        private void DropDatabase(string sqlServer, string sqlUser, string sqlPassw, string dbName)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("USE MASTER");
            sb.AppendLine("GO");
            sb.AppendLine("IF EXISTS (SELECT name FROM sysdatabases WHERE name = N'" + dbName + "')");
            sb.AppendLine("   EXEC msdb.dbo.sp_delete_database_backuphistory N'" + dbName + "'");
            sb.AppendLine("   ALTER DATABASE " + dbName + " SET SINGLE_USER WITH ROLLBACK IMMEDIATE");
            sb.AppendLine("   ALTER DATABASE " + dbName + " SET SINGLE_USER");
            sb.AppendLine("   DROP DATABASE " + dbName);
            sb.AppendLine("GO");
            tSQL ts = new tSQL(sqlServer, sqlUser, sqlPassw, "master");
            ts.Execute(sb.ToString());
            ts = null;
        }

        /// <summary>
        /// The work runs on the UI thread, so the inputs and buttons are disabled while it runs and
        /// DoEvents repaints the form. The bar is scaled by 10 and starts at 100, ten steps' worth
        /// already shown.
        /// </summary>
        private void SetStatus(bool fRunning, int iSteps)
        {
            // Gestisce l'interfaccia di input e di output
            if (fRunning)
            {
                Cursor.Current = Cursors.WaitCursor;
                pBar.Maximum = iSteps * 10;
                pBar.Minimum = 0;
                pBar.Step = 10;
                pBar.Value = 100;
            }
            else
            {
                Cursor.Current = Cursors.Default;
            }
            
            lbWorking.Visible = fRunning;
            pBar.Visible = fRunning;
            cboAzienda.Enabled = !fRunning;
            iAnno.Enabled = !fRunning;
            eAnno.Enabled = !fRunning;
            filePosition.Enabled = !fRunning;
            fAddDateTime.Enabled = !fRunning;
            cmdOK.Enabled = !fRunning;
            cmdUndo.Enabled = !fRunning;
            Application.DoEvents();
        }
        
        /// <summary>
        /// Advances the bar by its Step of 10 and pumps messages so the change is visible during
        /// the long synchronous calls.
        /// </summary>
        private void PerformSteps()
        {
            pBar.PerformStep();
            Application.DoEvents();
        }
                
        private void GoToEndBar()
        {
            // Calls PerformStep until the loop ends; PerformStep stops at Maximum, so the bar ends
            // full.
            if (pBar.Value < pBar.Maximum)
                for (int i = pBar.Value; i <= pBar.Maximum; i++)
                    pBar.PerformStep();
        }

    }
}
