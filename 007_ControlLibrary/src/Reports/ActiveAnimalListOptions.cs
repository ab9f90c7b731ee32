/*
 * Offers a single status choice for the active animal list and turns the chosen display text into
 * a filter string for the report. The constructor fills the combo and a dictionary keyed by the
 * same localized texts, so the two lists must stay in step.
 */
using System;
using System.Windows.Forms;
using CommonLibrary;
using BusinessLayer;
using System.Collections.Generic;


namespace ControlLibrary.Reports
{
    public partial class ActiveAnimalListOptions : baseReportOptions
    {
        public string Status
        {
            get
            {
                // Looks up the combo's SelectedText in the dictionary, and a text that is not a
                // key throws KeyNotFoundException.
                return dictAnimalStatus[cbxStatus.SelectedText];
            }
        }

        public string StatusDescription
        {
            get
            {
                return cbxStatus.SelectedText;
            }
        }

        /// <summary>
        /// Maps each localized status label to the filter string that Status returns, with keys
        /// taken from Language.GetString.
        /// </summary>
        private Dictionary<String, String> dictAnimalStatus = new Dictionary<string, string>();

        public ActiveAnimalListOptions()
        {
            InitializeComponent();

            cbxStatus.Items.Add(Language.GetString("AnyActiveStatus"));
            cbxStatus.Items.Add(Language.GetString("RGilt"));
            cbxStatus.Items.Add(Language.GetString("GiltMA"));
            cbxStatus.Items.Add(Language.GetString("MGilt"));
            cbxStatus.Items.Add(Language.GetString("SIP"));
            cbxStatus.Items.Add(Language.GetString("PregNegOpen"));
            cbxStatus.Items.Add(Language.GetString("Aborted"));
            cbxStatus.Items.Add(Language.GetString("Lact"));
            cbxStatus.Items.Add(Language.GetString("LactNS"));
            cbxStatus.Items.Add(Language.GetString("WNDry"));
            cbxStatus.Items.Add(Language.GetString("WBoar"));
            cbxStatus.Items.Add(Language.GetString("UBoar")); 

            // The first entry, the any-active-status choice, is the default, and SetControlValue
            // returns to it.
            cbxStatus.SelectedIndex = 0;

            // Dictionary.Add throws ArgumentException if two translated labels are identical, so
            // every status text must be distinct in each language.
            dictAnimalStatus.Add(Language.GetString("AnyActiveStatus"), " not in (2,9):<> 10");
            dictAnimalStatus.Add(Language.GetString("RGilt"), " = 2:");
            dictAnimalStatus.Add(Language.GetString("GiltMA"), " =3:");
            dictAnimalStatus.Add(Language.GetString("MGilt"), " =1:");
            dictAnimalStatus.Add(Language.GetString("SIP"), " =4:");
            dictAnimalStatus.Add(Language.GetString("PregNegOpen"), "=6:");
            dictAnimalStatus.Add(Language.GetString("Aborted"), " =5:");
            dictAnimalStatus.Add(Language.GetString("Lact"), " in (7,15):");
            dictAnimalStatus.Add(Language.GetString("LactNS"), " =15:");
            dictAnimalStatus.Add(Language.GetString("WNDry"), " =8:");
            dictAnimalStatus.Add(Language.GetString("WBoar"), ":=12");
            dictAnimalStatus.Add(Language.GetString("UBoar"), ":=11");

        }

        public override void SetControlValue()
        {
            cbxStatus.SelectedIndex = 0;
        }
    }
}
