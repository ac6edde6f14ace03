/*
 * Tests that the settings form, the year export, the restore and import wizard, the backup runner,
 * the tSQL runner and the settings database stop, warn or log on bad input, and leave no partial
 * result. Forms are driven by calling their private click handlers through Ui.Click. Every message
 * box text is collected in Ui.Messages. Ui.Reset before a step clears earlier texts, so each
 * assertion sees only that step's boxes. After a refusal, the tests check that no record, file or
 * database was written.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SyriFen.AppCode;
using SyriFen.AppData;
using SyriFen.AppForm;
using Xunit;
using static SyriFen.Tests.JobTests;

namespace SyriFen.Tests
{
	/// <summary>The rules, branches and error paths the jobs rest on.</summary>
	public class RuleTests : AppTest
	{
		public RuleTests(Env env) : base(env) { }

		/// <summary>
		/// Clears the recorded texts and closes every following box with r, so a Yes/No question
		/// can be answered No; a later Ui.Reset() restores the default Yes/OK answers.
		/// </summary>
		static void Answer(DialogResult r) { Ui.Reset(t => r); }

		[Fact]
		public void Settings_are_not_saved_without_a_path_a_script_a_Diogene_folder_or_valid_addresses()
		{
			var f = Settings("");
			// Each click is one save attempt and yields exactly one warning, so the five clicks
			// match the five texts below in order.
			Ui.Click(f, "cmdUpdate_Click");
			C(f, "ServerPath").Text = Env.V3; C(f, "UpdateScript").Text = "manca.sql";
			Ui.Click(f, "cmdUpdate_Click");
			// The script is now valid but Tmp is not a Diogene server folder, which gives the
			// third warning.
			C(f, "UpdateScript").Text = Env.Script("update.sql"); C(f, "ServerPath").Text = Tmp;
			Ui.Click(f, "cmdUpdate_Click");
			C(f, "ServerPath").Text = Env.V3;
			Chk(f, "SmtpSendLog").Checked = true;
			// The recipient list is split on semicolons, and the invalid second entry is rejected
			// although the first one is valid.
			C(f, "SmtpServer").Text = "127.0.0.1"; C(f, "SmtpFrom").Text = "backup@syrifen.it"; C(f, "SmtpTo").Text = "uno@syrifen.it;non valido";
			Ui.Click(f, "cmdUpdate_Click");
			C(f, "SmtpTo").Text = "uno@syrifen.it"; C(f, "SmtpFrom").Text = "backup";
			Ui.Click(f, "cmdUpdate_Click");
			Assert.Equal(new[] {
				"ATTENZIONE, percorso server Diogene obbigatorio !",
				"ATTENZIONE, nome dello script di aggiornamento database non valido !",
				"ATTENZIONE, percorso procedura server Diogene non valido !",
				"ATTENZIONE, indirizzo e-mail del destinatario non valido !",
				"ATTENZIONE, indirizzo e-mail del mittente non valido !" }, Ui.Messages);
			// Reading record 1 back proves that no attempt was saved: the path is still empty,
			// there is no version and no database rows exist.
			var s = new SYS_Settings(AppUtils.CfgConnectionString) { PK_IDRecord = 1 };
			Assert.True(s.SELECT());
			Assert.Equal("", s._ServerPath);
			Assert.Null(s._IDVersion);
			Assert.Equal(0, Convert.ToInt32(Jet("SELECT COUNT(*) FROM SYS_Databases")));
		}

		[Fact]
		public void Export_needs_an_existing_folder_swaps_reversed_years_and_stops_when_no_year_is_in_range()
		{
			Setup(3);
			// The database count taken before the export lets the test show afterwards that a
			// refused export created no database.
			int databases = Env.Rows("master", "SELECT name FROM sysdatabases").Count;
			Export("AA00001", "2023", "2024", Path.Combine(Tmp, "manca"));
			Assert.Equal(new[] { "ATTENZIONE, posizione di salvataggio errata !" }, Ui.Messages);
			// The first refusal saves no export defaults.
			Assert.False(new SYS_Defaults(AppUtils.CfgConnectionString) { PK_IDRecord = 1 }.SELECT());

			Ui.Reset();
			// The years are given reversed as 2031 to 2030. They are swapped into 2030 to 2031,
			// and no year falls in that range.
			Export("AA00001", "2031", "2030", Tmp);
			Assert.Equal(new[] { "ATTENZIONE, nessun anno contabile da esportare nei limiti impostati !" }, Ui.Messages);
			Assert.Empty(Directory.GetFiles(Tmp));
			Assert.Equal(databases, Env.Rows("master", "SELECT name FROM sysdatabases").Count);
			// A new form shows the swapped years and the folder, so this refused run still kept
			// its settings, unlike the first one.
			var f = new aznExport();
			Assert.Equal(new[] { "2030", "2031", Tmp }, new[] { C(f, "iAnno").Text, C(f, "eAnno").Text, C(f, "filePosition").Text });
		}

		[Fact]
		public void Restore_and_import_stop_on_a_missing_file_a_wrong_password_a_plain_backup_or_an_unconventional_code()
		{
			Setup(3);
			string missing = Path.Combine(Tmp, "manca.bak"), plain = Path.Combine(Tmp, "plain.bak"), other = Path.Combine(Tmp, "altro.bak");
			Env.Exec("master", "BACKUP DATABASE SAI_00002 TO DISK = '" + plain + "' WITH INIT");
			// Only this backup carries a NAME of code and version joined by a pipe and a
			// DESCRIPTION, and the wizard shows these as company code ZZ9 and company name
			// (checked below). The plain backup lacks both.
			Env.Exec("master", "BACKUP DATABASE SAI_00002 TO DISK = '" + other + "' WITH INIT, NAME = 'ZZ9|3.0.0', DESCRIPTION = 'ALTRA SRL'");

			// Page 0 means the wizard stayed on its first page.
			Assert.Equal(0, Page(Restore(AppUtils.RestoreType.Database, missing)));
			Assert.Equal(new[] { "Impossibile trovare il file '" + missing + "' !" }, Ui.Messages);

			Ui.Reset();
			Assert.Equal(0, Page(Restore(AppUtils.RestoreType.Database, plain, "sbagliata")));
			Assert.Contains("sa", Assert.Single(Ui.Messages));

			Ui.Reset();
			// A backup without the export header is refused as a year import.
			Assert.Equal(0, Page(Restore(AppUtils.RestoreType.AnniContabili, plain)));
			Assert.Equal(new[] { "ATTENZIONE, il file '" + plain + "' non è un'esportazione valida di anni contabili !" }, Ui.Messages);

			Ui.Reset();
			var f = Restore(AppUtils.RestoreType.AnniContabili, other);
			Assert.Equal(1, Page(f));
			Assert.Equal(new[] { "ZZ9", "ALTRA SRL" }, new[] { C(f, "txtIDAzienda").Text, C(f, "txtRagSociale").Text });
			// ZZ9 breaks the company-code convention: answering No keeps page 1, and the default
			// Yes moves on to page 2.
			Answer(DialogResult.No);
			Ui.Click(f, "cmdNext_Click");
			Assert.Equal(new[] { "ATTENZIONE, il codice aziendale non è conforme alle convenzioni addottate.\r\rCONTINUARE ?" }, Ui.Messages);
			Assert.Equal(1, Page(f));
			Ui.Reset();
			Ui.Click(f, "cmdNext_Click");
			Assert.Equal(2, Page(f));
			Assert.Equal("SAI_00002", C(f, "txtDatabase").Text);
			// Moving to page 2 creates no database.
			Assert.False(Env.DbExists("ZALMERO_ZZ9"));
		}

		[Fact]
		public void Restore_overwrites_an_existing_database_only_on_Yes()
		{
			Setup(2);
			string bak = Path.Combine(Tmp, "zalmero.bak");
			Env.Exec("master", "BACKUP DATABASE ZALMERO_00001 TO DISK = '" + bak + "' WITH INIT");
			RestoreAs(bak, "COPIA_00002");
			try
			{
				// Emptying the table makes an overwrite visible: a real restore brings back its 7
				// rows.
				Env.Exec("COPIA_00002", "DELETE FROM CNT_PNotaHD");
				string question = "ATTENZIONE, il database esistente 'COPIA_00002' verrà sovrascritto !\rNon sarà possibile annullare l'operazione\r\rCONTINUARE ?";
				var f = Restore(AppUtils.RestoreType.Database, bak);
				C(f, "txtDatabase").Text = "COPIA_00002";
				Answer(DialogResult.No);
				Ui.Click(f, "cmdNext_Click");
				Assert.Equal(new[] { question }, Ui.Messages);
				// A No answer leaves the wizard on page 2 and the table still empty.
				Assert.Equal(2, Page(f));
				Assert.Equal(0, Convert.ToInt32(Env.Scalar("COPIA_00002", "SELECT COUNT(*) FROM CNT_PNotaHD")));
				Ui.Reset();
				Ui.Click(f, "cmdNext_Click");
				Assert.Equal(question, Ui.Messages.First());
				Assert.EndsWith("Database ripristinato con successo !", Ui.Messages.Last());
				Assert.Equal(7, Convert.ToInt32(Env.Scalar("COPIA_00002", "SELECT COUNT(*) FROM CNT_PNotaHD")));
			}
			finally { Env.Drop("COPIA_00002"); }
		}

		[Fact]
		public void Backup_logs_no_selected_database_an_unknown_one_and_a_wrong_login()
		{
			// With no database given, the runner reports an error only in the log and shows no
			// box.
			var b = new BackExec(false);
			Assert.True(b.Error);
			Assert.Empty(Ui.Messages);
			Assert.Contains("ATTENZIONE, nessun database selezionato per il backup", Log);

			Setup(3);
			Backup(Tmp, 1);
			var z = Database("ZALMERO_00001");
			// A stored wrong password makes the connection fail. The No answer declines the offer
			// to view the errors, and no backup file is written.
			z._SQLPassw = "sbagliata"; z.UPDATE();
			Answer(DialogResult.No);
			Assert.True(new BackExec(Env.Server, "ZALMERO_00001").Error);
			Assert.Equal(new[] { "ATTENZIONE, si sono verificati errori.\rVisualizzare gli errori ?" }, Ui.Messages);
			Assert.Contains("ERRORE 3: impossibile connettersi al database.\n", Log);
			Assert.Empty(Directory.GetFiles(Tmp));

			// An unknown database fails earlier, while reading the backup information, with error
			// 1.
			Assert.True(new BackExec(Env.Server, "NESSUNO").Error);
			Assert.Contains("ERRORE 1: impossibile recuperare le informazione per effettuare il backup.", Log);
		}

		[Fact]
		public void Backup_names_its_file_by_naming_type_and_a_manual_run_sends_no_mail()
		{
			using (var smtp = new Smtp())
			{
				Setup(3, smtp: smtp);
				// There is one pattern per naming type: the bare name, the name with the
				// upper-cased short day name of today in the current culture, and a timestamp of
				// year, month, day and six time digits.
				var names = new[] { "^SAI_00002\\.BAK$", "^SAI_00002" + DateTime.Now.ToString("_ddd").ToUpper() + "\\.BAK$", "^SAI_00002_\\d{4}_\\d{2}_\\d{2}_\\d{6}\\.BAK$" };
				for (byte n = 1; n <= 3; n++)
				{
					string dir = Path.Combine(Tmp, "n" + n);
					Directory.CreateDirectory(dir);
					// Deleting backup record 1 lets Backup(dir, n) set up naming type n afresh on
					// each pass.
					new SYS_Backup(AppUtils.CfgConnectionString) { PK_IDRecord = 1 }.DELETE();
					Backup(dir, n);
					Assert.False(new BackExec(Env.Server, "SAI_00002").Error);
					Assert.Matches(names[n - 1], Path.GetFileName(Assert.Single(Directory.GetFiles(dir))));
				}
				Assert.Empty(Ui.Messages);
				Assert.Empty(smtp.Messages);
			}
		}

		[Fact]
		public void tSQL_logs_each_failed_command_a_missing_file_and_a_failed_login()
		{
			var ts = new tSQL(Env.Server, Env.User, Env.Password, "SAI_00002");
			// The script is split at GO into three commands; only the middle one fails, so exactly
			// one error is counted and reported with server, user, database and command.
			Assert.False(ts.Execute("SELECT 1\nGO\nSELECT * FROM NonEsiste\nGO\nSELECT 2"));
			Assert.True(ts.HasErrors);
			Assert.Equal(1, ts.ErrorCount);
			Assert.StartsWith("SERVER..: " + Env.Server + "\nUTENTE..: sa\nDATABASE: SAI_00002\n\nCOMANDO NON RIUSCITO:\n\nSELECT * FROM NonEsiste\n\nERRORI:\n", ts.ErrorMessage);
			// The missing file adds a second error, and its text is appended at the end of
			// ErrorMessage.
			Assert.False(ts.Execute(Tmp, "manca.sql"));
			Assert.Equal(2, ts.ErrorCount);
			Assert.EndsWith("\nIl file '" + Path.Combine(Tmp, "manca.sql") + "' non esiste.\n", ts.ErrorMessage);

			ts = new tSQL(Env.Server, Env.User, "sbagliata", "SAI_00002");
			Assert.False(ts.Execute("SELECT 1"));
			Assert.Equal(1, ts.ErrorCount);
			// A failed login counts one error and its message has no failed-command section.
			Assert.DoesNotContain("COMANDO NON RIUSCITO", ts.ErrorMessage);
		}

		[Fact]
		public void A_missing_settings_file_is_an_error_and_is_not_created()
		{
			File.Delete(AppUtils.DBConfig());
			var s = new SYS_Settings(AppUtils.CfgConnectionString) { PK_IDRecord = 1 };
			Assert.False(s.SELECT());
			Assert.NotEqual("", s.ErrorDescription);
			Assert.False(DataAccess.TestConnection(AppUtils.CfgConnectionString, DataAccess.AdoLibrary.OleDbLibrary, false, false));
			// The failed read and the connection test leave the deleted settings file absent.
			Assert.False(File.Exists(AppUtils.DBConfig()));
		}
	}
}
