namespace ControlLibrary.Reports
{
    partial class ActiveAnimalListOptions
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
            cbxStatus = new ValidatedComboBox();
            this.SuspendLayout();
            // 
            // cbxStatus
            // 
            this.cbxStatus.LabelFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.cbxStatus.LabelText = CommonLibrary.Language.GetString("Status");
            this.cbxStatus.Location = new System.Drawing.Point(3, 5);
            this.cbxStatus.Name = "cbxStatus";
            this.cbxStatus.Size = new System.Drawing.Size(234, 58);
            this.cbxStatus.TabIndex = 3;
            // 
            // ActiveAnimalStatusOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.cbxStatus);
            this.Name = "ActiveAnimalStatusOptions";
            this.Size = new System.Drawing.Size(240, 199);
            this.ResumeLayout(false);

        }

        #endregion
        private ValidatedComboBox cbxStatus;
    }
}
