/*
 * Lets the user edit an event's date as free text: the caller passes the current value to the
 * constructor, shows the dialog, and reads EventDate back when the result is OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace ControlLibrary
{
	/// <summary>
	/// Summary description for dlgEventDate.
	/// </summary>
	public class dlgEventDate : System.Windows.Forms.Form
	{
		#region Variables
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mnuiSave;
		private System.Windows.Forms.MenuItem mnuiCancel;
		private System.Windows.Forms.Label lblEventDate;
		private System.Windows.Forms.TextBox txtEventDate;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion

		#region Constructor, Load, Dispose

		/// <summary>
		/// This form allows the user to change the date/time of the selected event.
		/// </summary>
		public dlgEventDate( string currentEventDate )
		{
			InitializeComponent();
			// Runs after InitializeComponent so the passed value replaces the designer's
			// placeholder text.
			txtEventDate.Text = currentEventDate;
		}

		public string EventDate
		{
			// Returns the raw text; nothing here parses or checks it as a date.
			get { return txtEventDate.Text; }
			set	{ txtEventDate.Text = value; }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}//END Dispose

		#endregion 

		#region Control Event Handlers

		private void mnuiSave_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a form shown with ShowDialog closes it, so neither Save nor
			// Cancel calls Close.
			this.DialogResult = DialogResult.OK;
		}

		private void mnuiCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		#endregion 

		#region InitializeComponent

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuiSave = new System.Windows.Forms.MenuItem();
			this.mnuiCancel = new System.Windows.Forms.MenuItem();
			this.lblEventDate = new System.Windows.Forms.Label();
			this.txtEventDate = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.mnuiSave);
			this.mainMenu1.MenuItems.Add(this.mnuiCancel);
			// 
			// mnuiSave
			// 
			this.mnuiSave.Text = CommonLibrary.Language.GetString("Save");
			this.mnuiSave.Click += new System.EventHandler(this.mnuiSave_Click);
			// 
			// mnuiCancel
			// 
			this.mnuiCancel.Text = CommonLibrary.Language.GetString("Cancel");
			this.mnuiCancel.Click += new System.EventHandler(this.mnuiCancel_Click);
			// 
			// lblEventDate
			// 
			this.lblEventDate.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lblEventDate.Location = new System.Drawing.Point(3, 84);
			this.lblEventDate.Name = "lblEventDate";
			this.lblEventDate.Size = new System.Drawing.Size(234, 20);
			this.lblEventDate.Text = CommonLibrary.Language.GetString("EventDate");
			this.lblEventDate.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// txtEventDate
			// 
			this.txtEventDate.Location = new System.Drawing.Point(3, 119);
			this.txtEventDate.Name = "txtEventDate";
			this.txtEventDate.Size = new System.Drawing.Size(234, 20);
			this.txtEventDate.Text = "maskedTextBox1";
			this.txtEventDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// dlgEventDate
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.txtEventDate);
			this.Controls.Add(this.lblEventDate);
			this.Menu = this.mainMenu1;
			this.Name = "dlgEventDate";
			this.Text = "dlgEventDate";
			this.ResumeLayout(false);
		}
		
		#endregion
	}//END dlgEventDate
}//END namespace ControlLibrary
