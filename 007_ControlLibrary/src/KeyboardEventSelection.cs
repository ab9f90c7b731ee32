/*
 * Lets staff choose a farm event by typing its two-letter code or by moving through a list of
 * translated event names. At construction, SetupEvents fills the list from the EventCode
 * enumeration by joining two lookup tables keyed by enum member name. A shared keyPressed flag
 * keeps the text box and the list in step without looping: typing a full code selects the matching
 * row, and selecting a row writes its code back to the box. Arrow keys move focus between the box
 * and the list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CommonLibrary;
using System.Reflection;

namespace ControlLibrary
{
    public partial class KeyboardEventSelection : UserControl
    {
        public ListView listView1;
        private ColumnHeader chEventName;
        private ColumnHeader chEventCode;
        private Panel panel1;
        public TextBox txtEventCode;
        private Label lblEnterEventCode;
        /// <summary>
        /// True while the code box's text comes from typing; listView1_SelectedIndexChanged clears
        /// it before writing the box so that write does not search the list again, and the next
        /// KeyPress sets it back.
        /// </summary>
        private bool keyPressed = true;

        public KeyboardEventSelection()
        {
            // InitializeComponent must run first because it creates every child control used
            // below.
            InitializeComponent();
            txtEventCode.Focus();
            SetupEvents();
        }

        private void SetupEvents()
        {
            // Removes the placeholder rows the designer adds before the real events are loaded.
            listView1.Items.Clear();

            Event functionEvent = new Event();
            ListViewItem item = new ListViewItem();
            
            //lists of events
            Dictionary<string, string> EventList = new Dictionary<string, string>();
            Dictionary<string, string> EventID = new Dictionary<string, string>();
            
            //Getting translated event names and id
            EventList = getEventNames();
            EventID = getEventID();
                     

            // Enum members are public static fields, so this yields one entry per EventCode
            // member; a member gets a row only if getEventNames has an entry for its name.
            FieldInfo[] fields = typeof(Enumerations.EventCode).GetFields(BindingFlags.Public | BindingFlags.Static);

            foreach (FieldInfo fi in fields)
            {
                item = new ListViewItem();

                // GetValue ignores its argument for static fields and returns the boxed enum
                // value, whose ToString is the member name used as the dictionary key.
                if (EventList.ContainsKey(fi.GetValue("EventCode").ToString()))
                {
                    functionEvent.eventCode = (Enumerations.EventCode) fi.GetValue("EventCode");
                    functionEvent.eventName = EventList[fi.GetValue("EventCode").ToString()];
                    item.Text = EventList[fi.GetValue("EventCode").ToString()];

                    if (EventID.ContainsKey(fi.GetValue("EventCode").ToString()))
                    {
                        // A member missing from getEventID gets a row without a code column, and
                        // selecting that row leaves the code box empty.
                        item.SubItems.Add(EventID[fi.GetValue("EventCode").ToString()]);
                    }
                    item.Tag = functionEvent;
                    listView1.Items.Add(item);
                }

            }
        }

        private void txtEventCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Any real keystroke re-arms searching after a list selection turned it off.
            keyPressed = true;
        }

        private void txtEventCode_TextChanged(object sender, EventArgs e)
        {
            // Searches only once two characters are present, matching MaxLength 2 on the box; for
            // example, typing "mt" upper-cases to "MT" and selects the Mating row.
            if (keyPressed && txtEventCode.Text.Length > 1)
            {
                foreach (ListViewItem eventItem in listView1.Items)
                {
                    // Matching ignores the case of the typed text only, so codes in getEventID
                    // must be upper case; the first matching row in list order wins.
                    if (eventItem.SubItems[1].Text == txtEventCode.Text.ToUpper())
                    {
                        // Selecting raises listView1_SelectedIndexChanged, which writes "MT" back
                        // into the box with keyPressed false, so the resulting TextChanged does no
                        // search.
                        eventItem.Selected = true;
                        break;
                    }
                }
            }
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            keyPressed = false;
            // The code comes from the second column; when nothing is selected or the row has no
            // code, the box is cleared.
            if (listView1.SelectedIndices.Count > 0 && listView1.Items[listView1.SelectedIndices[0]].SubItems.Count > 1)
                txtEventCode.Text = listView1.Items[listView1.SelectedIndices[0]].SubItems[1].Text;
            else
                txtEventCode.Text = "";

        }

        /// <summary>
        /// Keys must equal EventCode member names exactly; the values are display names translated
        /// through Language.
        /// </summary>
        private Dictionary<string, string> getEventNames()
        {
            return new Dictionary<string, string>
            {
                { "ABORTION", Language.GetString("Abortion") },
                { "BATCH_GILT_ARRIVAL", Language.GetString("BatchGiltArrival") },
                { "BATCH_WEANING", Language.GetString("BatchWeaning") },
                { "BOAR_ARRIVAL", Language.GetString("BoarArrival") },
                { "BOAR_BATCH_TREATMENT", Language.GetString("BoarBatchTreatment") },
                { "BOAR_BODY_CONDITION", Language.GetString("BoarBodyCondition") },
                { "BOAR_DEATH", Language.GetString("BoarDeath") },
                { "BOAR_FLAG", Language.GetString("BoarFlag") },
                { "BOAR_GROUP_CREATION", Language.GetString("BoarGroupCreation") },
                { "BOAR_GROUP_JOIN", Language.GetString("BoarGroupJoin") },
                { "BOAR_GROUP_LEAVE", Language.GetString("BoarGroupLeave") },
                { "BOAR_LOCATION_CHANGE", Language.GetString("BoarMovement") },
                { "BOAR_MARK_CULL", Language.GetString("BoarMarkCull") },
                { "BOAR_NOTE", Language.GetString("BoarNote") },
                { "BOAR_RETAG", Language.GetString("BoarRetag") },
                { "BOAR_SALE", Language.GetString("BoarSale") },
                { "BOAR_TREATMENT", Language.GetString("BoarTreatment") },
                { "COMPLETE_WEANING", Language.GetString("CompleteWeaning") },
                { "FARROWING", Language.GetString("Farrowing") },
                { "FOSTERING", Language.GetString("Fostering") },
                { "GILT_ARRIVAL", Language.GetString("GiltArrival") },
                { "GILT_AVAILABLE", Language.GetString("GiltAvailable") },
                { "GILT_RETAINED", Language.GetString("GiltRetained") },
                { "HEAT_CHECK", Language.GetString("ObservedHeat") },
                { "LITTER_NOTE", Language.GetString("LitterNote") },
                { "MATINGS", Language.GetString("Mating") },
                { "NURSE_SOW", Language.GetString("NurseSowWeaning") },
                { "PART_WEANING", Language.GetString("PartWeaning") },
                { "PIGLET_DEFECT", Language.GetString("PigletDefect") },
                { "PIGLET_LOSS", Language.GetString("PigletLoss") },
                { "PIGLET_TREATMENT", Language.GetString("PigletTreatment") },
                { "PREGNANCY_CHECK", Language.GetString("PregnancyCheck") },
                { "SEMEN_COLLECTION", Language.GetString("SemenCollection") },
                { "SEMEN_DELIVERY", Language.GetString("SemenPurchase") },
                { "SOW_ARRIVAL", Language.GetString("SowArrival") },
                { "SOW_BATCH_TREATMENT", Language.GetString("FemaleBatchTreatment") },
                { "SOW_BODY_CONDITION", Language.GetString("FemaleBodyCondition") },
                { "SOW_DEATH", Language.GetString("FemaleDeath") },
                { "SOW_FLAG", Language.GetString("FemaleFlag") },
                { "SOW_LOCATION_CHANGE", Language.GetString("FemaleMovement") },
                { "SOW_MARK_CULL", Language.GetString("FemaleMarkforCull") },
                { "SOW_NOTE", Language.GetString("FemaleNote") },
                { "SOW_RETAG", Language.GetString("FemaleRetag") },
                { "SOW_SALE", Language.GetString("FemaleSale") },
                { "SOW_TRANSFER", Language.GetString("BatchMovement") },
                { "SOW_TREATMENT", Language.GetString("FemaleTreatment") },
            };
        }

        /// <summary>
        /// Shares its keys with getEventNames; each code should be unique, since typing picks the
        /// first row with that code.
        /// </summary>
        private Dictionary<string, string> getEventID()
        {
            return new Dictionary<string, string>
            {
                { "ABORTION", "AB" },
                { "BATCH_GILT_ARRIVAL", "BG" },
                { "BATCH_WEANING", "BW" },
                { "BOAR_ARRIVAL", "BA" },
                { "BOAR_BATCH_TREATMENT", "BB" },
                { "BOAR_BODY_CONDITION", "BC" },
                { "BOAR_DEATH", "BD" },
                { "BOAR_FLAG", "BF" },
                { "BOAR_GROUP_CREATION", "GC" },
                { "BOAR_GROUP_JOIN", "BJ" },
                { "BOAR_GROUP_LEAVE", "BL" },
                { "BOAR_LOCATION_CHANGE", "BM" },
                { "BOAR_MARK_CULL", "MB" },
                { "BOAR_NOTE", "BN" },
                { "BOAR_RETAG", "RB" },
                { "BOAR_SALE", "BS" },
                { "BOAR_TREATMENT", "BT" },
                { "COMPLETE_WEANING", "CW" },
                { "FARROWING", "FW" },
                { "FOSTERING", "FO" },
                { "GILT_ARRIVAL", "GA" },
                { "GILT_AVAILABLE", "GM" },
                { "GILT_RETAINED", "GR" },
                { "HEAT_CHECK", "OH" },
                { "LITTER_NOTE", "LN" },
                { "MATINGS", "MT" },
                { "NURSE_SOW", "NW" },
                { "PART_WEANING", "PW" },
                { "PIGLET_DEFECT", "DF" },
                { "PIGLET_LOSS", "PD" },
                { "PIGLET_TREATMENT", "PT" },
                { "PREGNANCY_CHECK", "PC" },
                { "SEMEN_COLLECTION", "SC" },
                { "SEMEN_DELIVERY", "SP" },
                { "SOW_ARRIVAL", "SA" },
                { "SOW_BATCH_TREATMENT", "FB" },
                { "SOW_BODY_CONDITION", "FC" },
                { "SOW_DEATH", "FD" },
                { "SOW_FLAG", "FF" },
                { "SOW_LOCATION_CHANGE", "FM" },
                { "SOW_MARK_CULL", "MF" },
                { "SOW_NOTE", "FN" },
                { "SOW_RETAG", "RF" },
                { "SOW_SALE", "FS" },
                { "SOW_TRANSFER", "TR" },
                { "SOW_TREATMENT", "FT" },
            };

        }

        private void KeyboardEventSelection_GotFocus(object sender, EventArgs e)
        {
            // Focus given to the control as a whole is passed on to the code box.
            txtEventCode.Focus();
        }

        private void KeyboardEventSelection_KeyDown(object sender, KeyEventArgs e)
        {
            // Wired to both the code box and the control itself, so Down moves from typing to the
            // list.
            if (e.KeyCode == Keys.Down)
            {
                listView1.Focus();
                // With nothing focused yet, the first row is focused and selected, which also
                // fills the code box through listView1_SelectedIndexChanged.
                if (listView1.Items.Count > 0 && listView1.FocusedItem == null)
                {
                    listView1.Items[0].Focused=true;
                    listView1.Items[0].Selected = true;
                }
            }
        }

        private void listView1_KeyDown(object sender, KeyEventArgs e)
        {
            // Left always returns to the code box; Handled stops the list from acting on the key
            // itself.
            if (e.KeyCode == Keys.Left)
            {
                txtEventCode.Focus();
                e.Handled = true;
            }

            else if (e.KeyCode == Keys.Up && listView1.SelectedIndices.Count > 0 && listView1.SelectedIndices[0] == 0)
            {
                // Up returns to the code box only from the top row; on other rows the list moves
                // up as usual.
                txtEventCode.Focus();
                e.Handled = true;
            }
        }
    }
}
