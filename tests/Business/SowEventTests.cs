/*
 * Drives the business-layer event objects through a sow's life on the shared handheld database and
 * checks what each save, check, deletion or edit leaves behind. Each test creates fresh identities
 * through Herd and saves events in date order, with a setter lambda filling each event's fields.
 * It then re-reads the sow header row to assert status, parity, cycle and dates, or reads a
 * farrowing's XML fields to check litter counts. Validation tests read the DictOfErrors keys of
 * the event that Herd.Check returns. Deletion and editing tests take a transaction_id from
 * BH_EVENTS and then call Sow or boBase, in the order the comments give for the screens.
 */
using System;
using System.Data;
using BusinessLayer.Events;
using BusinessLayer.Pigs;
using Xunit;
using static CommonLibrary.Enumerations;

namespace Tests.Business
{
    /// <summary>
    /// xUnit runs tests of one collection one after another, so these tests and the data access
    /// tests in the same collection never use the handheld database at the same time.
    /// </summary>
    [Collection("Handheld database")]
    public class SowEventTests
    {
        /// <summary>
        /// Set once, when the class is first used, so every date in every test is an offset from
        /// the same day even if the run passes midnight.
        /// </summary>
        static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// Looks the sow up by identity and reads the XML fields of its event of type 170 through
        /// its IdentityKey; Rows[0] needs such an event to exist and takes the first row returned.
        /// </summary>
        static string FarrowingXml(string identity)
        {
            return Herd.Query("select xml_event_fields from BH_EVENTS where identity_id = @p0 and event_type = 170",
                              new Sow(identity).IdentityKey).Rows[0][0].ToString();
        }

        [Fact]
        public void SowLifeFromArrivalToWeaningKeepsTheHeader()
        {
            string boar = Herd.Boar(Today.AddDays(-300));
            string a = Herd.Id("GA"), b = Herd.Id("SA");

            Herd.Save<GiltArrival>(EventCode.GILT_ARRIVAL, a, Today.AddDays(-200), null);
            DataRow h = Herd.Sow(a);
            Assert.Equal((int)Status.stMaidenGilt, Herd.Status(h));
            Assert.Equal(0, Convert.ToInt32(h["current_parity"]));
            Assert.Equal(Today.AddDays(-200), Herd.Date(h, "date_arrived"));
            Assert.Equal(Today.AddDays(-200), Herd.Date(h, "date_gilt_arrived"));

            // Serving the maiden gilt moves her to in pig, records the date both as last served
            // and as her gilt service, and starts cycle 1.
            Herd.Save<MatingNaturalAI>(EventCode.MATINGS, a, Today.AddDays(-150), m => m.MaleIdentity = boar);
            h = Herd.Sow(a);
            Assert.Equal((int)Status.stInPig, Herd.Status(h));
            Assert.Equal(Today.AddDays(-150), Herd.Date(h, "date_last_served"));
            Assert.Equal(Today.AddDays(-150), Herd.Date(h, "date_gilt_service"));
            Assert.Equal(1, Convert.ToInt32(h["current_cycle"]));

            // A positive check leaves the status at in pig rather than setting a different one.
            Herd.Save<PregnancyCheck>(EventCode.PREGNANCY_CHECK, a, Today.AddDays(-120), p => p.Result = "Positive");
            Assert.Equal((int)Status.stInPig, Herd.Status(Herd.Sow(a)));

            // A second sow, bought in served, to foster on to.
            Herd.Save<SowArrival>(EventCode.SOW_ARRIVAL, b, Today.AddDays(-100), s => { s.Parity = "2"; s.ServiceDate = BusinessLayer.Farm.DateToStr(Today.AddDays(-120)); });
            // Bought in at parity 2 with a service date of day -120, the arrival alone puts her in
            // pig with that date.
            h = Herd.Sow(b);
            Assert.Equal((int)Status.stInPig, Herd.Status(h));
            Assert.Equal(2, Convert.ToInt32(h["current_parity"]));
            Assert.Equal(Today.AddDays(-120), Herd.Date(h, "date_last_served"));

            // Farrowing at day -36 is 114 days after the service at day -150; it makes the gilt
            // lactating and raises her parity from 0 to 1.
            Herd.Save<Farrowing>(EventCode.FARROWING, a, Today.AddDays(-36), f => { f.Liveborn = "12"; f.Stillborn = "1"; });
            h = Herd.Sow(a);
            Assert.Equal((int)Status.stLactating, Herd.Status(h));
            Assert.Equal(1, Convert.ToInt32(h["current_parity"]));
            Assert.Equal(Today.AddDays(-36), Herd.Date(h, "date_last_farrowed"));
            // Sow b farrows at day -6, 114 days after her service at day -120 and one day before
            // the fostering, and her parity goes from the bought-in 2 to 3.
            Herd.Save<Farrowing>(EventCode.FARROWING, b, Today.AddDays(-6), f => f.Liveborn = "8");
            Assert.Equal(3, Convert.ToInt32(Herd.Sow(b)["current_parity"]));

            // Fostering 2 piglets from A to B counts them off A's litter and on to B's.
            Herd.Save<Fostering>(EventCode.FOSTERING, a, Today.AddDays(-5), f => { f.IdentityOn = b; f.Piglets = "2"; });
            // Both counts are checked as raw elements in each sow's own farrowing XML: OF on the
            // giving sow, ON on the receiving one.
            Assert.Contains("<OF>2</OF>", FarrowingXml(a));
            Assert.Contains("<ON>2</ON>", FarrowingXml(b));

            // Taking 4 of the 10 piglets left after fostering leaves 6 on the sow, and she stays
            // lactating.
            Herd.Save<PartWeaning>(EventCode.PART_WEANING, a, Today.AddDays(-4), w => w.TotalWeaned = "4");
            Assert.Equal((int)Status.stLactating, Herd.Status(Herd.Sow(a)));

            // 12 born, 2 fostered off, 4 part weaned: the last 6 reconcile without a warning.
            CompleteWeaning cw = Herd.Save<CompleteWeaning>(EventCode.COMPLETE_WEANING, a, Today.AddDays(-2), w => w.TotalWeaned = "6");
            Assert.Empty(cw.DictOfWarnings);
            h = Herd.Sow(a);
            // Complete weaning turns the sow dry on the weaning date and leaves her parity at 1.
            Assert.Equal((int)Status.stDry, Herd.Status(h));
            Assert.Equal(Today.AddDays(-2), Herd.Date(h, "date_last_weaned"));
            Assert.Equal(1, Convert.ToInt32(h["current_parity"]));
        }

