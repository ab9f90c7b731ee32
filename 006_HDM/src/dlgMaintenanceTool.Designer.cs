namespace HDM
{
    partial class dlgMaintenanceTool
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgMaintenanceTool));
            this.rdbdoNotautogenerate = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.rdbautogenerate = new System.Windows.Forms.RadioButton();
            this.chkSaveTo = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtsave = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.chkPostTo = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.rdbCloud = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.rdbFtpSite = new System.Windows.Forms.RadioButton();
            this.txtFtpSite = new System.Windows.Forms.TextBox();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtPwd = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnbrowse = new System.Windows.Forms.Button();
            this.browseFolderDlg = new System.Windows.Forms.FolderBrowserDialog();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlPost = new System.Windows.Forms.Panel();
            this.pnlFTP = new System.Windows.Forms.Panel();
            this.pnlSave = new System.Windows.Forms.Panel();
            this.pnlAutomatic = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.pnlPost.SuspendLayout();
            this.pnlFTP.SuspendLayout();
            this.pnlSave.SuspendLayout();
            this.pnlAutomatic.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdbdoNotautogenerate
            // 
            this.rdbdoNotautogenerate.Checked = true;
            this.rdbdoNotautogenerate.Location = new System.Drawing.Point(23, 7);
            this.rdbdoNotautogenerate.Name = "rdbdoNotautogenerate";
            this.rdbdoNotautogenerate.Size = new System.Drawing.Size(15, 18);
            this.rdbdoNotautogenerate.TabIndex = 0;
            this.rdbdoNotautogenerate.TabStop = true;
            this.rdbdoNotautogenerate.Text = "radioButton1";
            this.rdbdoNotautogenerate.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(32, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(163, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "After synchronizing...";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(66, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(285, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "Do not automatically generate a transaction file";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(66, 86);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(285, 23);
            this.label3.TabIndex = 4;
            this.label3.Text = "Automatically generate a transaction file";
            // 
            // rdbautogenerate
            // 
            this.rdbautogenerate.Location = new System.Drawing.Point(23, 37);
            this.rdbautogenerate.Name = "rdbautogenerate";
            this.rdbautogenerate.Size = new System.Drawing.Size(15, 18);
            this.rdbautogenerate.TabIndex = 3;
            this.rdbautogenerate.Text = "radioButton2";
            this.rdbautogenerate.UseVisualStyleBackColor = true;
            this.rdbautogenerate.CheckedChanged += new System.EventHandler(this.rdbautogenerate_CheckedChanged);
            // 
            // chkSaveTo
            // 
            this.chkSaveTo.Location = new System.Drawing.Point(13, 6);
            this.chkSaveTo.Name = "chkSaveTo";
            this.chkSaveTo.Size = new System.Drawing.Size(15, 21);
            this.chkSaveTo.TabIndex = 5;
            this.chkSaveTo.Text = "checkBox1";
            this.chkSaveTo.UseVisualStyleBackColor = true;
            this.chkSaveTo.CheckedChanged += new System.EventHandler(this.chkSaveTo_CheckedChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(31, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 18);
            this.label4.TabIndex = 6;
            this.label4.Text = "Save it to";
            // 
            // txtsave
            // 
            this.txtsave.Location = new System.Drawing.Point(0, 8);
            this.txtsave.Name = "txtsave";
            this.txtsave.Size = new System.Drawing.Size(335, 20);
            this.txtsave.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(31, 71);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 18);
            this.label5.TabIndex = 9;
            this.label5.Text = "Post it to";
            // 
            // chkPostTo
            // 
            this.chkPostTo.Location = new System.Drawing.Point(13, 68);
            this.chkPostTo.Name = "chkPostTo";
            this.chkPostTo.Size = new System.Drawing.Size(15, 21);
            this.chkPostTo.TabIndex = 8;
            this.chkPostTo.Text = "checkBox1";
            this.chkPostTo.UseVisualStyleBackColor = true;
            this.chkPostTo.CheckedChanged += new System.EventHandler(this.chkPostTo_CheckedChanged);
            // 
            // label6
            // 
            this.label6.Enabled = false;
            this.label6.Location = new System.Drawing.Point(18, 7);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(98, 23);
            this.label6.TabIndex = 11;
            this.label6.Text = "DorriLix Cloud";
            // 
            // rdbCloud
            // 
            this.rdbCloud.Enabled = false;
            this.rdbCloud.Location = new System.Drawing.Point(3, 6);
            this.rdbCloud.Name = "rdbCloud";
            this.rdbCloud.Size = new System.Drawing.Size(15, 18);
            this.rdbCloud.TabIndex = 10;
            this.rdbCloud.Text = "radioButton1";
            this.rdbCloud.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(18, 35);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(52, 23);
            this.label7.TabIndex = 13;
            this.label7.Text = "FTP Site";
            // 
            // rdbFtpSite
            // 
            this.rdbFtpSite.Checked = true;
            this.rdbFtpSite.Location = new System.Drawing.Point(3, 34);
            this.rdbFtpSite.Name = "rdbFtpSite";
            this.rdbFtpSite.Size = new System.Drawing.Size(15, 18);
            this.rdbFtpSite.TabIndex = 12;
            this.rdbFtpSite.TabStop = true;
            this.rdbFtpSite.Text = "radioButton1";
            this.rdbFtpSite.UseVisualStyleBackColor = true;
            this.rdbFtpSite.CheckedChanged += new System.EventHandler(this.rdbFtpSite_CheckedChanged);
            // 
            // txtFtpSite
            // 
            this.txtFtpSite.Location = new System.Drawing.Point(3, 10);
            this.txtFtpSite.Name = "txtFtpSite";
            this.txtFtpSite.Size = new System.Drawing.Size(226, 20);
            this.txtFtpSite.TabIndex = 14;
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(3, 43);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(226, 20);
            this.txtUserName.TabIndex = 16;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(18, 68);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(64, 23);
            this.label8.TabIndex = 15;
            this.label8.Text = "Username";
            // 
            // txtPwd
            // 
            this.txtPwd.Location = new System.Drawing.Point(3, 75);
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.Size = new System.Drawing.Size(226, 20);
            this.txtPwd.TabIndex = 18;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(18, 100);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(64, 23);
            this.label9.TabIndex = 17;
            this.label9.Text = "Password";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(157, 360);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 19;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(253, 360);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 20;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnbrowse
            // 
            this.btnbrowse.Image = global::HDM.Properties.Resources.saveHS;
            this.btnbrowse.Location = new System.Drawing.Point(341, 8);
            this.btnbrowse.Name = "btnbrowse";
            this.btnbrowse.Size = new System.Drawing.Size(22, 21);
            this.btnbrowse.TabIndex = 21;
            this.btnbrowse.Text = "btnbrowse";
            this.btnbrowse.UseVisualStyleBackColor = true;
            this.btnbrowse.Click += new System.EventHandler(this.btnbrowse_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rdbdoNotautogenerate);
            this.panel1.Controls.Add(this.rdbautogenerate);
            this.panel1.Location = new System.Drawing.Point(12, 46);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(48, 63);
            this.panel1.TabIndex = 22;
            // 
            // pnlPost
            // 
            this.pnlPost.Controls.Add(this.pnlFTP);
            this.pnlPost.Controls.Add(this.rdbCloud);
            this.pnlPost.Controls.Add(this.label6);
            this.pnlPost.Controls.Add(this.rdbFtpSite);
            this.pnlPost.Controls.Add(this.label7);
            this.pnlPost.Controls.Add(this.label8);
            this.pnlPost.Controls.Add(this.label9);
            this.pnlPost.Enabled = false;
            this.pnlPost.Location = new System.Drawing.Point(13, 92);
            this.pnlPost.Name = "pnlPost";
            this.pnlPost.Size = new System.Drawing.Size(363, 127);
            this.pnlPost.TabIndex = 23;
            // 
            // pnlFTP
            // 
            this.pnlFTP.Controls.Add(this.txtFtpSite);
            this.pnlFTP.Controls.Add(this.txtUserName);
            this.pnlFTP.Controls.Add(this.txtPwd);
            this.pnlFTP.Location = new System.Drawing.Point(99, 23);
            this.pnlFTP.Name = "pnlFTP";
            this.pnlFTP.Size = new System.Drawing.Size(236, 100);
            this.pnlFTP.TabIndex = 19;
            // 
            // pnlSave
            // 
            this.pnlSave.Controls.Add(this.btnbrowse);
            this.pnlSave.Controls.Add(this.txtsave);
            this.pnlSave.Enabled = false;
            this.pnlSave.Location = new System.Drawing.Point(13, 30);
            this.pnlSave.Name = "pnlSave";
            this.pnlSave.Size = new System.Drawing.Size(363, 29);
            this.pnlSave.TabIndex = 24;
            // 
            // pnlAutomatic
            // 
            this.pnlAutomatic.Controls.Add(this.pnlSave);
            this.pnlAutomatic.Controls.Add(this.chkSaveTo);
            this.pnlAutomatic.Controls.Add(this.pnlPost);
            this.pnlAutomatic.Controls.Add(this.label4);
            this.pnlAutomatic.Controls.Add(this.chkPostTo);
            this.pnlAutomatic.Controls.Add(this.label5);
            this.pnlAutomatic.Enabled = false;
            this.pnlAutomatic.Location = new System.Drawing.Point(55, 114);
            this.pnlAutomatic.Name = "pnlAutomatic";
            this.pnlAutomatic.Size = new System.Drawing.Size(392, 240);
            this.pnlAutomatic.TabIndex = 25;
            // 
            // dlgMaintenanceTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 411);
            this.Controls.Add(this.pnlAutomatic);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "dlgMaintenanceTool";
            this.Text = "Maintenance Tool";
            this.Load += new System.EventHandler(this.dlgMaintenanceTool_Load);
            this.panel1.ResumeLayout(false);
            this.pnlPost.ResumeLayout(false);
            this.pnlFTP.ResumeLayout(false);
            this.pnlFTP.PerformLayout();
            this.pnlSave.ResumeLayout(false);
            this.pnlSave.PerformLayout();
            this.pnlAutomatic.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton rdbdoNotautogenerate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton rdbautogenerate;
        private System.Windows.Forms.CheckBox chkSaveTo;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtsave;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox chkPostTo;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.RadioButton rdbCloud;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.RadioButton rdbFtpSite;
        private System.Windows.Forms.TextBox txtFtpSite;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtPwd;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnbrowse;
        private System.Windows.Forms.FolderBrowserDialog browseFolderDlg;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlPost;
        private System.Windows.Forms.Panel pnlSave;
        private System.Windows.Forms.Panel pnlAutomatic;
        private System.Windows.Forms.Panel pnlFTP;
    }
}
