using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CommonLibrary;

namespace ControlLibrary.Reports
{
	public class WarningListNotWeanedOptions : baseReportOptions
	{
		private ValidatedLabelTextBox txtDays;
		private ValidatedLabelTextBox txtDueDate;

		public DateTime DueDate { get { return BusinessLayer.Farm.StrToDate(txtDueDate.ControlText); } }
		public int Days { get { return (txtDays.ControlText == "") ? 0 : int.Parse(txtDays.ControlText); } }

		private System.ComponentModel.IContainer components = null;

		public WarningListNotWeanedOptions()
		{
			InitializeComponent();

			txtDueDate.ControlType = CommonLibrary.Enumerations.ControlType.date;
			txtDueDate.LabelText = CommonLibrary.Language.GetString("DueWeaned");

			txtDueDate.LabelHeight = System.Convert.ToInt32(35 * CommonLibrary.Configurations.screenHeightRatio);

			txtDays.ControlType = CommonLibrary.Enumerations.ControlType.numeric;
			txtDays.MaxLength = 2;
			txtDays.ControlText = "21";
			txtDays.LabelText = CommonLibrary.Language.GetString("DaysSinceFarrow");

		}

		public override void RefreshControls()
		{
			txtDueDate.ControlType = CommonLibrary.Enumerations.ControlType.date;
			txtDueDate.ControlText = BusinessLayer.Farm.DateToStr(DateTime.Today.AddDays(-6));
		}

		private void WarningListNoWeanedReportOptions_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{

		}


		private void mtxtAttentionDate_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			//Go up
			if(e.KeyCode == Keys.Up)
			{
				OnMoveDown(new MoveEventArgs(true));
				e.Handled = true;
			}
		}

		private void txtFarrowedNotWeaned_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			//Go up
			if(e.KeyCode == Keys.Up)
			{
				OnMoveDown(new MoveEventArgs(true));
				e.Handled = true;
			}

		}

		public override void SetControlValue()
		{
			txtDays.ControlText = "21";
			txtDueDate.ControlText = BusinessLayer.Farm.DateToStr(DateTime.Today);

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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			txtDays = new ValidatedLabelTextBox();
			txtDueDate = new ValidatedLabelTextBox();
			SuspendLayout();
			
			//
			// txtDays
			// 
			this.txtDays.LabelFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.txtDays.Location = new System.Drawing.Point(3, 32);
			this.txtDays.Name = "txtDays";
			this.txtDays.Size = new System.Drawing.Size(234, 28);
			this.txtDays.TabIndex = 7;
			// 
			// txtDueDate
			// 
			this.txtDueDate.LabelFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.txtDueDate.LabelText = "";
			this.txtDueDate.Location = new System.Drawing.Point(3, 4);
			this.txtDueDate.Name = "txtDueDate";
			this.txtDueDate.Size = new System.Drawing.Size(234, 28);
			this.txtDueDate.TabIndex = 6;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(txtDays);
			this.Controls.Add(txtDueDate);
			this.Name = "WarningListNotWeanedOptions";
			this.Size = new System.Drawing.Size(240, 199);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.WarningListNoWeanedReportOptions_Paint);
			ResumeLayout(false);
		}
		#endregion
	}
}
