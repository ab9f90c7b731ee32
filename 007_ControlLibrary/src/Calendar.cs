/*
 * Lets the user pick a date on a month calendar: the caller sets Date (text in the farm's date
 * format), shows the dialog, and reads Date back when the result is OK. Text that is no date in
 * that format starts the calendar on today.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BusinessLayer;

namespace ControlLibrary
{
	public class Calendar : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mnuiSave;
		private System.Windows.Forms.MenuItem mnuiCancel;
		private System.Windows.Forms.MonthCalendar monthCalendar;

		public Calendar()
		{
			InitializeComponent();
		}

		public string Date
		{
			get { return Farm.DateToStr(monthCalendar.SelectionStart); }
			set
			{
				DateTime date = Farm.StrToDate(value);
				monthCalendar.SetDate(date == DateTime.MinValue ? DateTime.Today : date);
			}
		}

		private void mnuiSave_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void mnuiCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuiSave = new System.Windows.Forms.MenuItem();
			this.mnuiCancel = new System.Windows.Forms.MenuItem();
			this.monthCalendar = new System.Windows.Forms.MonthCalendar();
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
			// monthCalendar
			// 
			this.monthCalendar.Location = new System.Drawing.Point(3, 3);
			this.monthCalendar.MaxSelectionCount = 1;
			this.monthCalendar.Name = "monthCalendar";
			// 
			// Calendar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 180);
			this.Controls.Add(this.monthCalendar);
			this.Menu = this.mainMenu1;
			this.Name = "Calendar";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = CommonLibrary.Language.GetString("EventDate");
			this.ResumeLayout(false);
		}
	}
}
