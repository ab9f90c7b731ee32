/*
 * Drives boar, semen batch, boar group and batch events through Herd on the handheld database,
 * then reads back header rows, table rows and validation errors. Each test makes its own animals
 * with identities from Herd.Id. Herd.Save asserts that CheckEvent found no error before saving.
 * Herd.Check runs CheckEvent without saving, for the refusals. Every date is an offset from Today.
 */
using System;
using System.Data;
using BusinessLayer.Events;
using Xunit;
using static CommonLibrary.Enumerations;

namespace Tests.Business
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, so tests that share the handheld
    /// database do not interleave their writes.
    /// </summary>
    [Collection("Handheld database")]
    public class BoarAndBatchTests
    {
        /// <summary>
        /// Read once when the class is initialised, so every date here is an offset from the same
        /// day.
        /// </summary>
        static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// Fails the test unless exactly one HDR_BOARS row has this primary identity, then returns
        /// that row.
        /// </summary>
        static DataRow Boar(string identity)
        {
            DataTable dt = Herd.Query("select * from HDR_BOARS where primary_identity = @p0", identity);
            Assert.Equal(1, dt.Rows.Count);
            return dt.Rows[0];
        }

        static int Rows(string table, string boar, string group)
        {
            return Herd.Query("select * from " + table + " where identity_id = @p0 and boarGroupID = @p1", boar, group).Rows.Count;
        }

        [Fact]
        public void BoarFromArrivalThroughGroupToSale()
        {
            // The boar arrives 60 days back, and the later events step forward in ten-day stages
            // up to the sale yesterday.
            string boar = Herd.Boar(Today.AddDays(-60));
            Assert.Equal((int)Status.stUnworkedBoar, Herd.Status(Boar(boar)));

            string batch = Herd.Id("SC");
            // The fields are strings, as on the entry screen, and the collection must create the
            // HDR_SEMEN_BATCHES row checked next.
            Herd.Save<SemenCollection>(EventCode.SEMEN_COLLECTION, boar, Today.AddDays(-50), s => { s.BatchIdentity = batch; s.Doses = "10"; });
            Assert.Equal(1, Herd.Query("select * from HDR_SEMEN_BATCHES where primary_identity = @p0", batch).Rows.Count);

            string group = Herd.Id("BG");
            // Herd.Check skips a null fill, so only the identity and the date are set.
            Herd.Save<BoarGroupCreation>(EventCode.BOAR_GROUP_CREATION, group, Today.AddDays(-40), null);
            Herd.Save<BoarJoiningGroup>(EventCode.BOAR_GROUP_JOIN, boar, Today.AddDays(-30), j => j.BoarGroup = group);
            Assert.Equal(1, Rows("HDR_BOAR_GROUP_JOIN", boar, group));

            Herd.Save<BoarLeavingGroup>(EventCode.BOAR_GROUP_LEAVE, boar, Today.AddDays(-20), l => l.BoarGroup = group);
            Assert.Equal(1, Rows("HDR_BOAR_GROUP_LEAVE", boar, group));
            // Once left, the boar cannot leave the same group again.
            BoarLeavingGroup again = Herd.Check<BoarLeavingGroup>(EventCode.BOAR_GROUP_LEAVE, boar, Today.AddDays(-10), l => l.BoarGroup = group);
            // Herd.Check does not save, so the refused leave writes no row.
            Assert.True(again.DictOfErrors.ContainsKey("Boar Group"));

            Herd.Save<BoarSale>(EventCode.BOAR_SALE, boar, Today.AddDays(-1), null);
            DataRow h = Boar(boar);
            Assert.Equal((int)Status.stDisposedBoar, Herd.Status(h));
            // Herd.Date drops the time part and gives null for a null column, which would fail
            // this equality.
            Assert.Equal(Today.AddDays(-1), Herd.Date(h, "date_disposed"));
        }

        [Fact]
        public void BatchWeaningWeansEverySowOfTheList()
        {
            // Each sow comes from Herd.FarrowedSow: a gilt arrival, a mating with a new boar, and
            // a farrowing of 10 liveborn 25 days ago.
            string a = Herd.FarrowedSow("BW", Today.AddDays(-25), "10"), b = Herd.FarrowedSow("BW", Today.AddDays(-25), "10");
            // 20 piglets over the two sows: a complete weaning of 10 on each.
            Herd.Save<BatchWeaning>(EventCode.BATCH_WEANING, "", Today, w => { w.FemaleIdentities = a + "," + b; w.Piglets = "20"; });
            foreach (string sow in new[] { a, b })
            {
                DataRow h = Herd.Sow(sow);
                Assert.Equal((int)Status.stDry, Herd.Status(h));
                Assert.Equal(Today, Herd.Date(h, "date_last_weaned"));
                // Reads the first BH_EVENTS row of type 265 for the sow's identity_id, not her
                // primary identity, and expects her 10 weaned in its XML fields.
                Assert.Contains("<TW>10</TW>", Herd.Query("select xml_event_fields from BH_EVENTS where identity_id = @p0 and event_type = 265", h["identity_id"]).Rows[0][0].ToString());
            }

            // A sow listed twice is refused.
            BatchWeaning twice = Herd.Check<BatchWeaning>(EventCode.BATCH_WEANING, "", Today, w => { w.FemaleIdentities = a + "," + a; w.Piglets = "20"; });
            // The refused weanings are only checked, never saved, so the two sows stay as the
            // first weaning left them.
            Assert.True(twice.DictOfErrors.ContainsKey("SpcifiedMulti"));
            // Piglets with no sow listed are refused.
            BatchWeaning none = Herd.Check<BatchWeaning>(EventCode.BATCH_WEANING, "", Today, w => { w.FemaleIdentities = ""; w.Piglets = "20"; });
            Assert.True(none.DictOfErrors.ContainsKey("Piglets Weaned"));
        }

        [Fact]
        public void BatchGiltArrivalEntersEveryGiltOfTheRange()
        {
            string prefix = Herd.Id("R") + "-";
            // The event carries an empty identity of its own. The range 1 to 8 after the prefix
            // gives the eight identities that the loop reads back.
            BatchGiltArrival batch = Herd.Save<BatchGiltArrival>(EventCode.BATCH_GILT_ARRIVAL, "", Today.AddDays(-3), b => { b.Prefix = prefix; b.IdentityStart = "1"; b.IdentityEnd = "8"; });
            Assert.Empty(batch.ListOfFailedIDs);
            for (int i = 1; i <= 8; i++)
            {
                DataRow h = Herd.Sow(prefix + i);
                Assert.Equal((int)Status.stMaidenGilt, Herd.Status(h));
                Assert.Equal(Today.AddDays(-3), Herd.Date(h, "date_arrived"));
            }
        }

        [Fact]
        public void EveryEventThePickersOfferHasABusinessObject()
        {
            // Each code listed here must map to a business object whose EventType equals the
            // code's numeric value.
            EventCode[] offered =
            {
                EventCode.ABORTION, EventCode.BATCH_GILT_ARRIVAL, EventCode.BATCH_WEANING, EventCode.BOAR_ARRIVAL,
                EventCode.BOAR_BATCH_TREATMENT, EventCode.BOAR_BODY_CONDITION, EventCode.BOAR_DEATH, EventCode.BOAR_FLAG,
                EventCode.BOAR_GROUP_CREATION, EventCode.BOAR_GROUP_JOIN, EventCode.BOAR_GROUP_LEAVE, EventCode.BOAR_LOCATION_CHANGE,
                EventCode.BOAR_MARK_CULL, EventCode.BOAR_NOTE, EventCode.BOAR_RETAG, EventCode.BOAR_SALE, EventCode.BOAR_TREATMENT,
                EventCode.COMPLETE_WEANING, EventCode.FARROWING, EventCode.FOSTERING, EventCode.GILT_ARRIVAL, EventCode.GILT_AVAILABLE,
                EventCode.GILT_RETAINED, EventCode.HEAT_CHECK, EventCode.LITTER_NOTE, EventCode.MATINGS, EventCode.NURSE_SOW,
                EventCode.PART_WEANING, EventCode.PIGLET_DEFECT, EventCode.PIGLET_LOSS, EventCode.PIGLET_TREATMENT,
                EventCode.PREGNANCY_CHECK, EventCode.SEMEN_COLLECTION, EventCode.SEMEN_DELIVERY, EventCode.SOW_ARRIVAL,
                EventCode.SOW_BATCH_TREATMENT, EventCode.SOW_BODY_CONDITION, EventCode.SOW_DEATH, EventCode.SOW_FLAG,
                EventCode.SOW_LOCATION_CHANGE, EventCode.SOW_MARK_CULL, EventCode.SOW_NOTE, EventCode.SOW_RETAG, EventCode.SOW_SALE,
                EventCode.SOW_TRANSFER, EventCode.SOW_TREATMENT, EventCode.GENERAL_NOTE, EventCode.TRANSPONDER, EventCode.BATCH_LOCATION_CHANGE,
            };
            foreach (EventCode code in offered)
            {
                boBase ev = boBase.GetBusinessObject(code, 0);
                Assert.True(ev != null, code + " has no business object");
                // EventType is compared as a short, so the cast code must match it exactly.
                Assert.Equal((short)code, ev.EventType);
            }
        }
    }
}
