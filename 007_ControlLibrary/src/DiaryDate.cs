/*
 * Implements a labelled date text box with a calendar button. It sets its text box as the base
 * class focusControl, so keystrokes go through the base date filter. Any date other than today is
 * shown in red, and leaving the field with a date later than tomorrow resets it to today after a
 * message. Each text change, whether typed, picked or set in code, raises GetMatingNo.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using BusinessLayer;
using BusinessLayer.Events;
using CommonLibrary;

namespace ControlLibrary {
	public class DiaryDate : BaseValidatedControl {
		private System.Windows.Forms.TextBox txtEventDate;
		private System.Windows.Forms.Label lblLabel;
		private System.Windows.Forms.PictureBox pictureBox1;
		private Calendar calendar;
		private EventHandler _OnMatingNoAccessed=null;
		/// <summary>
		/// Custom accessors store subscribers in _OnMatingNoAccessed, which
		/// txtEventDate_TextChanged invokes on every text change.
		/// </summary>
		public event EventHandler GetMatingNo {
			add {
				_OnMatingNoAccessed  += value;
			} remove {
				_OnMatingNoAccessed  -= value;
			}
		}


		protected override void Dispose(bool disposing) {
			if( disposing ) {
				if(txtEventDate != null )
					txtEventDate.Dispose();
				if( lblLabel != null )
					lblLabel.Dispose();
				if( calendar != null )
					calendar.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiaryDate));
			this.lblLabel = new System.Windows.Forms.Label();
			this.txtEventDate = new System.Windows.Forms.TextBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// lblLabel
			// 
			this.lblLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lblLabel.Location = new System.Drawing.Point(0, 0);
			this.lblLabel.Name = "lblLabel";
			this.lblLabel.Size = new System.Drawing.Size(110, 21);
			// 
			// txtEventDate
			// 
			this.txtEventDate.BackColor = System.Drawing.SystemColors.Info;
			this.txtEventDate.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.txtEventDate.Location = new System.Drawing.Point(110, 0);
			this.txtEventDate.Name = "txtEventDate";
			this.txtEventDate.Size = new System.Drawing.Size(90, 21);
			this.txtEventDate.TabIndex = 0;
			this.txtEventDate.Text = "maskedTextBox1";
			this.txtEventDate.TextChanged += new System.EventHandler(this.txtEventDate_TextChanged);
			this.txtEventDate.GotFocus += new System.EventHandler(this.ControlGotFocus);
			this.txtEventDate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ControlKeyPress);
			this.txtEventDate.LostFocus += new System.EventHandler(this.ControlLostFocus);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(203, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(19, 21);
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// DiaryDate
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.txtEventDate);
			this.Controls.Add(this.lblLabel);
			this.Name = "DiaryDate";
			this.Size = new System.Drawing.Size(225, 21);
			this.ResumeLayout(false);
		}
		#endregion
		private System.ComponentModel.IContainer components = null;

		public string EventDate {
			get {
				return this.txtEventDate.Text;
			}
			// Setting the date recolours the text: black only when the parsed value equals today,
			// red for any other result.
			set {
				this.txtEventDate.Text = value;
				DateTime date = Farm.StrToDate(value);
				if (date == DateTime.Today)
					this.txtEventDate.ForeColor = SystemColors.WindowText;
				else
					this.txtEventDate.ForeColor = Color.Red;
			}
		}
		public string Label {
			get { return this.lblLabel.Text; }
			set { this.lblLabel.Text = value; }
		}

		#region Construction
		public DiaryDate() {
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// The calendar icon is stretched only on a 480 by 640 primary screen.
			if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height == 640 && System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width == 480) {
				this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
			}

			calendar   = new Calendar();
			// focusControl is assigned after InitializeComponent, so a MaxLength set before this
			// point would not reach the text box.
			this.focusControl = txtEventDate;
			this.lblLabel.Text = Language.GetString("EventDate");
		}
		#endregion Construction

		#region Inherited Method Overrides

		/// <summary>
		/// Leaving the field with tomorrow's date is handled like a past date: shown in red, with
		/// the base handling.
		/// </summary>
		protected override void ControlLostFocus(object sender, System.EventArgs e) {
			DateTime date = Farm.StrToDate(this.txtEventDate.Text);
			if (date == DateTime.Today) {
				this.txtEventDate.ForeColor = SystemColors.WindowText;
				base.ControlLostFocus (sender, e);
			} else if (date <= DateTime.Today.AddDays(1)) {
				this.txtEventDate.ForeColor = Color.Red;
				base.ControlLostFocus (sender, e);
			} else if (date > DateTime.Today.AddDays(1)) { // correct the future date
				MessageBox.Show(Language.GetString("CanNtEnterFutureEvent"), Language.GetString("FutureDate"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				this.txtEventDate.Text = Farm.DateToStr(DateTime.Today);
				this.txtEventDate.ForeColor = SystemColors.WindowText;
				this.txtEventDate.Focus();
			}
		}

		/// <summary>
		/// Blanking the text and then restoring it forces two TextChanged events, and so two
		/// GetMatingNo raises, even when the value is unchanged.
		/// </summary>
		public override void ForcePropertyChange() {
			string s = this.txtEventDate.Text;
			this.txtEventDate.Text = "";
			this.txtEventDate.Text = s;
		}

		public override bool Validate() {
			// Perform generic validation
			bool retval = base.Validate();
			if (retval) {
				// Perform specific validation
				DateTime date = Farm.StrToDate(this.EventDate);
				// DateTime.MinValue from StrToDate is treated as an unparsable date and marked
				// red.
				if (date == DateTime.MinValue) {
					retval = false;
					this.txtEventDate.BackColor = Color.Red;
				} else
					this.ClearBKColor();
			}
			return retval;
		}
		#endregion Inherited Method Overrides

		private void pictureBox1_Click(object sender, System.EventArgs e) {
			// The calendar is centred horizontally in the parent, so the control must already be
			// placed in a parent.
			calendar.Left = (this.Parent.Size.Width -calendar.Size.Width)/2;

			calendar.Date = txtEventDate.Text;
			// The current text seeds the calendar, and only an OK result copies the picked date
			// back, which then fires TextChanged.
			if(calendar.ShowDialog() == DialogResult.OK)
				txtEventDate.Text = calendar.Date;
		}

		private void txtEventDate_TextChanged(object sender, System.EventArgs e) {
			
			if(_OnMatingNoAccessed != null)
				_OnMatingNoAccessed(sender,e);
		}
	}
}
