namespace ControlLibrary
{
    partial class ValidatedIdentityTextBox
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.lblIdentity.Dispose();
                this.txtSowID.Dispose();
                this.pbSowHistory.Image.Dispose();
                this.pbSowHistory.Dispose();
                this.panel1.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValidatedIdentityTextBox));
            this.lblIdentity = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtSowID = new System.Windows.Forms.TextBox();
            this.pbSowHistory = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblIdentity
            // 
            this.lblIdentity.Location = new System.Drawing.Point(0, 0);
            this.lblIdentity.Name = "lblIdentity";
            this.lblIdentity.Size = new System.Drawing.Size(110, 21);
            this.lblIdentity.Text = "lblIdentity";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtSowID);
            this.panel1.Controls.Add(this.pbSowHistory);
            this.panel1.Location = new System.Drawing.Point(110, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(115, 21);
            // 
            // txtSowID
            // 
            this.txtSowID.Location = new System.Drawing.Point(0, 0);
            this.txtSowID.Name = "txtSowID";
            this.txtSowID.Size = new System.Drawing.Size(115, 21);
            this.txtSowID.TabIndex = 0;
            this.txtSowID.GotFocus += new System.EventHandler(this.ControlGotFocus);
            this.txtSowID.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSowID_KeyDown);
            this.txtSowID.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtSowID_KeyUp);
            this.txtSowID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ControlKeyPress);
            this.txtSowID.LostFocus += new System.EventHandler(this.ControlLostFocus);
            // 
            // pbSowHistory
            // 
            this.pbSowHistory.BackColor = System.Drawing.SystemColors.Control;
            this.pbSowHistory.Image = ((System.Drawing.Image)(resources.GetObject("pbSowHistory.Image")));
            this.pbSowHistory.Location = new System.Drawing.Point(74, 0);
            this.pbSowHistory.Name = "pbSowHistory";
            this.pbSowHistory.Size = new System.Drawing.Size(21, 21);
            this.pbSowHistory.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbSowHistory.Visible = false;
            // 
            // ValidatedIdentityTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblIdentity);
            this.Name = "ValidatedIdentityTextBox";
            this.Size = new System.Drawing.Size(225, 21);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        public event System.EventHandler FillExistingTransponder;
        public event System.EventHandler GetMatingNo; 
        private System.Windows.Forms.Label lblIdentity;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtSowID;
        private System.Windows.Forms.PictureBox pbSowHistory;
    }
}
