/*
 * Shared static helpers for the WinForms screens: message boxes captioned with the application
 * name and version, form captions padded to fit the form width, and file locations taken from the
 * folder of the running executable. It also builds OLE DB connection strings from those locations,
 * checks paths and file names, and starts external programs. The path helpers (DBConfig,
 * DBCatalog, FileLog and the icon lookup in the caption helpers) call Path() first and append a
 * bare file name, so Path()'s trailing separator is what joins them. Each message helper puts back
 * the default cursor before showing its dialog, and turns every "@" in the text into a line break.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace SyriFen.AppCode
{
    /// <summary>
    /// Classe con metodi di utilità generale
    /// </summary>
    public static class AppUtils
    {
        #region " swAPI "
        [DllImport("kernel32.dll")]
        static extern bool GetVolumeInformation(
           string lpRootPathName,
           StringBuilder lpVolumeNameBuffer,
           int nVolumeNameSize,
           ref int lpVolumeSerialNumber,
           ref int lpMaximumComponentLength,
           ref int lpFileSystemFlags,
           StringBuilder lpFileSystemNameBuffer,
           int nFileSystemNameSize);
        #endregion

        #region " ENUM "
        /// <summary>
        /// Tipo di ripristino da eseguire ad esempio nella classe frmRestore
        /// </summary>
        public enum RestoreType { Database, AnniContabili }
        #endregion

        #region " COSTANTI "
        private const string AppTitle = "Diogene";
        private const string AppVersion = "3.0.0";
        private const string AppIcon = "SyriFen.ico";

        /// <summary>
        /// Builds the about text by wrapping GetTitle() in double quotes, using the '"' character.
        /// The "\n" sequences split the text into separate lines before DoMsg shows it.
        /// </summary>
        public static void About()
        {
            string msg = "GESTIONE DATI " + '"' + GetTitle() + '"'
                + "\n\nby CalvaRia® Sas\n2012(C) Tutti diritti riservati";
            DoMsg(msg);
        }

        /// <summary>
        /// Valore di default da assegnare al backup path
        /// </summary>
        public static string DefaultBakPath { get { return "(Predefinito)"; } }

        public static string DBVersion2 { get { return "EosCfg.mdt"; } }
        public static string DBVersion3 { get { return "AppCfg.sys"; } }

        #endregion

        #region " ROUTINE GENERALI "
        /// <summary>
        /// Ritorna il titolo dell'applicazione
        /// </summary>
        public static string GetTitle()
        {
            // Joins the title and the version with one space. Every dialog caption and every
            // padded form title starts with this string.
            return AppTitle + " " + AppVersion;
        }
        /// <summary>
        /// Shows an information message with only an OK button. The result of MessageBox is ignored
        /// and OK is always returned. The cursor is reset first, so the dialog does not appear
        /// under a wait cursor left by a long operation.
        /// </summary>
        public static DialogResult DoMsg(string text)
        {
            if (Cursor.Current == Cursors.WaitCursor) Cursor.Current = Cursors.Default;
            // Each "@" becomes a carriage return, so "Salvato@Riavviare" shows on two lines.
            string myMessage = text.Replace("@", "\r");
            MessageBox.Show(myMessage, AppUtils.GetTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return DialogResult.OK;
        }
        /// <summary>
        /// Same steps as the plain overload, but the icon is chosen by the caller and the
        /// MessageBox result is passed back.
        /// </summary>
        public static DialogResult DoMsg(string text, MessageBoxIcon icon)
        {
            if (Cursor.Current == Cursors.WaitCursor) Cursor.Current = Cursors.Default;
            string myMessage = text.Replace("@", "\r");
            return MessageBox.Show(myMessage, AppUtils.GetTitle(), MessageBoxButtons.OK, icon);
        }
        /// <summary>
        /// Lets the caller ask a question, for example with MessageBoxButtons.YesNo, and then test
        /// the DialogResult that comes back.
        /// </summary>
        public static DialogResult DoMsg(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (Cursor.Current == Cursors.WaitCursor) Cursor.Current = Cursors.Default;
            string myMessage = text.Replace("@", "\r");
            return MessageBox.Show(myMessage, AppUtils.GetTitle(), buttons, icon);
        }
        /// <summary>
        /// Presenta un messaggio di errore nella form
        /// </summary>
        public static DialogResult DoMsgErr(string text)
        {
            if (Cursor.Current == Cursors.WaitCursor) Cursor.Current = Cursors.Default;
            // The fixed header is followed by two carriage returns, which leaves a blank line
            // between the header and the caller's text. Any "@" inside that text still becomes a
            // line break.
            string myMessage = "ATTENZIONE, si è verificato l'errore: " + "\r" + "\r" + text.Replace("@", "\r");
            MessageBox.Show(myMessage, AppUtils.GetTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Returns OK whatever the user did, like the plain DoMsg overload.
            return DialogResult.OK;
        }

        /// <summary>
        /// Imposta il titolo della form e la sua icona
        /// </summary>
        public static void SetFormTitle(ref Form frm, string szCaption)
        {
            string myCaption = String.Empty;
            int IntFrmLen = frm.Width;
            int IntTitleLen = 0;
            int IntLength = 0;
            string blanks;
            string Title;
            // The icon is loaded from the application folder only when the file exists there.
            // Otherwise the form keeps the icon it already had.
            string IconFile = Path() + AppIcon;
            if (System.IO.File.Exists(IconFile)) frm.Icon = new System.Drawing.Icon(IconFile);
            // An empty szCaption falls back to the form's current Text, uppercased. szCaption must
            // not be null, because its Length is read.
            if (szCaption.Length > 0) myCaption = szCaption.ToUpper();
            else myCaption = frm.Text.ToUpper();
            string myCode = frm.Name;
            // Worked example with integer division: a width of 600, the name "frmClienti" (10
            // characters) and the caption "CLIENTI" (7) give 600/6 = 100, then 100 - 20 - 10 - 7 =
            // 63.
            IntLength = (IntFrmLen) / 6 - 20 - myCode.Length - myCaption.Length; // 6character/point in progressbar
            if (IntLength > 0)
            {
                IntTitleLen = myCaption.Length;
                // Half of the spare length goes on each side of the caption. For 63 that is 31
                // spaces per side, and the odd space is dropped. The title becomes GetTitle() + 31
                // spaces + "CLIENTI" + 31 spaces + "[frmClienti]".
                int IntBlanks = IntLength / 2;
                blanks = new String(' ', IntBlanks);
                Title = GetTitle() + blanks + myCaption + blanks + "[" + myCode + "]";
            }
            else
            {
                // When the spare length is zero or negative, only the caption is shown, without
                // the application title or the form name. For example, a width of 200 gives 33 -
                // 20 - 10 - 7 = -4.
                Title = myCaption;
            }
            frm.Text = Title;
        }
        /// <summary>
        /// Computes the same padded caption as SetFormTitle and returns it instead of writing
        /// frm.Text. It still replaces the form icon as a side effect when the icon file exists.
        /// </summary>
        public static string GetFormTitle(Form frm, string szCaption)
        {
            string myCaption = String.Empty;
            int IntFrmLen = frm.Width;
            int IntTitleLen = 0;
            int IntLength = 0;
            string blanks;
            string Title;
            string IconFile = Path() + AppIcon;
            if (System.IO.File.Exists(IconFile)) frm.Icon = new System.Drawing.Icon(IconFile);
            if (szCaption.Length > 0) myCaption = szCaption.ToUpper();
            else myCaption = frm.Text.ToUpper();
            string myCode = frm.Name;
            IntLength = (IntFrmLen) / 6 - 20 - myCode.Length - myCaption.Length; // 6character/point in progressbar
            if (IntLength > 0)
            {
                IntTitleLen = myCaption.Length;
                int IntBlanks = IntLength / 2;
                blanks = new String(' ', IntBlanks);
                Title = GetTitle() + blanks + myCaption + blanks + "[" + myCode + "]";
            }
            else
            {
                Title = myCaption;
            }
            return Title;
        }


        /// <summary>
        /// Variant where uppercasing is optional. With ToUpper false the caption keeps its case,
        /// and the padding arithmetic uses its length unchanged.
        /// </summary>
        public static void SetFormTitle(ref Form frm, string szCaption, bool ToUpper)
        {
            string myCaption = String.Empty;
            int IntFrmLen = frm.Width;
            int IntTitleLen = 0;
            int IntLength = 0;
            string blanks;
            string Title;
            string IconFile = Path() + AppIcon;
            if (System.IO.File.Exists(IconFile)) frm.Icon = new System.Drawing.Icon(IconFile);
            // The fallback to frm.Text happens before the optional uppercasing, so both sources
            // are treated the same way.
            if (szCaption.Length > 0) myCaption = szCaption; else myCaption = frm.Text;
            if (ToUpper) myCaption = myCaption.ToUpper();
            string myCode = frm.Name;
            IntLength = (IntFrmLen) / 6 - 20 - myCode.Length - myCaption.Length; // 6character/point in progressbar
            if (IntLength > 0)
            {
                IntTitleLen = myCaption.Length;
                int IntBlanks = IntLength / 2;
                blanks = new String(' ', IntBlanks);
                Title = GetTitle() + blanks + myCaption + blanks + "[" + myCode + "]";
            }
            else
            {
                Title = myCaption;
            }
            frm.Text = Title;
        }
        /// <summary>
        /// Determina il path dell'applicazione
        /// </summary>
        public static string Path()
        {
            string strLocation = System.Reflection.Assembly.
                GetExecutingAssembly().Location;
            // Looks for the executable file name in the full assembly location, ignoring case, and
            // keeps everything before it. For example, "C:\Prog\SyriFen.exe" gives "C:\Prog\" with
            // its trailing backslash. The location must contain that name, because the index goes
            // straight into Substring.
            int IntLocation = strLocation.
                IndexOf("SyriFen.exe",
                StringComparison.CurrentCultureIgnoreCase);
            strLocation = strLocation.Substring(0, IntLocation);

            return strLocation;
        }

        /// <summary>
        /// Determina il percorso del database di configurazione
        /// </summary>
        public static string DBConfig()
        {
            // Bare file name appended to Path(); this relies on Path() ending with a separator.
            return Path() + "SyriFen.mdb";
        }

        /// <summary>
        /// Determina il percorso del database di catalogo
        /// </summary>
        public static string DBCatalog()
        {
            return Path() + "SyriFen.cat";
        }

        /// <summary>
        /// Doubles each apostrophe so the text can sit inside a single-quoted value: "C:\Dati
        /// d'uso\" becomes "C:\Dati d''uso\". Characters are copied one at a time into a new
        /// string, and an empty input returns an empty string.
        /// </summary>
        public static string StrQuote(string Text)
        {
            string myString = string.Empty;
            string myChar = string.Empty;
            // The loop stops when i equals Length, which is the same as the usual i < Length test.
            for (int i = 0; i.Equals(Text.Length) == false; i++)
            {
                myChar = Text.Substring(i, 1);
                if (myChar == "'") myString += "''";
                else myString += myChar;
            }
            return myString;
        }

        public static string CfgConnectionString
        {
            get
            {
                // The data source is wrapped in single quotes, which is why the path goes through
                // StrQuote. An apostrophe in a folder name would otherwise end the value early.
                return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + StrQuote(DBConfig()) + "';Jet OLEDB:Database Password=<DB_PASSWORD>;";
            }
        }

        public static string CatConnectionString
        {
            get
            {
                // Same form as CfgConnectionString, but pointing at the catalog file from
                // DBCatalog().
                return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + StrQuote(DBCatalog()) + "';Jet OLEDB:Database Password=<DB_PASSWORD>;";
            }
        }

        /// <summary>
        /// Ritorna il percorso del file LOG
        /// </summary>
        public static string FileLog()
        {
            // The log file sits beside the executable, like the two database files.
            return Path() + "SyriFen.Log";
        }

        /// <summary>
        /// Ritorna la string depurata da caratteri non alfabetici
        /// </summary>
        public static string StrPurge(string string2purge)
        {
            string revStrg = string.Empty;

            for (int count = 0; count < string2purge.Length; count++)
            {
                // Keeps only the ASCII letters A-Z and a-z. Digits, spaces, punctuation and
                // accented letters are dropped, so "Cod. 45-b" gives "Codb" and "Città" gives
                // "Citt".
                if ((string2purge[count] >= 'A' & string2purge[count] <= 'Z') || (string2purge[count] >= 'a' & string2purge[count] <= 'z'))
                    revStrg = revStrg + string2purge[count];
            }

            return revStrg;
        }


        //----------------------------------------------------

        /// <summary>
        /// Apre sviluppa la form di selezione di un file
        /// </summary>
        /// <param name="Filter">Filtro file</param>
        /// <param name="control">control da aggiornare con il nome del file</param>
        public static void OpenFileDialog(string Filter, Control control)
        {
            OpenFileDialog fDialog = new OpenFileDialog();
            // A relative start folder, so the dialog opens in the process's current working
            // directory.
            fDialog.InitialDirectory = ".\\";
            fDialog.Filter = Filter;
            fDialog.FilterIndex = 0;
            fDialog.RestoreDirectory = false;
            // Focus goes back to the control on both paths. Its Text is replaced only when the
            // user confirms with OK, so cancelling keeps the previous value.
            if (fDialog.ShowDialog() != DialogResult.OK) control.Focus();
            else
            {
                control.Text = fDialog.FileName;
                control.Focus();
            }
            fDialog.Dispose();
            fDialog = null;
        }

        /// <summary>
        /// Apre sviluppa la form di selezione di un file
        /// </summary>
        /// <param name="Filter">Filtro file</param>
        /// <returns>Nome del file selezionato</returns>
        public static string OpenFileDialog(string Filter)
        {
            // Returns string.Empty when the user cancels, so callers test the length of the result
            // rather than a DialogResult.
            string FileName = string.Empty;
            OpenFileDialog fDialog = new OpenFileDialog();
            fDialog.InitialDirectory = ".\\";
            fDialog.Filter = Filter;
            fDialog.FilterIndex = 0;
            fDialog.RestoreDirectory = false;
            // With ValidateNames off, the dialog also accepts names that are not valid Win32 file
            // names.
            fDialog.ValidateNames = false;
            if (fDialog.ShowDialog() != DialogResult.OK)
            {
                fDialog.Dispose();
                fDialog = null;
                return FileName;
            }
            else
            {
                FileName = fDialog.FileName;
                fDialog.Dispose();
                fDialog = null;
                return FileName;
            }
        }

        #endregion

        #region " CONTROLLO INPUT "

        /// <summary>
        /// controlla se il contenuto di control è vuoto, presenta il messaggio speficato 
        /// nella finestra di messaggi
        /// </summary>
        /// <param name="control">control da controllare</param>
        /// <param name="ErrorMessage">Messaggio di errore</param>
        /// <param name="icon">messagebox icon tipo</param>
        public static bool ZeroLength(Control control, string ErrorMessage, MessageBoxIcon icon)
        {
            bool bRet = false;

            // A true result means the check failed: the text is empty, the message has been shown,
            // and focus has moved to the control for correction. Text made only of spaces has a
            // Length above zero and passes.
            if (control.Text.Length == 0)
            {
                DoMsg(ErrorMessage, icon);
                control.Focus();
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// controlla se il contenuto di control è vuoto, presenta il messaggio speficato 
        /// nella finestra di messaggi
        /// </summary>
        /// <param name="control">control da controllare</param>
        /// <param name="ErrorMessage">Messaggio di errore</param>
        public static bool ZeroLength(Control control, string ErrorMessage)
        {
            // Uses the exclamation icon by default.
            return ZeroLength(control, ErrorMessage, MessageBoxIcon.Exclamation);
        }

        #endregion

        #region "Path, Name"
        public static String PathCombine(string Path1, string Path2)
        {
            string combinedPath = string.Empty;
            try
            {
                // The catch also covers ArgumentNullException, which derives from
                // ArgumentException, so a null part is handled here too. The user sees the message
                // and the method returns string.Empty.
                combinedPath = System.IO.Path.Combine(Path1, Path2);
            }
            catch (ArgumentException ex)
            {
                DoMsgErr(ex.Message);
                combinedPath = string.Empty;
            }
            return combinedPath;
        }

        /// <summary>
        /// Determina se il percorso del file è valido
        /// </summary>
        public static bool IsAValidFileName(string fileName, bool verbose)
        {
            bool valid = false;
            try
            {
                // Creating a FileInfo does not require the file to exist, so a true result only
                // means the name was accepted. Any of the three caught exceptions means the name
                // itself was rejected.
                System.IO.FileInfo fi = new System.IO.FileInfo(fileName);
                valid = true;
            }
            catch (ArgumentException ex)
            {
                // verbose only decides whether the reason is shown; the result is false either
                // way.
                if (verbose)
                    DoMsg(ex.Message);
            }
            catch (System.IO.PathTooLongException ex)
            {
                if (verbose)
                    DoMsg(ex.Message);
            }
            catch (NotSupportedException ex)
            {
                if (verbose)
                    DoMsg(ex.Message);
            }
            return valid;
        }
        #endregion

        #region "Database temporaneo"

        public static string DBRandomName()
        {
            // GetRandomFileName returns an 8.3 name such as "k2jd8f0q.x1z" without creating a
            // file. The part before the dot becomes the suffix, giving "Temp_k2jd8f0q".
            string RandomString = System.IO.Path.GetRandomFileName();
            RandomString = RandomString.Substring(0, RandomString.IndexOf('.'));
            return "Temp_" + RandomString;
        }
        #endregion

        #region "ExecuteShellCommand"

        public static void ExecuteShellCommand(String _FileToExecute, String _CommandLine,
                                               ref String _outputMessage, ref String _errorMessage)
        {
            System.Diagnostics.Process process = null;
            try
            {
                process = new System.Diagnostics.Process();
                // Create a new process info structure.
                System.Diagnostics.ProcessStartInfo processInfo = new System.Diagnostics.ProcessStartInfo(String.Format(System.Globalization.CultureInfo.InvariantCulture, @"{0}\cmd.exe", Environment.SystemDirectory),
                String.Format(System.Globalization.CultureInfo.InvariantCulture, "/C {0}", _FileToExecute)); // cmd.exe /C path programma da eseguire per tramite la shell. 

                // Extra command-line text is appended after the file with one space. For example,
                // the file "backup.bat" with the line "/q" runs as cmd.exe /C backup.bat /q. A
                // null or empty line adds nothing.
                if (((_CommandLine != null) && (_CommandLine.Length > 0)))
                {
                    processInfo.Arguments += String.Format(System.Globalization.CultureInfo.InvariantCulture, " {0}", _CommandLine, System.Globalization.CultureInfo.InvariantCulture);
                }
                processInfo.CreateNoWindow = true;
                // UseShellExecute must be false for the stream redirections below to be allowed.
                // CreateNoWindow keeps the console window hidden.
                processInfo.UseShellExecute = false;
                processInfo.RedirectStandardOutput = true;
                processInfo.RedirectStandardInput = true;
                processInfo.RedirectStandardError = true;

                // Use this process info.
                process.StartInfo = processInfo;


                // Start the process.
                process.Start();
                //just to prevent deadlock errors.  
                //ReadToEnd should be called before WaitForExit as per the following  
                //http://msdn.microsoft.com/en-us/library/system.diagnostics.process.standarderror(v=vs.71).aspx  
                System.Threading.Tasks.Task<string> outputTask = process.StandardOutput.ReadToEndAsync();
                // Standard output is drained by a background read while standard error is read
                // here. Reading the two streams one after the other could block if the child
                // filled the other pipe first.
                _errorMessage = process.StandardError.ReadToEnd();
                process.WaitForExit();
                // The process has already exited at this point, so Result returns the full
                // captured output.
                _outputMessage = outputTask.Result;
                process.WaitForExit();
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // On failure the message is shown. The two ref strings keep their old values
                // unless the error came after they were assigned.
                DoMsgErr(ex.ToString());
            }
            catch (Exception ex)
            {
                DoMsgErr(ex.ToString());
            }
            finally
            {
                process.Close();
                process.Dispose();
                process = null;
            }
        }
        #endregion

        #region "ShellExecuteAndWait"

        /// <summary>
        /// Esegue un file batch attendendo la fine dell'elaborazione
        /// </summary>
        public static void ShellExecuteAndWait(string filename)
        {
            // Nothing is started when IsProcessOpen finds a running process whose name contains
            // filename.
            if (IsProcessOpen(filename)) return;
            // SETUP:
            System.Diagnostics.ProcessStartInfo processStartInfo = null;
            System.Diagnostics.Process process = null;
            try
            {
                processStartInfo = new System.Diagnostics.ProcessStartInfo();
                processStartInfo.FileName = filename;
                process = System.Diagnostics.Process.Start(processStartInfo);
                try
                {
                    // WaitForInputIdle throws InvalidOperationException for a process without a
                    // graphical interface, such as a console batch. That case is ignored, and the
                    // method goes straight on to WaitForExit.
                    process.WaitForInputIdle();                // Waits until "initialization" of application has been finished
                }
                catch (InvalidOperationException)
                {
                }
                // Blocks the calling thread until the program ends. On the UI thread this means
                // the forms do not repaint in the meantime.
                process.WaitForExit();                         // This line waits until the application has terminated
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                DoMsgErr(ex.ToString());
            }
            catch (Exception ex)
            {
                DoMsgErr(ex.ToString());
            }
            finally
            {
                // process is still null when starting failed, so disposal is guarded.
                if (process != null)
                {
                    process.Close();
                    process.Dispose();
                    process = null;
                }
            }
        }
        /// <summary>
        /// Determina se il programma esternoè gia aperto
        /// </summary>        
        public static bool IsProcessOpen(string name)
        {
            //here we're going to get a list of all running processes on  
            //the computer  
            foreach (System.Diagnostics.Process clsProcess in System.Diagnostics.Process.GetProcesses())
            {
                // A case-sensitive substring test on ProcessName, which has no ".exe" extension:
                // "notepad" matches a process named "notepad", but "notepad.exe" does not. The
                // first match ends the search.
                if (clsProcess.ProcessName.Contains(name))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
