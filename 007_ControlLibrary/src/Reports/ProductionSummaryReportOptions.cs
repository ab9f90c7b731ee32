/*
 * Lets the user pick a start and end date for the production summary and returns them parsed
 * through Farm.StrToDate. Both fields default to a seven-day window ending today, set by
 * RefreshControls or SetControlValue. The constructor builds a MonthCalendar, and two picture-box
 * handlers toggle it. Each handler records which field was clicked before calClickEvent places the
 * calendar beside that field.
 */
using System;
using System.Windows.Forms;
using CommonLibrary;
using BusinessLayer;

namespace ControlLibrary.Reports
{
    public partial class ProductionSummaryReportOptions : baseReportOptions
    {
        public DateTime StartDate
        {
            get
            {
                return Farm.StrToDate(txtStartDate.ControlText);
            }
        }

        public DateTime EndDate
        {
            get
            {
                return Farm.StrToDate(txtEndDate.ControlText);
            }
        }

        /// <summary>
        /// True when the calendar was opened from pictureBox1, and calClickEvent reads it to choose
        /// the upper position.
        /// </summary>
        private bool picture1 = false;
        private string startDate = "";

        /// <summary>
        /// Tracks whether the calendar is showing, so each picture click alternates between showing
        /// and hiding it.
        /// </summary>
        private bool calendarShowing = false;

        public ProductionSummaryReportOptions()
        {
            InitializeComponent();
            txtStartDate.ControlType = Enumerations.ControlType.date;
            txtEndDate.ControlType = Enumerations.ControlType.date;
            txtStartDate.LabelText = Language.GetString("DateFrom");
            txtEndDate.LabelText = Language.GetString("DateTo");
            calendarDropdown = new MonthCalendar();
            // The latest selectable day is tomorrow, and only one day can be selected at a time.
            calendarDropdown.MaxDate = DateTime.Today.AddDays(1);
            calendarDropdown.MaxSelectionCount = 1;
            calendarDropdown.DateChanged += new DateRangeEventHandler(calendarDropdown_DateChanged);
            calendarDropdown.Visible = false;
            this.Controls.Add(calendarDropdown);

            pictureBox1.Visible = false;
            pictureBox2.Visible = false;
        }

        public override void RefreshControls()
        {
            txtStartDate.ControlType = Enumerations.ControlType.date;
            txtEndDate.ControlType = Enumerations.ControlType.date; 
            // Today minus six through today is seven days inclusive, so if today is day 10 the
            // range runs from day 4 to day 10.
            txtStartDate.ControlText = Farm.DateToStr((DateTime.Today).AddDays(-6));
            txtEndDate.ControlText = Farm.DateToStr(DateTime.Today);
        }

        private void maskedTextBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                OnMoveDown(new MoveEventArgs(false));
                e.Handled = true;
            }
        }

        private void mtxtStartDate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                OnMoveDown(new MoveEventArgs(true));
                e.Handled = true;
            }
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            picture1 = true;
            calClickEvent(sender, e);
        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {
            picture1 = false;
            calClickEvent(sender, e);
        }

        private void calClickEvent(object sender, EventArgs e)
        {
            if (calendarShowing == false)
            {
                if (picture1)
                    calendarDropdown.Top = 37;
                else
                    calendarDropdown.Top = 67;
                // Right-aligns the calendar at x = 190, so a calendar 164 pixels wide gets Left
                // 26.
                calendarDropdown.Left = 190 - calendarDropdown.Width;
                calendarDropdown.Visible = true;
                calendarShowing = true;
            }
            else
            {
                // A second click hides the calendar whichever picture was clicked, so moving it to
                // the other field takes two clicks.
                calendarDropdown.Visible = false;
                calendarShowing = false;
            }
        }

        private void calendarDropdown_DateChanged(object sender, DateRangeEventArgs e)
        {
        }

        private void ProductionSummaryReportOptions_Click(object sender, EventArgs e)
        {

        }

        public override void SetControlValue()
        {
            txtStartDate.ControlText = Farm.DateToStr((DateTime.Today).AddDays(-6));
            txtEndDate.ControlText = Farm.DateToStr(DateTime.Today);
        }
    }
}
