namespace SyriFen.AppForm
{
    partial class aznExport
    {
        private SyriFen.DataSet1TableAdapters.sp_S0004COMBTableAdapter taADO;
        private System.Windows.Forms.ComboBox cboAzienda;
        private DataSet1 dsADO;
        private System.Windows.Forms.BindingSource bsADO;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TabControl tabControl1;
        private NumericTextBox iAnno;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private Microsoft.VisualBasic.PowerPacks.ShapeContainer shapeContainer1;
        private Microsoft.VisualBasic.PowerPacks.LineShape lineShape1;
        private NumericTextBox eAnno;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox fAddDateTime;
        private System.Windows.Forms.Button cmdBrowse;
        private System.Windows.Forms.TextBox filePosition;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdUndo;
        private System.Windows.Forms.StatusStrip stBar;
        private System.Windows.Forms.ToolStripStatusLabel lbWorking;
        private System.Windows.Forms.ToolStripProgressBar pBar;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(aznExport));
            this.taADO = new SyriFen.DataSet1TableAdapters.sp_S0004COMBTableAdapter();
            this.cboAzienda = new System.Windows.Forms.ComboBox();
            this.dsADO = new DataSet1();
            this.bsADO = new System.Windows.Forms.BindingSource(this.components);
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.fAddDateTime = new System.Windows.Forms.CheckBox();
            this.cmdBrowse = new System.Windows.Forms.Button();
            this.filePosition = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.eAnno = new NumericTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.iAnno = new NumericTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.shapeContainer1 = new Microsoft.VisualBasic.PowerPacks.ShapeContainer();
            this.lineShape1 = new Microsoft.VisualBasic.PowerPacks.LineShape();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdUndo = new System.Windows.Forms.Button();
            this.stBar = new System.Windows.Forms.StatusStrip();
            this.lbWorking = new System.Windows.Forms.ToolStripStatusLabel();
            this.pBar = new System.Windows.Forms.ToolStripProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.dsADO)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsADO)).BeginInit();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.stBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // taADO
            // 
            this.taADO.ClearBeforeFill = true;
            // 
            // cboAzienda
            // 
            this.cboAzienda.FormattingEnabled = true;
            this.cboAzienda.Location = new System.Drawing.Point(154, 39);
            this.cboAzienda.Name = "cboAzienda";
            this.cboAzienda.Size = new System.Drawing.Size(446, 21);
            this.cboAzienda.TabIndex = 0;
            // 
            // dsADO
            // 
            this.dsADO.DataSetName = "DataSet1";
            this.dsADO.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // bsADO
            // 
            this.bsADO.DataMember = "sp_S0004COMB";
            this.bsADO.DataSource = this.dsADO;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.fAddDateTime);
            this.tabPage1.Controls.Add(this.cmdBrowse);
            this.tabPage1.Controls.Add(this.filePosition);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.eAnno);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.iAnno);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.pictureBox1);
            this.tabPage1.Controls.Add(this.cboAzienda);
            this.tabPage1.Controls.Add(this.shapeContainer1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(635, 195);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Dati";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // fAddDateTime
            // 
            this.fAddDateTime.AutoSize = true;
            this.fAddDateTime.Location = new System.Drawing.Point(154, 161);
            this.fAddDateTime.Name = "fAddDateTime";
            this.fAddDateTime.Size = new System.Drawing.Size(283, 17);
            this.fAddDateTime.TabIndex = 12;
            this.fAddDateTime.Text = "Aggiungi la data e l'ora del giorno al file di esportazione";
            this.fAddDateTime.UseVisualStyleBackColor = true;
            // 
            // cmdBrowse
            // 
            this.cmdBrowse.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdBrowse.Location = new System.Drawing.Point(573, 133);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new System.Drawing.Size(27, 23);
            this.cmdBrowse.TabIndex = 11;
            this.cmdBrowse.TabStop = false;
            this.cmdBrowse.Text = "...";
            this.cmdBrowse.UseVisualStyleBackColor = true;
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            // 
            // filePosition
            // 
            this.filePosition.Location = new System.Drawing.Point(154, 135);
            this.filePosition.MaxLength = 255;
            this.filePosition.Name = "filePosition";
            this.filePosition.Size = new System.Drawing.Size(413, 20);
            this.filePosition.TabIndex = 10;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(100, 138);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(55, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Posizione:";
            // 
            // eAnno
            // 
            this.eAnno.AllowSpace = false;
            this.eAnno.Location = new System.Drawing.Point(264, 106);
            this.eAnno.MaxLength = 4;
            this.eAnno.Name = "eAnno";
            this.eAnno.Size = new System.Drawing.Size(37, 20);
            this.eAnno.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(209, 109);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(49, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "ad anno:";
            // 
            // iAnno
            // 
            this.iAnno.AllowSpace = false;
            this.iAnno.Location = new System.Drawing.Point(154, 106);
            this.iAnno.MaxLength = 4;
            this.iAnno.Name = "iAnno";
            this.iAnno.Size = new System.Drawing.Size(37, 20);
            this.iAnno.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(100, 109);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(51, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Da anno:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(55, 78);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Esporta:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(100, 42);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Azienda:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(25, 25);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(35, 35);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // shapeContainer1
            // 
            this.shapeContainer1.Location = new System.Drawing.Point(3, 3);
            this.shapeContainer1.Margin = new System.Windows.Forms.Padding(0);
            this.shapeContainer1.Name = "shapeContainer1";
            this.shapeContainer1.Shapes.AddRange(new Microsoft.VisualBasic.PowerPacks.Shape[] {
            this.lineShape1});
            this.shapeContainer1.Size = new System.Drawing.Size(629, 189);
            this.shapeContainer1.TabIndex = 3;
            this.shapeContainer1.TabStop = false;
            // 
            // lineShape1
            // 
            this.lineShape1.Name = "lineShape1";
            this.lineShape1.X1 = 98;
            this.lineShape1.X2 = 610;
            this.lineShape1.Y1 = 84;
            this.lineShape1.Y2 = 84;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(643, 221);
            this.tabControl1.TabIndex = 1;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(446, 244);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(87, 23);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "&Ok";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdUndo
            // 
            this.cmdUndo.Location = new System.Drawing.Point(561, 244);
            this.cmdUndo.Name = "cmdUndo";
            this.cmdUndo.Size = new System.Drawing.Size(87, 23);
            this.cmdUndo.TabIndex = 3;
            this.cmdUndo.Text = "&Annulla";
            this.cmdUndo.UseVisualStyleBackColor = true;
            this.cmdUndo.Click += new System.EventHandler(this.cmdUndo_Click);
            // 
            // stBar
            // 
            this.stBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lbWorking,
            this.pBar});
            this.stBar.Location = new System.Drawing.Point(0, 281);
            this.stBar.Name = "stBar";
            this.stBar.Size = new System.Drawing.Size(667, 22);
            this.stBar.TabIndex = 4;
            this.stBar.Text = "statusStrip1";
            // 
            // lbWorking
            // 
            this.lbWorking.Name = "lbWorking";
            this.lbWorking.Size = new System.Drawing.Size(131, 17);
            this.lbWorking.Text = "Esportazione in corso ...";
            this.lbWorking.Visible = false;
            // 
            // pBar
            // 
            this.pBar.Name = "pBar";
            this.pBar.Size = new System.Drawing.Size(500, 16);
            this.pBar.Visible = false;
            // 
            // aznExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(667, 303);
            this.Controls.Add(this.stBar);
            this.Controls.Add(this.cmdUndo);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.tabControl1);
            this.Name = "aznExport";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "aznExport";
            ((System.ComponentModel.ISupportInitialize)(this.dsADO)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsADO)).EndInit();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.stBar.ResumeLayout(false);
            this.stBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
