/*
 * Option panel for the report of females not yet served, made of a due-date box and a small number
 * box labelled from DaysSinceWn. The report reads the inputs through DueDate and Days. The base
 * class hooks reset them to different defaults: RefreshControls sets the date to six days before
 * today, while SetControlValue sets it to today and the number to five.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using BusinessLayer;
using CommonLibrary;

namespace ControlLibrary.Reports
{
    /// <summary>
    /// This control the option form of report
    /// </summary>
    public class WarningListNoServedReportOptions : baseReportOptions
    {
        private ValidatedLabelTextBox txtDueDate;
        private ValidatedLabelTextBox txtDays;
        private System.ComponentModel.IContainer components = null;

        // Properties
        public DateTime DueDate
        {
            get
            {
                return Farm.StrToDate(txtDueDate.ControlText);
            }
        }
        public int Days
        {
            get
            {
                // An empty box counts as 0; any other text goes through int.Parse, which throws on
                // text that is not an integer.
                return txtDays.ControlText == "" ? 0 : int.Parse(txtDays.ControlText);
            }
        }


        public WarningListNoServedReportOptions()
        {
            InitializeComponent();

            // Due served
            txtDueDate.ControlType = Enumerations.ControlType.date;
            txtDueDate.LabelText = Language.GetString("DueServed");
            // The date label gets a taller, scaled height, for example 52 at a ratio of 1.5, since
            // Convert.ToInt32 rounds 52.5 to the even 52.
            txtDueDate.LabelHeight = Convert.ToInt32(35 * Configurations.screenHeightRatio);

            // days since served parm
            txtDays.ControlType = Enumerations.ControlType.numeric;
            // Two characters cap the typed value at two digits.
            txtDays.MaxLength = 2;
            txtDays.ControlText = "5";
            txtDays.LabelText = Language.GetString("DaysSinceWn");


        }
        public override void RefreshControls()
        {
            txtDueDate.ControlType = Enumerations.ControlType.date;
            txtDueDate.ControlText = Farm.DateToStr(DateTime.Today.AddDays(-6));
        }
        public override void SetControlValue()
        {
            txtDays.ControlText = "5";
            txtDueDate.ControlText = Farm.DateToStr(DateTime.Today);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WarningListNoServedReportOptions));
            this.txtDueDate = new ValidatedLabelTextBox();
            this.txtDays = new ValidatedLabelTextBox();
            this.SuspendLayout();
            // 
            // txtDueDate
            // 
            this.txtDueDate.LabelFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtDueDate.LabelText = "";
            this.txtDueDate.Location = new System.Drawing.Point(3, 4);
            this.txtDueDate.Name = "txtDueDate";
            this.txtDueDate.Size = new System.Drawing.Size(234, 31);
            this.txtDueDate.TabIndex = 4;
            // 
            // txtDays
            // 
            this.txtDays.LabelFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtDays.Location = new System.Drawing.Point(3, 39);
            this.txtDays.Name = "txtDays";
            this.txtDays.Size = new System.Drawing.Size(234, 31);
            this.txtDays.TabIndex = 5;
            // 
            // WarningListNoServedReportOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.txtDays);
            this.Controls.Add(this.txtDueDate);
            this.Name = "WarningListNoServedReportOptions";
            this.Size = new System.Drawing.Size(240, 199);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
