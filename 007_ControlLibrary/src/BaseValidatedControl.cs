/*
 * Provides the shared base for labelled input controls that wrap one inner control held in
 * focusControl. Subclasses create that control, assign focusControl and wire their text box events
 * to ControlGotFocus, ControlLostFocus and ControlKeyPress. The key-press handler filters or
 * rewrites each keystroke according to ControlType, using MaxLength as the length limit. Validate
 * marks an empty required field red. The focus handlers then leave red alone, so the error stays
 * visible until a key is pressed or validation passes. BindControl only records the data item key
 * and business object that later handlers consult.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using BusinessLayer;
using BusinessLayer.Events;
using CommonLibrary;

namespace ControlLibrary {
	public class BaseValidatedControl : System.Windows.Forms.UserControl, IDisposable {
		/// <summary>
		/// Holds the inner control that receives colours, MaxLength and bindings. ClearBKColor,
		/// Validate and ClearBindings dereference it without a check, so a subclass must assign it
		/// first.
		/// </summary>
		protected Control focusControl;

		private string labelText="";
		private Font labelFont;
		public virtual Font LabelFont {
			get {
				return labelFont;
			}
			set {
				labelFont = value;
			}
		}
		public virtual string LabelText {
			get {
				return labelText;
			}
			set {
				labelText = value;
			}
		}
		private int maxLength;
		/// <summary>
		/// The value is always kept for ControlKeyPress. It reaches the TextBox only if
		/// focusControl is already a TextBox when this is set. At the default of 0, the string and
		/// numeric filters reject every key except backspace (and Enter for numeric).
		/// </summary>
		public int MaxLength {
			get {
				return maxLength;
			}
			set {
				maxLength = value;
				if(focusControl is TextBox) 
					((TextBox)focusControl).MaxLength = maxLength;
			}
		}
		private string errorMessage;
		public string ErrorMessage {
			get {
				return errorMessage;
			}
			set {
				errorMessage = value;
			}
		}
		private string errorCaption;
		public string ErrorCaption {
			get {
				return errorCaption;
			}
			set {
				errorCaption = value;
			}
		}
		private string fieldName;
		public string FieldName {
			get {
				return fieldName;
			}
			set {
				fieldName = value;
			}
		}
		private bool validateRequiredField;
		public bool ValidateRequiredField {
			get {
				return validateRequiredField;
			}
			set {
				validateRequiredField = value;
			}
		}


		private Enumerations.ControlType controlType;
		public Enumerations.ControlType ControlType {
			get {
				return controlType;
			}
			set {
				// Choosing Date casts this instance to ValidatedLabelTextBox to turn on its
				// calendar, so Date may only be set on that subclass.
				controlType = value;
				if (controlType == Enumerations.ControlType.date)
					((ValidatedLabelTextBox)this).EnableCalendar = true;
			}
		}

		private bool receiveFocus=true;
		public bool ReceiveFocus {
			get {
				return receiveFocus;
			}
			set {
				receiveFocus = value;
			}
		}


		private System.ComponentModel.IContainer components = null;
		protected string dataItemKey;
		public string DataItemKey {
			get {
				return dataItemKey;
			}
		}

		protected boBase busObj;
		public boBase BusObj {
			get {
				return busObj;
			}
		}


		public BaseValidatedControl() {
			this.ValidateRequiredField = false;
			this.labelFont = new Font("Tahoma", 8, FontStyle.Regular);
		}

		#region Control Event Handlers
		protected virtual void ControlGotFocus(object sender, System.EventArgs e) {
			// Wheat marks the focused field, but a red error background is kept so a failed
			// validation stays visible.
			if(focusControl != null && focusControl.BackColor != Color.Red)
				focusControl.BackColor = Color.Wheat;

			// select the whole count shortly after the field gets the focus
			if (busObj != null && busObj.EventType == BusinessLayer.BusinessLayerEnums.EventTypes.Abort)  {
				String dataitemkey = this.dataItemKey;
				switch (dataitemkey) {
					case "Liveborn":
					case "Stillborn":
					case "Mummified":
						TextBox tb = sender as TextBox;
												
						// The timer fires once: its Tick handler selects all text in the sender
						// and then disposes the timer.
						Timer t = new Timer();
						t.Interval = 100;
						t.Enabled = true;
						t.Tick += delegate {tb.SelectAll();	t.Dispose();} ;
												
					break;
				}
			}
		}

		protected virtual void ControlLostFocus(object sender, System.EventArgs e) {
			if(focusControl != null && focusControl.BackColor != Color.Red)
				ClearBKColor();
		}

		protected void ControlKeyPress(object sender, KeyPressEventArgs e) {
			// Any key press sets Wheat unconditionally, which replaces a red error background as
			// soon as the user starts correcting the field.
			if (focusControl != null)
				focusControl.BackColor = Color.Wheat;

            // Every branch below casts sender to TextBox, so this handler must only be attached to
            // text boxes.
            int selectionStart = ((TextBox)sender).SelectionStart;
			int selectionLength = ((TextBox)sender).SelectionLength;
			int textMaxLength = this.MaxLength;
			switch(this.controlType) {
				case (Enumerations.ControlType.ChartNo):
					// Quotes are blocked only while under the length limit. At or past it, this
					// case blocks nothing and leaves the limit to the TextBox.
					if(((TextBox)sender).Text.Length < textMaxLength) {
						if((e.KeyChar == '\'') || (e.KeyChar == '"'))
							e.Handled = true;				
					}
					break;
				case (Enumerations.ControlType.String):
				case (Enumerations.ControlType.LName):
				case (Enumerations.ControlType.EAN):
					if(((TextBox)sender).Text.Length < textMaxLength) {
						if(Char.IsLetter(e.KeyChar)) {
							// Letters are inserted uppercased at the caret by hand and the
							// original key is swallowed. For example, "AB" with the caret at 1 and
							// typing 'c' gives "ACB" with the caret at 2. Any selected text is not
							// removed by this path.
							int curIns = ((TextBox)sender).SelectionStart;
							((TextBox)sender).Text = ((TextBox)sender).Text.Insert(((TextBox)sender).SelectionStart, Char.ToUpper(e.KeyChar).ToString());
							((TextBox)sender).SelectionStart = curIns + 1;
							e.Handled = true;
						}

						// Space, both quotes, percent and ampersand are always refused. The comma
						// is refused too, except for EAN.
						if((e.KeyChar == ' ') || (e.KeyChar == '\'') || (e.KeyChar == '"') || (e.KeyChar == '%') || (e.KeyChar == '&'))
							e.Handled = true;				
						if((this.controlType != Enumerations.ControlType.EAN) && (e.KeyChar == ','))
							e.Handled = true;
					} else {
						// Once the text reaches the limit, only backspace gets through.
						if(e.KeyChar != '\b') 
							e.Handled = true;
					}					
					break;
				case (Enumerations.ControlType.numeric) :
					int numberDecPlaces = ((ValidatedLabelTextBox)this).NumberOfDecimalPlaces;
					int decimalPointLoc = ((TextBox)sender).Text.IndexOf(".");
					// When the existing decimal point lies inside the selection, it is treated as
					// absent, because the typed key will replace it.
					if(selectionLength > 0)
						if(decimalPointLoc >= selectionStart && decimalPointLoc < selectionStart + selectionLength)
							decimalPointLoc = -1;
					
					// The selection length is added to the limit because selected characters will
					// be replaced. With a limit of 5, "12345" and 2 selected gives 5 < 7, so the
					// key passes.
					if(((TextBox)sender).Text.Length < textMaxLength + selectionLength || e.KeyChar == '\b' || e.KeyChar == '\r') {
						if(Char.IsNumber(e.KeyChar) || e.KeyChar == '\b' || e.KeyChar == '\r' || (numberDecPlaces > 0 && e.KeyChar == '.') || e.KeyChar == '-') {
							if(e.KeyChar == '.' && decimalPointLoc >= 0)
								e.Handled = true;
							// This caps the digits after the point. With 2 places, "12.34" has the
							// point at index 2 and length 5 > 4, so a further digit with the caret
							// after the point is refused, while typing before the point is still
							// allowed.
							if(selectionStart > decimalPointLoc && e.KeyChar != '\b' && numberDecPlaces > 0 && decimalPointLoc >= 0 && ((TextBox)sender).Text.Length > decimalPointLoc + numberDecPlaces) {
								e.Handled = true;
							}
							if(((ValidatedLabelTextBox)this).Minimum != null && ((ValidatedLabelTextBox)this).Minimum != "" && ((ValidatedLabelTextBox)this).Maximum != null && ((ValidatedLabelTextBox)this).Maximum != "") {
								// A minus sign is checked only when both bounds are set and
								// Minimum parses below zero. It is then allowed only at position 0
								// when no minus is already present. Otherwise this case never
								// blocks '-'.
								if(decimal.Parse(((ValidatedLabelTextBox)this).Minimum) < 0 && ((((TextBox)sender).SelectionStart > 0) || (((TextBox)sender).SelectionStart == 0 && ((TextBox)sender).Text.IndexOf('-') >= 0)) && (e.KeyChar == '-'))
									e.Handled = true;
							}
						} else {
							e.Handled = true;
						}
					} else {
						e.Handled = true;
					}
					break;
				case (Enumerations.ControlType.diarydate) :
				case (Enumerations.ControlType.date) :
					string dateString = ((TextBox)sender).Text;
					if(Char.IsNumber(e.KeyChar) || e.KeyChar == '\b' || e.KeyChar == '\r') {
						int increment = 0;

						if(selectionLength > 0)
							dateString = dateString.Remove(selectionStart, selectionLength);
						
						//check if editing text in middle
						if(Char.IsDigit(e.KeyChar)) {
							// Digits overtype the character at the caret instead of shifting the
							// rest right; any selection was already removed above.
							if(selectionStart < dateString.Length)
								dateString = dateString.Remove(selectionStart, 1);
							dateString = dateString.Insert(selectionStart, e.KeyChar.ToString());
						} else if (e.KeyChar == 8 && selectionStart > 0 && selectionLength == 0) {
							//Is Text Selected and it's not first character
							String multipleSeperator = dateString.Substring(selectionStart - 1, 1);
							//check if removing text in middle
							if(multipleSeperator == "/" || multipleSeperator == "-") {
								// When the character before the caret is a separator, the digit
								// before that separator is deleted instead. The -3 adjustment then
								// pulls the caret back over both.
								dateString = dateString.Remove(selectionStart - 2, 1);
								increment = -3;
							} else {
								dateString = dateString.Remove(selectionStart - 1, 1);
								increment = -2;
							}
						} else {
							increment = -1;
						}
						// The separator is stripped, then put back after the second digit. At most
						// five digits are accepted; a longer result leaves the text unchanged.
						if(CommonLibrary.Configurations.DateFormat.Equals("1000 day format")) {//1000 day format

							dateString = dateString.Replace("-", "");
							
							//can't have more then 5 characters
							if(dateString.Length <= 5) {
								if(dateString.Length >= 2) {//should a separator be in the string
									dateString = dateString.Insert(2,"-");
								}

								// Typing at position 1 moves the caret one further to step over
								// the separator inserted after the second digit.
								if(selectionStart == 1 && e.KeyChar != '\b') increment++;
								((TextBox)sender).Text = dateString;
								((TextBox)sender).SelectionStart = selectionStart + 1 + increment;
							}
						} else {//default format


							// Separators are rebuilt after the second and fourth digit, up to six
							// digits. For example, "12/0" with the caret at 4 and typing '5' gives
							// digits "1205", text "12/05/" and caret 4+1+1=6. A backspace at 6 on
							// "12/05/" removes the '5' and leaves "12/0" with the caret at
							// 6+1-3=4.
							dateString = dateString.Replace("/", "");
							
							//can't have more then 6 characters
							if(dateString.Length <= 6) {
								if(dateString.Length >= 4) {//should a separator be in the string
									dateString = dateString.Insert(2,"/");
									dateString = dateString.Insert(5,"/");
								} else if(dateString.Length >= 2) {//should a separator be in the string
									dateString = dateString.Insert(2,"/");
								}

								//move cursor past the separator if typed and not backspace
								if((selectionStart == 1 || selectionStart == 4) && e.KeyChar != '\b') increment++;
								((TextBox)sender).Text = dateString;
								((TextBox)sender).SelectionStart = selectionStart + 1 + increment;
							}
						}

						// The key is always consumed here, because the text has already been
						// written by hand or the key was refused.
						e.Handled = true;
					} else {
						//anything else characters are not allowed
						e.Handled = true;
					}
					break;
				case (Enumerations.ControlType.Time) :
					break;
				case (Enumerations.ControlType.TextArea) :
					break;
				case (Enumerations.ControlType.LongString) :
					break;
				default :
					break;
			}//end switch
			// This raises this control's own KeyPress with the same arguments, so subscribers see
			// the key and whether it was handled.
			base.OnKeyPress(e);
		}
		#endregion Control Event Handlers

		/// <summary>
		/// Only stores the key and object; the ref parameter is never reassigned.
		/// </summary>
		public virtual void BindControl(string dataitemkey, ref boBase busObject) {
			this.dataItemKey = dataitemkey;
			this.busObj = busObject;
		}

		public virtual void ForcePropertyChange() {
		}

		public virtual void ClearBindings() {
			focusControl.DataBindings.Clear();
		}

		public void ClearBKColor() {
			this.focusControl.BackColor = SystemColors.Window;
		}

		/// <summary>
		/// When the field is not required this always returns true and resets the background.
		/// Whitespace-only text counts as empty.
		/// </summary>
		public virtual bool Validate() {
			bool retval = true;
			if(this.ValidateRequiredField && this.focusControl.Text.Trim().Length == 0) {
				retval = false;
				this.focusControl.BackColor = Color.Red;

			} else {
				ClearBKColor();
			}
			return retval;
		}

		private void errorField_Click(object sender, System.EventArgs e) {
			MessageBox.Show(errorMessage, errorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}
		private void BaseValidatedControl_GotFocus(object sender, System.EventArgs e) {
		}

		#region Component Designer generated code

		/// <summary>
		/// Runs the disposing path and then suppresses finalization for this instance.
		/// </summary>
		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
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

		#region Windows UI Designer Generated Code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// BaseValidatedControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.Name = "BaseValidatedControl";
			this.ResumeLayout(false);

		}

		#endregion
		#endregion
	}
}
