/*
 * Seeds one sow into HDR_SOWS, last served 150 days and last weaned 30 days before today. The
 * not-served warning report is then built with the default values of its options control. The
 * dialog must produce that report with the sow in its grid, the grid's table style named after the
 * report class, and the farm description in its header label.
 */
using System;
using System.Data;
using System.Linq;
using BusinessLayer;
using BusinessLayer.Reports;
using CommonLibrary;
using ControlLibrary;
using ControlLibrary.Reports;
using Xunit;

namespace Tests.Screens
{
    [Collection("Handheld database")]
    public class ReportsTests
    {
        [Fact]
        public void NotServedReportWithItsOptionsShowsTheWeanedSow()
        {
            string sow = HandheldDb.NewIdentity("WN");
            // @p0 fills both identity_id and primary_identity, so the report's Identity column
            // holds the generated name.
            HandheldDb.Run("insert into HDR_SOWS (identity_id, primary_identity, date_last_served, date_last_weaned, current_parity, current_cycle, current_status, barn, is_marked_for_cull) " +
                           "values (@p0, @p0, @p1, @p2, 2, 2, 8, 'B1', 0)", sow, DateTime.Today.AddDays(-150), DateTime.Today.AddDays(-30));

            using (WarningListNoServedReportOptions options = new WarningListNoServedReportOptions())
            using (dlgReports dlg = new dlgReports("Not served"))
            {
                // Fills the options control with its own defaults, which become the report's due
                // date and day count.
                options.SetControlValue();
                boReports report = new WarningListNotServed { DueDate = options.DueDate, Days = options.Days };
                dlg.ReportName = ReportNames.DUE_TO_BE_SERVED;
                dlg.Show();

                // The grid is filled through the ref argument; the assertion expects 1 from the
                // call.
                Assert.Equal(1, dlg.GenerateReport(ref report, ref dlg.dgReports));
                // The grid's container must reach the bottom edge of the dialog's client area.
                Assert.Equal(dlg.ClientSize.Height, dlg.dgReports.Parent.Bottom);
                DataView rows = (DataView)dlg.dgReports.DataSource;
                Assert.Contains(rows.Cast<DataRowView>(), r => (string)r["Identity"] == sow);
                Assert.Equal("WarningListNotServed", dlg.dgReports.TableStyles[0].MappingName);
                // The header draws the farm's description, not the caption's word.
                Assert.Equal(" " + Farm.Description, HandheldDb.Field<System.Windows.Forms.Label>(dlg, "lblFarm").Text);
            }
        }
    }
}