        [Fact]
        public void DeletingTheLastEventPutsTheHeaderBack()
        {
            string boar = Herd.Boar(Today.AddDays(-100));
            string g = Herd.Id("GD");
            // Only an arrival and a mating are saved, so the mating is the sow's last event.
            Herd.Save<GiltArrival>(EventCode.GILT_ARRIVAL, g, Today.AddDays(-50), null);
            Herd.Save<MatingNaturalAI>(EventCode.MATINGS, g, Today.AddDays(-10), m => m.MaleIdentity = boar);
            Assert.Equal((int)Status.stInPig, Herd.Status(Herd.Sow(g)));

            // As the edit/delete screen does it: the sow by identity, then CanDeleteEvent and DeleteEvent.
            Sow sow = new Sow(g);
            // Takes the transaction_id of the sow's first BH_EVENTS row of type 270; one mating
            // was saved, so there is one such row.
            int mating = Convert.ToInt32(Herd.Query("select transaction_id from BH_EVENTS where identity_id = @p0 and event_type = 270", sow.IdentityKey).Rows[0][0]);
            // CanDeleteEvent is asked first, as the screen does, and DeleteEvent then reports
            // success.
            Assert.True(sow.CanDeleteEvent(mating));
            Assert.True(sow.DeleteEvent(mating));

            DataRow h = Herd.Sow(g);
            // With the service gone, the header falls back to its state after arrival: maiden
            // gilt, no last-served date and cycle 0.
            Assert.Equal((int)Status.stMaidenGilt, Herd.Status(h));
            Assert.Null(Herd.Date(h, "date_last_served"));
            Assert.Equal(0, Convert.ToInt32(h["current_cycle"]));
        }

        [Fact]
        public void AMatingWithAFarrowingAfterItIsNotDeleted()
        {
            string boar = Herd.Boar(Today.AddDays(-300));
            string g = Herd.Id("GM");
            Herd.Save<GiltArrival>(EventCode.GILT_ARRIVAL, g, Today.AddDays(-200), null);
            Herd.Save<MatingNaturalAI>(EventCode.MATINGS, g, Today.AddDays(-114), m => m.MaleIdentity = boar);
            Herd.Save<FemaleNote>(EventCode.SOW_NOTE, g, Today.AddDays(-50), n => n.Note = "Lame");
            // The farrowing at day -1 comes 113 days after the service at day -114, and the note
            // at day -50 lies between the two.
            Herd.Save<Farrowing>(EventCode.FARROWING, g, Today.AddDays(-1), f => f.Liveborn = "10");

            // The note between them does not hide the farrowing.
            Sow sow = new Sow(g);
            int mating = Convert.ToInt32(Herd.Query("select transaction_id from BH_EVENTS where identity_id = @p0 and event_type = 270", sow.IdentityKey).Rows[0][0]);
            // The later farrowing blocks the deletion even though the event right after the mating
            // is the note.
            Assert.False(sow.CanDeleteEvent(mating));
        }

