namespace ControlLibrary.Reports
{
    partial class GiltPoolReportOptions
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
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.cbxRetained = new ControlLibrary.ValidatedComboBox();
            this.txtOverdue = new ControlLibrary.ValidatedLabelTextBox();
            this.txtAcclimatization = new ControlLibrary.ValidatedLabelTextBox();
            this.SuspendLayout();
            // 
            // cbxRetained
            // 
            this.cbxRetained.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.cbxRetained.LabelFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.cbxRetained.LabelText = CommonLibrary.Language.GetString("IncRetGilt");
            this.cbxRetained.Location = new System.Drawing.Point(3, 3);
            this.cbxRetained.Name = "cbxRetained";
            this.cbxRetained.Size = new System.Drawing.Size(234, 31);
            this.cbxRetained.TabIndex = 37;
            // 
            // txtOverdue
            // 
            this.txtOverdue.LabelFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtOverdue.Location = new System.Drawing.Point(3, 71);
            this.txtOverdue.Name = "txtOverdue";
            this.txtOverdue.Size = new System.Drawing.Size(234, 31);
            this.txtOverdue.TabIndex = 38;
            // 
            // txtAcclimatization
            // 
            this.txtAcclimatization.LabelFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtAcclimatization.Location = new System.Drawing.Point(3, 37);
            this.txtAcclimatization.Name = "txtAcclimatization";
            this.txtAcclimatization.Size = new System.Drawing.Size(234, 31);
            this.txtAcclimatization.TabIndex = 39;
            // 
            // GiltPoolReportOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.txtAcclimatization);
            this.Controls.Add(this.txtOverdue);
            this.Controls.Add(this.cbxRetained);
            this.Name = "GiltPoolReportOptions";
            this.Size = new System.Drawing.Size(240, 199);
            this.ResumeLayout(false);

        }

        #endregion
        private ValidatedComboBox cbxRetained;
        private ValidatedLabelTextBox txtOverdue;
        private ValidatedLabelTextBox txtAcclimatization;
    }
}
