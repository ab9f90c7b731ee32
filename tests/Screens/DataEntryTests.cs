/*
 * Builds the sow arrival data entry screen from DATA_ENTRY_ITEMS rows written by the test itself,
 * so the screen's layout never depends on earlier rows. One save with every required field filled
 * must store a CURRENT_EVENTS row. A second save with parity left empty must store nothing. The
 * screen is filled through its private panel's validated text boxes, found by data item key, and
 * saved through its menu item.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BusinessLayer;
using CommonLibrary;
using ControlLibrary;
using Xunit;

namespace Tests.Screens
{
    [Collection("Handheld database")]
    public class DataEntryTests
    {
        /// <summary>Sow arrival screen rows: identity, event date, last service date, parity (the last two required).</summary>
        static void SowArrivalItems()
        {
            // Earlier rows for this event code are removed first, so every position and key below
            // occurs once and Enter's Single lookup finds exactly one box.
            HandheldDb.Run("delete from DATA_ENTRY_ITEMS where event_code = @p0", (int)Enumerations.EventCode.SOW_ARRIVAL);
            // Each row holds key, control type, label, position, must_fill, number_chars and
            // lookup_code, in that order. These are bound as @p0, @p2 to @p7 in the insert below,
            // with @p1 the event code, and every row gets min 0 and max 20.
            object[][] rows =
            {
                new object[] { "Identity", (int)Enumerations.ControlType.identity, "Identity", 1, true, (short)15, 0 },
                new object[] { "EventDate", (int)Enumerations.ControlType.diarydate, "EventDate", 2, true, (short)8, 0 },
                new object[] { "ServiceDate", (int)Enumerations.ControlType.date, "ServiceDate", 3, true, (short)8, 0 },
                new object[] { "Parity", (int)Enumerations.ControlType.numeric, "Parity", 4, true, (short)2, 0 },
                new object[] { "Genetics", (int)Enumerations.ControlType.options, "Genetics", 5, false, (short)30, 1 },
            };
            // The lookup row is added only when absent, so repeated runs on one database file keep
            // a single 'Large White'.
            if (Convert.ToInt32(HandheldDb.Run("select count(*) from COMMON_LOOKUPS where long_name = 'Large White'")) == 0)
                HandheldDb.Run("insert into COMMON_LOOKUPS (long_name, lookup_type, sex, synonym) values ('Large White', 1, '', 'LW')");
            foreach (object[] r in rows)
                HandheldDb.Run("insert into DATA_ENTRY_ITEMS (data_item_key, event_code, data_type, lookup_code, label, userdefined, position, must_show, must_fill, number_chars, number_decs, min_value, max_value, options, default_value) " +
                               "values (@p0, @p1, @p2, @p7, @p3, 0, @p4, 1, @p5, @p6, 0, 0, 20, '', '')",
                               r[0], (int)Enumerations.EventCode.SOW_ARRIVAL, r[1], r[2], r[3], r[4], r[5], r[6]);
        }

        static int Saved(string identity)
        {
            // Counts the stored sow arrivals for one identity. A refused save leaves 0.
            return Convert.ToInt32(HandheldDb.Run("select count(*) from CURRENT_EVENTS where primary_identity = @p0 and event_type = @p1", identity, (int)Enumerations.EventCode.SOW_ARRIVAL));
        }

        static void Enter(dlgDataEntry dlg, string key, string text)
        {
            Panel panel = HandheldDb.Field<Panel>(dlg, "pnlEntryScreen");
            // Single throws when no box, or more than one, carries the key.
            ValidatedLabelTextBox box = panel.Controls.OfType<ValidatedLabelTextBox>().Single(c => c.DataItemKey == key);
            box.ControlText = text;
        }

        [Fact]
        public void SowArrivalIsSavedAndEmptyRequiredFieldRefusesTheSave()
        {
            SowArrivalItems();
            string sow = HandheldDb.NewIdentity("SA");
            string other = sow + "X";
            using (dlgDataEntry dlg = new dlgDataEntry("Sow arrival", Enumerations.EventCode.SOW_ARRIVAL))
            {
                dlg.Show();
                // The entry panel must reach the bottom edge of the dialog's client area.
                Assert.Equal(dlg.ClientSize.Height, HandheldDb.Field<Panel>(dlg, "pnlEntryScreen").Bottom);
                // The lookup list shows its names (Mono kept a DisplayMember that .NET refuses).
                ComboBox genetics = HandheldDb.Field<Panel>(dlg, "pnlEntryScreen").Controls.OfType<ValidatedComboBox>().Single().ComboBox;
                // GetItemText goes through the list's display member, so this fails if the items
                // show some other text in place of the name.
                Assert.Contains(genetics.Items.Cast<object>(), i => genetics.GetItemText(i).StartsWith("Large White"));
                dlg.Identity = sow;
                Enter(dlg, "ServiceDate", Farm.DateToStr(DateTime.Today.AddDays(-20)));
                Enter(dlg, "Parity", "2");
                // Avoids a clash of this new animal's time-based key with an animal saved earlier
                // in the same second.
                HandheldDb.NextSecond();
                HandheldDb.Click(dlg, "mnuiSave");
                Assert.Equal(1, Saved(sow));

                // The save cleared the screen; parity left empty this time.
                dlg.Identity = other;
                Enter(dlg, "ServiceDate", Farm.DateToStr(DateTime.Today.AddDays(-20)));
                HandheldDb.Click(dlg, "mnuiSave");
                // Parity is must_fill, so the empty field stops the save.
                Assert.Equal(0, Saved(other));
                dlg.DisposeControls();
            }
        }
    }
}
