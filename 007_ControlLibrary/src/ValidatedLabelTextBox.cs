/*
 * Combines a label, a text box and a calendar icon into one validated input field. Base-class
 * validation, focus and data binding all act on the text box. Validate runs the base checks first,
 * then adds a date check or a minimum/maximum range check, and colours the box red when a check
 * fails. The calendar icon only becomes visible once EnableCalendar is set true. Clicking it opens
 * the calendar dialog with the current text and writes the chosen date back. Up and Down keys move
 * focus between sibling controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommonLibrary;
using static CommonLibrary.Enumerations;
using BusinessLayer;


namespace ControlLibrary
{
	public class ValidatedLabelTextBox : BaseValidatedControl
	{
		#region Member Variables
		private int numOfDecPlaces = 0;
		private System.ComponentModel.IContainer components = null;
		private Calendar calendar;
		private int baseLabelHeight = 0;
		System.Windows.Forms.Label label1;
		protected string minimum;
		protected string maximum;
		System.Windows.Forms.TextBox maskedTextBox1;
		System.Windows.Forms.PictureBox pictureBox1;

		#endregion // Class Member Declarations

		#region Properites

		public override string LabelText
		{
			get { return label1.Text; }
			set
			{
				// Text longer than 19 characters (18 for a required field) makes the label 1.2
				// times taller so it can wrap, for example 21 px becomes 25. If the first 18 (or
				// 17) characters hold no space, one is inserted there to give the label a place to
				// break.
				if ((!ValidateRequiredField && value.Length > 19) || (ValidateRequiredField && value.Length > 18))
				{
					//Remember to count the red asterisk at the beginning of the required field's label text
					if (baseLabelHeight == 0)
						baseLabelHeight = label1.Height;
					label1.Height = Convert.ToInt32((baseLabelHeight) * 1.2);
					if (!ValidateRequiredField && value.Substring(0,18).IndexOf(" ") == -1)
						label1.Text = value.Insert(18," ");
					else if (ValidateRequiredField && value.Substring(0,17).IndexOf(" ") == -1)
						label1.Text = value.Insert(17," ");
					else
						label1.Text = value;
				}
				else
					label1.Text = value;
			}
		}

		public override Font LabelFont
		{
			get
			{
				return label1.Font;
			}
			set
			{
				label1.Font = value;
			}
		}

		public string ControlText
		{
			get { return maskedTextBox1.Text; }
			set { maskedTextBox1.Text = value; }
		}

		public int NumberOfDecimalPlaces
		{
			get { return numOfDecPlaces; }
			set { numOfDecPlaces = value; }
		}

		public int LabelHeight 
		{
			get { return label1.Height; }
			set { label1.Height = value; }
		}

		public override bool Focused
		{
			get
			{
				return maskedTextBox1.Focused;
			}
		}

		public bool EnableCalendar
		{
			set
			{
				if (value == true)
				{


					// A 480x640 screen gets a 180-pixel text box and other screens get 90, leaving
					// room for the icon. Setting false changes nothing.
					if (Screen.PrimaryScreen.Bounds.Height == 640 && Screen.PrimaryScreen.Bounds.Width == 480)
						maskedTextBox1.Width = 180;
					else
						maskedTextBox1.Width = 90;
					pictureBox1.Visible = true;
				}
					
			}
		}

		public string Minimum
		{
			get { return this.minimum; }
			set { this.minimum = value; }
		}

		public string Maximum
		{
			get { return this.maximum; }
			set { this.maximum = value; }
		}
		#endregion // Class Properties

		#region GUI Functions

		#region Constructors

		public ValidatedLabelTextBox()
		{
			InitializeComponent();

			// On a 480x640 screen the icon image is stretched to fill its box.
			if (Screen.PrimaryScreen.Bounds.Height == 640 && Screen.PrimaryScreen.Bounds.Width == 480)
			{
				this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
			}


		
			calendar = new Calendar();


			// Hands the text box to the base class as the control to focus.
			this.focusControl = maskedTextBox1;
		}

		#endregion // Constructors

		#region Validation functions

		public override Boolean Validate()
		{
			// The extra checks below only run if the base checks passed, and an empty box passes
			// them.
			bool validatedOk = base.Validate();
			if (validatedOk == true)
			{
				if (this.ControlType == ControlType.date)
				{
					// A date is valid when Farm.StrToDate returns anything other than
					// DateTime.MinValue.
					if (maskedTextBox1.Text != "")
						validatedOk = BusinessLayer.Farm.StrToDate(maskedTextBox1.Text) != DateTime.MinValue;
				}

				if (this.ControlType == ControlType.numeric)
				{
					if (maskedTextBox1.Text != "")
					{
						// The range test applies only when both bounds are set. With Minimum "1"
						// and Maximum "30", the text "31" fails and turns the box red, while "15"
						// passes and clears the colour.
						if (!string.IsNullOrEmpty(minimum) && !string.IsNullOrEmpty(maximum))
							validatedOk = double.Parse(maskedTextBox1.Text) >= double.Parse(minimum) && double.Parse(maskedTextBox1.Text) <= double.Parse(maximum);
					}

				}
				if (!validatedOk)
					maskedTextBox1.BackColor = Color.Red;
				else
					ClearBKColor();
			}
			return validatedOk;
		}
		

		#endregion // Validation functions

		#region Binding functions

		public override void BindControl(string dataitemkey, ref BusinessLayer.Events.boBase busObject)
		{
			base.BindControl (dataitemkey, ref busObject);
			// Keys starting with UDF, in any case, get no text binding here, though the base
			// binding still runs.
			if (!dataitemkey.ToUpper().StartsWith("UDF"))
			{
				// Binds Text to the business object property and writes the value back on every
				// change.
				maskedTextBox1.DataBindings.Add("Text", this.busObj, dataItemKey , true, DataSourceUpdateMode.OnPropertyChanged);

				
			}
			
		}

		public override void ForcePropertyChange()
		{
			string controlText = maskedTextBox1.Text;
			// Clearing and then restoring the text raises two changes, so the OnPropertyChanged
			// binding pushes the value even when it is unchanged.
			maskedTextBox1.Text = "";
			maskedTextBox1.Text = controlText;
		}

		#endregion // Binding functions

		#region Memu selections in subclasses

		public bool Focus()
		{
			return maskedTextBox1.Focus();
		}

		public void Clear()
		{
			maskedTextBox1.Text = "";
		}
		#endregion // Menu selections in sublcasses

		#region Disposal

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				label1.Dispose();
				maskedTextBox1.Dispose();
				calendar.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion // Disposal

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support
		/// The contents of this method may not be modified by the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValidatedLabelTextBox));
			label1 = new System.Windows.Forms.Label();
			maskedTextBox1 = new System.Windows.Forms.TextBox();
			pictureBox1 = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			label1.Location = new System.Drawing.Point(0, 0);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(107, 21);
			label1.Text = "label1";

			// 
			// maskedTextBox1
			// 
			maskedTextBox1.Location = new System.Drawing.Point(110, 0);
			maskedTextBox1.Name = "maskedTextBox1";
			maskedTextBox1.Size = new System.Drawing.Size(115, 21);
			maskedTextBox1.TabIndex = 1;
			maskedTextBox1.GotFocus +=new EventHandler(ControlGotFocus);
			maskedTextBox1.KeyDown += new KeyEventHandler(maskedTextBox1_KeyDown);
			maskedTextBox1.KeyPress += new KeyPressEventHandler(ControlKeyPress);
			maskedTextBox1.LostFocus +=new EventHandler(ControlLostFocus);
			// 
			// pictureBox1
			// 
			pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			pictureBox1.Location = new System.Drawing.Point(203, 0);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new System.Drawing.Size(19, 21);
			pictureBox1.Visible = false;
			pictureBox1.Click += new EventHandler(pictureBox1_Click);


			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(pictureBox1);
			this.Controls.Add(maskedTextBox1);
			this.Controls.Add(label1);
			this.Name = "ValidatedLabelTextBox";
			this.Size = new System.Drawing.Size(225, 21);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion //GUI Functions

		private void maskedTextBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Go to next control if the Down key is pressed
			if (e.KeyCode == Keys.Down)
			{
				// Moves to the next tab-stop sibling, going into nested containers and wrapping at
				// the end. Handled keeps the text box from also acting on the key.
				Parent.SelectNextControl(this, true, true , true, true);
				e.Handled = true;
			}
			// Go to previous control if the Up key is pressed
			else if(e.KeyCode == Keys.Up)
			{
				Parent.SelectNextControl(this, false, true, true, true);
				e.Handled = true;
			}
		}

		private void pictureBox1_Click(object sender, EventArgs e)
		{
			// Centres the calendar across the parent. The text is only replaced when the dialog
			// returns OK, so cancelling keeps the old value.
			calendar.Left = (Parent.Size.Width - calendar.Size.Width) / 2;
			calendar.Date = maskedTextBox1.Text;
			if (calendar.ShowDialog() == DialogResult.OK)
				maskedTextBox1.Text = calendar.Date;
		}

		
	}
}
