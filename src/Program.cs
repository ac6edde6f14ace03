/*
 * Chooses what to run from the first command-line argument, matched case-insensitively. No
 * argument, or an unknown one, opens the settings form.
 */
using System;
using System.Windows.Forms;
using SyriFen.AppCode;
using SyriFen.AppForm;

namespace SyriFen
{
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			string cmd = args.Length > 0 ? args[0].ToLower() : string.Empty;
			// "/backup" opens frmBackOne only when two more arguments follow. With fewer, BackExec
			// is only constructed, outside any Application.Run message loop.
			if (cmd == "/export") Application.Run(new aznExport());
			else if (cmd == "/restore") Application.Run(new frmRestore(AppUtils.RestoreType.Database));
			else if (cmd == "/import") Application.Run(new frmRestore(AppUtils.RestoreType.AnniContabili));
			else if (cmd == "/backup" && args.Length >= 3) Application.Run(new frmBackOne(args[1], args[2]));
			else if (cmd == "/backup") new BackExec(false);
			else Application.Run(new frmSettings());
		}
	}
}
