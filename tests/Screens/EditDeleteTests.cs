/*
 * Checks the edit and delete dialog for current events. A sow arrival is saved, and its row is
 * selected in the dialog's grid by identity. The event read back from that row is deleted with the
 * same steps the dialog takes after its confirmation. The test then checks that the row is gone
 * from both CURRENT_EVENTS and the dialog's list.
 */
using System;
using System.Data;
using System.Linq;
using BusinessLayer;
using BusinessLayer.Events;
using BusinessLayer.Pigs;
using CommonLibrary;
using ControlLibrary;
using Tests.Business;
using Xunit;

namespace Tests.Screens
{
    [Collection("Handheld database")]
    public class EditDeleteTests
    {
        [Fact]
        public void CurrentEventsAreListedAndOneIsDeleted()
        {
            string sow = HandheldDb.NewIdentity("ED");
            Herd.Save<SowArrival>(Enumerations.EventCode.SOW_ARRIVAL, sow, DateTime.Today, s => { s.Parity = "1"; s.ServiceDate = Farm.DateToStr(DateTime.Today.AddDays(-30)); });

            using (dlgEditDelete dlg = new dlgEditDelete())
            {
                dlg.ShowEditDeleteOrPast = true;
                dlg.Show();
                DataView events = HandheldDb.Field<DataView>(dlg, "eventList");
                EditEvents grid = HandheldDb.Field<EditEvents>(dlg, "editEvents");
                // FindIndex gives -1 when the sow is missing from the view, so the grid's position
                // follows the saved sow.
                grid.CurrentRowIndex = events.Cast<DataRowView>().ToList().FindIndex(r => (string)r["primary_identity"] == sow);
                Event ev = grid.GetEventDetails();
                Assert.Equal(sow, ev.animalId);
                Assert.Equal(Enumerations.EventCode.SOW_ARRIVAL, ev.eventCode);

                // What Delete does once its Yes/No question is answered Yes (a test cannot answer it).
                Pig p = new Sow(ev.animalId);
                // Delete is allowed only for an existing sow whose event it accepts as deletable.
                Assert.True(p.Exists() && p.CanDeleteEvent(ev.eventId));
                Assert.True(p.DeleteEvent(ev.eventId));
                // The database delete leaves the in-memory event list and the private list refresh
                // to follow, in this order.
                EventList.DeleteEventDataRow(ev.eventId);
                dlg.GetType().GetMethod("RefreshEventList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(dlg, null);

                Assert.Equal(0, Convert.ToInt32(HandheldDb.Run("select count(*) from CURRENT_EVENTS where transaction_id = @p0", ev.eventId)));
                Assert.DoesNotContain(events.Cast<DataRowView>(), r => (string)r["primary_identity"] == sow);
            }
        }
    }
}
