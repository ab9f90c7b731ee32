/*
 * Holds the option inputs for a due-to-farrow report and turns them into typed values for the
 * caller. The constructor sets up each input's type, localized label, font and default. The
 * read-only properties parse the current text or selection when read. The two overrides reset the
 * inputs in different ways: RefreshControls only resets the dates to the week ending today, while
 * SetControlValue restores every default and sets the dates to the week starting today.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using BusinessLayer;
using CommonLibrary;
using static CommonLibrary.Enumerations;


namespace ControlLibrary.Reports
{
    public class SowDueToFarrowOptions : ControlLibrary.Reports.baseReportOptions
    {
        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class, so the check fails and only the base
            // cleanup runs.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SowDueToFarrowOptions));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.txtDays = new ValidatedLabelTextBox();
            this.txtStartDate = new ValidatedLabelTextBox();
            this.cbxAborted = new ValidatedComboBox();
            this.cbxPregCheckNeg = new ValidatedComboBox();
            this.txtEndDate = new ControlLibrary.ValidatedLabelTextBox();
            this.SuspendLayout();
            //
            // pictureBox1
            //
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(202, 9);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(23, 24);
            //
            // txtDays
            //
            this.txtDays.LabelFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtDays.Location = new System.Drawing.Point(3, 60);
            this.txtDays.Name = "txtDays";
            this.txtDays.Size = new System.Drawing.Size(234, 28);
            this.txtDays.TabIndex = 30;

            //
            // txtStartDate
            //
            this.txtStartDate.LabelFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtStartDate.LabelText = "";
            this.txtStartDate.Location = new System.Drawing.Point(3, 4);
            this.txtStartDate.Name = "txtStartDate";
            this.txtStartDate.Size = new System.Drawing.Size(234, 28);
            this.txtStartDate.TabIndex = 29;
            //
            // cbxAborted
            //
            this.cbxAborted.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.cbxAborted.Location = new System.Drawing.Point(3, 88);
            this.cbxAborted.Name = "cbxAborted";
            this.cbxAborted.Size = new System.Drawing.Size(234, 28);
            this.cbxAborted.TabIndex = 35;
            //
            // cbxPregCheckNeg
            //
            this.cbxPregCheckNeg.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.cbxPregCheckNeg.Location = new System.Drawing.Point(3, 116);
            this.cbxPregCheckNeg.Name = "cbxPregCheckNeg";
            this.cbxPregCheckNeg.Size = new System.Drawing.Size(234, 28);
            this.cbxPregCheckNeg.TabIndex = 36;
            //
            // txtEndDate
            //
            this.txtEndDate.Location = new System.Drawing.Point(3, 32);
            this.txtEndDate.Name = "txtEndDate";
            this.txtEndDate.Size = new System.Drawing.Size(234, 28);
            this.txtEndDate.TabIndex = 38;
            //
            // SowDueToFarrowOptions
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.txtEndDate);
            this.Controls.Add(this.cbxPregCheckNeg);
            this.Controls.Add(this.cbxAborted);
            this.Controls.Add(this.txtDays);
            this.Controls.Add(this.txtStartDate);
            this.Controls.Add(this.pictureBox1);
            this.Name = "SowDueToFarrowOptions";
            this.Size = new System.Drawing.Size(240, 199);
            this.ResumeLayout(false);
        }
        #endregion

        #region Component Designer variables
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Component Designer variables
        private PictureBox pictureBox1;
        private ValidatedLabelTextBox txtDays;
        private ValidatedLabelTextBox txtStartDate;
        private ValidatedComboBox cbxAborted;
        private ValidatedComboBox cbxPregCheckNeg;
        #endregion
        private ValidatedLabelTextBox txtEndDate;

        public DateTime StartDate
        {
            get
            {
                // The text is converted on every read, so the value follows whatever is currently
                // typed in the box.
                return Farm.StrToDate(this.txtStartDate.ControlText);
            }
        }

        public DateTime EndDate
        {
            get
            {
                return Farm.StrToDate(this.txtEndDate.ControlText);
            }
        }

        public int Days
        {
            get
            {
                // Empty text gives 0; any other text goes through int.Parse, which throws a
                // FormatException if the text is not a whole number.
                return this.txtDays.ControlText == "" ? 0 : int.Parse(this.txtDays.ControlText);
            }
        }

        public bool IncludeAborted
        {
            get
            {
                return (this.cbxAborted.SelectedValue == "Yes");
            }
        }

        public bool IncludePregCheckNeg
        {
            get
            {
                return (this.cbxPregCheckNeg.SelectedValue == "Yes");
            }
        }

        #region Construction and Destruction
        public SowDueToFarrowOptions()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            
            this.txtStartDate.ControlType = ControlType.date;
            this.txtEndDate.ControlType = ControlType.date;
            this.txtStartDate.LabelText = Language.GetString("DueFarrowStart");
            this.txtStartDate.LabelFont = new Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);            
            // The label height scales with the screen, for example 35 * 1.5 = 52.5, which
            // Convert.ToInt32 rounds to even, giving 52.
            this.txtStartDate.LabelHeight = Convert.ToInt32(Convert.ToDouble(35 * Configurations.screenHeightRatio));

            this.txtEndDate.LabelText = Language.GetString("DueFarrowEnd");
            this.txtEndDate.LabelFont = new Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);  
          
            this.txtDays.ControlType = ControlType.numeric;
            // Three characters cap the typed day count at 999.
            this.txtDays.MaxLength = 3;
            // 115 is the starting value, and SetControlValue puts the same value back.
            this.txtDays.ControlText = "115";
            this.txtDays.LabelText = Language.GetString("DaysSinceServed");
            this.txtDays.LabelFont = new Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);


            this.cbxAborted.ControlType = ControlType.combobox;
            this.cbxAborted.LabelText = Language.GetString("IncAbort");
            this.cbxAborted.LabelFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            
            this.cbxAborted.DataSource = BusinessLayer.LookupItems.GetYesNoDataTable(true);
            this.cbxAborted.DisplayMember = "DisplayMember";
            this.cbxAborted.ValueMember = "ValueMember";
            // Index 0 selects the first row of the yes/no table, and both reset paths return to
            // that row.
            this.cbxAborted.SelectedIndex = 0;

          
            this.cbxPregCheckNeg.ControlType = ControlType.combobox;
            this.cbxPregCheckNeg.LabelText = Language.GetString("IncPregNegOpen");
            this.cbxPregCheckNeg.LabelFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            // Only this dropdown's label gets the scaled height, using the same 35 * ratio rule as
            // the start date.
            this.cbxPregCheckNeg.LabelHeight = Convert.ToInt32(Convert.ToDouble(35 * Configurations.screenHeightRatio));  
            this.cbxPregCheckNeg.DataSource = BusinessLayer.LookupItems.GetYesNoDataTable(true);
            this.cbxPregCheckNeg.DisplayMember = "DisplayMember";
            this.cbxPregCheckNeg.ValueMember = "ValueMember";
            this.cbxPregCheckNeg.SelectedIndex = 0;

            // The picture is still loaded and laid out by InitializeComponent but stays hidden.
            this.pictureBox1.Visible = false;
        }

        #endregion

        #region Public Members

        public override void  RefreshControls()
        {
            // The date type is set again before the text is written, so both boxes handle the new
            // values as dates.
            txtStartDate.ControlType = ControlType.date;
            txtEndDate.ControlType = ControlType.date;
            // Starting six days back gives a range of seven days, counting both ends, that
            // finishes today.
            this.txtStartDate.ControlText = Farm.DateToStr(System.DateTime.Today.AddDays(-6));
            this.txtEndDate.ControlText = Farm.DateToStr(System.DateTime.Today);
        }
     

        public override void SetControlValue()
        {
            this.txtDays.ControlText = "115";
            this.cbxAborted.SelectedIndex = 0;
            this.cbxPregCheckNeg.SelectedIndex = 0;
            // Unlike RefreshControls, this range runs forward from today to six days ahead, and
            // the day count and both dropdowns also go back to their defaults.
            this.txtStartDate.ControlText = Farm.DateToStr(System.DateTime.Today);
            this.txtEndDate.ControlText = Farm.DateToStr(System.DateTime.Today.AddDays(6));
        }      

        #endregion
    }
}
