/*
 * Wraps one checkbox that fills the whole control inside a BaseValidatedControl. CheckBoxText and
 * Checked pass straight through to it, so callers set the caption and state without touching the
 * inner checkbox.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibrary
{
    public class ValidatedLabelCheckBox : BaseValidatedControl
    {
        private System.Windows.Forms.CheckBox checkBox1;
        private System.ComponentModel.IContainer components = null;

        public ValidatedLabelCheckBox()
        {
            InitializeComponent();
        }

        public string CheckBoxText
        {
            get { return this.checkBox1.Text; }
            set { this.checkBox1.Text = value; }
        }

        public bool Checked
        {
            get { return this.checkBox1.Checked; }
            set { this.checkBox1.Checked = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Fill docking makes the checkbox follow the host's 210 by 21 size instead of keeping its
        /// own.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // checkBox1
            // 
            this.checkBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBox1.Location = new System.Drawing.Point(0, 0);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(210, 21);
            this.checkBox1.TabIndex = 1;
            this.checkBox1.Text = "checkBox1";
            // 
            // ValidatedLabelCheckBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.checkBox1);
            this.Name = "ValidatedLabelCheckBox";
            this.Size = new System.Drawing.Size(210, 21);
            this.ResumeLayout(false);

        }
    }
}