        [Fact]
        public void APregnancyCheckEnteredAfterAnotherKeepsNoResultOfIt()
        {
            string boar = Herd.Boar(Today.AddDays(-100));
            string a = Herd.Id("PA"), b = Herd.Id("PB");
            // Both sows get the same arrival and service, so only the pregnancy check can make
            // their status differ.
            foreach (string sow in new[] { a, b })
            {
                Herd.Save<GiltArrival>(EventCode.GILT_ARRIVAL, sow, Today.AddDays(-60), null);
                Herd.Save<MatingNaturalAI>(EventCode.MATINGS, sow, Today.AddDays(-30), m => m.MaleIdentity = boar);
            }

            // As the entry screen does: one object, cleared after each save; no result entered for the second sow.
            PregnancyCheck check = Herd.Save<PregnancyCheck>(EventCode.PREGNANCY_CHECK, a, Today, p => p.Result = "Negative");
            // Clear must drop the Negative result of the first save; if that result carried over,
            // sow b would turn negative too.
            check.Clear();
            check.Identity = b;
            check.EventDate = Today;
            // CheckEvent runs before Save, in the screen's order, and Result is never set for sow
            // b.
            check.CheckEvent();
            check.Save();
            Assert.Equal((int)Status.stPregCheckNeg, Herd.Status(Herd.Sow(a)));
            // Sow b stays in pig, which shows that the check saved for her held no result.
            Assert.Equal((int)Status.stInPig, Herd.Status(Herd.Sow(b)));
        }

        [Fact]
        public void FarrowingASowNeverServedIsRefused()
        {
            string g = Herd.Id("GF");
            Herd.Save<GiltArrival>(EventCode.GILT_ARRIVAL, g, Today.AddDays(-150), null);
            // The gilt arrived but was never served, so the check must report an error under the
            // Gestating key; only the error keys are inspected.
            Farrowing f = Herd.Check<Farrowing>(EventCode.FARROWING, g, Today.AddDays(-1), x => x.Liveborn = "10");
            Assert.True(f.DictOfErrors.ContainsKey("Gestating"));
        }

        [Fact]
        public void PigletDeathWithAnEmptyCountIsRefused()
        {
            string g = Herd.FarrowedSow("GL", Today.AddDays(-5), "9");

            // An empty Piglets string is refused under the Piglets key; it is not taken as zero.
            PigletDeath d = Herd.Check<PigletDeath>(EventCode.PIGLET_LOSS, g, Today, x => x.Piglets = "");
            Assert.True(d.DictOfErrors.ContainsKey("Piglets"));
        }

        [Fact]
        public void PigletTreatmentOfNamedPigletsWithAnEmptyCountIsRefused()
        {
            string g = Herd.FarrowedSow("GT", Today.AddDays(-5), "9");

            // Naming piglets in PigletIdentities and giving a quantity do not make up for the
            // empty count: Piglets is still refused.
            PigletTreatment t = Herd.Check<PigletTreatment>(EventCode.PIGLET_TREATMENT, g, Today, x => { x.PigletIdentities = "P1"; x.Piglets = ""; x.Quantity = "2"; });
            Assert.True(t.DictOfErrors.ContainsKey("Piglets"));
        }

        [Fact]
        public void PartWeaningCannotWeanEveryPiglet()
        {
            string g = Herd.FarrowedSow("GP", Today.AddDays(-5), "9");

            // Weaning 9 from a sow set up with "9" would take every piglet, and part weaning
            // refuses that under the "Piglets Weaned" key.
            PartWeaning w = Herd.Check<PartWeaning>(EventCode.PART_WEANING, g, Today, x => x.TotalWeaned = "9");
            Assert.True(w.DictOfErrors.ContainsKey("Piglets Weaned"));
        }

