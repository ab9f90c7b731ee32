/*
 * Runs the operator sign-on dialog. On load the combo box is filled from the operator lookup list.
 * Sign On checks the trimmed name and password against the data layer, records the signed-on
 * operator and closes with OK. When the last operator changes, it also saves that operator and
 * their language to the configuration. While the dialog is open it listens to
 * Synchronization.LoadFromHDM and rebuilds the operator list and farm label, and it unsubscribes
 * when closing.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE;
using Microsoft.Win32;

using BusinessLayer;
using CommonLibrary;

namespace ControlLibrary {
	public class dlgOperator : Form {
		private MainMenu mainMenu1;
		private MenuItem mnuiSave;
		private MenuItem mnuiCancel;
		private Label label1;
		private Label lblOperator;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ComboBox cboxOperators;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Label lblVersion;
		private	System.Windows.Forms.Label lblFarm;
		private delegate void RefreshOperatorsDelegate();
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public dlgOperator() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			lblVersion.Text	= Release.VERSION_NUMBER;
			lblFarm.Text = Farm.Description;

			Synchronization.LoadFromHDM += new System.EventHandler(this.onLoadedFromHDM);

			#region Multi-Language Strings

			mnuiSave.Text = "Sign On";
			mnuiCancel.Text = "Cancel";

			label1.Text = "Password";
			this.lblOperator.Text = "Operator";
			this.Text = "DorriLix Mobile";

			#endregion Multi-Language Strings
		}

		#region Properties

		/// <summary>
		/// Lets the caller pre-fill or read the password box directly.
		/// </summary>
		public string Password {
			get {
				return txtPassword.Text;
			}
			set {
				txtPassword.Text = value;
			}
		}
		#endregion Properties
		
		#region Event Handlers

		private void mnuiSave_Click(object sender, EventArgs e) {
			// An operator made only of spaces counts as none selected, so the dialog stays open.
			if(cboxOperators.Text.Trim() == "")
				MessageBox.Show("You need to select an Operator to sign on", "Invalid Operator", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			else if(!DataAccessLayer.Operator.IsPasswordCorrect(cboxOperators.Text.Trim(), txtPassword.Text.Trim())) {
				MessageBox.Show("The password entered is incorrect", "Invalid Password", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				// The password box is cleared after a failed check, so the operator can retype at
				// once without the dialog closing.
				txtPassword.Text = "";
			} else {
				// The trimmed combo text is stored as the signed-on operator, matching the form
				// the check above used.
				DataAccessLayer.Operator.SignOnOperator = cboxOperators.Text.Trim();
				this.DialogResult = DialogResult.OK;
				this.Close();

				// The configuration is written only when the operator differs from the last one
				// saved, so repeat sign-ons by the same person skip the save. This still runs
				// after Close in the same handler.
				if(Configurations.LastOperator != DataAccessLayer.Operator.SignOnOperator) {
					Configurations.LastOperator = DataAccessLayer.Operator.SignOnOperator;
					Configurations.CurrentLanguage = DataAccessLayer.Operator.SignOnOperatorLang;
					
					Configurations.SaveConfiguration();
				}
			}
		}

		private void mnuiCancel_Click(object sender, EventArgs e) {
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		
		private void dlgOperator_Load(object sender, EventArgs e) {
			List<string> ops = DataAccessLayer.Operator.GetLookupItems();

			cboxOperators.DataSource = ops;
		}

		private void RefreshOperators() {
			// Clearing DataSource first drops the old binding so the combo rebuilds its items from
			// the freshly fetched list.
			cboxOperators.DataSource = null;
			cboxOperators.DataSource = DataAccessLayer.Operator.GetLookupItems();
			cboxOperators.Refresh();
			Farm.Reset();
			lblFarm.Text = Farm.Description;
		}

		public void onLoadedFromHDM(object sender, EventArgs e) {
			// BeginInvoke posts RefreshOperators to the combo box's UI thread, so the refresh
			// never touches controls from the thread that raised the event.
			cboxOperators.BeginInvoke(new RefreshOperatorsDelegate(this.RefreshOperators));
		}
		#endregion Event Handlers
		
		private void dlgOperator_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			// Removing a new delegate for the same method and target detaches the handler added in
			// the constructor. Without this, the event would keep calling into a closed dialog.
			Synchronization.LoadFromHDM -= new System.EventHandler(this.onLoadedFromHDM);

			e.Cancel = false;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgOperator));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuiSave = new System.Windows.Forms.MenuItem();
			this.mnuiCancel = new System.Windows.Forms.MenuItem();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lblOperator = new System.Windows.Forms.Label();
			this.cboxOperators = new System.Windows.Forms.ComboBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblFarm = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.mnuiSave);
			this.mainMenu1.MenuItems.Add(this.mnuiCancel);
			// 
			// mnuiSave
			// 
			this.mnuiSave.Text = "Sign On";
			this.mnuiSave.Click += new System.EventHandler(this.mnuiSave_Click);
			// 
			// mnuiCancel
			// 
			this.mnuiCancel.Text = "Cancel";
			this.mnuiCancel.Click += new System.EventHandler(this.mnuiCancel_Click);
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(92, 35);
			this.txtPassword.MaxLength = 10;
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(139, 21);
			this.txtPassword.TabIndex = 3;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(4, 36);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(82, 19);
			this.label1.Text = "Password";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblOperator
			// 
			this.lblOperator.Location = new System.Drawing.Point(4, 8);
			this.lblOperator.Name = "lblOperator";
			this.lblOperator.Size = new System.Drawing.Size(82, 19);
			this.lblOperator.Text = "Operator";
			this.lblOperator.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cboxOperators
			// 
			this.cboxOperators.Location = new System.Drawing.Point(92, 8);
			this.cboxOperators.Name = "cboxOperators";
			this.cboxOperators.Size = new System.Drawing.Size(139, 22);
			this.cboxOperators.TabIndex = 1;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(70, 62);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(113, 113);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			// 
			// lblVersion
			// 
			this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblVersion.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblVersion.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.lblVersion.Location = new System.Drawing.Point(154, 251);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(80, 12);
			this.lblVersion.Text = "label2";
			this.lblVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblFarm
			// 
			this.lblFarm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblFarm.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblFarm.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.lblFarm.Location = new System.Drawing.Point(3, 251);
			this.lblFarm.Name = "lblFarm";
			this.lblFarm.Size = new System.Drawing.Size(135, 12);
			this.lblFarm.Text = "label2";
			// 
			// dlgOperator
			// 
			this.Closing += new System.ComponentModel.CancelEventHandler(this.dlgOperator_Closing);
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.lblFarm);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.cboxOperators);
			this.Controls.Add(this.lblOperator);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtPassword);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "dlgOperator";
			this.Text = "DorriLix Mobile";
			this.Load += new System.EventHandler(this.dlgOperator_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
