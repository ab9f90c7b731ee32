using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CommonLibrary;
using ControlLibrary;

namespace ControlLibrary.Reports
{
	public class SowStatusReportOptions : baseReportOptions
	{
		private ValidatedIdentityTextBox textBox1;

		public string Idenity { get { return textBox1.ControlText; } }
		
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
        private System.ComponentModel.IContainer components = null;

		public SowStatusReportOptions()
		{
			InitializeComponent();

			textBox1.ControlType = CommonLibrary.Enumerations.ControlType.identity;
			textBox1.MaxLength = 15;
			textBox1.ControlText = "";
			textBox1.LabelText = CommonLibrary.Language.GetString("Identity");

			this.ctrlIdentity = textBox1;
		}

		public override void RefreshControls()
		{

		}

		private void textBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Go up if up button is pressed
			if(e.KeyCode == Keys.Up)
			{
				OnMoveDown(new MoveEventArgs(true));
				e.Handled = true;
			}
			// Go down if down button is pressed
			else	if(e.KeyCode == Keys.Down)
			{
				OnMoveDown(new MoveEventArgs(false));
				e.Handled = true;
			}
		}

		public override void SetControlValue()
		{
			textBox1.ControlText = "";
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify> 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.textBox1 = new ControlLibrary.ValidatedIdentityTextBox();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(3, 9);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(234, 21);
            this.textBox1.TabIndex = 1;
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            // 
            // SowStatusReportOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.textBox1);
            this.Name = "SowStatusReportOptions";
            this.Size = new System.Drawing.Size(240, 199);
            this.ResumeLayout(false);

		}
		#endregion

	}
}
