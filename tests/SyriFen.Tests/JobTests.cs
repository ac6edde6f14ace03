/*
 * Drives the program's forms and data classes end to end, one test per job, against the shared
 * server and the Jet files that AppTest rebuilds. Forms are created directly and operated through
 * Ui: controls are found by name with Ui.Get, handlers run through Ui.Click, and message boxes are
 * read from Ui.Messages, which must be cleared with Ui.Reset between steps that each expect their
 * own messages. The static helpers fill the settings, export and restore forms with the same
 * values in every test. Results are checked by querying the server through Env and the Jet files
 * through the record classes; each test that creates databases or admin rows removes them in a
 * finally block, so the next test sees the sample data unchanged.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SyriFen.AppCode;
using SyriFen.AppData;
using SyriFen.AppForm;
using Xunit;

namespace SyriFen.Tests
{
	/// <summary>One test for each job of DESIGN.md (J1..J11), from its start as the program joins it.</summary>
	public class JobTests : AppTest
	{
		/// <summary>
		/// Env is taken only so that xUnit attaches the collection fixture; the base reads Env's
		/// static fields.
		/// </summary>
		public JobTests(Env env) : base(env) { }

		internal static Control C(object form, string name) { return Ui.Get<Control>(form, name); }
		internal static CheckBox Chk(object form, string name) { return Ui.Get<CheckBox>(form, name); }

		/// <summary>
		/// Fills in the server folder and both script paths; nothing is saved until cmdUpdate_Click
		/// runs.
		/// </summary>
		internal static frmSettings Settings(string serverPath)
		{
			var f = new frmSettings();
			C(f, "ServerPath").Text = serverPath;
			C(f, "CreateScript").Text = Env.Script("create.sql");
			C(f, "UpdateScript").Text = Env.Script("update.sql");
			return f;
		}

		/// <summary>
		/// Picks the company by code, a year range and an output folder, then clears the date-time
		/// option so the ZIP name is predictable; it returns the path the export should write, e.g.
		/// Tmp/AA00001.ZIP.
		/// </summary>
		internal static string Export(string company, string from, string to, string folder)
		{
			var f = new aznExport();
			Ui.Get<ComboBox>(f, "cboAzienda").SelectedValue = company;
			C(f, "iAnno").Text = from; C(f, "eAnno").Text = to; C(f, "filePosition").Text = folder;
			Chk(f, "fAddDateTime").Checked = false;
			Ui.Click(f, "cmdOK_Click");
			return Path.Combine(folder, company + ".ZIP");
		}

		/// <summary>
		/// Fills in file, server and login, presses Next once, and returns the form so the test can
		/// check which page it reached.
		/// </summary>
		internal static frmRestore Restore(AppUtils.RestoreType type, string file, string password = Env.Password)
		{
			var f = new frmRestore(type);
			C(f, "fileName").Text = file; C(f, "cboServer").Text = Env.Server; C(f, "txtUser").Text = Env.User; C(f, "txtPassword").Text = password;
			Ui.Click(f, "cmdNext_Click");
			return f;
		}

		internal static int Page(frmRestore f) { return Ui.Get<TabControl>(f, "tabCtrl").SelectedIndex; }

		[Fact]
		public void J1_settings_read_the_companies_of_a_version_3_then_a_version_2_server()
		{
			var f = Settings(Env.V3);
			// The help click shows exactly one message, headed by the version text read from the
			// folder.
			Ui.Click(f, "cmdHelp_Click");
			Assert.StartsWith("GESTIONE DATI \"Diogene 3.0.0\"", Assert.Single(Ui.Messages));
			// Cleared so that the update step is checked against its own messages only.
			Ui.Reset();
			Ui.Click(f, "cmdUpdate_Click");
			Assert.Empty(Ui.Messages);
			var s = new SYS_Settings(AppUtils.CfgConnectionString) { PK_IDRecord = 1 };
			Assert.True(s.SELECT());
			Assert.Equal(Env.V3, s._ServerPath);
			Assert.Equal(Env.Script("update.sql"), s._UpdateScript);
			Assert.Equal(3, Convert.ToInt32(s._IDVersion));
			// The version 3 read brings in each company with its code, name, login and both flags
			// set.
			var z = Database("ZALMERO_00001");
			Assert.Equal(new object[] { "AA00001", "ZALMERO SRL", "sa", "Diogene3!", true, true },
				new object[] { z._IDAzienda, z._RagSoc, z._SQLUser, z._SQLPassw, z._fAuto, z._fSelect });
			Assert.Equal("SA00002", Database("SAI_00002")._IDAzienda);
			// The selection is cleared and the password changed so the version 2 read below shows
			// what it overwrites: the password comes back from the server data while _fSelect
			// stays false.
			z._fSelect = false; z._SQLPassw = "vecchia"; z.UPDATE();

			// A new form shows the saved folder, which proves the first update stored it.
			f = new frmSettings();
			Assert.Equal(Env.V3, C(f, "ServerPath").Text);
			C(f, "ServerPath").Text = Env.V2;
			Ui.Click(f, "cmdUpdate_Click");
			Assert.Empty(Ui.Messages);
			Assert.True(s.SELECT());
			Assert.Equal(2, Convert.ToInt32(s._IDVersion));
			Assert.Equal(Env.V2, s._ServerPath);
			z = Database("ZALMERO_00001");
			Assert.Equal(new object[] { "AA00001", "ZALMERO SRL", "Diogene3!", false }, new object[] { z._IDAzienda, z._RagSoc, z._SQLPassw, z._fSelect });
			Assert.Equal("SAI SPA", Database("SAI_00002")._RagSoc);
			// Still two rows: the second read updates the existing companies rather than adding
			// duplicates.
			Assert.Equal(2, Convert.ToInt32(Jet("SELECT COUNT(*) FROM SYS_Databases")));
		}

		[Fact]
		public void J2_settings_test_message_reaches_the_SMTP_server()
		{
			using (var smtp = new Smtp())
			{
				var f = new frmSettings();
				C(f, "SmtpServer").Text = "127.0.0.1"; C(f, "SmtpPort").Text = smtp.Port.ToString();
				// The To field holds two addresses separated by ';', and both must appear in the
				// single recorded message.
				C(f, "SmtpFrom").Text = "backup@syrifen.it"; C(f, "SmtpDisplayName").Text = "SyriFen"; C(f, "SmtpTo").Text = "uno@syrifen.it;due@syrifen.it";
				Ui.Click(f, "cmdTest_Click");
				Assert.Equal(new[] { "Messaggio inviato con successo !" }, Ui.Messages);
				string m = Assert.Single(smtp.Messages);
				Assert.Contains("Subject: Messaggio di prova", m);
				Assert.Contains("uno@syrifen.it", m); Assert.Contains("due@syrifen.it", m);
				Assert.Contains("backup@syrifen.it", m);
			}
		}

		[Fact]
		public void J3_export_writes_a_zip_of_the_chosen_years()
		{
			Setup(3);
			// Catalog entry whose delete keeps only the CNT_PNotaHD rows with a year inside the
			// export's bounds.
			Catalog("CNT_PNotaHD", "DELETE FROM CNT_PNotaHD WHERE AnnoComp NOT BETWEEN [iAnno] AND [eAnno]");
			// Counted before the export and compared after it, to show the export leaves no extra
			// database on the server.
			int databases = Env.Rows("master", "SELECT name FROM sysdatabases").Count;
			string zip = Export("AA00001", "2023", "2024", Tmp);
			Assert.Equal(new[] { "E' stato generato il file '" + zip + "' !" }, Ui.Messages);
			// Only the ZIP remains; the .BAK it wraps is not left next to it.
			Assert.False(File.Exists(Path.ChangeExtension(zip, ".BAK")));
			string bak = Unzip(zip);
			Assert.Equal("AA00001.BAK", Path.GetFileName(bak));
			var h = Header(bak);
			// The export names its backup code|version, with two parts.
			Assert.Equal("AA00001|3.0.0", h[0]);
			Assert.Equal("ZALMERO SRL", h[1]);
			Assert.Equal(databases, Env.Rows("master", "SELECT name FROM sysdatabases").Count);
			try
			{
				// Restored under a throwaway name, which the finally block drops even when an
				// assertion fails.
				RestoreAs(bak, "J3_CHECK");
				// Only 2023 and 2024 survive the catalog delete, four rows in all.
				Assert.Equal(new object[] { 2023, 2024 }, Env.Rows("J3_CHECK", "SELECT DISTINCT AnnoComp FROM CNT_PNotaHD ORDER BY AnnoComp").Select(r => (object)Convert.ToInt32(r[0])));
				Assert.Equal(4, Convert.ToInt32(Env.Scalar("J3_CHECK", "SELECT COUNT(*) FROM CNT_PNotaHD")));
				// One view row for each remaining year, with each value trimmed and joined by
				// spaces.
				Assert.Equal(new[] { "AA00001 2023 3", "AA00001 2024 1" },
					Env.Rows("J3_CHECK", "SELECT IDAzienda, AnnoComp, UltimaReg FROM vw_IMPCOGE ORDER BY AnnoComp").Select(r => string.Join(" ", r.Select(v => v.ToString().Trim()))));
				Assert.Equal(0, Convert.ToInt32(Env.Scalar("J3_CHECK", "SELECT COUNT(*) FROM TBL_AnagAzienda")));
			}
			finally { Env.Drop("J3_CHECK"); }
			var d = new SYS_Defaults(AppUtils.CfgConnectionString) { PK_IDRecord = 1 };
			Assert.True(d.SELECT());
			// The export form saves its year range and folder as defaults in record 1.
			Assert.Equal(new[] { "2023", "2024", Tmp }, new[] { d._defiAnno, d._defeAnno, d._defOutPath });
		}

		[Fact]
		public void J4_restore_wizard_restores_a_backup_under_a_new_name()
		{
			Setup(2);
			string bak = Path.Combine(Tmp, "zalmero.bak");
			// WITH INIT overwrites any earlier sets, so the file holds only this backup.
			Env.Exec("master", "BACKUP DATABASE ZALMERO_00001 TO DISK = '" + bak + "' WITH INIT");
			try
			{
				var f = Restore(AppUtils.RestoreType.Database, bak);
				Assert.Empty(Ui.Messages);
				// A database restore opens straight on page index 2, with the original database
				// name proposed.
				Assert.Equal(2, Page(f));
				Assert.Equal("ZALMERO_00001", C(f, "txtDatabase").Text);
				C(f, "txtDatabase").Text = "COPIA_00001";
				Ui.Click(f, "cmdNext_Click");
				// The \r separators put code, name and the success text on separate lines of one
				// message.
				Assert.Equal(new[] { "Codice: AA00001\rAzienda: ZALMERO SRL\r\rDatabase ripristinato con successo !" }, Ui.Messages);
				Assert.Equal(7, Convert.ToInt32(Env.Scalar("COPIA_00001", "SELECT COUNT(*) FROM CNT_PNotaHD")));
				Assert.Equal("Fattura 7", Env.Scalar("COPIA_00001", "SELECT Descrizione FROM CNT_PNotaHD WHERE AnnoComp = 2025"));
				// The source database still has its seven rows.
				Assert.Equal(7, Convert.ToInt32(Env.Scalar("ZALMERO_00001", "SELECT COUNT(*) FROM CNT_PNotaHD")));

				// a backup holding a second data file: each file is moved to one of its own
				string two = Path.Combine(Tmp, "two.bak");
				// The copy lists one more data file but keeps the same data block.
				AddFile(bak, two, "ZALMERO_00001_2", @"C:\MSSQL\DATA\ZALMERO_00001_2.ndf", "D");
				Ui.Reset();
				f = Restore(AppUtils.RestoreType.Database, two);
				C(f, "txtDatabase").Text = "COPIA_00002";
				Ui.Click(f, "cmdNext_Click");
				Assert.Equal(new[] { "Codice: AA00001\rAzienda: ZALMERO SRL\r\rDatabase ripristinato con successo !" }, Ui.Messages);
				// The same seven rows arrive through the backup that lists two files.
				Assert.Equal(7, Convert.ToInt32(Env.Scalar("COPIA_00002", "SELECT COUNT(*) FROM CNT_PNotaHD")));
			}
			finally { Env.Drop("COPIA_00001"); Env.Drop("COPIA_00002"); }
		}

		[Fact]
		public void J5_import_restores_runs_the_update_script_and_registers_the_company()
		{
			// Setting an update script makes the restore run it on the imported database.
			Setup(3, Env.Script("update.sql"));
			Catalog("CNT_PNotaHD", "DELETE FROM CNT_PNotaHD WHERE AnnoComp NOT BETWEEN [iAnno] AND [eAnno]");
			// Exports only the year 2024 of SA00002.
			string zip = Export("SA00002", "2024", "2024", Tmp);
			// Drops the export's message so the restore is checked against its own messages.
			Ui.Reset();
			try
			{
				// An accounting-years restore from the ZIP stops on page 1 and shows code, name
				// and version read from the backup.
				var f = Restore(AppUtils.RestoreType.AnniContabili, zip);
				Assert.Empty(Ui.Messages);
				Assert.Equal(1, Page(f));
				Assert.Equal(new[] { "SA00002", "SAI SPA", "(Versione database: 3.0.0)" }, new[] { C(f, "txtIDAzienda").Text, C(f, "txtRagSociale").Text, C(f, "lbVersion").Text });
				Ui.Click(f, "cmdNext_Click");
				Assert.Equal(2, Page(f));
				Assert.Equal("SAI_00002", C(f, "txtDatabase").Text);
				C(f, "txtDatabase").Text = "SAI_IMPORT";
				Ui.Click(f, "cmdNext_Click");
				Assert.Equal(new[] { "Codice: SA00002\rAzienda: SAI SPA\r\rDatabase ripristinato con successo !" }, Ui.Messages);
				Assert.Equal(new object[] { 2024 }, Env.Rows("SAI_IMPORT", "SELECT DISTINCT AnnoComp FROM CNT_PNotaHD").Select(r => (object)Convert.ToInt32(r[0])));
				// A 3.0.1 row in SYS_Versione shows the update script ran after the restore.
				Assert.Equal("3.0.1", Env.Scalar("SAI_IMPORT", "SELECT TOP 1 Versione FROM SYS_Versione ORDER BY IDrec DESC"));
				// The import registers one new connection, 0003, whose password is stored as
				// cript.CriptString of the login password.
				var c = Env.Rows("DIOGENE_ADM", "SELECT IDConnect, SQLServer, SQLUser, SQLPassw FROM ADM_Connections WHERE SQLDBName = 'SAI_IMPORT'").Single();
				Assert.Equal(new object[] { "0003", Env.Server, "sa", cript.CriptString(Env.Password) }, c.Select(v => (object)v.ToString().Trim()));
				// The company's area now points at the new connection.
				Assert.Equal("0003", Env.Scalar("DIOGENE_ADM", "SELECT IDConnect FROM ADM_Aree WHERE IDArea = 'SA00002'").ToString().Trim());
				Assert.Equal("SA00002", Database("SAI_IMPORT")._IDAzienda);
				// The source database keeps its two rows.
				Assert.Equal(2, Env.Rows("SAI_00002", "SELECT * FROM CNT_PNotaHD").Count);
			}
			finally
			{
				// Points the area back at connection 0002 and deletes every connection above it,
				// so the admin data is as the sample had it.
				Env.Exec("DIOGENE_ADM", "UPDATE ADM_Aree SET IDConnect = '0002' WHERE IDArea = 'SA00002'");
				Env.Exec("DIOGENE_ADM", "DELETE FROM ADM_Connections WHERE IDConnect > '0002'");
				Env.Drop("SAI_IMPORT");
			}
		}

		[Fact]
		public void J6_automatic_backup_saves_each_selected_database_and_mails_the_log()
		{
			using (var smtp = new Smtp())
			{
				Setup(3, smtp: smtp);
				// Naming 1 gives files named after the database, as checked below.
				Backup(Tmp, 1);
				// The automatic backup runs inside the constructor, and Error reports whether it
				// failed.
				var b = new BackExec(false);
				Assert.False(b.Error);
				Assert.Empty(Ui.Messages);
				Assert.True(File.Exists(Path.Combine(Tmp, "SAI_00002.BAK")));
				Assert.True(File.Exists(Path.Combine(Tmp, "ZALMERO_00001.BAK")));
				// The log numbers each database's entry (001, 002) and puts OK after a blank line.
				Assert.Contains("001 - BACKUP DEL DATABASE 'SAI_00002' SUL SERVER '" + Env.Server + "'\n\nOK", Log);
				Assert.Contains("002 - BACKUP DEL DATABASE 'ZALMERO_00001' SUL SERVER '" + Env.Server + "'\n\nOK", Log);
				// One mail carries the log, with SyriFen.Log named in its text.
				string m = Assert.Single(smtp.Messages);
				Assert.Contains("Subject: File di LOG del backup di Diogene 3.0.0", m);
				Assert.Contains("SyriFen.Log", m);
				Assert.Contains("admin@syrifen.it", m);
			}
		}

		[Fact]
		public void J7_backup_of_one_database_with_copy_zip_and_delete_after()
		{
			Setup(3);
			// Naming 3 is stored so the form's defaults can be checked before they are overridden.
			Backup(Tmp, 3);
			var f = new frmBackOne(Env.Server, "ZALMERO_00001");
			Assert.Equal(Tmp, C(f, "BackPath").Text);
			Assert.True(Ui.Get<RadioButton>(f, "optNaming3").Checked);
			string back = Path.Combine(Tmp, "bak"), copy = Path.Combine(Tmp, "copy");
			Directory.CreateDirectory(back); Directory.CreateDirectory(copy);
			// Overrides the stored options with separate backup and copy folders, plus ZIP and
			// delete-after.
			C(f, "BackPath").Text = back; C(f, "CopyPath").Text = copy; Chk(f, "fZIP").Checked = true; Chk(f, "fDelAfter").Checked = true;
			Ui.Get<RadioButton>(f, "optNaming1").Checked = true;
			Ui.Click(f, "cmdOK_Click");
			Assert.Empty(Ui.Messages);
			// Delete-after leaves the backup folder empty, and the copy folder holds only the ZIP.
			Assert.Empty(Directory.GetFiles(back));
			Assert.Equal(new[] { "ZALMERO_00001.ZIP" }, Directory.GetFiles(copy).Select(Path.GetFileName));
			// The backup job adds the database name as a third part of the backup name, unlike the
			// export.
			Assert.Equal("AA00001|3.0.0|ZALMERO_00001", Header(Unzip(Path.Combine(copy, "ZALMERO_00001.ZIP")))[0]);
			// Trailing newlines are cut back and replaced by exactly two, so the check only needs
			// OK to close the last log entry.
			Assert.EndsWith("OK\n\n", Log.TrimEnd('\n') + "\n\n");

			// a later run with the same name replaces the previous copy
			File.WriteAllText(Path.Combine(copy, "ZALMERO_00001.BAK"), "copia precedente");
			// A second run without ZIP, into a copy folder that already holds a file of that name;
			// reading a real header from it shows the file was replaced.
			f = new frmBackOne(Env.Server, "ZALMERO_00001");
			C(f, "BackPath").Text = back; C(f, "CopyPath").Text = copy; Ui.Get<RadioButton>(f, "optNaming1").Checked = true;
			Ui.Click(f, "cmdOK_Click");
			Assert.Empty(Ui.Messages);
			Assert.Equal("AA00001|3.0.0|ZALMERO_00001", Header(Path.Combine(copy, "ZALMERO_00001.BAK"))[0]);
		}

		[Fact]
		public void J8_backup_of_one_database_with_the_stored_options()
		{
			Setup(3);
			Backup(Tmp, 1, shrink: true);
			// Backs up one database using the options stored in record 1: naming 1 and shrink.
			var b = new BackExec(Env.Server, "SAI_00002");
			Assert.False(b.Error);
			Assert.Empty(Ui.Messages);
			var h = Header(Path.Combine(Tmp, "SAI_00002.BAK"));
			Assert.Equal(new[] { "SA00002|3.0.0|SAI_00002", "SAI SPA", "SAI_00002" }, h);
			Assert.Contains("OK", Log);
		}

		[Fact]
		public void J9_records_of_the_Jet_files()
		{
			// Each record class goes round the same cycle: INSERT, SELECT into a fresh instance,
			// UPDATE, SELECT again, DELETE, then a SELECT that must fail.
			string cfg = AppUtils.CfgConnectionString;
			var s = new SYS_Settings(cfg) { PK_IDRecord = 1, _ServerPath = "/srv", _SmtpPort = "25", _IDVersion = 3, _SmtpTo = "a@b.it" };
			Assert.Equal(1, s.INSERT());
			s = new SYS_Settings(cfg) { PK_IDRecord = 1 };
			Assert.True(s.SELECT());
			// SmtpPort and IDVersion are compared as strings.
			Assert.Equal(new object[] { "/srv", "25", "3", "a@b.it" }, new object[] { s._ServerPath, s._SmtpPort.ToString(), s._IDVersion.ToString(), s._SmtpTo });
			s._ServerPath = "/nuovo"; Assert.Equal(1, s.UPDATE()); Assert.True(s.SELECT()); Assert.Equal("/nuovo", s._ServerPath);
			Assert.Equal(1, s.DELETE()); Assert.False(s.SELECT());

			var d = new SYS_Defaults(cfg) { PK_IDRecord = 1, _defiAnno = "20231", _defInPath = "/in" };
			// A stored "20231" reads back as "2023", its first four characters.
			Assert.Equal(1, d.INSERT()); Assert.True(d.SELECT()); Assert.Equal("2023", d._defiAnno);
			d._defAddDateTime = true; Assert.Equal(1, d.UPDATE()); Assert.True(d.SELECT()); Assert.True(d._defAddDateTime);
			Assert.Equal(1, d.DELETE()); Assert.False(d.SELECT());

			var b = new SYS_Backup(cfg) { PK_IDRecord = 1, _tNaming = 2, _BackPath = "/bak" };
			Assert.Equal(1, b.INSERT()); b = new SYS_Backup(cfg) { PK_IDRecord = 1 }; Assert.True(b.SELECT()); Assert.Equal(2, b._tNaming);
			b._fZIP = true; Assert.Equal(1, b.UPDATE()); Assert.True(b.SELECT()); Assert.True(b._fZIP); Assert.Equal("/bak", b._BackPath);
			Assert.Equal(1, b.DELETE()); Assert.False(b.SELECT());

			var db = new SYS_Databases(cfg) { PK0_SQLServer = "SRV", PK1_SQLDBName = "DB1", _SQLUser = "sa", _IDAzienda = "AA00009", _fSelect = true };
			Assert.Equal(1, db.INSERT());
			// The key is looked up in lower case and still finds the row inserted in upper case.
			db = new SYS_Databases(cfg) { PK0_SQLServer = "srv", PK1_SQLDBName = "db1" };
			Assert.True(db.SELECT()); Assert.Equal("AA00009", db._IDAzienda); Assert.True(db._fSelect);
			db._RagSoc = "NUOVA"; Assert.Equal(1, db.UPDATE()); Assert.True(db.SELECT()); Assert.Equal("NUOVA", db._RagSoc);
			Assert.Equal(1, db.DELETE()); Assert.False(db.SELECT());

			var t = new CAT_TableList(AppUtils.CatConnectionString) { PK_TbName = "TBL_X", _szQuery = "DELETE FROM TBL_X", _fTriggerDisable = true };
			Assert.Equal(1, t.INSERT()); t = new CAT_TableList(AppUtils.CatConnectionString) { PK_TbName = "tbl_x" };
			Assert.True(t.SELECT()); Assert.True(t._fTriggerDisable); Assert.Equal("DELETE FROM TBL_X", t._szQuery);
			// An empty query reads back as an empty string, not null.
			t._szQuery = ""; Assert.Equal(1, t.UPDATE()); Assert.True(t.SELECT()); Assert.Equal("", t._szQuery);
			Assert.Equal(1, t.DELETE()); Assert.False(t.SELECT());

			string mdt = Path.Combine(Tmp, "EosCfg.mdt");
			// EosCfg.mdt is copied into Tmp so that GestOld(Tmp) edits the copy and leaves the V2
			// sample unchanged.
			File.Copy(Path.Combine(Env.V2, "EosCfg.mdt"), mdt);
			string eos = new GestOld(Tmp).ServerConnectionString;
			var a = new SRV_Aziende(eos) { PK_IDAzienda = "AZ09", _RagSoc = "NUOVA SRL", _IDCoGe = "AA00009", _DBCoGe = "0009" };
			Assert.Equal(1, a.INSERT()); a = new SRV_Aziende(eos) { PK_IDAzienda = "AZ09" };
			Assert.True(a.SELECT()); Assert.Equal("AA00009", a._IDCoGe);
			a._RagSoc = "ALTRA SRL"; Assert.Equal(1, a.UPDATE()); Assert.True(a.SELECT()); Assert.Equal("ALTRA SRL", a._RagSoc);
			Assert.Equal(1, a.DELETE()); Assert.False(a.SELECT());
			// The sample's AZ01 still reads with its own value after the new record is gone.
			a = new SRV_Aziende(eos) { PK_IDAzienda = "AZ01" }; Assert.True(a.SELECT()); Assert.Equal("0001", a._DBCoGe);

			var m = new DbmsConfig(eos) { PK_IDDBMS = "0009", _SQLServer = "SRV", _SQLDBName = "DB9", _SQLUser = "sa", _TipoGest = 1 };
			Assert.Equal(1, m.INSERT()); m = new DbmsConfig(eos) { PK_IDDBMS = "0009" };
			Assert.True(m.SELECT()); Assert.Equal("DB9", m._SQLDBName);
			m._SQLPassw = "pwd"; Assert.Equal(1, m.UPDATE()); Assert.True(m.SELECT()); Assert.Equal("pwd", m._SQLPassw);
			Assert.Equal(1, m.DELETE()); Assert.False(m.SELECT());
			// Likewise, the sample's DBMS entry 0002 is unchanged.
			m = new DbmsConfig(eos) { PK_IDDBMS = "0002" }; Assert.True(m.SELECT()); Assert.Equal("SAI_00002", m._SQLDBName);
		}

		[Fact]
		public void J10_records_of_the_Diogene_admin_database()
		{
			Setup(3);
			// The admin connection string has to target DIOGENE_ADM for the records below.
			string adm = new GestNew().ServerConnectionString();
			Assert.Contains("Initial Catalog=DIOGENE_ADM", adm);
			try
			{
				// Uses the new record 9; the sample's record 1 is read at the end and must show
				// 3.0.0.
				var c = new ADM_Config(adm) { PK_IDRec = 9, _info1 = "Prova", _Audit = DateTime.Today };
				Assert.Equal(1, c.INSERT()); c = new ADM_Config(adm) { PK_IDRec = 9 };
				Assert.True(c.SELECT()); Assert.Equal("Prova", c._info1);
				c._info2 = "9.9.9"; Assert.Equal(1, c.UPDATE()); Assert.True(c.SELECT()); Assert.Equal("9.9.9", c._info2);
				Assert.Equal(1, c.DELETE()); Assert.False(c.SELECT());
				c = new ADM_Config(adm) { PK_IDRec = 1 }; Assert.True(c.SELECT()); Assert.Equal("3.0.0", c._info2);

				var n = new ADM_Connections(adm) { PK_IDConnect = "0099", _SQLServer = Env.Server, _SQLDBName = "DB99", _SQLUser = "sa", _SQLPassw = "x", _Audit = DateTime.Today };
				Assert.Equal(1, n.INSERT()); n = new ADM_Connections(adm) { PK_IDConnect = "0099" };
				Assert.True(n.SELECT()); Assert.Equal("DB99", n._SQLDBName.Trim());
				n._Descrizione = "Prova"; Assert.Equal(1, n.UPDATE()); Assert.True(n.SELECT()); Assert.Equal("Prova", n._Descrizione.Trim());

				var a = new ADM_Aree(adm) { PK_IDArea = "ZZ00099", _Descrizione = "PROVA SRL", _IDConnect = "0099", _Audit = DateTime.Today };
				Assert.Equal(1, a.INSERT()); a = new ADM_Aree(adm) { PK_IDArea = "ZZ00099" };
				Assert.True(a.SELECT()); Assert.Equal("0099", a._IDConnect.Trim());
				a._Descrizione = "ALTRA SRL"; Assert.Equal(1, a.UPDATE()); Assert.True(a.SELECT()); Assert.Equal("ALTRA SRL", a._Descrizione.Trim());
				// The area is deleted first and its connection after it, reversing the order of
				// the inserts.
				Assert.Equal(1, a.DELETE()); Assert.False(a.SELECT());
				Assert.Equal(1, n.DELETE()); Assert.False(n.SELECT());

				// a SELECT that fails (no such table) gives its connection back: a pool of one serves each next one
				string one = Env.Cnn("master") + "Max Pool Size=1;Connect Timeout=2;";
				// master has no ADM_Config table, so SELECT fails and names the table in
				// ErrorDescription; with one pooled connection and a 2-second timeout, the later
				// SELECTs and the connection test would time out if a failed SELECT held on to its
				// connection.
				c = new ADM_Config(one) { PK_IDRec = 1 }; Assert.False(c.SELECT()); Assert.Contains("ADM_Config", c.ErrorDescription);
				Assert.False(new ADM_Connections(one) { PK_IDConnect = "0001" }.SELECT());
				Assert.False(new ADM_Aree(one) { PK_IDArea = "AA00001" }.SELECT());
				Assert.True(DataAccess.TestConnection(one, DataAccess.AdoLibrary.SqlClientLibrary, false, false));
			}
			finally
			{
				// Runs even after a failed assertion; one batch removes record 9 and the test
				// rows, the area before the connection.
				Env.Exec("DIOGENE_ADM", "DELETE FROM ADM_Aree WHERE IDArea = 'ZZ00099' DELETE FROM ADM_Connections WHERE IDConnect = '0099' DELETE FROM ADM_Config WHERE IDRec = 9");
			}
		}

		[Fact]
		public void J11_data_access_helpers()
		{
			// Covers both TestConnection overloads: server with login and database for SqlClient,
			// and a whole connection string for OleDb.
			Assert.True(DataAccess.TestConnection(Env.Server, Env.User, Env.Password, "SAI_00002", DataAccess.AdoLibrary.SqlClientLibrary, false, false));
			Assert.True(DataAccess.TestConnection(AppUtils.CfgConnectionString, DataAccess.AdoLibrary.OleDbLibrary, false, false));
			Assert.Equal(@"C:\MSSQL\BACKUP\", DataAccess.GetDefaultBackupFolder(Env.Server, Env.User, Env.Password));
			Assert.Equal("3.0.0", DataAccess.DBVersion(Env.Server, Env.User, Env.Password, "ZALMERO_00001"));
			// The text has three batches separated by GO lines, and the table must end up in
			// J11_DB, where the later queries look for it.
			Assert.True(DataAccess.ExecuteNonQuery(Env.Cnn("master"), "CREATE DATABASE J11_DB\nGO\nUSE J11_DB\nGO\nCREATE TABLE T (ID int, Nome nvarchar(20))"));
			try
			{
				var ts = new tSQL(Env.Server, Env.User, Env.Password, "J11_DB");
				// A text ending in GO runs without error; both inserts land.
				Assert.True(ts.Execute("INSERT INTO T VALUES (1, N'uno')\nGO\nINSERT INTO T VALUES (2, N'due')\nGO"));
				// The script file uses CRLF line ends; after it, T holds 1 uno, 2 tre and 3 tre.
				File.WriteAllText(Path.Combine(Tmp, "t.sql"), "UPDATE T SET Nome = N'tre' WHERE ID = 2\r\nGO\r\nINSERT INTO T VALUES (3, N'tre')\r\nGO\r\n");
				Assert.True(ts.Execute(Tmp, "t.sql"));
				// Zero errors over both Execute calls.
				Assert.Equal(0, ts.ErrorCount);

				// The query names @Parameter1 for the value that AppendParam adds below.
				var z = new Zeta(Env.Cnn("J11_DB"), "SELECT ID, Nome FROM T WHERE Nome = @Parameter1 ORDER BY ID", CommandType.Text);
				z.AppendParam("tre");
				Assert.True(z.HasRows);
				// Both rows named tre come back in ID order, 2 then 3, and nothing after.
				var r = z.Rows; r.Read(); Assert.Equal(2, r["ID"]); r.Read(); Assert.Equal(3, r["ID"]); Assert.False(r.Read());
				z.Close();
				z = new Zeta(Env.Cnn("J11_DB"), "SELECT COUNT(*) FROM T", CommandType.Text);
				Assert.Equal(3, z.ExecuteScalar()); z.Close();
				// A stored procedure on the admin database, given a company code, returns 1
				// through ZeroValue.
				z = new Zeta(Env.Cnn("DIOGENE_ADM"), "sp_S0031CONF", CommandType.StoredProcedure);
				z.AppendParam("AA00001"); Assert.Equal(1, Convert.ToInt32(z.ZeroValue())); z.Close();

				var o = new ZetaOleDb(AppUtils.CfgConnectionString, "INSERT INTO SYS_Databases (SQLServer, SQLDBName, SQLUser, SQLPassw, fSelect) VALUES ('S1', 'D1', 'u1', 'p1', True)", CommandType.Text);
				Assert.Equal(1, o.ExecuteNonQuery()); o.Close();
				// The lookup with lower-case s1 still returns the row inserted as S1.
				o = new ZetaOleDb(AppUtils.CfgConnectionString, "sp_S0002DATA", CommandType.StoredProcedure);
				o.AppendParam("s1");
				Assert.True(o.HasRows);
				var rs = o.Rows; rs.Read(); Assert.Equal("p1", rs["SQLPassw"]); o.Close();
				// Jet returns the first value of the query, here the server column of the inserted
				// row.
				Assert.Equal("S1", Jet("SELECT SQLServer FROM SYS_Databases"));
			}
			finally { Env.Drop("J11_DB"); }
		}
	}
}
