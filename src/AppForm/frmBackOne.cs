/*
 * Dialog for backing up one database. The constructor shows built-in defaults, then overrides them
 * with record 1 of SYS_Backup when it exists. OK hands the form to BackExec, which gets the server
 * and database through SqlServer and SqlDatabase and the options through the internal controls.
 */
using System;
using System.Windows.Forms;
using SyriFen.AppCode;
using SyriFen.AppData;

namespace SyriFen.AppForm
{
	/// <summary>
	/// Backup di un solo database con le opzioni scelte
	/// </summary>
	public partial class frmBackOne : Form
	{
		private string m_SqlServer = string.Empty;
		private string m_SqlDatabase = string.Empty;

		public frmBackOne(string sqlServer, string sqlDatabase)
		{
			InitializeComponent();

			m_SqlServer = sqlServer;
			m_SqlDatabase = sqlDatabase;
			lbDatabase.Text = "Database '" + sqlDatabase + "' sul server '" + sqlServer + "'";

			// Opzioni predefinite come in BackExec, poi quelle registrate
			byte tNaming = 3;
			BackPath.Text = AppUtils.DefaultBakPath;

			SYS_Backup tb = new SYS_Backup(AppUtils.CfgConnectionString);
			tb.PK_IDRecord = 1;
			if (tb.SELECT())
			{
				fShrink.Checked = tb._fShrink;
				BackPath.Text = tb._BackPath;
				tNaming = tb._tNaming;
				CopyPath.Text = tb._CopyPath;
				fZIP.Checked = tb._fZIP;
				fDelAfter.Checked = tb._fDelAfter;
			}
			tb = null;

			// A stored naming value outside 1 to 3 leaves no option checked.
			optNaming1.Checked = (tNaming == 1);
			optNaming2.Checked = (tNaming == 2);
			optNaming3.Checked = (tNaming == 3);

			Form thisForm = this;
			AppUtils.SetFormTitle(ref thisForm, "Backup database");
		}

		public string SqlServer { get { return m_SqlServer; } }

		public string SqlDatabase { get { return m_SqlDatabase; } }

		private void cmdOK_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			// The backup runs in the BackExec constructor, and the object is not kept; the form
			// closes once it returns.
			new BackExec(this);
			Cursor.Current = Cursors.Default;
			Close();
		}

		private void cmdUndo_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
