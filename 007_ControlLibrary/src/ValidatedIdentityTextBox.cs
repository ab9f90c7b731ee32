/*
 * An entry field for an animal identity, made of a label beside a text box, with a hidden history
 * picture in the same panel. Focus, text and enabled state are all routed to the inner text box.
 * The Up and Down keys move focus through the parent's tab order. Losing focus raises
 * FillExistingTransponder and releasing a key raises GetMatingNo, so the owner can look up data
 * for the typed identity.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BusinessLayer;
using CommonLibrary;

namespace ControlLibrary
{
    public partial class ValidatedIdentityTextBox : BaseValidatedControl
    {
        private bool bLabelGrown = false;

        public ValidatedIdentityTextBox()
        {
            InitializeComponent();
            focusControl = txtSowID;
            ControlType = Enumerations.ControlType.identity;
            MaxLength = 15;
        }

        public override Font LabelFont
        {
            get { return lblIdentity.Font; }
            set { lblIdentity.Font = value; }
        }

        public int LabelHeight
        {
            get { return lblIdentity.Height; }
            set { lblIdentity.Height = value; }
        }

        public override String LabelText
        {
            get { return lblIdentity.Text; }

            set
            {
                // A label over 19 characters, or over 18 when the field is required, grows 20%
                // taller and gets a space so it can wrap. For example, a 25-character label that
                // is not required, with no space in its first 18 characters, is split after
                // character 18, and a 21-pixel label becomes 25 pixels tall.
                if (((!ValidateRequiredField) && value.Length > 19) || (ValidateRequiredField && value.Length > 18))
                {
                    if (!bLabelGrown)
                        lblIdentity.Height = Convert.ToInt32(lblIdentity.Height * 1.2);
                    bLabelGrown = true;
                    if ((!ValidateRequiredField) && value.Substring(0,18).IndexOf(' ') == -1)
                        lblIdentity.Text = value.Insert (18, " ");
                    else
                        if ((ValidateRequiredField) && value.Substring(0,17).IndexOf(' ') == -1)
                            lblIdentity.Text = value.Insert (17, " ");
                        else
                            lblIdentity.Text = value;
                }
                else
                    lblIdentity.Text = value;
            }
        }

        public String ControlText 
        { 
            get { return txtSowID.Text; }
            set { txtSowID.Text = value; }
        }

        public bool Enabled
        {
            get { return txtSowID.Enabled; }
            set 
            { 
                txtSowID.Enabled = value; 
                // TabStop follows the enabled state, so a disabled field is left out of tab
                // navigation.
                TabStop = value;
            }
        }

        public override bool Focused
        {
            get { return txtSowID.Focused; }
        }

        private void pbSowHistory_Click(object sender, EventArgs e)
        {
            using (dlgReports frmReports = new dlgReports())
            {
                frmReports.ShowDialog();
            }
        }

        public override void ForcePropertyChange()
        {
            // Clearing and restoring the text makes any text-change handlers run even though the
            // final text is unchanged.
            String sCurrentText = txtSowID.Text;
            txtSowID.Text = "";
            txtSowID.Text = sCurrentText;
        }

        public bool Focus()
        {
            return txtSowID.Focus();
        }

        public void Clear()
        {
            txtSowID.Text = "";
        }

        private void txtSowID_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                // The arguments are forward, tab stops only, nested and wrap around, and Handled
                // stops the text box from acting on the arrow key itself.
                Parent.SelectNextControl(this, true, true, true, true);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Up)
            {
                Parent.SelectNextControl(this, false, true, true, true);
                e.Handled = true;
            }
        }

        protected override void ControlLostFocus(object sender, EventArgs e)
        {
            base.ControlLostFocus(sender, e);

            if (FillExistingTransponder != null)
                FillExistingTransponder(sender, e);
        }

        protected override void ControlGotFocus(object sender, EventArgs e)
        {
            // When ReceiveFocus is false, focus passes straight to the next control before the
            // base handler runs.
            if (ReceiveFocus == false)
                Parent.SelectNextControl(this, true, true, true, true);
            
            base.ControlGotFocus(sender, e);
        }

        private void txtSowID_KeyUp(object sender, KeyEventArgs e)
        {
            // Raised on every key release, with the text box as sender.
            if (GetMatingNo != null)
                GetMatingNo(sender, e);
        }
    }
}
