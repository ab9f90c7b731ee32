/*
 * Tests the manager's data exchange with the PC database: importing a summary file, exporting
 * received events to a transfer file, and reading the event log. The constructor creates the HDM
 * database through the shared SQL Server fixture before each test. HdmTest closes the connection
 * and deletes the folder afterwards. WriteHsf builds the input that most tests import first, and
 * queries run through Scalar and Execute on the shared connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using BusinessLayer;
using BusinessLayer.Files;
using CommonLibrary;
using DataAccessLayer;
using HDM;
using Xunit;
using static Tests.Manager.PcDatabase;

namespace Tests.Manager
{
    [Collection("SQL Server stand-in")]
    public class ImportExportTests : HdmTest
    {

        /// <summary>
        /// The collection supplies the fixture. Creating the database for each test keeps one
        /// test's rows out of the next.
        /// </summary>
        public ImportExportTests(Tests.SqlServer.SqlServerFixture server)
        {
            server.CreateHDMDatabase("1");
        }

        /// <summary>A small summary file in the layout ImportExport.ImportHSFFile reads.</summary>
        public static string WriteHsf(string folder, int version)
        {
            string file = Path.Combine(folder, "farm.hsf");
            // Each section starts with a # line, and its rows are comma separated with strings in
            // single quotes. The version is the fourth field of the HSF line. Each #Sow and #Boar
            // header is followed by one event line, which gives three events, two of them on sows.
            // S2's O'Neill holds an apostrophe that the import is expected to keep.
            File.WriteAllLines(file, new[]
            {
                "#Version",
                "HSF,1,1," + version,
                "#Farm",
                "'0001','Test Farm','F-1','20200101'",
                "#Sow,S1,S1,T1,,,,,'LW',null,null,null,'20230101',1,1,4,'20240101',null,null,'20240101','20230601',null,null,null,null,'B1','R1','P1',0,null",
                "'20240101',270,<Event><Boar>B1</Boar></Event>",
                "#Sow,S2,S2,T2,,O'Neill,,,'LW',null,null,null,'20230201',0,1,1,null,null,null,null,'20230701',null,null,null,null,'B1','R1','P2',0,null",
                "'20240102',287,<Event><Note>Lame</Note></Event>",
                "#Boar,B1,B1,TB1,,,,,'DU',null,null,null,'20220101',12,'20220601',null,null,0,0",
                "'20240103',241,<Event></Event>",
                "#DataEntryItems",
                "'udf1',287,1,null,'Pen check',1,1,1,0,10,0,null,null,null,null",
                "#Operators",
                "'Ann','pw',1",
                "#Locations",
                "'B1','R1','P1'",
                "#Lookups",
                "'Large White',1,null,'LW'",
            });
            return file;
        }

        static int Count(string table)
        {
            // The table text is joined into the SQL as it is, so callers can add a WHERE clause,
            // as in Count("BH_EVENTS WHERE ...").
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM " + table));
        }

        [Fact]
        public void ImportedSummaryRowsAreInThePcDatabase()
        {
            // ImportHSFFile returns 0 on success, and the first import sets hsf_count to 1.
            Assert.Equal(0, ImportExport.ImportHSFFile(WriteHsf(folder, 253)));

            Assert.Equal("Test Farm", Scalar("SELECT name FROM FARM"));
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT hsf_count FROM FARM")));
            Assert.Equal(2, Count("HDR_SOWS"));
            Assert.Equal("B1", Scalar("SELECT barn FROM HDR_SOWS WHERE identity_id='S1'"));
            Assert.Equal("O'Neill", Scalar("SELECT alt_id_1 FROM HDR_SOWS WHERE identity_id='S2'"));
            Assert.Equal(1, Count("HDR_BOARS"));
            Assert.Equal(3, Count("BH_EVENTS"));
            // Both sow events are expected with status 3.
            Assert.Equal(2, Count("BH_EVENTS WHERE is_female=1 and status=3"));
            Assert.Equal("<Event><Note>Lame</Note></Event>", Scalar("SELECT xml_event_fields FROM BH_EVENTS WHERE identity_id='S2'"));
            Assert.Equal(1, Count("DATA_ENTRY_ITEMS"));
            Assert.Equal("Ann", Scalar("SELECT operator_name FROM SUPERVISORS"));
            Assert.Equal(1, Count("LOCATIONS"));
            Assert.Equal("LW", Scalar("SELECT synonym FROM COMMON_LOOKUPS"));
        }

        [Fact]
        public void ASecondImportReplacesTheFirstAndCountsIt()
        {
            ImportExport.ImportHSFFile(WriteHsf(folder, 253));
            // Importing version 254 after 253 replaces the rows instead of adding to them (still
            // two sows) and raises hsf_count to 2.
            ImportExport.ImportHSFFile(WriteHsf(folder, 254));

            Assert.Equal(2, Count("HDR_SOWS"));
            Assert.Equal(2, Convert.ToInt32(Scalar("SELECT hsf_count FROM FARM")));
        }

        [Fact]
        public void AFileOlderThanVersion253IsRefusedAndChangesNothing()
        {
            ImportExport.ImportHSFFile(WriteHsf(folder, 253));
            // With the boars deleted, any write by the refused import would show up as a row in
            // HDR_BOARS again.
            Execute("DELETE FROM HDR_BOARS");

            // Version 252 returns 1 and leaves the boar and sow tables as they were.
            Assert.Equal(1, ImportExport.ImportHSFFile(WriteHsf(folder, 252)));
            Assert.Equal(0, Count("HDR_BOARS"));
            Assert.Equal(2, Count("HDR_SOWS"));
        }

        /// <summary>Events received from a handheld: status 1, no summary file yet.</summary>
        static void Receive(string identity, int type, string date, string xml)
        {
            // Inserts on the shared connection with parameters, as an event received from a
            // handheld would be stored, with status 1.
            SqlCommand cmd = ConnControl.ExpressConnection.CreateCommand();
            cmd.CommandText = "INSERT INTO BH_EVENTS (identity_id,is_female,event_date,event_type,status,is_deleted,is_updated,creation_date,xml_event_fields) VALUES (@id,1,@date,@type,1,0,0,@now,@xml)";
            cmd.Parameters.AddWithValue("@id", identity);
            cmd.Parameters.AddWithValue("@date", DateTime.ParseExact(date, "yyyyMMdd", null));
            cmd.Parameters.AddWithValue("@type", (short)type);
            cmd.Parameters.AddWithValue("@now", DateTime.Now);
            cmd.Parameters.AddWithValue("@xml", xml);
            cmd.ExecuteNonQuery();
        }

        [Fact]
        public void ExportWritesTheReceivedEventsAndMarksThemExported()
        {
            ImportExport.ImportHSFFile(WriteHsf(folder, 253));
            Receive("S1", 287, "20240210", "<Event><Note>Thin</Note><Supervisor>Ann</Supervisor><udf1>7</udf1></Event>");
            List<string> lines = new List<string>();

            // What File > Export runs once the folder is chosen.
            int n = ImportExport.ExportHTFFile("local|" + folder + "\\" + "farm1.htf", ref lines);

            Assert.Equal(1, n);
            // The expected line holds identity, type and date, then the note, an empty field, the
            // supervisor, and the user-defined item as name=value.
            Assert.Equal(new[] { "S1,287,20240210,\"Thin\",\"\",\"Ann\",\"udf1=7\"" }, File.ReadAllLines(Path.Combine(folder, "farm1.htf")));
            // An exported event moves to status 2 and records the file name, so a second export
            // finds nothing and returns 0.
            Assert.Equal(2, Convert.ToInt32(Scalar("SELECT status FROM BH_EVENTS WHERE identity_id='S1' and event_type=287")));
            Assert.Equal("farm1.htf", Scalar("SELECT htf_filename FROM BH_EVENTS WHERE identity_id='S1' and event_type=287"));
            Assert.Equal(0, ImportExport.ExportHTFFile("local|" + folder + "\\" + "farm2.htf", ref lines));
        }

        [Fact]
        public void TheEventLogShowsTheRowsTheLoggerWrote()
        {
            // Three rows are logged. The log is expected to list them in this order, with the
            // third carrying sync_ID 1, handheld H1 and 4 transactions.
            LogBL.log2DBForHDMUser(Enumerations.HDMEventType.Import, "", "", 0, "File: /farm.hsf", false);
            LogBL.log2DBForHDMUser(Enumerations.HDMEventType.Sync, "", "", 0, "", true);
            LogBL.log2DBForHDMUser(Enumerations.HDMEventType.Sync, "H1", "127.0.0.1", 4, "", false);

            using (frmMain main = new frmMain())
            using (HDM.EventLog log = new HDM.EventLog(main))
            {
                DataTable rows = (DataTable)Field<DataGridView>(log, "dgvLog").DataSource;
                Assert.Equal(3, rows.Rows.Count);
                Assert.Equal("File: /farm.hsf", rows.Rows[0]["message"]);
                Assert.Equal(1, Convert.ToInt32(rows.Rows[2]["sync_ID"]));
                Assert.Equal("H1", rows.Rows[2]["hhID"]);
                Assert.Equal(4, Convert.ToInt32(rows.Rows[2]["numTrans"]));
            }
        }
    }
}
