namespace ControlLibrary.Reports
{
    partial class WarningListNotFarrowedOptions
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
            this.txtDays =  new ControlLibrary.ValidatedLabelTextBox();
            this.txtDueDate = new ControlLibrary.ValidatedLabelTextBox();
            this.SuspendLayout();
            // 
            // txtDays
            // 
            this.txtDays.LabelFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtDays.Location = new System.Drawing.Point(3, 32);
            this.txtDays.Name = "txtDays";
            this.txtDays.Size = new System.Drawing.Size(234, 28);
            this.txtDays.TabIndex = 9;
            // 
            // txtDueDate
            // 
            this.txtDueDate.LabelFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtDueDate.LabelText = "";
            this.txtDueDate.Location = new System.Drawing.Point(3, 4);
            this.txtDueDate.Name = "txtDueDate";
            this.txtDueDate.Size = new System.Drawing.Size(234, 28);
            this.txtDueDate.TabIndex = 8;
            // 
            // WarningListNotFarrowedOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.txtDays);
            this.Controls.Add(this.txtDueDate);
            this.Name = "WarningListNotFarrowedOptions";
            this.Size = new System.Drawing.Size(240, 199);
            this.ResumeLayout(false);
        }

        #endregion
        private ValidatedLabelTextBox txtDays;
        private ValidatedLabelTextBox txtDueDate;
    }
}
