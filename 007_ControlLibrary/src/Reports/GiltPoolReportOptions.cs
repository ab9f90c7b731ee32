/*
 * Gathers the gilt pool report's options: whether retained gilts are included, the acclimatization
 * period and the overdue-service period. The constructor binds the yes/no combo and sets up the
 * two integer fields with defaults of 14 and 60. SetControlValue restores those defaults and
 * reselects the first combo entry.
 */
using System;
using System.Windows.Forms;
using CommonLibrary;

namespace ControlLibrary.Reports
{
    public partial class GiltPoolReportOptions : baseReportOptions
    {
        public bool IncludeRetained
        {
            get
            {
                // True only when the combo's selected value is "Yes", and any other entry gives
                // false.
                return cbxRetained.SelectedValue == "Yes";
            }
        }

        public int AcclimatizationPeriod
        {
            get
            {
                // Empty text gives 0, and MaxLength 3 caps typed values at 999.
                return txtAcclimatization.ControlText == "" ? 0 : int.Parse(txtAcclimatization.ControlText);
            }
        }

        public int OverduePeriod
        {
            get
            {
                return txtOverdue.ControlText == "" ? 0 : int.Parse(txtOverdue.ControlText);
            }
        }

        public GiltPoolReportOptions()
        {
            InitializeComponent();

            cbxRetained.ControlType = Enumerations.ControlType.combobox;
            cbxRetained.LabelText = Language.GetString("IncRetGilt");
            cbxRetained.DataSource = BusinessLayer.LookupItems.GetYesNoDataTable(true);
            cbxRetained.DisplayMember = "DisplayMember";
            cbxRetained.ValueMember = "ValueMember";
            // Selects the first row of the yes/no table as the starting value.
            cbxRetained.SelectedIndex = 0;
            // The label height scales with the screen, so a ratio of 1.5 gives 35 × 1.5 = 52.5,
            // which Convert.ToInt32 rounds to the even 52.
            cbxRetained.LabelHeight = Convert.ToInt32(35 * Configurations.screenHeightRatio);
    
            txtOverdue.ControlType = Enumerations.ControlType.numeric;
            ((ValidatedLabelTextBox)txtOverdue).MaxLength = 3;
            txtOverdue.ControlText = "60";
            txtOverdue.LabelText = Language.GetString("OverdueService");
            txtOverdue.LabelHeight = Convert.ToInt32(35 * Configurations.screenHeightRatio);

            txtAcclimatization.ControlType = Enumerations.ControlType.numeric;
            ((ValidatedLabelTextBox)txtAcclimatization).MaxLength = 3;
            txtAcclimatization.ControlText = "14";
            txtAcclimatization.LabelText = Language.GetString("AcclimaPeriod");
            txtAcclimatization.LabelHeight = Convert.ToInt32(35 * Configurations.screenHeightRatio);
        }
        public override void SetControlValue()
        {
            cbxRetained.SelectedIndex = 0;
            txtOverdue.ControlText = "60";
            txtAcclimatization.ControlText = "14";
        }
    }
}
