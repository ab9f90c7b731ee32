/*
 * Checks the handheld reports against sow and boar rows that each test sets up itself. Herd.SowRow
 * inserts rows straight into HDR_SOWS, while Herd.FarrowedSow and Herd.Boar build them from saved
 * events. Every report goes through Run, in the screen's order: CheckEvent, an error check,
 * RunReport, then the grid style lookup. Assertions find rows by identity through Lists, or by
 * localised name through Value, so other tests' rows in the same database do not disturb them.
 * Dates are placed on either side of each report's cut-off.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BusinessLayer;
using BusinessLayer.Events;
using BusinessLayer.Reports;
using CommonLibrary;
using Xunit;
using static CommonLibrary.Enumerations;

namespace Tests.Business
{
    /// <summary>
    /// Shares the xUnit collection of the other handheld database tests, so none of them runs
    /// alongside this class.
    /// </summary>
    [Collection("Handheld database")]
    public class ReportTests
    {
        static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// The reports read every header. An arrival always writes genetics and the arrival date;
        /// header rows other tests insert by hand may lack them, so they get them here.
        /// </summary>
        public ReportTests()
        {
            // xUnit makes a new instance for each test, so these updates run before every test.
            // The arrival date uses the yyyyMMdd text that Herd.SowRow writes.
            Tests.Screens.HandheldDb.Run("update HDR_SOWS set genetics = '' where genetics is null");
            Tests.Screens.HandheldDb.Run("update HDR_BOARS set genetics = '' where genetics is null");
            Tests.Screens.HandheldDb.Run("update HDR_SOWS set date_arrived = @p0 where date_arrived is null", Today.AddDays(-400).ToString("yyyyMMdd"));
        }

        /// <summary>As dlgReports.GenerateReport: CheckEvent, RunReport, then the report's grid style.</summary>
        internal static DataTable Run(boReports report, Func<DataGridTableStyle> style)
        {
            // The report must pass its own check before it runs, and any error fails the test
            // here.
            report.CheckEvent();
            Assert.Empty(report.DictOfErrors);
            DataView view = report.RunReport();
            // A DataGridTableStyle applies only to the table whose name equals its MappingName, so
            // the report's table and its style must agree.
            Assert.Equal(view.Table.TableName, style().MappingName);
            // view.Table is the whole table behind the view, so a row filter on the view does not
            // limit what the tests read.
            return view.Table;
        }

        static bool Lists(DataTable table, string identity)
        {
            // Identity is compared as text, so a row must show exactly the identity the test
            // created.
            return table.Rows.Cast<DataRow>().Any(r => r["Identity"].ToString() == identity);
        }

        internal static string Value(DataTable table, string name, string column = "Value")
        {
            // Single throws unless exactly one row has this name. Names are compared with
            // Language.GetString of the key, so the lookup follows the current language.
            return table.Rows.Cast<DataRow>().Single(r => r["Name"].ToString().Trim() == Language.GetString(name))[column].ToString();
        }

        [Fact]
        public void SowDueToFarrowListsSowsServedAboutGestationAgo()
        {
            string due = Herd.SowRow("DF", Status.stInPig, "date_last_served", Today.AddDays(-110));
            string early = Herd.SowRow("DF", Status.stInPig, "date_last_served", Today.AddDays(-30));
            string aborted = Herd.SowRow("DF", Status.stAborted, "date_last_served", Today.AddDays(-110));
            // Served 110 days ago plus 115 days puts the due sow five days ahead, inside the
            // 14-day window. The early sow falls 85 days ahead, outside it.
            SowDueToFarrow report = new SowDueToFarrow { StartDate = Today, EndDate = Today.AddDays(14), Days = 115 };
            DataTable t = Run(report, SowDueToFarrow.SetDataGridStyle);
            Assert.True(Lists(t, due));
            Assert.False(Lists(t, early));
            Assert.False(Lists(t, aborted));

            report.IncludeAborted = true;
            Assert.True(Lists(Run(report, SowDueToFarrow.SetDataGridStyle), aborted));
        }

        [Fact]
        public void WarningListNotServedListsSowsWeanedLongerThanTheDays()
        {
            string late = Herd.SowRow("NS", Status.stDry, "date_last_served", Today.AddDays(-150), "date_last_weaned", Today.AddDays(-10));
            string recent = Herd.SowRow("NS", Status.stDry, "date_last_served", Today.AddDays(-150), "date_last_weaned", Today.AddDays(-2));
            // A sow weaned 10 days ago is past the 5 days, and one weaned 2 days ago is not.
            DataTable t = Run(new WarningListNotServed { DueDate = Today, Days = 5 }, WarningListNotServed.SetDataGridStyle);
            Assert.True(Lists(t, late));
            Assert.False(Lists(t, recent));
        }

        [Fact]
        public void WarningListNotWeanedListsSowsFarrowedLongerThanTheDays()
        {
            string late = Herd.SowRow("NW", Status.stLactating, "date_last_farrowed", Today.AddDays(-30));
            string recent = Herd.SowRow("NW", Status.stLactating, "date_last_farrowed", Today.AddDays(-10));
            // With 21 days, a sow farrowed 30 days ago is listed and one farrowed 10 days ago is
            // not.
            DataTable t = Run(new WarningListNotWeaned { DueDate = Today, Days = 21 }, WarningListNotWeaned.SetDataGridStyle);
            Assert.True(Lists(t, late));
            Assert.False(Lists(t, recent));
        }

        [Fact]
        public void GiltPoolShowsGiltsAndTheirState()
        {
            string fresh = Herd.SowRow("GP", Status.stMaidenGilt, "date_last_event", Today.AddDays(-5), "date_of_birth", Today.AddDays(-200));
            string overdue = Herd.SowRow("GP", Status.stMaidenGilt, "date_last_event", Today.AddDays(-90), "date_of_birth", Today.AddDays(-300));
            string retained = Herd.SowRow("GP", Status.stRetainedGilt, "date_last_event", Today.AddDays(-5));
            string sow = Herd.SowRow("GP", Status.stInPig, "date_last_event", Today.AddDays(-5));
            // The fresh gilt's last event, 5 days ago, is inside the 14-day acclimatisation, and
            // her age is the 200 days since birth. The overdue gilt's 90 days exceed the 60.
            DataTable t = Run(new GiltPool { AcclimatizationPeriod = 14, OverduePeriod = 60 }, GiltPool.SetDataGridStyle);
            DataRow row = t.Rows.Cast<DataRow>().Single(r => r["Identity"].ToString() == fresh);
            Assert.Equal(Language.GetString("Acclimatizing"), row["State"]);
            Assert.Equal(200, Convert.ToInt32(row["Age"]));
            Assert.Equal(Language.GetString("Overdue"), t.Rows.Cast<DataRow>().Single(r => r["Identity"].ToString() == overdue)["State"]);
            Assert.False(Lists(t, retained));
            Assert.False(Lists(t, sow));
        }

        [Fact]
        public void OpenSowListShowsOnlyTheChosenKinds()
        {
            string weaned = Herd.SowRow("OS", Status.stDry, "date_last_event", Today.AddDays(-12));
            string aborted = Herd.SowRow("OS", Status.stAborted, "date_last_event", Today.AddDays(-12));
            DataTable t = Run(new OpenSowList { IncludeWeaned = true }, OpenSowList.SetDataGridStyle);
            DataRow row = t.Rows.Cast<DataRow>().Single(r => r["Identity"].ToString() == weaned);
            // DaysOpen counts from the last event 12 days ago. Location joins barn B1 and room R1,
            // which Herd.SowRow writes for every sow.
            Assert.Equal(12, Convert.ToInt32(row["DaysOpen"]));
            Assert.Equal("B1-R1", row["Location"]);
            Assert.False(Lists(t, aborted));
        }

        [Fact]
        public void ActiveAnimalListFiltersByStatus()
        {
            string served = Herd.SowRow("AA", Status.stInPig);
            string dry = Herd.SowRow("AA", Status.stDry);
            // The status filter string is passed exactly as written. Here it must let in the sow
            // in pig but not the dry sow.
            DataTable t = Run(new ActiveAnimalList { Status = " =4:" }, ActiveAnimalList.SetDataGridStyle);
            Assert.True(Lists(t, served));
            Assert.False(Lists(t, dry));

            string boar = Herd.Boar(Today.AddDays(-10));
            // A second filter string, which must let in both sows and the boar that arrived ten
            // days ago.
            t = Run(new ActiveAnimalList { Status = " not in (2,9):<> 10" }, ActiveAnimalList.SetDataGridStyle);
            Assert.True(Lists(t, served) && Lists(t, dry) && Lists(t, boar));
        }

        [Fact]
        public void SowsDueForAttentionListsSowsServedInThePeriod()
        {
            string inside = Herd.SowRow("DA", Status.stInPig, "date_last_served", Today.AddDays(-21));
            string outside = Herd.SowRow("DA", Status.stInPig, "date_last_served", Today.AddDays(-40));
            // Served 21 days ago plus 21 days lands on today, inside the window from yesterday to
            // tomorrow. Served 40 days ago lands 19 days back.
            SowsDueForAttention report = new SowsDueForAttention
            {
                StartDate = Today.AddDays(-1), EndDate = Today.AddDays(1), DaysAfter = "21",
                EventType = Language.GetString("Served"), StillInStatus = true
            };
            DataTable t = Run(report, SowsDueForAttention.SetDataGridStyle);
            Assert.True(Lists(t, inside));
            Assert.False(Lists(t, outside));
        }

        [Fact]
        public void StatusReportsAndProductionSummaryFollowTheEvents()
        {
            // A farrowing on a day no other test uses, counted by the summary of that day.
            DateTime day = Today.AddDays(-500);
            // The summary is read before and after, and only the differences are asserted, so
            // earlier rows on that day do not change the outcome.
            ProductionSummary summary = new ProductionSummary { StartDate = day, EndDate = day };
            DataTable before = Run(summary, ProductionSummary.SetDataGridStyle);

            string g = Herd.FarrowedSow("PS", day, "11");
            // Three piglets die the day after the farrowing, which leaves the 11 - 3 = 8 piglets
            // that the animal status shows below.
            Herd.Save<PigletDeath>(EventCode.PIGLET_LOSS, g, day.AddDays(1), d => d.Piglets = "3");

            DataTable after = Run(new ProductionSummary { StartDate = day, EndDate = day }, ProductionSummary.SetDataGridStyle);
            Assert.Equal(1, int.Parse(Value(after, "Farrowings")) - int.Parse(Value(before, "Farrowings")));
            Assert.Equal(11, int.Parse(Value(after, "Liveborn")) - int.Parse(Value(before, "Liveborn")));

            DataTable animal = Run(new AnimalStatus { Identity = g }, AnimalStatus.SetDataGridStyle);
            Assert.Equal(Language.GetString("lactating"), Value(animal, "Status"));
            Assert.Equal("8", Value(animal, "Piglets"));

            DataTable status = Run(new SowStatus { Identity = g }, SowStatus.SetDataGridStyle);
            // The Liveborn row is read from its cParity column rather than from Value.
            Assert.Equal("11", Value(status, "Liveborn", "cParity"));

            SowStatus unknown = new SowStatus { Identity = g + "X" };
            // An identity with an X appended matches no sow, so CheckEvent alone reports it under
            // Identity.
            unknown.CheckEvent();
            Assert.True(unknown.DictOfErrors.ContainsKey("Identity"));
        }

        [Fact]
        public void AnimalStatusReplaysFosteringsAndShowsTheBoarsLatestPen()
        {
            // A nurse sow given 6 piglets gets 2 more (single identity), then 3 and 5 go off to
            // another sow: none are left.
            DateTime day = Today.AddDays(-30);
            string a = Herd.FarrowedSow("AN", day, "10"), b = Herd.FarrowedSow("AB", day, "9");
            // The piglet count traced through the four events is 6 + 2 - 3 - 5 = 0, the value
            // asserted below.
            Herd.Save<NurseSowWeaning>(EventCode.NURSE_SOW, a, day.AddDays(20), n => { n.TotalWeaned = "10"; n.FosteredOn = "6"; });
            Herd.Save<Fostering>(EventCode.FOSTERING, a, day.AddDays(22), f => { f.SingleIdentity = "true"; f.Piglets = "2"; });
            Herd.Save<Fostering>(EventCode.FOSTERING, a, day.AddDays(25), f => { f.IdentityOn = b; f.Piglets = "3"; });
            Herd.Save<Fostering>(EventCode.FOSTERING, a, day.AddDays(27), f => { f.IdentityOn = b; f.Piglets = "5"; });
            Assert.Equal("0", Value(Run(new AnimalStatus { Identity = a }, AnimalStatus.SetDataGridStyle), "Piglets"));

            // The same report, checked again once the identity is corrected, finds the boar and
            // shows where he was moved last.
            string boar = Herd.Boar(day);
            Herd.Save<BoarMovement>(EventCode.BOAR_LOCATION_CHANGE, boar, day.AddDays(10), m => m.Barn = "B1");
            Herd.Save<BoarMovement>(EventCode.BOAR_LOCATION_CHANGE, boar, day.AddDays(20), m => { m.Barn = "B2"; m.Room = "3"; });
            AnimalStatus status = new AnimalStatus { Identity = boar + "X" };
            status.CheckEvent();
            Assert.True(status.DictOfErrors.ContainsKey("Identity"));
            // Run calls CheckEvent again and asserts no errors, so correcting the identity must
            // clear the error that the first check left.
            status.Identity = boar;
            // Location joins the barn and room of the latest movement, so the earlier move to B1
            // does not show.
            Assert.Equal("B2-3", Value(Run(status, AnimalStatus.SetDataGridStyle), "Location"));
        }
    }
}
