/*
 * Collects the user's choices for filtering recorded events and turns them into a SQL condition
 * clause, which callers read from FilterString once the dialog returns OK. Apply Filter runs
 * BuildFilterString, which checks the identity inputs and writes the clause into a shared
 * StringBuilder; if a check fails, the dialog stays open. The Range checkboxes swap between
 * single-value and begin/end controls. Choosing Time forces the date range on and remembers the
 * earlier checkbox state. The StringBuilder is created in the constructor.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibrary
{
	/// <summary>
	/// Summary description for dlgFilterEvents.
	/// </summary>
	public class dlgFilterEvents : System.Windows.Forms.Form
	{
		// sub-string constants
		private const string Date = "Date";
		private const string Time = "Time";
		// sql query builder variables
		private System.Windows.Forms.CheckState dateState;			// preserves the saved state of the date range checkbox when it's unchecked & set to checked when the box is Time
		private System.Text.StringBuilder filterString;				// contains the sql query condition clause condstructed from what's entered in dlgFilterEvents

		/// <summary>
		/// The setter clears the builder and appends the new text, so the same StringBuilder
		/// instance is kept.
		/// </summary>
		public string FilterString
		{
			get { return filterString.ToString(); }
			set
			{
				filterString.Remove(0,filterString.Length);
				filterString.Append( value );
			}//END set FilterString
		}

		#region Variables
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.ComboBox cbxIdentityOrder;
		private System.Windows.Forms.Label lblIdentity;
		private System.Windows.Forms.TextBox txtIdentityEndRange;
		private System.Windows.Forms.Label lblIdentityTo;
		private System.Windows.Forms.TextBox txtIdentityBeginRange;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbxDateDayTime;
		private System.Windows.Forms.ComboBox cbxDateOrder;
		private System.Windows.Forms.ComboBox cbxDateBeginRange;
		private System.Windows.Forms.Label lblDateTo;
		private System.Windows.Forms.ComboBox cbxDateEndRange;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cbxEventName;
		private System.Windows.Forms.ComboBox cbxEventOrder;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem mnuiCancel;
		private System.Windows.Forms.CheckBox xboxIdentityRange;
		private System.Windows.Forms.TextBox txtIdentitySingle;
		private System.Windows.Forms.CheckBox xboxDateRange;
		private System.Windows.Forms.TextBox txtDateSingle;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.DateTimePicker dateTimePicker1;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion

		#region Constructor, Load, Dispose

		public dlgFilterEvents()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// populate date/time combobox; doesn't fit well in the designer code
			cbxDateDayTime.Items.Add(Date);
			// Item order matters: cbxDateDayTime_SelectedIndexChanged treats index 1 as Time, so
			// Date must be added first.
			cbxDateDayTime.Items.Add(Time);
			filterString = new StringBuilder();
		}//END Constructor

		private void dlgFilterEvents_Load(object sender, System.EventArgs e)
		{
			// Selecting index 0 raises SelectedIndexChanged, which takes the Date branch and
			// restores dateState, initially Unchecked.
			cbxDateDayTime.SelectedIndex = 0;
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

		private void cbxDateDayTime_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if( cbxDateDayTime.SelectedIndex == 1 ) // Index 1 is Time, so force range below
			{
				// Saving the state before forcing the check lets a later switch back to Date
				// restore it: Unchecked, then Time, then Date ends Unchecked.
				dateState = xboxDateRange.CheckState;
				xboxDateRange.Checked = true;
				xboxDateRange.Enabled = false;
			}
			else // when the user sets combobox to Date, uncheck Range if it wasn't previously checked
			{
				xboxDateRange.Enabled = true;
				xboxDateRange.CheckState = dateState;
			}
		}

		/// <summary>
		/// Only visibility changes; text typed into now-hidden boxes stays, and BuildFilterString
		/// reads whichever set the checkbox currently selects. txtIdentitySingle sits at the same
		/// position as txtIdentityBeginRange.
		/// </summary>
		private void xboxIdentityRange_CheckStateChanged(object sender, System.EventArgs e)
		{
			// if checked, display range controls; if not checked, hide all except begin value; also handled by EventHandler for combobox selected
			txtIdentityBeginRange.Visible = xboxIdentityRange.Checked;
			txtIdentityEndRange.Visible = xboxIdentityRange.Checked;
			lblIdentityTo.Visible = xboxIdentityRange.Checked;
			txtIdentitySingle.Visible = !xboxIdentityRange.Checked;
		}

		private void xboxDateRange_CheckStateChanged(object sender, System.EventArgs e)
		{
			cbxDateBeginRange.Visible = xboxDateRange.Checked;
			cbxDateEndRange.Visible = xboxDateRange.Checked;
			lblDateTo.Visible = xboxDateRange.Checked;
			txtDateSingle.Visible = !xboxDateRange.Checked;
		}

		private void mnuiCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// The dialog closes with OK only when BuildFilterString returns true; otherwise its
		/// message box has been shown and the form stays open.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			if( this.BuildFilterString() )
			{
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.Close();
			}//END if
		}

		private bool BuildFilterString()
		{
			// Clearing first makes every Apply rebuild the clause from nothing, so a failed
			// attempt leaves it empty. Only the identity controls are read here.
			filterString.Remove(0,filterString.Length); bool retFlag = true;
			// Process Identity controls for criteria
			if( xboxIdentityRange.Checked )
			{
				// True when exactly one range box is filled; both empty falls through every branch
				// and adds no identity condition.
				if( (txtIdentityBeginRange.Text == "" && txtIdentityEndRange.Text != "") ||
					(txtIdentityEndRange.Text == "" && txtIdentityBeginRange.Text != "")  )
				{ 
					System.Windows.Forms.DialogResult dr = MessageBox.Show(	"Please enter both a beginning and ending value for the identity range, or press cancel "+
																			"to clear the identity fields.", "Identity Range Invalid", 
																			MessageBoxButtons.OKCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1 );
					// Cancel clears both range boxes, but retFlag is still false, so the user must
					// press Apply Filter again.
					if( dr == DialogResult.Cancel )
					{
						txtIdentityBeginRange.Text = "";
						txtIdentityEndRange.Text = "";
					}//END if
					retFlag = false; // suspends continuing to build filterstring & exiting form
				}
				else if( txtIdentityBeginRange.Text.CompareTo( txtIdentityEndRange.Text ) > 0 )
				{
					MessageBox.Show("The beginning value of the identity range is greater than the ending value.");
					retFlag = false; // suspends continuing to build filterstring & exiting form
				}
				else if( txtIdentityBeginRange.Text != "" && txtIdentityEndRange.Text != "" )
				{
					// Begin A1 and end A9 give [Identity] <= 'A9' AND [Identity] >= 'A1'; each value
					// is quoted, with embedded quotes doubled.
					filterString.Append("[Identity] <= ");
					filterString.Append( "'" + txtIdentityEndRange.Text.Replace("'", "''") + "'" );
					filterString.Append(" AND [Identity] >= ");
					filterString.Append( "'" + txtIdentityBeginRange.Text.Replace("'", "''") + "'" );
				}// END ELSE
			}
			else // not a range
			{
				if( txtIdentitySingle.Text != "" )
				{
					filterString.Append( "[Identity] = " );
					// A'1 becomes [Identity] = 'A''1'; an empty box adds nothing and leaves
					// FilterString empty.
					filterString.Append( "'" + txtIdentitySingle.Text.Replace("'", "''") + "'" );
				}// END Identity == blank or Identity != blank
			}// END Identity range or single

			return retFlag;
		}

		#endregion 

		#region InitializeComponent

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuiCancel = new System.Windows.Forms.MenuItem();
			this.cbxIdentityOrder = new System.Windows.Forms.ComboBox();
			this.lblIdentity = new System.Windows.Forms.Label();
			this.txtIdentityEndRange = new System.Windows.Forms.TextBox();
			this.lblIdentityTo = new System.Windows.Forms.Label();
			this.txtIdentityBeginRange = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cbxDateDayTime = new System.Windows.Forms.ComboBox();
			this.cbxDateOrder = new System.Windows.Forms.ComboBox();
			this.cbxDateBeginRange = new System.Windows.Forms.ComboBox();
			this.lblDateTo = new System.Windows.Forms.Label();
			this.cbxDateEndRange = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.cbxEventName = new System.Windows.Forms.ComboBox();
			this.cbxEventOrder = new System.Windows.Forms.ComboBox();
			this.xboxIdentityRange = new System.Windows.Forms.CheckBox();
			this.txtIdentitySingle = new System.Windows.Forms.TextBox();
			this.xboxDateRange = new System.Windows.Forms.CheckBox();
			this.txtDateSingle = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.mnuiCancel);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Apply Filter";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// mnuiCancel
			// 
			this.mnuiCancel.Text = "Cancel";
			this.mnuiCancel.Click += new System.EventHandler(this.mnuiCancel_Click);
			// 
			// cbxIdentityOrder
			// 
			this.cbxIdentityOrder.Items.Add("");
			this.cbxIdentityOrder.Items.Add("0");
			this.cbxIdentityOrder.Items.Add("1");
			this.cbxIdentityOrder.Items.Add("2");
			this.cbxIdentityOrder.Items.Add("3");
			this.cbxIdentityOrder.Items.Add("4");
			this.cbxIdentityOrder.Items.Add("5");
			this.cbxIdentityOrder.Location = new System.Drawing.Point(197, 29);
			this.cbxIdentityOrder.Name = "cbxIdentityOrder";
			this.cbxIdentityOrder.Size = new System.Drawing.Size(40, 22);
			this.cbxIdentityOrder.TabIndex = 0;
			// 
			// lblIdentity
			// 
			this.lblIdentity.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.lblIdentity.Location = new System.Drawing.Point(3, 29);
			this.lblIdentity.Name = "lblIdentity";
			this.lblIdentity.Size = new System.Drawing.Size(52, 20);
			this.lblIdentity.Text = "Identity:";
			// 
			// txtIdentityEndRange
			// 
			this.txtIdentityEndRange.Location = new System.Drawing.Point(122, 58);
			this.txtIdentityEndRange.Name = "txtIdentityEndRange";
			this.txtIdentityEndRange.Size = new System.Drawing.Size(70, 21);
			this.txtIdentityEndRange.TabIndex = 4;
			this.txtIdentityEndRange.Visible = false;
			// 
			// lblIdentityTo
			// 
			this.lblIdentityTo.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.lblIdentityTo.Location = new System.Drawing.Point(97, 58);
			this.lblIdentityTo.Name = "lblIdentityTo";
			this.lblIdentityTo.Size = new System.Drawing.Size(19, 20);
			this.lblIdentityTo.Text = "To";
			this.lblIdentityTo.Visible = false;
			// 
			// txtIdentityBeginRange
			// 
			this.txtIdentityBeginRange.Location = new System.Drawing.Point(21, 58);
			this.txtIdentityBeginRange.Name = "txtIdentityBeginRange";
			this.txtIdentityBeginRange.Size = new System.Drawing.Size(70, 21);
			this.txtIdentityBeginRange.TabIndex = 6;
			this.txtIdentityBeginRange.Visible = false;
			// 
			// label1
			// 
			this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.label1.Location = new System.Drawing.Point(3, 93);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(39, 20);
			this.label1.Text = "Date:";
			// 
			// cbxDateDayTime
			// 
			this.cbxDateDayTime.Location = new System.Drawing.Point(48, 93);
			this.cbxDateDayTime.Name = "cbxDateDayTime";
			this.cbxDateDayTime.Size = new System.Drawing.Size(65, 22);
			this.cbxDateDayTime.TabIndex = 9;
			this.cbxDateDayTime.SelectedIndexChanged += new System.EventHandler(this.cbxDateDayTime_SelectedIndexChanged);
			// 
			// cbxDateOrder
			// 
			this.cbxDateOrder.Items.Add("");
			this.cbxDateOrder.Items.Add("0");
			this.cbxDateOrder.Items.Add("1");
			this.cbxDateOrder.Items.Add("2");
			this.cbxDateOrder.Items.Add("3");
			this.cbxDateOrder.Items.Add("4");
			this.cbxDateOrder.Items.Add("5");
			this.cbxDateOrder.Location = new System.Drawing.Point(197, 93);
			this.cbxDateOrder.Name = "cbxDateOrder";
			this.cbxDateOrder.Size = new System.Drawing.Size(40, 22);
			this.cbxDateOrder.TabIndex = 10;
			// 
			// cbxDateBeginRange
			// 
			this.cbxDateBeginRange.Location = new System.Drawing.Point(21, 149);
			this.cbxDateBeginRange.Name = "cbxDateBeginRange";
			this.cbxDateBeginRange.Size = new System.Drawing.Size(70, 22);
			this.cbxDateBeginRange.TabIndex = 13;
			this.cbxDateBeginRange.Visible = false;
			// 
			// lblDateTo
			// 
			this.lblDateTo.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.lblDateTo.Location = new System.Drawing.Point(97, 149);
			this.lblDateTo.Name = "lblDateTo";
			this.lblDateTo.Size = new System.Drawing.Size(19, 20);
			this.lblDateTo.Text = "To";
			this.lblDateTo.Visible = false;
			// 
			// cbxDateEndRange
			// 
			this.cbxDateEndRange.Location = new System.Drawing.Point(122, 149);
			this.cbxDateEndRange.Name = "cbxDateEndRange";
			this.cbxDateEndRange.Size = new System.Drawing.Size(70, 22);
			this.cbxDateEndRange.TabIndex = 16;
			this.cbxDateEndRange.Visible = false;
			// 
			// label4
			// 
			this.label4.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.label4.Location = new System.Drawing.Point(3, 186);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(39, 20);
			this.label4.Text = "Event:";
			// 
			// cbxEventName
			// 
			this.cbxEventName.Items.Add("");
			this.cbxEventName.Items.Add("Sow Arrival");
			this.cbxEventName.Items.Add("Batch Gilt Arrival");
			this.cbxEventName.Location = new System.Drawing.Point(48, 186);
			this.cbxEventName.Name = "cbxEventName";
			this.cbxEventName.Size = new System.Drawing.Size(144, 22);
			this.cbxEventName.TabIndex = 21;
			// 
			// cbxEventOrder
			// 
			this.cbxEventOrder.Items.Add("");
			this.cbxEventOrder.Items.Add("0");
			this.cbxEventOrder.Items.Add("1");
			this.cbxEventOrder.Items.Add("2");
			this.cbxEventOrder.Items.Add("3");
			this.cbxEventOrder.Items.Add("4");
			this.cbxEventOrder.Items.Add("5");
			this.cbxEventOrder.Location = new System.Drawing.Point(197, 186);
			this.cbxEventOrder.Name = "cbxEventOrder";
			this.cbxEventOrder.Size = new System.Drawing.Size(40, 22);
			this.cbxEventOrder.TabIndex = 22;
			// 
			// xboxIdentityRange
			// 
			this.xboxIdentityRange.Location = new System.Drawing.Point(61, 30);
			this.xboxIdentityRange.Name = "xboxIdentityRange";
			this.xboxIdentityRange.Size = new System.Drawing.Size(68, 20);
			this.xboxIdentityRange.TabIndex = 35;
			this.xboxIdentityRange.Text = "Range";
			this.xboxIdentityRange.CheckStateChanged += new System.EventHandler(this.xboxIdentityRange_CheckStateChanged);
			// 
			// txtIdentitySingle
			// 
			this.txtIdentitySingle.Location = new System.Drawing.Point(21, 58);
			this.txtIdentitySingle.Name = "txtIdentitySingle";
			this.txtIdentitySingle.Size = new System.Drawing.Size(171, 21);
			this.txtIdentitySingle.TabIndex = 36;
			// 
			// xboxDateRange
			// 
			this.xboxDateRange.Location = new System.Drawing.Point(122, 93);
			this.xboxDateRange.Name = "xboxDateRange";
			this.xboxDateRange.Size = new System.Drawing.Size(68, 20);
			this.xboxDateRange.TabIndex = 37;
			this.xboxDateRange.Text = "Range";
			this.xboxDateRange.CheckStateChanged += new System.EventHandler(this.xboxDateRange_CheckStateChanged);
			// 
			// txtDateSingle
			// 
			this.txtDateSingle.Location = new System.Drawing.Point(33, 232);
			this.txtDateSingle.Name = "txtDateSingle";
			this.txtDateSingle.Size = new System.Drawing.Size(171, 21);
			this.txtDateSingle.TabIndex = 38;
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.label2.Dock = System.Windows.Forms.DockStyle.Top;
			this.label2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label2.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(240, 20);
			this.label2.Text = "Filter Parameters";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// dateTimePicker1
			// 
			this.dateTimePicker1.Location = new System.Drawing.Point(21, 121);
			this.dateTimePicker1.Name = "dateTimePicker1";
			this.dateTimePicker1.ShowUpDown = true;
			this.dateTimePicker1.Size = new System.Drawing.Size(171, 22);
			this.dateTimePicker1.TabIndex = 44;
			// 
			// dlgFilterEvents
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.dateTimePicker1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtDateSingle);
			this.Controls.Add(this.xboxDateRange);
			this.Controls.Add(this.txtIdentitySingle);
			this.Controls.Add(this.xboxIdentityRange);
			this.Controls.Add(this.cbxEventOrder);
			this.Controls.Add(this.cbxEventName);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.cbxDateEndRange);
			this.Controls.Add(this.lblDateTo);
			this.Controls.Add(this.cbxDateBeginRange);
			this.Controls.Add(this.cbxDateOrder);
			this.Controls.Add(this.cbxDateDayTime);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtIdentityBeginRange);
			this.Controls.Add(this.lblIdentityTo);
			this.Controls.Add(this.txtIdentityEndRange);
			this.Controls.Add(this.lblIdentity);
			this.Controls.Add(this.cbxIdentityOrder);
			this.Menu = this.mainMenu1;
			this.Name = "dlgFilterEvents";
			this.Text = "dlgFilterEvents";
			this.Load += new System.EventHandler(this.dlgFilterEvents_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}//END dlgFilterEvents
}//END namespace ControlLibrary