        [Fact]
        public void BatchLocationChangeMovesEverySowOfTheRoom()
        {
            string barn = Herd.Id("X"), to = Herd.Id("Y");
            string a = Herd.Id("LA"), b = Herd.Id("LB");
            foreach (string sow in new[] { a, b })
                Herd.Save<GiltArrival>(EventCode.GILT_ARRIVAL, sow, Today.AddDays(-20), g => { g.Barn = barn; g.Room = "1"; });
            Assert.Equal(barn, Herd.Sow(a)["barn"]);

            // The batch move is saved with an empty identity because it names a source barn and
            // room, not a sow; every sow there must end up in barn to, room 2.
            Herd.Save<FemaleLocToLocMovement>(EventCode.BATCH_LOCATION_CHANGE, "", Today, m => { m.FromBarn = barn; m.FromRoom = "1"; m.ToBarn = to; m.ToRoom = "2"; });
            foreach (string sow in new[] { a, b })
            {
                DataRow h = Herd.Sow(sow);
                Assert.Equal(to, h["barn"]);
                Assert.Equal("2", h["room"]);
            }
        }

        [Fact]
        public void NurseSowWeaningCountsItsPigletsOnTheLitterUntilDeleted()
        {
            string g = Herd.FarrowedSow("NU", Today.AddDays(-20), "9");
            // A nurse weaning of all 9 with 3 fostered on adds 3 to the farrowing's ON count and
            // gives the sow the nurse lactating status.
            Herd.Save<NurseSowWeaning>(EventCode.NURSE_SOW, g, Today, n => { n.TotalWeaned = "9"; n.FosteredOn = "3"; });
            Assert.Contains("<ON>3</ON>", FarrowingXml(g));
            Assert.Equal((int)Status.stLactatingNurse, Herd.Status(Herd.Sow(g)));

            Sow sow = new Sow(g);
            int nurse = Convert.ToInt32(Herd.Query("select transaction_id from BH_EVENTS where identity_id = @p0 and event_type = 260", sow.IdentityKey).Rows[0][0]);
            // Deleting the nurse event puts ON back to 0 and the status back to lactating, so the
            // fostered-on count goes with that event.
            Assert.True(sow.CanDeleteEvent(nurse) && sow.DeleteEvent(nurse));
            Assert.Contains("<ON>0</ON>", FarrowingXml(g));
            Assert.Equal((int)Status.stLactating, Herd.Status(Herd.Sow(g)));
        }

        [Fact]
        public void EditingAMatingsDateTakesNoSecondDoseAndASecondMaleIsListedWithTheFirst()
        {
            string boar = Herd.Boar(Today.AddDays(-300)), batch = Herd.Id("SD");
            // The semen batch starts with 10 doses, and the first mating below uses it.
            Herd.Save<SemenCollection>(EventCode.SEMEN_COLLECTION, boar, Today.AddDays(-60), s => { s.BatchIdentity = batch; s.Doses = "10"; });
            string g = Herd.Id("GS");
            Herd.Save<GiltArrival>(EventCode.GILT_ARRIVAL, g, Today.AddDays(-100), null);
            Herd.Save<MatingNaturalAI>(EventCode.MATINGS, g, Today.AddDays(-20), m => m.MaleIdentity = batch);
            // A second service a day later uses the boar itself, so the sow has two males
            // recorded.
            Herd.Save<MatingNaturalAI>(EventCode.MATINGS, g, Today.AddDays(-19), m => m.MaleIdentity = boar);

            // As the edit screen does: the mating loaded by its id, its date corrected, saved.
            int id = Convert.ToInt32(Herd.Query("select transaction_id from BH_EVENTS where identity_id = @p0 and event_type = 270 order by event_date", new Sow(g).IdentityKey).Rows[0][0]);
            // The query orders by event_date, so row 0 is the day -20 mating with the batch; it is
            // loaded by its id, as the edit screen does.
            MatingNaturalAI edit = (MatingNaturalAI)boBase.GetBusinessObject(EventCode.MATINGS, id);
            edit.EventDate = Today.AddDays(-21);
            edit.CheckEvent();
            Assert.Empty(edit.DictOfErrors);
            edit.Save();
            // doses_used of 1 shows that saving the new date did not take a second dose from the
            // batch.
            Assert.Equal(1, Convert.ToInt32(Herd.Query("select doses_used from HDR_SEMEN_BATCHES where primary_identity = @p0", batch).Rows[0][0]));

            DataTable status = ReportTests.Run(new BusinessLayer.SowStatus { Identity = g }, BusinessLayer.SowStatus.SetDataGridStyle);
            // The status report's BoarSemenGenetics value in the cParity column lists the boar
            // first, then the batch, joined by a comma.
            Assert.Equal(boar + "," + batch, ReportTests.Value(status, "BoarSemenGenetics", "cParity"));
        }
    }
}
