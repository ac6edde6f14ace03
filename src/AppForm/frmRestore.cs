/*
 * Restores a SQL Server backup through a three-page wizard, either as a whole database or as an
 * import of accounting years, from a .bak file or from the first entry of a .zip. Page 0 takes the
 * file and connection data, then reads the backup header and file list. Page 1 checks the company
 * code and picks the target database name. Page 2 drops any database of that name, restores with
 * MOVE clauses, then runs a setup script and registers the company. Data passes between pages
 * through m_fileName, BackFiles, m_version and the text of txtIDAzienda, txtRagSociale and
 * txtDatabase, and cmdNext_Click advances only when each Perform step returns true.
 */
namespace SyriFen.AppForm
{
	using System;
	using System.IO;
	using System.Data;
	using System.Data.OleDb;
	using System.Text;
	using System.Drawing;
	using System.ComponentModel;

	using System.Data.SqlClient;
	using System.Collections.Generic;

	using Ionic.Zip;
		
	using System.Windows.Forms;
	using System.Diagnostics;

	using Microsoft.SqlServer.Management.Smo;


	using ValueConverter = SyriFen.AppCode.ValueConverter;
	using Zeta = SyriFen.AppCode.Zeta;
	using ZetaOleDb = SyriFen.AppCode.ZetaOleDb;
	using GestNew = SyriFen.AppCode.GestNew;
	using GestOld = SyriFen.AppCode.GestOld;
	using DataAccess = SyriFen.AppCode.DataAccess;
	using AppUtils = SyriFen.AppCode.AppUtils;
	using cript = SyriFen.AppCode.cript;



	/// <summary>
	/// Summary description for frmRestore.
	/// </summary>
	public class frmRestore : System.Windows.Forms.Form
	{
		#region Eventi
			private System.Windows.Forms.Button cmdUndo;
			private System.Windows.Forms.Button cmdNext;
			private System.Windows.Forms.Button cmdPrevious;
			private System.Windows.Forms.TabPage tabPage4;
			private System.Windows.Forms.TextBox txtDatabase;
			private System.Windows.Forms.Label label8;
			private System.Windows.Forms.Label label3;
			private System.Windows.Forms.PictureBox pictureBox4;
			private System.Windows.Forms.TabPage tabPage3;
			private System.Windows.Forms.Label label4;
			private System.Windows.Forms.PictureBox pictureBox3;
		#endregion
		#region Eventi
			private System.Windows.Forms.TabPage tabPage1;
			private System.Windows.Forms.CheckBox chkAppendAzn;
			private System.Windows.Forms.TextBox txtPassword;
			private System.Windows.Forms.Label label7;
			private System.Windows.Forms.TextBox txtUser;
			private System.Windows.Forms.TextBox fileName;
			private System.Windows.Forms.Label label6;
			private System.Windows.Forms.ComboBox cboServer;
			private System.Windows.Forms.Label label5;
			private System.Windows.Forms.Button cmdBrowse;
			private System.Windows.Forms.PictureBox pictureBox1;
			private System.Windows.Forms.Label lbTitle;
			private System.Windows.Forms.Label label1;
			/// <summary>
			/// Pages in Controls order: index 0 is tabPage1 (file and connection), 1 is tabPage3
			/// (company data), 2 is tabPage4 (database name). SetCmdButton, cmdNext_Click and
			/// cmdPrevious_Click all rely on these indexes.
			/// </summary>
			private WizardPages tabCtrl;
			private System.Windows.Forms.TextBox txtRagSociale;
			private System.Windows.Forms.Label label2;
			private System.Windows.Forms.TextBox txtIDAzienda;
			private System.Windows.Forms.Label lbIDAzienda;
			private System.Windows.Forms.Label lbVersion;
		#endregion

		/// <summary>
		/// Set from the constructor argument. AnniContabili requires a named backup and forces the
		/// company page; any other value runs a plain database restore.
		/// </summary>
		private SyriFen.AppCode.AppUtils.RestoreType m_RestoreType = SyriFen.AppCode.AppUtils.RestoreType.Database;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;

		/// <summary>
		/// True only after PerformFirstStep has extracted a file from a zip. frmRestore_FormClosed
		/// then deletes m_fileName, so this must stay false when the user picked a .bak directly.
		/// </summary>
		private bool m_Unzipped = false;
		/// <summary>
		/// Path actually given to RESTORE: the extracted file for a zip, otherwise the chosen file
		/// itself.
		/// </summary>
		private string m_fileName = string.Empty;
		/// <summary>
		/// Logical files listed by RESTORE FILELISTONLY, in file order. PerformLastStep builds one
		/// MOVE clause per entry, so the list is cleared before each refill.
		/// </summary>
		private List<MapBackupFiles> BackFiles = new List<MapBackupFiles>();
		private System.Windows.Forms.Button cmdTestCnn;
		private System.Windows.Forms.Button cmdLoadServers;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel lbWorking;
		private System.Windows.Forms.ToolStripProgressBar pBar;
		/// <summary>
		/// Stays 3 unless SYS_Settings record 1 supplies _IDVersion. The values 3 and 2 choose
		/// different lookup and registration paths; any other value skips both.
		/// </summary>
		private int m_version = 3;
		/// <summary>
		/// Read from SYS_Settings together with the version, and passed to GestNew after a
		/// successful registration.
		/// </summary>
		private string m_serverPath = string.Empty;
		/// <summary>
		/// Error text from the last failed UpdateDiogene call. It is reset at the start of that
		/// call and merged into the final log.
		/// </summary>
		private string m_errors = string.Empty;

		public frmRestore(AppUtils.RestoreType tipo)
		{
			// The controls must exist before the title, check box and panel colours below are set.
			InitializeComponent();
			
			m_RestoreType = tipo;

			string sTitle = string.Empty;
			if (m_RestoreType == AppUtils.RestoreType.AnniContabili) {
				lbTitle.Text = "Selezionare il file contenente gli anni contabili da importare e impostare i dati di connessione.";
				sTitle = "Importa anni contabili";

				// Accounting-year imports always carry company data, so the option is forced on
				// and hidden from the user.
				chkAppendAzn.Checked = true;
				chkAppendAzn.Visible = false;

				panel1.BackColor = Color.MistyRose;
				panel2.BackColor = Color.MistyRose;
				panel3.BackColor = Color.MistyRose;
			} else {
				sTitle = "Ripristino database";

				panel1.BackColor = Color.LightBlue;
				panel2.BackColor = Color.LightBlue;
				panel3.BackColor = Color.LightBlue;
			}

			// Record 1 of SYS_Defaults holds the last used input path. It is shown here and saved
			// again when the form closes.
			AppData.SYS_Defaults definfo = new AppData.SYS_Defaults(AppUtils.CfgConnectionString);

			definfo.PK_IDRecord = 1;
			if (definfo.SELECT())
				fileName.Text = definfo._defInPath;

			definfo = null;

			string sServerLast = string.Empty;

			// Every server name returned by sp_S0001DATA goes into the list, and the first row
			// becomes the preselected server. Example: rows S1 and S2 fill the list and leave S1
			// in the box.
			ZetaOleDb oZeta = new ZetaOleDb(AppUtils.CfgConnectionString, "sp_S0001DATA", CommandType.StoredProcedure);

			OleDbDataReader Rsx = oZeta.ExecuteReader();
			if (Rsx != null)
			{
				while (Rsx.Read())
				{
					cboServer.Items.Add(Rsx[0].ToString());
					if (sServerLast.Length == 0)
						sServerLast = Rsx[0].ToString();
				}
				Rsx.Close();
				Rsx.Dispose();
			}
			oZeta.Close();

			// LoadInfo is called directly so that user and password fill in for the preselected
			// server without waiting for a selection change.
			if (sServerLast.Length != 0)
			{
				cboServer.Text = sServerLast;
				LoadInfo();
			}

			AppData.SYS_Settings setupinfo = new AppData.SYS_Settings(AppUtils.CfgConnectionString);

			setupinfo.PK_IDRecord = 1;
			if (setupinfo.SELECT())
			{
				// Only a successful SELECT changes the defaults; Convert.ToInt16 throws if
				// _IDVersion is not numeric.
				m_version = Convert.ToInt16(setupinfo._IDVersion);
				m_serverPath = setupinfo._ServerPath;
			}

			System.Windows.Forms.Form thisForm = this;
			AppUtils.SetFormTitle(ref thisForm, sTitle);
		}

