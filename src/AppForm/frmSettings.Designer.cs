using System;
using System.Drawing;

namespace SyriFen.AppForm
{
    partial class frmSettings
    {
        #region Metodi generati da Progettazione Windows Form

        #region " Codice generato da Progettazione Windows Form "

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSettings));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            PlaceHolder0 = new System.Windows.Forms.ToolStripLabel();
            this.cmdClose = new System.Windows.Forms.ToolStripButton();
            PlaceHolder1 = new System.Windows.Forms.ToolStripLabel();
            this.cmdUpdate = new System.Windows.Forms.ToolStripButton();
            PlaceHolder2 = new System.Windows.Forms.ToolStripLabel();
            this.cmdHelp = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SmtpSendLog = new System.Windows.Forms.CheckBox();
            this.fOnLoadUpd = new System.Windows.Forms.CheckBox();
            this.UpdateScript = new System.Windows.Forms.TextBox();
            this.CreateScript = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cmdBrowse = new System.Windows.Forms.Button();
            this.ServerPath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.panelSmtp = new System.Windows.Forms.Panel();
            this.grpOutgoing = new System.Windows.Forms.GroupBox();
            this.cmdTest = new System.Windows.Forms.Button();
            this.SmtpPassword = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.SmtpUser = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.SmtpSSL = new System.Windows.Forms.CheckBox();
            this.SmtpAuthentication = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.SmtpServer = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.grpTarget = new System.Windows.Forms.GroupBox();
            this.SmtpTo = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.grpSender = new System.Windows.Forms.GroupBox();
            this.SmtpDisplayName = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.SmtpFrom = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cmdScriptNew = new System.Windows.Forms.Button();
            this.cmdScriptUpd = new System.Windows.Forms.Button();
            this.SmtpPort = new SyriFen.AppForm.NumericTextBox();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panelSmtp.SuspendLayout();
            this.grpOutgoing.SuspendLayout();
            this.grpTarget.SuspendLayout();
            this.grpSender.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            PlaceHolder0,
            this.cmdClose,
            PlaceHolder1,
            this.cmdUpdate,
            PlaceHolder2,
            this.cmdHelp});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(635, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip";
            // 
            // PlaceHolder0
            // 
            PlaceHolder0.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            PlaceHolder0.ForeColor = System.Drawing.SystemColors.Control;
            PlaceHolder0.Name = "PlaceHolder0";
            PlaceHolder0.Size = new System.Drawing.Size(13, 22);
            PlaceHolder0.Text = "  ";
            // 
            // cmdClose
            // 
            this.cmdClose.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.cmdClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cmdClose.Image = (System.Drawing.Image)resources.GetObject("cmdClose.Image");
            this.cmdClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(23, 22);
            this.cmdClose.Text = "toolStripButton1";
            this.cmdClose.ToolTipText = "Annulla operazione";
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // PlaceHolder1
            // 
            PlaceHolder1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            PlaceHolder1.Name = "PlaceHolder1";
            PlaceHolder1.Size = new System.Drawing.Size(0, 22);
            // 
            // cmdUpdate
            // 
            this.cmdUpdate.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.cmdUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cmdUpdate.Image = (System.Drawing.Image)resources.GetObject("cmdUpdate.Image");
            this.cmdUpdate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdUpdate.Name = "cmdUpdate";
            this.cmdUpdate.Size = new System.Drawing.Size(23, 22);
            this.cmdUpdate.Text = "toolStripButton1";
            this.cmdUpdate.ToolTipText = "Memorizza";
            this.cmdUpdate.Click += new System.EventHandler(this.cmdUpdate_Click);
            // 
            // PlaceHolder2
            // 
            PlaceHolder2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            PlaceHolder2.Name = "PlaceHolder2";
            PlaceHolder2.Size = new System.Drawing.Size(10, 22);
            PlaceHolder2.Text = " ";
            // 
            // cmdHelp
            // 
            this.cmdHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.cmdHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cmdHelp.Image = (System.Drawing.Image)resources.GetObject("cmdHelp.Image");
            this.cmdHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.Size = new System.Drawing.Size(23, 22);
            this.cmdHelp.Text = "toolStripButton1";
            this.cmdHelp.ToolTipText = "Guida";
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Location = new System.Drawing.Point(0, 522);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(635, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.cmdScriptUpd);
            this.panel1.Controls.Add(this.cmdScriptNew);
            this.panel1.Controls.Add(this.SmtpSendLog);
            this.panel1.Controls.Add(this.fOnLoadUpd);
            this.panel1.Controls.Add(this.UpdateScript);
            this.panel1.Controls.Add(this.CreateScript);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.cmdBrowse);
            this.panel1.Controls.Add(this.ServerPath);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(0, 49);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(635, 139);
            this.panel1.TabIndex = 2;
            // 
            // SmtpSendLog
            // 
            this.SmtpSendLog.AutoSize = true;
            this.SmtpSendLog.Location = new System.Drawing.Point(150, 115);
            this.SmtpSendLog.Name = "SmtpSendLog";
            this.SmtpSendLog.Size = new System.Drawing.Size(306, 17);
            this.SmtpSendLog.TabIndex = 10;
            this.SmtpSendLog.Text = "Invia un rapporto via e-mail con l\'esito dei backup pianificati";
            this.SmtpSendLog.UseVisualStyleBackColor = true;
            this.SmtpSendLog.CheckedChanged += new System.EventHandler(this.SmtpSendLog_CheckedChanged);
            // 
            // fOnLoadUpd
            // 
            this.fOnLoadUpd.AutoSize = true;
            this.fOnLoadUpd.Location = new System.Drawing.Point(150, 92);
            this.fOnLoadUpd.Name = "fOnLoadUpd";
            this.fOnLoadUpd.Size = new System.Drawing.Size(299, 17);
            this.fOnLoadUpd.TabIndex = 9;
            this.fOnLoadUpd.Text = "Aggiorna la lista delle aziende all\'apertura dell\'applicazione";
            this.fOnLoadUpd.UseVisualStyleBackColor = true;
            // 
            // UpdateScript
            // 
            this.UpdateScript.Location = new System.Drawing.Point(150, 66);
            this.UpdateScript.MaxLength = 64;
            this.UpdateScript.Name = "UpdateScript";
            this.UpdateScript.Size = new System.Drawing.Size(380, 20);
            this.UpdateScript.TabIndex = 7;
            // 
            // CreateScript
            // 
            this.CreateScript.Location = new System.Drawing.Point(150, 39);
            this.CreateScript.MaxLength = 64;
            this.CreateScript.Name = "CreateScript";
            this.CreateScript.Size = new System.Drawing.Size(380, 20);
            this.CreateScript.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 42);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(133, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Script creazione database:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 69);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(130, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Script aggiornamento dati:";
            // 
            // cmdBrowse
            // 
            this.cmdBrowse.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdBrowse.Location = new System.Drawing.Point(536, 13);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new System.Drawing.Size(24, 23);
            this.cmdBrowse.TabIndex = 2;
            this.cmdBrowse.TabStop = false;
            this.cmdBrowse.Text = "...";
            this.cmdBrowse.UseVisualStyleBackColor = true;
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            // 
            // ServerPath
            // 
            this.ServerPath.Location = new System.Drawing.Point(150, 13);
            this.ServerPath.MaxLength = 255;
            this.ServerPath.Name = "ServerPath";
            this.ServerPath.Size = new System.Drawing.Size(380, 20);
            this.ServerPath.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(135, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Percorso procedura server:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(197, 4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(158, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Configurazione del sistema";
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panel2.Controls.Add(this.label4);
            this.panel2.Location = new System.Drawing.Point(0, 28);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(635, 20);
            this.panel2.TabIndex = 1;
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panel3.Controls.Add(this.label5);
            this.panel3.Location = new System.Drawing.Point(0, 194);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(635, 20);
            this.panel3.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.Location = new System.Drawing.Point(180, 4);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(221, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Dati per l\'invio del rapporto di backup";
            // 
            // panelSmtp
            // 
            this.panelSmtp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSmtp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelSmtp.Controls.Add(this.grpOutgoing);
            this.panelSmtp.Controls.Add(this.grpTarget);
            this.panelSmtp.Controls.Add(this.grpSender);
            this.panelSmtp.Location = new System.Drawing.Point(0, 215);
            this.panelSmtp.Name = "panelSmtp";
            this.panelSmtp.Size = new System.Drawing.Size(635, 303);
            this.panelSmtp.TabIndex = 4;
            // 
            // grpOutgoing
            // 
            this.grpOutgoing.Controls.Add(this.cmdTest);
            this.grpOutgoing.Controls.Add(this.SmtpPort);
            this.grpOutgoing.Controls.Add(this.SmtpPassword);
            this.grpOutgoing.Controls.Add(this.label12);
            this.grpOutgoing.Controls.Add(this.SmtpUser);
            this.grpOutgoing.Controls.Add(this.label11);
            this.grpOutgoing.Controls.Add(this.SmtpSSL);
            this.grpOutgoing.Controls.Add(this.SmtpAuthentication);
            this.grpOutgoing.Controls.Add(this.label10);
            this.grpOutgoing.Controls.Add(this.SmtpServer);
            this.grpOutgoing.Controls.Add(this.label9);
            this.grpOutgoing.Location = new System.Drawing.Point(15, 141);
            this.grpOutgoing.Name = "grpOutgoing";
            this.grpOutgoing.Size = new System.Drawing.Size(611, 150);
            this.grpOutgoing.TabIndex = 2;
            this.grpOutgoing.TabStop = false;
            this.grpOutgoing.Text = " Server SMTP di uscita ";
            // 
            // cmdTest
            // 
            this.cmdTest.Location = new System.Drawing.Point(346, 113);
            this.cmdTest.Name = "cmdTest";
            this.cmdTest.Size = new System.Drawing.Size(164, 23);
            this.cmdTest.TabIndex = 10;
            this.cmdTest.Text = "&Invia un messaggio di prova";
            this.cmdTest.UseVisualStyleBackColor = true;
            this.cmdTest.Click += new System.EventHandler(this.cmdTest_Click);
            // 
            // SmtpPassword
            // 
            this.SmtpPassword.Location = new System.Drawing.Point(148, 115);
            this.SmtpPassword.MaxLength = 64;
            this.SmtpPassword.Name = "SmtpPassword";
            this.SmtpPassword.Size = new System.Drawing.Size(151, 20);
            this.SmtpPassword.TabIndex = 8;
            this.SmtpPassword.UseSystemPasswordChar = true;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(90, 118);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(56, 13);
            this.label12.TabIndex = 7;
            this.label12.Text = "Password:";
            // 
            // SmtpUser
            // 
            this.SmtpUser.Location = new System.Drawing.Point(148, 87);
            this.SmtpUser.MaxLength = 64;
            this.SmtpUser.Name = "SmtpUser";
            this.SmtpUser.Size = new System.Drawing.Size(151, 20);
            this.SmtpUser.TabIndex = 6;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(90, 90);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(42, 13);
            this.label11.TabIndex = 5;
            this.label11.Text = "Utente:";
            // 
            // SmtpSSL
            // 
            this.SmtpSSL.AutoSize = true;
            this.SmtpSSL.Location = new System.Drawing.Point(308, 59);
            this.SmtpSSL.Name = "SmtpSSL";
            this.SmtpSSL.Size = new System.Drawing.Size(177, 17);
            this.SmtpSSL.TabIndex = 9;
            this.SmtpSSL.Text = "Usa SSL (Secure Socket Layer)";
            this.SmtpSSL.UseVisualStyleBackColor = true;
            // 
            // SmtpAuthentication
            // 
            this.SmtpAuthentication.AutoSize = true;
            this.SmtpAuthentication.Location = new System.Drawing.Point(13, 59);
            this.SmtpAuthentication.Name = "SmtpAuthentication";
            this.SmtpAuthentication.Size = new System.Drawing.Size(262, 17);
            this.SmtpAuthentication.TabIndex = 4;
            this.SmtpAuthentication.Text = "Usa l\'autenticazione SMTP se il server la supporta";
            this.SmtpAuthentication.UseVisualStyleBackColor = true;
            this.SmtpAuthentication.CheckedChanged += new System.EventHandler(this.SmtpAuthentication_CheckedChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(305, 28);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(35, 13);
            this.label10.TabIndex = 2;
            this.label10.Text = "Porta:";
            // 
            // SmtpServer
            // 
            this.SmtpServer.Location = new System.Drawing.Point(109, 25);
            this.SmtpServer.MaxLength = 64;
            this.SmtpServer.Name = "SmtpServer";
            this.SmtpServer.Size = new System.Drawing.Size(190, 20);
            this.SmtpServer.TabIndex = 1;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(10, 28);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(93, 13);
            this.label9.TabIndex = 0;
            this.label9.Text = "Nome HOST o IP:";
            // 
            // grpTarget
            // 
            this.grpTarget.Controls.Add(this.SmtpTo);
            this.grpTarget.Controls.Add(this.label8);
            this.grpTarget.Location = new System.Drawing.Point(15, 77);
            this.grpTarget.Name = "grpTarget";
            this.grpTarget.Size = new System.Drawing.Size(611, 58);
            this.grpTarget.TabIndex = 1;
            this.grpTarget.TabStop = false;
            this.grpTarget.Text = " Destinatario(i) ";
            // 
            // SmtpTo
            // 
            this.SmtpTo.Location = new System.Drawing.Point(260, 23);
            this.SmtpTo.Name = "SmtpTo";
            this.SmtpTo.Size = new System.Drawing.Size(345, 20);
            this.SmtpTo.TabIndex = 1;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 26);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(251, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = "E-Mail (separare più indirizzi con un punto e virgola):";
            // 
            // grpSender
            // 
            this.grpSender.Controls.Add(this.SmtpDisplayName);
            this.grpSender.Controls.Add(this.label7);
            this.grpSender.Controls.Add(this.SmtpFrom);
            this.grpSender.Controls.Add(this.label6);
            this.grpSender.Location = new System.Drawing.Point(15, 13);
            this.grpSender.Name = "grpSender";
            this.grpSender.Size = new System.Drawing.Size(611, 58);
            this.grpSender.TabIndex = 0;
            this.grpSender.TabStop = false;
            this.grpSender.Text = " Mittente ";
            // 
            // SmtpDisplayName
            // 
            this.SmtpDisplayName.Location = new System.Drawing.Point(370, 22);
            this.SmtpDisplayName.MaxLength = 255;
            this.SmtpDisplayName.Name = "SmtpDisplayName";
            this.SmtpDisplayName.Size = new System.Drawing.Size(235, 20);
            this.SmtpDisplayName.TabIndex = 3;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(233, 25);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(138, 13);
            this.label7.TabIndex = 2;
            this.label7.Text = "Nome completo (opzionale):";
            // 
            // SmtpFrom
            // 
            this.SmtpFrom.Location = new System.Drawing.Point(51, 22);
            this.SmtpFrom.MaxLength = 255;
            this.SmtpFrom.Name = "SmtpFrom";
            this.SmtpFrom.Size = new System.Drawing.Size(176, 20);
            this.SmtpFrom.TabIndex = 1;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 25);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(39, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "E-Mail:";
            // 
            // cmdScriptNew
            // 
            this.cmdScriptNew.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdScriptNew.Location = new System.Drawing.Point(536, 39);
            this.cmdScriptNew.Name = "cmdScriptNew";
            this.cmdScriptNew.Size = new System.Drawing.Size(24, 23);
            this.cmdScriptNew.TabIndex = 5;
            this.cmdScriptNew.TabStop = false;
            this.cmdScriptNew.Text = "...";
            this.cmdScriptNew.UseVisualStyleBackColor = true;
            this.cmdScriptNew.Click += new System.EventHandler(this.cmdScriptNew_Click);
            // 
            // cmdScriptUpd
            // 
            this.cmdScriptUpd.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdScriptUpd.Location = new System.Drawing.Point(536, 66);
            this.cmdScriptUpd.Name = "cmdScriptUpd";
            this.cmdScriptUpd.Size = new System.Drawing.Size(24, 23);
            this.cmdScriptUpd.TabIndex = 8;
            this.cmdScriptUpd.TabStop = false;
            this.cmdScriptUpd.Text = "...";
            this.cmdScriptUpd.UseVisualStyleBackColor = true;
            this.cmdScriptUpd.Click += new System.EventHandler(this.cmdScriptUpd_Click);
            // 
            // SmtpPort
            // 
            this.SmtpPort.AllowSpace = false;
            this.SmtpPort.Location = new System.Drawing.Point(346, 25);
            this.SmtpPort.MaxLength = 5;
            this.SmtpPort.Name = "SmtpPort";
            this.SmtpPort.Size = new System.Drawing.Size(38, 20);
            this.SmtpPort.TabIndex = 3;
            // 
            // frmSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(635, 544);
            this.Controls.Add(this.panelSmtp);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "frmSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmSettings";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panelSmtp.ResumeLayout(false);
            this.grpOutgoing.ResumeLayout(false);
            this.grpOutgoing.PerformLayout();
            this.grpTarget.ResumeLayout(false);
            this.grpTarget.PerformLayout();
            this.grpSender.ResumeLayout(false);
            this.grpSender.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripLabel PlaceHolder0;
        private System.Windows.Forms.ToolStripButton cmdClose;
        private System.Windows.Forms.ToolStripLabel PlaceHolder1;
        private System.Windows.Forms.ToolStripButton cmdUpdate;
        private System.Windows.Forms.ToolStripLabel PlaceHolder2;
        private System.Windows.Forms.ToolStripButton cmdHelp;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panelSmtp;
        private System.Windows.Forms.GroupBox grpSender;
        private System.Windows.Forms.TextBox SmtpFrom;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox grpTarget;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox SmtpDisplayName;
        private System.Windows.Forms.TextBox SmtpTo;
        private System.Windows.Forms.GroupBox grpOutgoing;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox SmtpServer;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox SmtpAuthentication;
        private System.Windows.Forms.CheckBox SmtpSSL;
        private System.Windows.Forms.CheckBox SmtpSendLog;
        private System.Windows.Forms.CheckBox fOnLoadUpd;
        private System.Windows.Forms.TextBox UpdateScript;
        private System.Windows.Forms.TextBox CreateScript;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button cmdBrowse;
        private System.Windows.Forms.TextBox ServerPath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox SmtpPassword;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox SmtpUser;
        private System.Windows.Forms.Label label11;
        private SyriFen.AppForm.NumericTextBox SmtpPort;
        private System.Windows.Forms.Button cmdTest;
        private System.Windows.Forms.Button cmdScriptUpd;
        private System.Windows.Forms.Button cmdScriptNew;
    }
}
