/*
 * Pairs a caption label with a combo box and adds focus navigation, type-ahead search and data
 * binding on top of the base validated control. Up and Down arrows move focus between controls
 * until Enter is pressed, and the Validated event hands them back to focus movement. KeyPress
 * builds an uppercase search string, KeyUp selects the first row whose display text contains it in
 * brackets, and the timer clears it again. BindControl binds either SelectedValue or Text to the
 * business object, and Clear and BindControl share the same rule for choosing a default row.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace ControlLibrary
{
	public class ValidatedComboBox : BaseValidatedControl
	{   
		private Label label1;
		private ComboBox comboBox1;
		private Timer timer1;
		private IContainer components = null;

		public System.Windows.Forms.ComboBox.ObjectCollection Items
		{
			get { return comboBox1.Items; }
		}

		public int SelectedIndex
		{
			get { return comboBox1.SelectedIndex; }
			set { comboBox1.SelectedIndex = value; }
		}

		public bool IsYesNoBox
		{
			get { return isYesNoBox; }
			set { isYesNoBox = value; }
		}

		public object DataSource
		{
            get 
	        { 
                return comboBox1.DataSource; 
            }
	        set 
	        { 
		        comboBox1.DataSource =  value;
	        }

		}
		/// <summary>
		/// Yes/no boxes default to the second item rather than the first, and they skip type-ahead.
		/// </summary>
		private bool isYesNoBox = false;
		/// <summary>
		/// When this is set, BindControl binds Text rather than SelectedValue.
		/// </summary>
		private bool isLocation = false;
		/// <summary>
		/// Holds the uppercase keys typed since the timer last cleared it.
		/// </summary>
		private string synonym;
		/// <summary>
		/// Enter toggles this. While it is true, the arrow keys stay in the combo box and do not
		/// move focus.
		/// </summary>
		private bool enterPressed = false;
		/// <summary>
		/// Set once the label has been made taller for a long caption.
		/// </summary>
		private bool labelHeightIncreased = false;

		public string SelectedText
		{
			get { return comboBox1.Text; }
			set { comboBox1.Text = value; }
		}

		public string SelectedValue
		{
			get { return comboBox1.SelectedValue == null ? null : comboBox1.SelectedValue.ToString(); }
			set { comboBox1.SelectedValue = value; }
		}

		public int LabelHeight
		{
			get { return label1.Height; }
			set { label1.Height = value; }
		}

		public string DisplayMember
		{
			get { return comboBox1.DisplayMember; }
			// .NET keeps the old member when the bound list has no such member; Mono would take it.
			set { if (comboBox1.DataSource == null || value == "" || ListBindingHelper.GetListItemProperties(comboBox1.DataSource).Find(value, true) != null) comboBox1.DisplayMember = value; }
		}
		public string ValueMember
		{
			get { return comboBox1.ValueMember; }
			set { comboBox1.ValueMember = value; }
		}

		
		public override Font LabelFont
		{
			get { return label1.Font; }
			set { label1.Font = value; }
		}

		public override string LabelText
		{
			get { return label1.Text; }
			set
			{
				// Required fields allow 18 characters before wrapping and the others allow 19. For
				// example, a 22-character caption with no space, on a field that is not required,
				// makes the label 20% taller (21 becomes 25) and gets a space at index 18 so it
				// can break onto two lines.
				if (ValidateRequiredField && (value.Length > 18) || (value.Length > 19 && !ValidateRequiredField))
				{
					if (!labelHeightIncreased)
					{
						label1.Height = Convert.ToInt32((double)label1.Height * 1.2);
						labelHeightIncreased = true;
					}
					if (!ValidateRequiredField && value.Substring(0,18).IndexOf(" ")==-1)
						label1.Text = value.Insert(18," ");
					else if (ValidateRequiredField && value.Substring(0,17).IndexOf(" ")==-1)
						label1.Text = value.Insert(17," ");
					else
						label1.Text = value;
				}
				else
					label1.Text = value;
			}
		}

		public ComboBox ComboBox
		{
			get { return comboBox1; }
		}


        public ValidatedComboBox()
		{
			InitializeComponent();
			// focusControl, which is inherited, is pointed at the inner combo box.
			focusControl = comboBox1;
		}
		public ValidatedComboBox(bool isLocation)
		{
			InitializeComponent();
            this.isLocation = isLocation;
            focusControl = comboBox1;
		}
		
		public override void BindControl(string dataitemkey, ref BusinessLayer.Events.boBase busObject)
		{
			base.BindControl (dataitemkey, ref busObject);
			// The binding goes through the inherited busObj and dataItemKey, not the parameters.
			// Keys that start with "UDF" get no binding at all.
			if (!isLocation)
			{
				if(!dataitemkey.ToUpper().StartsWith("UDF"))
                    comboBox1.DataBindings.Add("SelectedValue", busObj, dataItemKey, true, DataSourceUpdateMode.OnPropertyChanged);
				// A required field with no bound value falls back to the same default row that
				// Clear uses.
				if (ValidateRequiredField && comboBox1.SelectedValue==null)
					if (!isYesNoBox && comboBox1.Items.Count > 0)
						comboBox1.SelectedIndex = 0;
					else if (comboBox1.Items.Count > 1)
						comboBox1.SelectedIndex = 1;
			}
			else
			{
				if (!dataitemkey.ToUpper().StartsWith("UDF"))
                    comboBox1.DataBindings.Add("Text", busObj, dataItemKey, true, DataSourceUpdateMode.OnPropertyChanged);
			}
		}

		public override void ForcePropertyChange()
		{
			int index = comboBox1.SelectedIndex;
			// Moving through -1 and back makes the index change, so SelectedIndexChanged fires and
			// the OnPropertyChanged binding writes the current value again.
			comboBox1.SelectedIndex = -1;
            comboBox1.SelectedIndex = index;
		}

		public override void ClearBindings()
		{
			comboBox1.DataSource = null;
			base.ClearBindings();
		}

		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// When the user picks an item, a red background is replaced with Wheat.
			if (comboBox1 != null && comboBox1.BackColor == Color.Red)
				comboBox1.BackColor = Color.Wheat;
		}

		private void comboBox1_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Down && !enterPressed)
			{
				// Down moves focus to the next control in the parent, wrapping around, and Up
				// moves it back. The combo box keeps its own arrow handling only after Enter has
				// been pressed.
				base.Parent.SelectNextControl(this, true, true, true, true);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Up && !enterPressed)
			{
				base.Parent.SelectNextControl(this, false, true, true, true);
				e.Handled = true;
			}
			else if (e.KeyCode==Keys.Enter)
			{				
			   if (!enterPressed)
					enterPressed = true;
				else
					enterPressed = false;
			}
		}

		private void comboBox1_Validated(object sender, EventArgs e)
		{
			enterPressed = false;
		}

		public void Clear()
		{
			if (ValidateRequiredField)
			{
				// For a yes/no box that must be filled, index 1 is used and it needs at least two
				// items. If the box is empty, nothing is selected.
				if (!isYesNoBox && comboBox1.Items.Count > 0)
					comboBox1.SelectedIndex = 0;
				else if (comboBox1.Items.Count > 1)
					comboBox1.SelectedIndex = 1;
			}
			else if (comboBox1.Items.Count > 0)
				comboBox1.SelectedIndex = 0;
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			// Fires 2000 ms after the first keystroke of a search, not the last one, so the typed
			// string only builds up inside that window.
			synonym = "";
			timer1.Enabled = false;
		}

		private void comboBox1_KeyUp(object sender, KeyEventArgs e)
		{
			if (this.DisplayMember == "DisplayMember" && !isYesNoBox)
			{
				foreach(DataRowView row in ((ComboBox)sender).Items)
				{
					// Typing "S" and then "W" inside the window searches for "[SW]" and stops at
					// the first row that contains it. The search only runs when DisplayMember is
					// literally "DisplayMember" and the items are DataRowViews.
					if (row.Row[this.DisplayMember].ToString().IndexOf("[" + synonym + "]") >= 0)
					{
						((ComboBox)sender).SelectedItem=row;
						break;
					}
				}

				if (!timer1.Enabled)
					timer1.Enabled=true;

			}
		}

		private void comboBox1_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (this.DisplayMember=="DisplayMember" && !isYesNoBox)
			{
				synonym += e.KeyChar.ToString().ToUpper();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				label1.Dispose();
				comboBox1.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.comboBox1 = new ComboBox();
			this.timer1 = new Timer();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new Size(109, 21);
			this.label1.Text = "label1";
			// 
			// comboBox1
			// 
			this.comboBox1.Location = new Point(110, 0);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new Size(115, 22);
			this.comboBox1.TabIndex = 2;
			this.comboBox1.LostFocus += new EventHandler(this.ControlLostFocus);
			this.comboBox1.SelectedIndexChanged += new EventHandler(this.comboBox1_SelectedIndexChanged);
			this.comboBox1.KeyPress += new KeyPressEventHandler(this.comboBox1_KeyPress);
			this.comboBox1.KeyUp += new KeyEventHandler(this.comboBox1_KeyUp);
			this.comboBox1.GotFocus += new EventHandler(this.ControlGotFocus);
			this.comboBox1.Validated += new EventHandler(this.comboBox1_Validated);
			this.comboBox1.KeyDown += new KeyEventHandler(this.comboBox1_KeyDown);
			// 
			// timer1
			// 
			this.timer1.Interval = 2000;
			this.timer1.Tick += new EventHandler(this.timer1_Tick);
			// 
			// ValidatedComboBox
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = SystemColors.Window;
			this.Controls.Add(this.comboBox1);
			this.Controls.Add(this.label1);
			this.Name = "ValidatedComboBox";
			this.Size = new Size(225, 21);
			this.ResumeLayout(false);
		}
	}
}