		/// <summary>
		/// Doubles single quotes so the value can sit inside a T-SQL string literal; null becomes
		/// an empty string. Example: O'Neil gives O''Neil.
		/// </summary>
		private static string SqlText(string value)
		{
			return (value ?? string.Empty).Replace("'", "''");
		}

		/// <summary>
		/// Wraps a name in brackets and doubles any closing bracket, for use as a T-SQL identifier.
		/// Example: a]b gives [a]]b].
		/// </summary>
		private static string SqlName(string value)
		{
			return "[" + (value ?? string.Empty).Replace("]", "]]") + "]";
		}

		/// <summary>
		/// Clears user and password first, so an empty server name or a server with no stored row
		/// leaves both empty. Otherwise the first row of sp_S0002DATA for that server fills them.
		/// </summary>
		private void LoadInfo()
		{
			txtUser.Text = string.Empty;
			txtPassword.Text = string.Empty;

			string sServer = cboServer.Text;
			if (sServer.Length == 0)
				return;

			Cursor.Current = Cursors.WaitCursor;

			ZetaOleDb oZeta = new ZetaOleDb(AppUtils.CfgConnectionString, "sp_S0002DATA", CommandType.StoredProcedure);
			oZeta.AppendParam(sServer);

			OleDbDataReader Rsx = oZeta.ExecuteReader();
			if (Rsx != null)
			{
				if (Rsx.HasRows)
				{
					Rsx.Read();
					txtUser.Text = Rsx["SQLUser"].ToString();
					txtPassword.Text = Rsx["SQLPassw"].ToString();
				}
				Rsx.Close();
				Rsx.Dispose();
			}

			oZeta.Close();

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Checks fields in a fixed order and stops at the first failure, showing a message and
		/// focusing that control. The file checks are skipped when testFileName is false, as for
		/// the connection test button. The password may be empty.
		/// </summary>
		private bool InputVerify(bool testFileName)
		{
			if (testFileName)
			{
				if (fileName.Text.Length == 0)
				{
					AppUtils.DoMsg("Nome del file dati obbligatorio !", MessageBoxIcon.Warning);
					fileName.Focus();
					return false;
				}

				if (!File.Exists(fileName.Text))
				{
					AppUtils.DoMsg("Impossibile trovare il file '" + fileName.Text + "' !", MessageBoxIcon.Warning);
					fileName.Focus();
					return false;
				}
			}

			if (cboServer.Text.Length == 0)
			{
				AppUtils.DoMsg("Nome del SERVER obbligatorio !", MessageBoxIcon.Warning);
				cboServer.Focus();
				return false;
			}

			if (txtUser.Text.Length == 0)
			{
				AppUtils.DoMsg("Nome dell'UTENTE obbligatorio !", MessageBoxIcon.Warning);
				txtUser.Focus();
				return false;
			}

			return true;
		}

		/// <summary>
		/// Builds a SQL authentication string from the current server, user and password text,
		/// inserted as typed, with the given catalog.
		/// </summary>
		private string BaseConnectionString(string SQLDatabase)
		{
			return "Data Source=" + cboServer.Text + ";" +
				"User ID=" + txtUser.Text + ";" +
				"Password=" + txtPassword.Text + ";" +
				"Initial Catalog=" + SQLDatabase + ";";
		}

		/// <summary>
		/// Opens and closes a connection to master. Only a SqlException is caught; it is reported
		/// and false is returned. The success message appears only when Verbose is true, so the
		/// wizard's own check stays silent.
		/// </summary>
		private bool TestConnection(bool Verbose)
		{
			Cursor.Current = Cursors.WaitCursor;

			SqlConnection Cnn = null;

			string cnnString = BaseConnectionString("master");
			bool fConnected = true;

			try {
				Cnn = new SqlConnection(cnnString);
				Cnn.Open();
			}
			catch (SqlException SqlExc) {
				AppUtils.DoMsg(SqlExc.Message, MessageBoxIcon.Error);
				fConnected = false;
			}

			if (fConnected)
			{
				if (Cnn.State == ConnectionState.Open) {
					Cnn.Close();
				}
				Cnn.Dispose();

				if (Verbose)
					AppUtils.DoMsg("Connessione verificata con successo !");
			}

			Cursor.Current = Cursors.Default;
			return fConnected;
		}

		/// <summary>
		/// Asks first because enumerating servers on the network can be slow. On Yes, the list is
		/// replaced with the first column of each row SMO returns, and the typed text is left as it
		/// is.
		/// </summary>
		private void LoadServers() {
			if (AppUtils.DoMsg("Attenzione, l'operazione potrebbe richiedere molto tempo. @CONTINUARE ?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
				Cursor.Current = Cursors.WaitCursor;

				cboServer.Items.Clear();

				DataTable dtServers = SmoApplication.EnumAvailableSqlServers();

				foreach (DataRow drTmp in dtServers.Rows) {
					cboServer.Items.Add(drTmp[0].ToString());
				}

				dtServers.Dispose();
				cboServer.Focus();

				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Lets the caller read which kind of restore this form was opened for.
		/// </summary>
		public SyriFen.AppCode.AppUtils.RestoreType TipoGestione
		{
			get { return m_RestoreType;  }
		}

		/// <summary>
		/// Matches the buttons to the page: there is no Back on page 0, and Next becomes Finish on
		/// the last page.
		/// </summary>
		private void SetCmdButton()
		{
			switch (tabCtrl.SelectedIndex)
			{
				case 0:
					cmdPrevious.Enabled = false;
					cmdNext.Text = "&Avanti >";
					break;
				case 1:
					cmdPrevious.Enabled = true;
					cmdNext.Text = "&Avanti >";
					break;
				case 2:
					cmdPrevious.Enabled = true;
					cmdNext.Text = "&Fine";
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Prepares the backup file and reads its metadata from the server. It also fills the
		/// company fields and the suggested database name used by the next pages. On any failure it
		/// shows a message and returns false.
		/// </summary>
		private bool PerformFirstStep()
		{
			Cursor.Current = Cursors.WaitCursor;

			string sBakFile = fileName.Text;
			string sBakPath = Path.GetDirectoryName(sBakFile);

			// The extension test ignores case, so .ZIP also counts. Only the first entry is
			// extracted, into the zip's own folder, overwriting any file of the same name; the
			// loop breaks right after it.
			if (string.Compare(Path.GetExtension(sBakFile), ".zip", true) == 0)
			{
				try {
					using (ZipFile zip = ZipFile.Read(sBakFile)) {
						foreach (ZipEntry e in zip) {
							e.Extract(sBakPath, ExtractExistingFileAction.OverwriteSilently);
							m_fileName = Path.Combine(sBakPath, e.FileName);
							m_Unzipped = true;
							break;
						}
					}
				}
				catch (Ionic.Zip.ZipException ex) {
					// Only zip errors are caught here, and m_Unzipped stays false, so nothing is
					// deleted on close.
					Cursor.Current = Cursors.Default;
					AppUtils.DoMsgErr(ex.Message);
					m_Unzipped = false;
					return false;
				}
			}
			else
			{
				m_fileName = sBakFile;
				m_Unzipped = false;
			}

			string sName = string.Empty;
			string sDescription = string.Empty;
			string sDatabaseName = string.Empty;
			string sLogicalBkData = string.Empty;

			string cnnString = BaseConnectionString("master");

			// HEADERONLY runs against master, and a single Read takes the first backup set's name,
			// description and database name. An empty DatabaseName is treated as an unreadable
			// file.
			string cmdSQL = "RESTORE HEADERONLY FROM DISK = '" + SqlText(m_fileName) + "'";
			Zeta oZeta = new Zeta(cnnString, cmdSQL, CommandType.Text);
			if (oZeta.HasRows) {
				SqlDataReader Rsx = oZeta.Rows;
				Rsx.Read();

				sName = Rsx["BackupName"].ToString();
				sDescription = Rsx["BackupDescription"].ToString();
				sDatabaseName = Rsx["DatabaseName"].ToString();

				Rsx.Close();
				Rsx.Dispose();
			}
			oZeta.Close();
			oZeta = null;

			if (sDatabaseName.Length == 0) {
				Cursor.Current = Cursors.Default;
				AppUtils.DoMsg("ATTENZIONE, impossibile leggere le infomazioni dal file '" + m_fileName + "' !", MessageBoxIcon.Error);
				return false;
			}

			// An accounting-year file must carry a BackupName, which later supplies the company
			// code.
			if (m_RestoreType == AppUtils.RestoreType.AnniContabili) {
				if (sName.Length == 0) {
					Cursor.Current = Cursors.Default;
					AppUtils.DoMsg("ATTENZIONE, il file '" + m_fileName + "' non è un'esportazione valida di anni contabili !", MessageBoxIcon.Error);
					return false;
				}
			}

			if (BackFiles.Count != 0)
				BackFiles.Clear();

			// FILELISTONLY returns one row per file. Type D marks data files, and the logical name
			// of the last D row becomes the suggested database name.
			cmdSQL = "RESTORE FILELISTONLY FROM DISK = '" + SqlText(m_fileName) + "'";
			Zeta oZeta1 = new Zeta(cnnString, cmdSQL, CommandType.Text);
			if (oZeta1.HasRows) {
				SqlDataReader Rsx = oZeta1.Rows;
				while (Rsx.Read())
				{
					BackFiles.Add(new MapBackupFiles(Rsx["LogicalName"].ToString().Trim(), Rsx["PhysicalName"].ToString().Trim(), Rsx["Type"].ToString().Trim()));
					if (string.Compare(Rsx["Type"].ToString().Trim(), "D", true) == 0)
						sLogicalBkData = Rsx["LogicalName"].ToString().Trim();
				}
				Rsx.Close();
				Rsx.Dispose();
			}
			oZeta1.Close();
			oZeta1 = null;

			// Rejects a file with no listed files or no data file.
			if (BackFiles.Count == 0 || sLogicalBkData.Length == 0) {
				Cursor.Current = Cursors.Default;
				AppUtils.DoMsg("ATTENZIONE, impossibile leggere le infomazioni dal file '" + m_fileName + "' !", MessageBoxIcon.Error);
				return false;
			}

			// Downward compatibility ......
			if (sName.Length != 0 && !chkAppendAzn.Checked)
				chkAppendAzn.Checked = true;

			// Append Company data .........
			if (chkAppendAzn.Checked) {
				if (sName.Length != 0) {
					// The backup name is split on '|'. The first part becomes the company code,
					// and a second part, if present, is shown as the database version. Example:
					// X|Y sets the code X and shows Y; X alone hides the label.
					string[] sSplit = sName.Split('|');

					txtIDAzienda.Text = sSplit[0];
					if (sSplit.Length >= 2) {
						lbVersion.Text = "(Versione database: " + sSplit[1] + ")";
						lbVersion.Visible = true;
					} else
						lbVersion.Visible = false;
				} else {
					txtIDAzienda.Text = string.Empty;
					lbVersion.Visible = false;
				}

				txtRagSociale.Text = sDescription;
			} else {
				txtIDAzienda.Text = string.Empty;
				txtRagSociale.Text = string.Empty;
			}

			// oDatabaseName = FileInfoInRestore --> _data.bak --> solo il nome senza '_data' ......
			if (sLogicalBkData.IndexOf("_data", 0, StringComparison.CurrentCultureIgnoreCase) > 0)
				sLogicalBkData = sLogicalBkData.Substring(0, sLogicalBkData.IndexOf("_data", 0, StringComparison.CurrentCultureIgnoreCase));

			// Holds the trimmed logical name. Example: Shop_Data becomes Shop, because '_data' is
			// found at index 4. The match ignores case, and a name that starts with _data or lacks
			// it is kept whole.
			txtDatabase.Text = sLogicalBkData;

			Cursor.Current = Cursors.Default;
			return true;
		}

		/// <summary>
		/// Requires a code and a company name, then derives the target database name from the code.
		/// A lookup in the server configuration can override that name.
		/// </summary>
		private bool PerformSecondStep()
		{
			if (AppUtils.ZeroLength(txtIDAzienda, "Codice Azienda obbligatorio !"))
				return false;

			if (AppUtils.ZeroLength(txtRagSociale, "Ragione Sociale obbligatoria !"))
				return false;

			string sIDAzienda = txtIDAzienda.Text.Trim();
			
			string sBaseZone = string.Empty;
			string sNumber = string.Empty;
			
			// The convention is seven characters: AA or SA followed by five digits. Example:
			// AA00123 gives zone AA and number 00123, while AB00123 or AA0012X fails the test and
			// the user is asked whether to continue.
			bool fConventionNaming = (sIDAzienda.Length == 7);
			if (fConventionNaming) {
				sBaseZone = sIDAzienda.Substring(0, 2).ToUpper();
				sNumber = sIDAzienda.Substring(2).ToUpper();

				if (string.Compare(sBaseZone, "AA", true) != 0 && string.Compare(sBaseZone, "SA", true) != 0)
					fConventionNaming = false;
             
				if (fConventionNaming) {
					for (int iP = 0; iP != sNumber.Length; iP++)
						if ((sNumber[iP] < '0' || sNumber[iP] > '9')) {
							fConventionNaming = false;
							break;
						}
				}
			}
        
			if (fConventionNaming == false)
				if (AppUtils.DoMsg("ATTENZIONE, il codice aziendale non è conforme alle convenzioni addottate.@@CONTINUARE ?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					return false;

			string sDatabase = txtDatabase.Text;

			// Example: AA00123 becomes ZALMERO_00123 and SA00045 becomes SAI_00045. A code outside
			// the convention keeps the name suggested on page 0.
			if (fConventionNaming) {
				if (string.Compare(sBaseZone, "AA", true) == 0)
					sDatabase = "ZALMERO_" + sNumber;
				else if (string.Compare(sBaseZone, "SA", true) == 0)
					sDatabase = "SAI_" + sNumber;
				else
					sDatabase = "ZALMERO_" + sNumber;
			}

			// For version 3, the database already linked to this code through ADM_Aree replaces
			// the derived name; version 2 does the same through SRV_Aziende over OleDb. No row, or
			// an empty connection string, keeps the derived name. An area with no linked
			// connection gives an empty name through the right join, which PerformLastStep then
			// rejects.
			if (m_version == 3)
			{
				string cnnString = new GestNew().ServerConnectionString();

				if (cnnString.Length != 0)
				{
					string cmdSQL = "SELECT ADM_Connections.SQLDBName FROM ADM_Connections RIGHT JOIN ADM_Aree ON ADM_Connections.IDConnect = ADM_Aree.IDConnect WHERE (((ADM_Aree.IDArea)='" + SqlText(sIDAzienda) + "'))";

					Zeta oZeta = new Zeta(cnnString, cmdSQL, CommandType.Text);
					if (oZeta.HasRows)
					{
						SqlDataReader Rsx = oZeta.Rows;
						Rsx.Read();
						sDatabase = Rsx["SQLDBName"].ToString();
						Rsx.Close();
						Rsx.Dispose();
					}
					oZeta.Close();
					oZeta = null;
				}
			}
			else if (m_version == 2)
			{
				string cnnString = new GestOld().ServerConnectionString;

				if (cnnString.Length != 0)
				{
					string cmdSQL = "SELECT SRV_DBMS.SQLDBName FROM SRV_DBMS RIGHT JOIN SRV_Aziende ON SRV_DBMS.IDDBMS = SRV_Aziende.DBCoGe WHERE (((SRV_Aziende.IDCoGe)='" + SqlText(sIDAzienda) + "'))";

					ZetaOleDb oZeta = new ZetaOleDb(cnnString, cmdSQL, CommandType.Text);
					if (oZeta.HasRows)
					{
						OleDbDataReader Rsx = oZeta.Rows;
						Rsx.Read();
						sDatabase = Rsx["SQLDBName"].ToString();
						Rsx.Close();
						Rsx.Dispose();
					}
					oZeta.Close();
					oZeta = null;
				}
			}

			txtDatabase.Text = sDatabase;

			return true;
		}

		/// <summary>
		/// Runs the restore: confirm any overwrite, build one script and run it on master, then
		/// handle company data if needed. Returning false keeps the wizard on its last page.
		/// </summary>
		private bool PerformLastStep()
		{
			if (AppUtils.ZeroLength(txtDatabase, "Nome del database obbligatorio !"))
				return false;

			string cnnString = BaseConnectionString("master");

			string sServer = cboServer.Text;
			string sUser = txtUser.Text;
			string sPassword = txtPassword.Text;

			string sDatabase = txtDatabase.Text;

			string Message = string.Empty;
		
			// Cancellazione database ......
			string cmdSQL = "SELECT COUNT(*) FROM sysdatabases WHERE (name='" + SqlText(sDatabase) + "')";
			Zeta oZeta = new Zeta(cnnString, cmdSQL, CommandType.Text);
			// A count other than zero means a database with that name exists and needs
			// confirmation. The same count decides below whether drop statements are added.
			int iCount = Convert.ToInt32(oZeta.ExecuteScalar());
			oZeta.Close();

			if (iCount != 0)
			{
				Message = "ATTENZIONE, il database esistente '" + sDatabase + "' verrà sovrascritto !@Non sarà possibile annullare l'operazione@@CONTINUARE ?";
				if (AppUtils.DoMsg(Message, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					return false;
			}

			// From here the wizard controls are disabled. Each later return path calls
			// SetStatus(false) first.
			SetStatus(true);

			StringBuilder sSQL = new StringBuilder();

			sSQL.AppendLine("USE MASTER");
			sSQL.AppendLine("GO");

			// For an existing database, the script deletes its backup history, switches it to
			// single user with immediate rollback to drop other connections, and drops it before
			// RESTORE runs.
			if (iCount != 0)
			{
				sSQL.AppendLine("IF EXISTS (SELECT name FROM sysdatabases WHERE name = N'" + SqlText(sDatabase) + "')");
				sSQL.AppendLine("   EXEC msdb.dbo.sp_delete_database_backuphistory N'" + SqlText(sDatabase) + "'");

				sSQL.AppendLine("   ALTER DATABASE " + SqlName(sDatabase) + " SET SINGLE_USER WITH ROLLBACK IMMEDIATE");
				sSQL.AppendLine("   ALTER DATABASE " + SqlName(sDatabase) + " SET SINGLE_USER");
				sSQL.AppendLine("   DROP DATABASE " + SqlName(sDatabase));
				sSQL.AppendLine("GO");
			}

			sSQL.AppendLine("RESTORE DATABASE " + SqlName(sDatabase));
			sSQL.AppendLine("   FROM DISK = '" + SqlText(m_fileName) + "'");

			// Files are moved into the server's default data folder, with names based on the
			// target database.
			string sDataFolder = DataAccess.GetDefaultDataFolder(sServer, sUser, sPassword);
			int nData = 0, nLog = 0;

			// The first clause starts with WITH MOVE, the rest with MOVE, and all but the last end
			// in a comma. nData and nLog count per type: two data files and one log on database X
			// give X_Data.mdf, X_Data2.mdf and X_Log.ldf, because the first post-increment
			// compares 0 and the second appends the new value 2. Any type other than D gets an
			// .ldf name.
			for (int i = 0; i != BackFiles.Count; i++)
			{
				string sMove = string.Empty;
				if (i == 0)
					sMove = "   WITH MOVE '" + SqlText(BackFiles[i].LogicalName) + "' TO '";
				else
					sMove = "   MOVE '" + SqlText(BackFiles[i].LogicalName) + "' TO '";

				if (string.Compare(BackFiles[i].FileType, "D", true) == 0)
					sMove = sMove + SqlText(Path.Combine(sDataFolder, sDatabase + "_Data" + (nData++ == 0 ? "" : nData.ToString()) + ".mdf")) + "'";
				else
					sMove = sMove + SqlText(Path.Combine(sDataFolder, sDatabase + "_Log" + (nLog++ == 0 ? "" : nLog.ToString()) + ".ldf")) + "'";

				if (i < BackFiles.Count - 1)
					sMove += ",";

				sSQL.AppendLine(sMove);
			}

			sSQL.AppendLine("GO");

			// The GO lines mark batch boundaries in the script, which tSQL.Execute runs on master
			// with the progress bar.
			AppCode.tSQL oRestSQL = new AppCode.tSQL(sServer, sUser, sPassword, "master");

			if (!oRestSQL.Execute(sSQL.ToString(), ref pBar))
			{
				// On failure the error text is offered as a log, and the wizard stays on this
				// page.
				ShowLog(oRestSQL.ErrorMessage, "ATTENZIONE, si sono verificati errori durante il ripristino del database !");
				SetStatus(false);

				oRestSQL = null;
				return false;
			}

			oRestSQL = null;

			string sErrorMessage = string.Empty;
			bool fWarning = false;

			// Verify CoGe company data .......
			if (chkAppendAzn.Checked == false)
				chkAppendAzn.Checked = TestDiogene(sServer, sUser, sPassword, sDatabase);

			// If the company option was off, the database is still treated as company data when
			// TestDiogene finds TBL_AnagAzienda; that call also fills the code and name.
			if (chkAppendAzn.Checked)
			{
				string sSetupSQL = string.Empty;
				AppData.SYS_Settings setupinfo = new AppData.SYS_Settings(AppUtils.CfgConnectionString);

				setupinfo.PK_IDRecord = 1;
				if (setupinfo.SELECT())
					sSetupSQL = setupinfo._UpdateScript;
				setupinfo = null;
				
				// The update script from SYS_Settings runs inside the restored database. A failure
				// only raises a warning, because the restore itself has already completed.
				if (sSetupSQL.Length != 0)
				{
					lbWorking.Visible = true;
					pBar.Visible = true;
					// DoEvents lets the status label and bar repaint before the blocking script
					// run.
					Application.DoEvents();

					AppCode.tSQL oUpdVer = new AppCode.tSQL(sServer, sUser, sPassword, sDatabase);

					if (!oUpdVer.Execute(AppUtils.Path(), sSetupSQL))
					{
						sErrorMessage = oUpdVer.ErrorMessage;
						fWarning = true;
					}
					oUpdVer = null;

					lbWorking.Visible = false;
					pBar.Visible = false;
					Application.DoEvents();
				}


				// Only version 3 registers the connection and the company through UpdateDiogene.
				// On success, a GestNew built with m_serverPath has Read called on it.
				if (m_version == 3)
				{
					if (UpdateDiogene() == false)
					{
						fWarning = true;

						// The registration error from m_errors is placed before any script error
						// in the combined log text.
						if (sErrorMessage.Length != 0)
							sErrorMessage = "DURANTE LA CONFIGURAZIONE DELLA PROCEDURA SERVER SI E' VERIFICATO IL SEGUENTE ERRORE: \n\n" + m_errors + "\n\n\n" + sErrorMessage;
						else
							sErrorMessage = "DURANTE LA CONFIGURAZIONE DELLA PROCEDURA SERVER SI E' VERIFICATO IL SEGUENTE ERRORE: \n\n" + m_errors;
					}
					else
					{
						new GestNew(m_serverPath).Read();

					}
				}
				else if (m_version == 2)
				{
				}
			}

			// Controls are re-enabled before the final message, so the form is usable again
			// afterwards.
			SetStatus(false);

			string WarningMessage = string.Empty;
			if (fWarning)
			{
				// The code and company name lead the message only when company data was handled.
				if (chkAppendAzn.Checked)
					WarningMessage = "Codice: " + txtIDAzienda.Text.ToUpper() + 
						"\rAzienda: " + txtRagSociale.Text.ToUpper() + 
						"\r\rATTENZIONE, si sono verificati errori durante l'esecuzione dello script di aggiornamento del database !";
				else
					WarningMessage = "ATTENZIONE, si sono verificati errori durante l'esecuzione dello script di aggiornamento del database !";

				ShowLog(sErrorMessage, WarningMessage);
			}
			else
			{
				if (chkAppendAzn.Checked)
					WarningMessage = "Codice: " + txtIDAzienda.Text.ToUpper() +
						"\rAzienda: " + txtRagSociale.Text.ToUpper() +
						"\r\rDatabase ripristinato con successo !";
				else
					WarningMessage = "Database ripristinato con successo !";

				AppUtils.DoMsg(WarningMessage);
			}

			return true;
		}

		/// <summary>
		/// Connects to the restored database and checks whether dbo.TBL_AnagAzienda exists. If it
		/// exists and has rows, the first row's IDAzienda and RagioneSoc overwrite the company text
		/// boxes and true is returned. A missing or empty table returns false and leaves the boxes
		/// as they are.
		/// </summary>
		private bool TestDiogene(string sqlServer, string sqlUser, string sqlPassword, string sqlDatabase)
		{
			bool rValue = false;
			
			string sScript = "if exists (select * from sysobjects where id = object_id(N'[dbo].[TBL_AnagAzienda]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) select 1 as fExist else select 0 as fExist";
			string cnnString = DataAccess.BuildSqlConnectionString(sqlServer, sqlUser, sqlPassword, sqlDatabase);

			Zeta oZeta = new Zeta(cnnString, sScript, CommandType.Text);
			if (oZeta.HasRows)
			{
				SqlDataReader Rsx = oZeta.Rows;
				Rsx.Read();
				string sExists = Rsx["fExist"].ToString();
				Rsx.Close();
				Rsx.Dispose();

				if (sExists == "1")
				{
					sScript = "SELECT TBL_AnagAzienda.IDAzienda, TBL_AnagAzienda.RagioneSoc FROM TBL_AnagAzienda";

					Zeta oZeta1 = new Zeta(cnnString, sScript, CommandType.Text);
					if (oZeta1.HasRows)
					{
						SqlDataReader Rsx1 = oZeta1.Rows;
						Rsx1.Read();

						txtIDAzienda.Text = Rsx1["IDAzienda"].ToString();
						txtRagSociale.Text = Rsx1["RagioneSoc"].ToString();

						Rsx1.Close();
						Rsx1.Dispose();

						rValue = true;
					}
					oZeta1 = null;
				}
			}
			oZeta = null;
			return rValue;
		}

		/// <summary>
		/// Registers the restored database in the version 3 server configuration. It reuses or
		/// creates a connection record for the server, user and database, then points the company
		/// area at that record. Each write stops at its first error, stores the text in m_errors
		/// and returns false.
		/// </summary>
		private bool UpdateDiogene()
		{
			m_errors = string.Empty;

			string sServer = cboServer.Text;
			string sUser = txtUser.Text;
			string sPassword = txtPassword.Text;

			string sDatabase = txtDatabase.Text;
			string sIDAzienda = txtIDAzienda.Text;
			string sRagSociale = txtRagSociale.Text;

			string cnnString = new GestNew().ServerConnectionString();

			// ................ GET IDConnect ....

			string sIDConnect = string.Empty;

			Zeta oZeta1 = new Zeta(cnnString, "sp_S0030CONF", CommandType.StoredProcedure);
			oZeta1.AppendParam(sServer);
			oZeta1.AppendParam(sUser);
			oZeta1.AppendParam(sDatabase);

			if (oZeta1.HasRows)
			{
				SqlDataReader Rsx = oZeta1.Rows;
				Rsx.Read();
				sIDConnect = Rsx["IDConnect"].ToString();
				Rsx.Close();
				Rsx.Dispose();
			}
			oZeta1.Close();
			oZeta1 = null;
           
			// ................ SET Connect ......
			if (sIDConnect.Length != 0) {
				Zeta oCnn1 = new Zeta(cnnString, "sp_U0002CONF", CommandType.StoredProcedure);
				oCnn1.AppendParam(cript.CriptString(sPassword));
				oCnn1.AppendParam(DateTime.Now);
				oCnn1.AppendParam(sIDConnect);
				oCnn1.ExecuteNonQuery();
				string errDescription = oCnn1.ErrorDescription;
				oCnn1.Close();

				if (errDescription.Length != 0) {
					m_errors = errDescription;
					return false;
				}
			}

			else {
				Zeta oZeta2 = new Zeta(cnnString, "sp_S0007CONT", CommandType.StoredProcedure);
				// The new connection id is the value from sp_S0007CONT plus one, formatted by
				// MakeZ with width 4. Example: a value of 12 gives iNum 13, which is passed as
				// MakeZ(13, 4).
				int iNum = ValueConverter.Int(oZeta2.ZeroValue()) + 1;
				oZeta2.Close();

				sIDConnect = ValueConverter.MakeZ(iNum, 4);
              			
				// Add new Connection .............
				Zeta oCnn1 = new Zeta(cnnString, "sp_A0006CONF", CommandType.StoredProcedure);
				oCnn1.AppendParam("IDConnect", sIDConnect);
				oCnn1.AppendParam("Descrizione", ValueConverter.MaxLength("Connessione al database " + sDatabase, 60));
				oCnn1.AppendParam("SQLServer", sServer);
				oCnn1.AppendParam("SQLDBName", sDatabase);
				oCnn1.AppendParam("SQLUser", sUser);
				oCnn1.AppendParam("SQLPassw", cript.CriptString(sPassword));
				oCnn1.AppendParam("Audit", DateTime.Now);
				oCnn1.ExecuteNonQuery();

				string errDescription = oCnn1.ErrorDescription;
				oCnn1.Close();

				if (errDescription.Length != 0) {
					m_errors = errDescription;
					return false;
				}
			}

			// ................ Verifica azienda .......
			Zeta oAzn = new Zeta(cnnString, "sp_S0031CONF", CommandType.StoredProcedure);
			oAzn.AppendParam(sIDAzienda);

			int iCount = Convert.ToInt32(oAzn.ExecuteScalar());
			oAzn.Close();

			// A count of exactly 1 means the area exists, so only its IDConnect is updated. Any
			// other count, including 0, adds a new area with the company name.
			if (iCount == 1) {
				string sCmdSQL = "UPDATE ADM_Aree SET ADM_Aree.IDConnect = '" + SqlText(sIDConnect) + "' WHERE (((ADM_Aree.IDArea)='" + SqlText(sIDAzienda) + "'))";
				oZeta1 = new Zeta(cnnString, sCmdSQL, CommandType.Text);
				oZeta1.ExecuteNonQuery();
				string errDescription = oZeta1.ErrorDescription;
				oZeta1.Close();

				if (errDescription.Length != 0) {
					m_errors = errDescription;
					return false;
				}
			}
			else {
				// .............. Aggiunta azienda! .....

				oAzn = new Zeta(cnnString, "sp_A0007CONF", CommandType.StoredProcedure);
				oAzn.AppendParam("IDArea", sIDAzienda);
				oAzn.AppendParam("Descrizione", sRagSociale);
				oAzn.AppendParam("IDConnect", sIDConnect);
				oAzn.AppendParam("Audit", DateTime.Now);
				oAzn.ExecuteNonQuery();

				string errDescription = oAzn.ErrorDescription;
				oAzn.Close();

				if (errDescription.Length != 0) {
					m_errors = errDescription;
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The warning ends with a yes/no question. On Yes, the error text overwrites the file at
		/// AppUtils.FileLog, and Process.Start opens it with its associated program. Any exception
		/// is shown in a message rather than thrown.
		/// </summary>
		private void ShowLog(string ErrorMessage, string WarningMessage)
		{
			string Message = WarningMessage + "@Visualizzare l'elenco ?";

			if (AppUtils.DoMsg(Message, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				try {
					TextWriter Output = new StreamWriter(AppUtils.FileLog());

					Output.WriteLine(ErrorMessage);

					Output.Close();
					Output.Dispose();

					Process.Start(AppUtils.FileLog());
				}
				catch (System.Exception Exc)	{
					AppUtils.DoMsg(Exc.Message, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Disables the pages and all three buttons while work runs and enables them again
		/// afterwards, together with the wait cursor.
		/// </summary>
		private void SetStatus(bool fRunning)
		{
			tabCtrl.Enabled = !fRunning;

			cmdNext.Enabled = !fRunning;
			cmdPrevious.Enabled = !fRunning;
			cmdUndo.Enabled = !fRunning;

			if (fRunning)
				Cursor.Current = Cursors.WaitCursor;
			else
				Cursor.Current = Cursors.Default;
		}
		#region Events

		private void cmdUndo_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void cmdBrowse_Click(object sender, System.EventArgs e)
		{
			string sFileName = AppUtils.OpenFileDialog("File dati compresso (*.zip)|*.zip|File di backup (*.bak)|*.bak|Tutti i file (*.*)|*.*");
			if (sFileName.Length != 0)
			{
				fileName.Text = sFileName;
			}
		}

		/// <summary>
		/// Going back from page 2 skips the company page when the option is off, matching the
		/// forward jump in cmdNext_Click.
		/// </summary>
		private void cmdPrevious_Click(object sender, System.EventArgs e)
		{
			switch (tabCtrl.SelectedIndex)
			{
				case 1:
					tabCtrl.SelectedIndex = 0;
					cmdPrevious.Enabled = false;
					break;
				case 2:
					if (chkAppendAzn.Checked)
						tabCtrl.SelectedIndex = 1;
					else
						tabCtrl.SelectedIndex = 0;
					break;
			}
			SetCmdButton();
		}

		/// <summary>
		/// Each page's step must return true before the wizard moves on. Page 0 first validates the
		/// input and tests the connection, and on Finish a successful restore closes the form.
		/// </summary>
		private void cmdNext_Click(object sender, System.EventArgs e)
		{
			switch (tabCtrl.SelectedIndex)
			{
				case 0:
					if (!InputVerify(true)) {
						fileName.Focus();
						return;
					}

					if (!TestConnection(false)) {
						cboServer.Focus();
						return;
					}

					if (!PerformFirstStep())
						return;

					if (chkAppendAzn.Checked) {
						tabCtrl.SelectedIndex = 1;
					}
					else {
						tabCtrl.SelectedIndex = 2;
					}
					break;
				case 1:
					if (!PerformSecondStep())
						return;

					tabCtrl.SelectedIndex = 2;
					break;
				case 2:
					if (!PerformLastStep())
						return;

					this.Close();
					break;
			}
			SetCmdButton();
		}

		private void cmdTestCnn_Click(object sender, System.EventArgs e)
		{
			// Tests only the server, user and password, skipping the file checks.
			if (InputVerify(false))
				TestConnection(true);
		}

		private void cmdLoadServers_Click(object sender, System.EventArgs e)
		{
			LoadServers();
			cboServer.Focus();
		}

		/// <summary>
		/// Runs on every close, including Cancel. It deletes an extracted backup, ignoring any
		/// error, and saves the file path as the next default, inserting record 1 first if it is
		/// missing.
		/// </summary>
		private void frmRestore_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (m_Unzipped)
			{
				if (File.Exists(m_fileName))
				{
					try {
						File.Delete(m_fileName);
					}
					catch { }
				}
			}

			if (fileName.Text.Length != 0)
			{
				AppData.SYS_Defaults definfo = new AppData.SYS_Defaults(AppUtils.CfgConnectionString);
				definfo.PK_IDRecord = 1;

				if (!definfo.SELECT())
					definfo.INSERT();

				definfo._defInPath = fileName.Text;
				definfo.UPDATE();
				definfo = null;
			}
		}

		/// <summary>
		/// Any selection change reloads the stored credentials, replacing whatever was typed.
		/// </summary>
		private void cboServer_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LoadInfo();
		}
		#endregion
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases designer components only on an explicit dispose, then lets the base form
			// clean up.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.cmdUndo = new System.Windows.Forms.Button();
            this.cmdNext = new System.Windows.Forms.Button();
            this.cmdPrevious = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lbWorking = new System.Windows.Forms.ToolStripStatusLabel();
            this.pBar = new System.Windows.Forms.ToolStripProgressBar();
            this.tabCtrl = new WizardPages();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.cmdLoadServers = new System.Windows.Forms.Button();
            this.cmdTestCnn = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.chkAppendAzn = new System.Windows.Forms.CheckBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.fileName = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cboServer = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmdBrowse = new System.Windows.Forms.Button();
            this.lbTitle = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.lbVersion = new System.Windows.Forms.Label();
            this.txtRagSociale = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtIDAzienda = new System.Windows.Forms.TextBox();
            this.lbIDAzienda = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.txtDatabase = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.statusStrip1.SuspendLayout();
            this.tabCtrl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabPage3.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.tabPage4.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdUndo
            // 
            this.cmdUndo.Location = new System.Drawing.Point(440, 203);
            this.cmdUndo.Name = "cmdUndo";
            this.cmdUndo.Size = new System.Drawing.Size(80, 25);
            this.cmdUndo.TabIndex = 8;
            this.cmdUndo.Text = "A&nnulla";
            this.cmdUndo.UseVisualStyleBackColor = true;
            this.cmdUndo.Click += new System.EventHandler(this.cmdUndo_Click);
            // 
            // cmdNext
            // 
            this.cmdNext.Location = new System.Drawing.Point(305, 203);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.Size = new System.Drawing.Size(80, 25);
            this.cmdNext.TabIndex = 7;
            this.cmdNext.Text = "&Avanti >";
            this.cmdNext.UseVisualStyleBackColor = true;
            this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
            // 
            // cmdPrevious
            // 
            this.cmdPrevious.Enabled = false;
            this.cmdPrevious.Location = new System.Drawing.Point(219, 203);
            this.cmdPrevious.Name = "cmdPrevious";
            this.cmdPrevious.Size = new System.Drawing.Size(80, 25);
            this.cmdPrevious.TabIndex = 6;
            this.cmdPrevious.Text = "< &Indietro";
            this.cmdPrevious.UseVisualStyleBackColor = true;
            this.cmdPrevious.Click += new System.EventHandler(this.cmdPrevious_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lbWorking,
            this.pBar});
            this.statusStrip1.Location = new System.Drawing.Point(0, 236);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(532, 22);
            this.statusStrip1.TabIndex = 9;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lbWorking
            // 
            this.lbWorking.Name = "lbWorking";
            this.lbWorking.Size = new System.Drawing.Size(171, 17);
            this.lbWorking.Text = "Aggiornamento dati in corso ...";
            this.lbWorking.Visible = false;
            // 
            // pBar
            // 
            this.pBar.Name = "pBar";
            this.pBar.Size = new System.Drawing.Size(338, 16);
            this.pBar.Visible = false;
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tabPage1);
            this.tabCtrl.Controls.Add(this.tabPage3);
            this.tabCtrl.Controls.Add(this.tabPage4);
            this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabCtrl.Location = new System.Drawing.Point(0, 0);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(532, 191);
            this.tabCtrl.TabIndex = 0;
            this.tabCtrl.TabStop = false;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tabPage1.Controls.Add(this.cmdLoadServers);
            this.tabPage1.Controls.Add(this.cmdTestCnn);
            this.tabPage1.Controls.Add(this.panel1);
            this.tabPage1.Controls.Add(this.chkAppendAzn);
            this.tabPage1.Controls.Add(this.txtPassword);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.txtUser);
            this.tabPage1.Controls.Add(this.fileName);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.cboServer);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.cmdBrowse);
            this.tabPage1.Controls.Add(this.lbTitle);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(524, 165);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "STEP1";
            // 
            // cmdLoadServers
            // 
            this.cmdLoadServers.Enabled = false;
            this.cmdLoadServers.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdLoadServers.Location = new System.Drawing.Point(490, 64);
            this.cmdLoadServers.Name = "cmdLoadServers";
            this.cmdLoadServers.Size = new System.Drawing.Size(24, 23);
            this.cmdLoadServers.TabIndex = 25;
            this.cmdLoadServers.TabStop = false;
            this.cmdLoadServers.Text = "...";
            this.cmdLoadServers.UseVisualStyleBackColor = true;
            this.cmdLoadServers.Click += new System.EventHandler(this.cmdLoadServers_Click);
            // 
            // cmdTestCnn
            // 
            this.cmdTestCnn.Location = new System.Drawing.Point(370, 117);
            this.cmdTestCnn.Name = "cmdTestCnn";
            this.cmdTestCnn.Size = new System.Drawing.Size(144, 23);
            this.cmdTestCnn.TabIndex = 24;
            this.cmdTestCnn.TabStop = false;
            this.cmdTestCnn.Text = "Verifica la connessione";
            this.cmdTestCnn.UseVisualStyleBackColor = true;
            this.cmdTestCnn.Click += new System.EventHandler(this.cmdTestCnn_Click);
            // 
            // panel1
            // 
            this.panel1.AllowDrop = true;
            this.panel1.BackColor = System.Drawing.Color.BlanchedAlmond;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(76, 155);
            this.panel1.TabIndex = 23;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::SyriFen.Properties.Resources.Misc_Database_3_icon;
            this.pictureBox1.Location = new System.Drawing.Point(10, 55);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(50, 50);
            this.pictureBox1.TabIndex = 14;
            this.pictureBox1.TabStop = false;
            // 
            // chkAppendAzn
            // 
            this.chkAppendAzn.AutoSize = true;
            this.chkAppendAzn.Location = new System.Drawing.Point(147, 145);
            this.chkAppendAzn.Name = "chkAppendAzn";
            this.chkAppendAzn.Size = new System.Drawing.Size(152, 17);
            this.chkAppendAzn.TabIndex = 22;
            this.chkAppendAzn.Text = "Ripristino azienda Diogene";
            this.chkAppendAzn.UseVisualStyleBackColor = true;
            this.chkAppendAzn.Visible = false;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(147, 119);
            this.txtPassword.MaxLength = 64;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(201, 20);
            this.txtPassword.TabIndex = 21;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(85, 119);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(56, 13);
            this.label7.TabIndex = 20;
            this.label7.Text = "Password:";
            // 
            // txtUser
            // 
            this.txtUser.Location = new System.Drawing.Point(147, 93);
            this.txtUser.MaxLength = 64;
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(201, 20);
            this.txtUser.TabIndex = 19;
            // 
            // fileName
            // 
            this.fileName.Location = new System.Drawing.Point(147, 40);
            this.fileName.Name = "fileName";
            this.fileName.Size = new System.Drawing.Size(337, 20);
            this.fileName.TabIndex = 12;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(85, 96);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(42, 13);
            this.label6.TabIndex = 18;
            this.label6.Text = "Utente:";
            // 
            // cboServer
            // 
            this.cboServer.FormattingEnabled = true;
            this.cboServer.Location = new System.Drawing.Point(147, 66);
            this.cboServer.MaxLength = 64;
            this.cboServer.Name = "cboServer";
            this.cboServer.Size = new System.Drawing.Size(337, 21);
            this.cboServer.TabIndex = 17;
            this.cboServer.SelectedIndexChanged += new System.EventHandler(this.cboServer_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(85, 69);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 13);
            this.label5.TabIndex = 16;
            this.label5.Text = "Server:";
            // 
            // cmdBrowse
            // 
            this.cmdBrowse.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdBrowse.Location = new System.Drawing.Point(490, 38);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new System.Drawing.Size(24, 23);
            this.cmdBrowse.TabIndex = 15;
            this.cmdBrowse.TabStop = false;
            this.cmdBrowse.Text = "...";
            this.cmdBrowse.UseVisualStyleBackColor = true;
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            // 
            // lbTitle
            // 
            this.lbTitle.AutoSize = true;
            this.lbTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbTitle.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lbTitle.Location = new System.Drawing.Point(85, 15);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(359, 13);
            this.lbTitle.TabIndex = 13;
            this.lbTitle.Text = "Selezionare il file di backup da ripristinare e impostare i dati di connessione.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(85, 43);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "File dati:";
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tabPage3.Controls.Add(this.panel2);
            this.tabPage3.Controls.Add(this.lbVersion);
            this.tabPage3.Controls.Add(this.txtRagSociale);
            this.tabPage3.Controls.Add(this.label2);
            this.tabPage3.Controls.Add(this.txtIDAzienda);
            this.tabPage3.Controls.Add(this.lbIDAzienda);
            this.tabPage3.Controls.Add(this.label4);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(524, 165);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "STEP2";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.BlanchedAlmond;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.pictureBox3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(76, 155);
            this.panel2.TabIndex = 7;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::SyriFen.Properties.Resources.people_icon;
            this.pictureBox3.Location = new System.Drawing.Point(10, 55);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(56, 50);
            this.pictureBox3.TabIndex = 0;
            this.pictureBox3.TabStop = false;
            // 
            // lbVersion
            // 
            this.lbVersion.AutoSize = true;
            this.lbVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbVersion.ForeColor = System.Drawing.Color.Firebrick;
            this.lbVersion.Location = new System.Drawing.Point(296, 43);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(153, 13);
            this.lbVersion.TabIndex = 6;
            this.lbVersion.Text = "(Versione database 0.0.0)";
            // 
            // txtRagSociale
            // 
            this.txtRagSociale.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtRagSociale.Location = new System.Drawing.Point(172, 66);
            this.txtRagSociale.MaxLength = 60;
            this.txtRagSociale.Name = "txtRagSociale";
            this.txtRagSociale.ReadOnly = true;
            this.txtRagSociale.Size = new System.Drawing.Size(342, 20);
            this.txtRagSociale.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(85, 69);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Ragione Sociale:";
            // 
            // txtIDAzienda
            // 
            this.txtIDAzienda.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtIDAzienda.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtIDAzienda.Location = new System.Drawing.Point(172, 40);
            this.txtIDAzienda.MaxLength = 7;
            this.txtIDAzienda.Name = "txtIDAzienda";
            this.txtIDAzienda.ReadOnly = true;
            this.txtIDAzienda.Size = new System.Drawing.Size(106, 20);
            this.txtIDAzienda.TabIndex = 3;
            // 
            // lbIDAzienda
            // 
            this.lbIDAzienda.AutoSize = true;
            this.lbIDAzienda.Location = new System.Drawing.Point(85, 43);
            this.lbIDAzienda.Name = "lbIDAzienda";
            this.lbIDAzienda.Size = new System.Drawing.Size(84, 13);
            this.lbIDAzienda.TabIndex = 2;
            this.lbIDAzienda.Text = "Codice Azienda:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.label4.Location = new System.Drawing.Point(85, 15);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(206, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Controllare  i dati dati aziendali di Diogene.";
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tabPage4.Controls.Add(this.panel3);
            this.tabPage4.Controls.Add(this.txtDatabase);
            this.tabPage4.Controls.Add(this.label8);
            this.tabPage4.Controls.Add(this.label3);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(524, 165);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "STEP3";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.BlanchedAlmond;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel3.Controls.Add(this.pictureBox4);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(3, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(76, 155);
            this.panel3.TabIndex = 13;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = global::SyriFen.Properties.Resources.finish_icon;
            this.pictureBox4.Location = new System.Drawing.Point(10, 55);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(50, 50);
            this.pictureBox4.TabIndex = 0;
            this.pictureBox4.TabStop = false;
            // 
            // txtDatabase
            // 
            this.txtDatabase.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtDatabase.Location = new System.Drawing.Point(147, 40);
            this.txtDatabase.MaxLength = 64;
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new System.Drawing.Size(266, 20);
            this.txtDatabase.TabIndex = 11;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(85, 43);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(56, 13);
            this.label8.TabIndex = 10;
            this.label8.Text = "Database:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.label3.Location = new System.Drawing.Point(85, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(261, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Impostare il nome con cui il database verrà ripristinato.";
            // 
            // frmRestore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(532, 258);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.cmdUndo);
            this.Controls.Add(this.cmdNext);
            this.Controls.Add(this.cmdPrevious);
            this.Controls.Add(this.tabCtrl);
            this.Name = "frmRestore";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmRestore";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmRestore_FormClosed);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tabCtrl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}
}
