/*
 * Collects the due-farrow date and the days-since-served count for the not-farrowed warning list,
 * and exposes both as parsed values for the report to read. The constructor sets up the two fields
 * with 115 days as the default. RefreshControls seeds the date as six days before today, while
 * SetControlValue resets it to today and puts the day count back to 115.
 */
using System;
using System.Windows.Forms;
using CommonLibrary;
using BusinessLayer;

namespace ControlLibrary.Reports
{
    public partial class WarningListNotFarrowedOptions : baseReportOptions
    {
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
                // An empty field gives 0, and MaxLength 3 keeps typed values at 999 or less.
                return txtDays.ControlText == "" ? 0 : int.Parse(txtDays.ControlText);
            }
        }

        public WarningListNotFarrowedOptions()
        {
            InitializeComponent();

            txtDueDate.ControlType = Enumerations.ControlType.date;
            txtDueDate.LabelText = Language.GetString("DueFarrow");

            txtDays.ControlType = Enumerations.ControlType.numeric;
            ((ValidatedLabelTextBox)txtDays).MaxLength = 3;
            txtDays.ControlText = "115";
            txtDays.LabelText = Language.GetString("DaysSinceServed");
        }

        public override void RefreshControls()
        {
            ((ValidatedLabelTextBox)txtDueDate).ControlType = Enumerations.ControlType.date;
            ((ValidatedLabelTextBox)txtDueDate).ControlText =  Farm.DateToStr(DateTime.Today.AddDays(-6));
        }

        public override void SetControlValue()
        {
            ((ValidatedLabelTextBox)txtDays).ControlText = "115";
            ((ValidatedLabelTextBox)txtDueDate).ControlText = Farm.DateToStr(DateTime.Today);
        }
    }
}
