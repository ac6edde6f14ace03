namespace SyriFen.AppForm
{
    partial class frmBackOne
    {
        #region " Codice generato da Progettazione Windows Form "

        private void InitializeComponent()
        {
            this.lbDatabase = new System.Windows.Forms.Label();
            this.fShrink = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.BackPath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.CopyPath = new System.Windows.Forms.TextBox();
            this.fZIP = new System.Windows.Forms.CheckBox();
            this.fDelAfter = new System.Windows.Forms.CheckBox();
            this.grpNaming = new System.Windows.Forms.GroupBox();
            this.optNaming1 = new System.Windows.Forms.RadioButton();
            this.optNaming2 = new System.Windows.Forms.RadioButton();
            this.optNaming3 = new System.Windows.Forms.RadioButton();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdUndo = new System.Windows.Forms.Button();
            this.grpNaming.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbDatabase
            // 
            this.lbDatabase.AutoSize = true;
            this.lbDatabase.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDatabase.Location = new System.Drawing.Point(12, 12);
            this.lbDatabase.Name = "lbDatabase";
            // 
            // fShrink
            // 
            this.fShrink.AutoSize = true;
            this.fShrink.Location = new System.Drawing.Point(15, 40);
            this.fShrink.Name = "fShrink";
            this.fShrink.TabIndex = 1;
            this.fShrink.Text = "Compatta il database prima del backup";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 72);
            this.label1.Name = "label1";
            this.label1.Text = "Cartella del backup:";
            // 
            // BackPath
            // 
            this.BackPath.Location = new System.Drawing.Point(150, 69);
            this.BackPath.MaxLength = 255;
            this.BackPath.Name = "BackPath";
            this.BackPath.Size = new System.Drawing.Size(380, 20);
            this.BackPath.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 98);
            this.label2.Name = "label2";
            this.label2.Text = "Cartella della copia:";
            // 
            // CopyPath
            // 
            this.CopyPath.Location = new System.Drawing.Point(150, 95);
            this.CopyPath.MaxLength = 255;
            this.CopyPath.Name = "CopyPath";
            this.CopyPath.Size = new System.Drawing.Size(380, 20);
            this.CopyPath.TabIndex = 3;
            // 
            // fZIP
            // 
            this.fZIP.AutoSize = true;
            this.fZIP.Location = new System.Drawing.Point(150, 121);
            this.fZIP.Name = "fZIP";
            this.fZIP.TabIndex = 4;
            this.fZIP.Text = "Copia compressa (ZIP)";
            // 
            // fDelAfter
            // 
            this.fDelAfter.AutoSize = true;
            this.fDelAfter.Location = new System.Drawing.Point(330, 121);
            this.fDelAfter.Name = "fDelAfter";
            this.fDelAfter.TabIndex = 5;
            this.fDelAfter.Text = "Elimina il backup dopo la copia";
            // 
            // grpNaming
            // 
            this.grpNaming.Controls.Add(this.optNaming1);
            this.grpNaming.Controls.Add(this.optNaming2);
            this.grpNaming.Controls.Add(this.optNaming3);
            this.grpNaming.Location = new System.Drawing.Point(15, 150);
            this.grpNaming.Name = "grpNaming";
            this.grpNaming.Size = new System.Drawing.Size(515, 95);
            this.grpNaming.TabIndex = 6;
            this.grpNaming.TabStop = false;
            this.grpNaming.Text = "Nome del file di backup";
            // 
            // optNaming1
            // 
            this.optNaming1.AutoSize = true;
            this.optNaming1.Location = new System.Drawing.Point(15, 20);
            this.optNaming1.Name = "optNaming1";
            this.optNaming1.Text = "DATABASE.BAK";
            // 
            // optNaming2
            // 
            this.optNaming2.AutoSize = true;
            this.optNaming2.Location = new System.Drawing.Point(15, 43);
            this.optNaming2.Name = "optNaming2";
            this.optNaming2.Text = "DATABASE_GIORNO.BAK";
            // 
            // optNaming3
            // 
            this.optNaming3.AutoSize = true;
            this.optNaming3.Location = new System.Drawing.Point(15, 66);
            this.optNaming3.Name = "optNaming3";
            this.optNaming3.Text = "DATABASE_AAAA_MM_GG_HHMMSS.BAK";
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(374, 260);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 7;
            this.cmdOK.Text = "&OK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdUndo
            // 
            this.cmdUndo.Location = new System.Drawing.Point(455, 260);
            this.cmdUndo.Name = "cmdUndo";
            this.cmdUndo.Size = new System.Drawing.Size(75, 23);
            this.cmdUndo.TabIndex = 8;
            this.cmdUndo.Text = "&Annulla";
            this.cmdUndo.Click += new System.EventHandler(this.cmdUndo_Click);
            // 
            // frmBackOne
            // 
            this.AcceptButton = this.cmdOK;
            this.CancelButton = this.cmdUndo;
            this.ClientSize = new System.Drawing.Size(545, 295);
            this.Controls.Add(this.lbDatabase);
            this.Controls.Add(this.fShrink);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.BackPath);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.CopyPath);
            this.Controls.Add(this.fZIP);
            this.Controls.Add(this.fDelAfter);
            this.Controls.Add(this.grpNaming);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdUndo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBackOne";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Backup database";
            this.grpNaming.ResumeLayout(false);
            this.grpNaming.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lbDatabase;
        internal System.Windows.Forms.CheckBox fShrink;
        private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.TextBox BackPath;
        private System.Windows.Forms.Label label2;
        internal System.Windows.Forms.TextBox CopyPath;
        internal System.Windows.Forms.CheckBox fZIP;
        internal System.Windows.Forms.CheckBox fDelAfter;
        private System.Windows.Forms.GroupBox grpNaming;
        internal System.Windows.Forms.RadioButton optNaming1;
        internal System.Windows.Forms.RadioButton optNaming2;
        internal System.Windows.Forms.RadioButton optNaming3;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdUndo;
    }
}
