/*
 * Loads the single settings record (id 1) into the form's controls when the form is built,
 * creating the record if it is missing, and writes the controls back when the user saves. Saving
 * first checks the paths and script files and validates the SMTP fields with VerifySMTP when the
 * report option is on. It then finds the database version from marker files under the server path
 * and runs GestOld or GestNew Read; only if that succeeds is the record updated. fRegistered links
 * the save to OnClosing so a completed save closes without a confirmation. The two CheckedChanged
 * handlers keep the SMTP panel and credential fields enabled and cleared in step with their
 * checkboxes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Mail;
using System.Windows.Forms;
using SyriFen.AppCode;
using SyriFen.AppData;


namespace SyriFen.AppForm
{
	public partial class frmSettings : Form
	{

		/// <summary>
		/// Set to true only after a successful save; while it is false, OnClosing asks the user to
		/// confirm before the form closes.
		/// </summary>
		bool fRegistered = false;


		public frmSettings() 
		{
			InitializeComponent();

			// Record 1 is the only settings row used; if SELECT finds nothing, INSERT creates it
			// and the id is assigned again so the second SELECT re-reads record 1.
			SYS_Settings dbe = new SYS_Settings(AppUtils.CfgConnectionString);
			dbe.PK_IDRecord = 1;
			if (!dbe.SELECT())
            {
				dbe.INSERT();
				dbe.PK_IDRecord = 1;
				dbe.SELECT();
			}

			ServerPath.Text = dbe._ServerPath;
			CreateScript.Text = dbe._CreateScript;
			UpdateScript.Text = dbe._UpdateScript;
			fOnLoadUpd.Checked = dbe._fOnLoadUpd;
			// Setting this to true fires SmtpSendLog_CheckedChanged, which writes "25" into
			// SmtpPort; the stored port assigned two lines below then replaces it, so this order
			// matters.
			SmtpSendLog.Checked = dbe._SmtpSendLog;
			SmtpServer.Text = dbe._SmtpServer;
			SmtpPort.Text = ValueConverter.ToString(dbe._SmtpPort);
			SmtpSSL.Checked = dbe._SmtpSSL;
			// Setting this to true fires SmtpAuthentication_CheckedChanged, which enables the user
			// and password boxes before they are filled on the next lines.
			SmtpAuthentication.Checked = dbe._SmtpAuthentication;
			SmtpUser.Text = dbe._SmtpUser;
			SmtpPassword.Text = dbe._SmtpPassword;
			SmtpFrom.Text = dbe._SmtpFrom;
			SmtpDisplayName.Text = dbe._SmtpDisplayName;
			SmtpTo.Text = dbe._SmtpTo;

			 
			dbe = null;

			// A stored false leaves the checkbox at its default, so no CheckedChanged event fires
			// and the panel and credential boxes must be disabled here instead.
			if (!SmtpSendLog.Checked) panelSmtp.Enabled = false;

			if (!SmtpAuthentication.Checked) { SmtpUser.Enabled = false; SmtpPassword.Enabled = false; }

			Form thisForm = this;
			AppUtils.SetFormTitle(ref thisForm, "Configurazione sistema"); 
		}


		/// <summary>
		/// Checks run in a fixed order and stop at the first failure, which shows a warning and
		/// focuses the offending field; true is returned only when every check passes.
		/// </summary>
		private bool VerifySMTP() 
		{
			if (SmtpFrom.Text.Length == 0) {
				AppUtils.DoMsg("ATTENZIONE, indirizzo e-mail del mittente obbligatorio !", MessageBoxIcon.Warning);
				SmtpFrom.Focus();
				return false;
			}
			else if (! RegexUtilities.IsValidEmail(SmtpFrom.Text)) {
				AppUtils.DoMsg("ATTENZIONE, indirizzo e-mail del mittente non valido !", MessageBoxIcon.Warning);
				SmtpFrom.Focus();
				return false;
			}
			else if (SmtpTo.Text.Length == 0) {
				AppUtils.DoMsg("ATTENZIONE, indirizzo e-mail del destinatario obbligatorio !", MessageBoxIcon.Warning);
				SmtpTo.Focus();
				return false;
			}
			else if (SmtpServer.Text.Length == 0) {
				AppUtils.DoMsg("ATTENZIONE, dell'Host o IP del server SMTP obbligatorio !", MessageBoxIcon.Warning);
				SmtpServer.Focus();
				return false;
			}
			else {
				string[] arrayDest = SmtpTo.Text.Split(';');
				for (int i = 0; i < arrayDest.Length; i++)
				{
					//la stringa viene tokenizzata in base al punto e virgola ...
					if (!RegexUtilities.IsValidEmail(arrayDest[i]))
					{
						AppUtils.DoMsg("ATTENZIONE, indirizzo e-mail del destinatario non valido !", MessageBoxIcon.Warning);
						SmtpTo.Focus();
						return false;
					}
				}

				// User and password are required only when authentication is ticked.
				if (SmtpAuthentication.Checked) 
				{
					if (SmtpUser.Text.Length == 0) {
						AppUtils.DoMsg("ATTENZIONE, nome dell'utente di autenticazione obbligatorio !", MessageBoxIcon.Warning);
						SmtpUser.Focus();
						return false;
					}
					if (SmtpPassword.Text.Length == 0) {
						AppUtils.DoMsg("ATTENZIONE, password di autenticazione obbligatoria !", MessageBoxIcon.Warning);
						SmtpPassword.Focus();
						return false;
					}
				}
				return true;
			}
		}


		private void cmdBrowse_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog browserDlg = new FolderBrowserDialog();
			browserDlg.Description = "Selezionare il percorso server di Diogene:";
			if (browserDlg.ShowDialog() == DialogResult.OK) ServerPath.Text = browserDlg.SelectedPath;
			browserDlg = null;
		}


		/// <summary>
		/// Runs for every close, including the Close() at the end of cmdUpdate_Click; fRegistered
		/// is set just before that call, so a successful save closes without the question, and
		/// answering No cancels the close.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if (!fRegistered) 
			{
				if (AppUtils.DoMsg("Abbandonare l'elaborazione ?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) e.Cancel = true;
			}
		}


		private void cmdClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}


		private void cmdUpdate_Click(object sender, EventArgs e)
		{

			Cursor.Current = Cursors.WaitCursor;

			if (ServerPath.Text.Length == 0) 
			{
				AppUtils.DoMsg("ATTENZIONE, percorso server Diogene obbigatorio !", MessageBoxIcon.Warning);
				ServerPath.Focus();
			}
			else if (CreateScript.Text.Length == 0) 
			{
				AppUtils.DoMsg("ATTENZIONE, nome dello script di creazione database obbligatorio !", MessageBoxIcon.Warning);
				CreateScript.Focus();
			}
			else if (UpdateScript.Text.Length == 0) 
			{
				AppUtils.DoMsg("ATTENZIONE, nome dello script di aggiornamento database obbligatorio !", MessageBoxIcon.Warning);
				UpdateScript.Focus();
			}
			else if (! File.Exists(AppUtils.PathCombine(AppUtils.Path(), CreateScript.Text))) 
			{
				AppUtils.DoMsg("ATTENZIONE, nome dello script di creazione database non valido !", MessageBoxIcon.Warning);
				CreateScript.Focus();
			}
			else if (! File.Exists(AppUtils.PathCombine(AppUtils.Path(), UpdateScript.Text))) 
			{
				AppUtils.DoMsg("ATTENZIONE, nome dello script di aggiornamento database non valido !", MessageBoxIcon.Warning);
				UpdateScript.Focus();
			}
			else
            {

				if (SmtpSendLog.Checked) {
					if (!VerifySMTP()) return;
				}

                //
                //Scopre la versione del database
                //

                int iVersion = 0;
                bool fRead = false;

                // DBVersion2 is tested first, so if both marker files exist under ServerPath the
                // version is 2; if neither exists the save stops with an error.
                if (File.Exists(AppUtils.PathCombine(ServerPath.Text, AppUtils.DBVersion2))) iVersion = 2;
                else if (File.Exists(AppUtils.PathCombine(ServerPath.Text, AppUtils.DBVersion3))) iVersion = 3;

                if (iVersion == 0) 
				{
					AppUtils.DoMsg("ATTENZIONE, percorso procedura server Diogene non valido !", MessageBoxIcon.Error);
					return;
				}
				else
                {
					if (iVersion == 2)
					{
						fRead = new GestOld(ServerPath.Text).Read();
					}
					else if (iVersion == 3) 
						{
							fRead = new GestNew(ServerPath.Text).Read();
						}

					// A false Read ends the save here, leaving the stored settings untouched and
					// the form open.
					if (!fRead) return;
				}

				// An empty port is stored as null; otherwise the text is stored as entered.
				object objSmtpPort = null;
				if (SmtpPort.Text.Length != 0) objSmtpPort = SmtpPort.Text;

				SYS_Settings dbe = new SYS_Settings(AppUtils.CfgConnectionString);
				dbe.PK_IDRecord = 1;
				// Record 1 is created if missing so that the UPDATE below has a row to write.
				if (!dbe.SELECT()) dbe.INSERT();
				dbe._ServerPath = ServerPath.Text;
				dbe._CreateScript = CreateScript.Text;
				dbe._UpdateScript = UpdateScript.Text;
				dbe._fOnLoadUpd = fOnLoadUpd.Checked;
				// The version detected above is saved with the paths, so it always matches the
				// ServerPath being stored.
				dbe._IDVersion = iVersion;
				dbe._SmtpSendLog = SmtpSendLog.Checked;
				dbe._SmtpServer = SmtpServer.Text;
				dbe._SmtpPort = objSmtpPort;
				dbe._SmtpSSL = SmtpSSL.Checked;
				dbe._SmtpAuthentication = SmtpAuthentication.Checked;
				dbe._SmtpUser = SmtpUser.Text;
				dbe._SmtpPassword = SmtpPassword.Text;
				dbe._SmtpFrom = SmtpFrom.Text;
				dbe._SmtpDisplayName = SmtpDisplayName.Text;
				dbe._SmtpTo = SmtpTo.Text;
				dbe.UPDATE();
				dbe = null;


				Cursor.Current = Cursors.Default;
				fRegistered = true;
				Close();
			}
		}


		private void cmdHelp_Click(object sender, EventArgs e)
		{
			AppUtils.About();
		}


		/// <summary>
		/// Unticking clears every SMTP field and disables the credential boxes so no old values are
		/// saved with the option off; ticking pre-fills the port with 25.
		/// </summary>
		private void SmtpSendLog_CheckedChanged(object sender, EventArgs e) 
		{
			panelSmtp.Enabled = SmtpSendLog.Checked;
			if (!SmtpSendLog.Checked)
            {
				SmtpServer.Text = string.Empty;
				SmtpPort.Text = string.Empty;
				SmtpSSL.Checked = false;
				SmtpAuthentication.Checked = false;
				SmtpUser.Text = string.Empty;
				SmtpPassword.Text = string.Empty;
				SmtpFrom.Text = string.Empty;
				SmtpDisplayName.Text = string.Empty;
				SmtpTo.Text = string.Empty;
				SmtpUser.Enabled = false;
				SmtpPassword.Enabled = false;
			}
			else
            {
				SmtpPort.Text = "25";
			}
		}


		/// <summary>
		/// Unticking also clears user and password, so credentials are never kept while
		/// authentication is off.
		/// </summary>
		private void SmtpAuthentication_CheckedChanged(object sender, EventArgs e) 
		{
			SmtpUser.Enabled = SmtpAuthentication.Checked;
			SmtpPassword.Enabled = SmtpAuthentication.Checked;

			if (!SmtpAuthentication.Checked) { SmtpUser.Text = string.Empty; SmtpPassword.Text = string.Empty; }
		}


		/// <summary>
		/// Uses the same validation as a save, then sends one message with the current field
		/// values; any exception is shown to the user, and the message and client are disposed in
		/// every case.
		/// </summary>
		private void cmdTest_Click(object sender, EventArgs e)
		{
			if (!VerifySMTP()) return;

			Cursor.Current = Cursors.WaitCursor;

			
			MailMessage SmtpMessage = new MailMessage();
			SmtpClient SmtpMail = null;

			try
			{

				string fromAddress = string.Empty;
				// With a display name the From address takes the form "Name <addr>"; without one
				// the bare address is used.
				if (SmtpDisplayName.Text.Length != 0)
					fromAddress = SmtpDisplayName.Text + " <" + SmtpFrom.Text + ">";
				else
					fromAddress = SmtpFrom.Text;


				SmtpMail = new SmtpClient(SmtpServer.Text);


				SmtpMessage.From = new MailAddress(fromAddress);

				string[] arrayDest = SmtpTo.Text.Split(';');
				for (int i = 0; i < arrayDest.Length; i++)
					//la stringa viene tokenizzata in base al punto e virgola ...
					SmtpMessage.To.Add(arrayDest[i]);


				SmtpMessage.Subject = "Messaggio di prova";


				SmtpMessage.Body = "Questo è un messaggio di prova da " + AppUtils.GetTitle();


				// The port is overridden only when the box has text; otherwise the SmtpClient
				// keeps its own default.
				if (SmtpPort.Text.Length != 0) SmtpMail.Port = ValueConverter.Int(SmtpPort.Text);


				if (SmtpAuthentication.Checked) 
					SmtpMail.Credentials = new System.Net.NetworkCredential(SmtpUser.Text, SmtpPassword.Text);


				if (SmtpSSL.Checked) SmtpMail.EnableSsl = true;


				SmtpMail.Send(SmtpMessage);


				AppUtils.DoMsg("Messaggio inviato con successo !");

			}
			catch (System.Exception eException) 
			{
				AppUtils.DoMsgErr(eException.Message);
			}
			finally 
			{
				if (SmtpMessage != null) SmtpMessage.Dispose();
				if (SmtpMail != null) SmtpMail.Dispose();
			}


			Cursor.Current = Cursors.Default;
		}



		private void cmdScriptNew_Click(object sender, EventArgs e)
		{
			// The filter lists .sql files first, then all files; the CreateScript box is passed as
			// the target control.
			AppUtils.OpenFileDialog("File di script (*.sql)|*.sql|Tutti i file (*.*)|*.*", CreateScript);
		}

		private void cmdScriptUpd_Click(object sender, EventArgs e)
		{
			// Same dialog as cmdScriptNew_Click, targeting the UpdateScript box.
			AppUtils.OpenFileDialog("File di script (*.sql)|*.sql|Tutti i file (*.*)|*.*", UpdateScript);
		}



		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Disposes the components container when it exists and disposing is true, then lets the
		/// base Form release its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) 
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		
	}

}
