/*
 * Tests of the PC database path: the project's own SqlClient code against the SQL Server
 * stand-in (stubs/SqlServer), started here on a free port with its own data folder. The instance
 * is reached as HDM reaches it, through the browser query for ConnControl.instanceName.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Sockets;
using BusinessLayer;
using DataAccessLayer;
using SqlServerStandIn;
using Xunit;
using static CommonLibrary.Enumerations;

namespace Tests.SqlServer
{
    /// <summary>
    /// Tests marked with this collection name get one shared SqlServerFixture: xUnit creates it
    /// before the first of them and disposes it after the last. xUnit also runs them one after
    /// another, which matters because they all use the same server, data folder and
    /// ConnControl.ExpressConnection.
    /// </summary>
    [CollectionDefinition("SQL Server stand-in")]
    public class SqlServerCollection : ICollectionFixture<SqlServerFixture> { }

    public class SqlServerFixture : IDisposable
    {
        /// <summary>
        /// A new GUID per fixture gives each run its own folder for the server's data and for
        /// dbstate.txt.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "sqlserver-standin-" + Guid.NewGuid().ToString("N"));
        readonly TdsServer server;

        public SqlServerFixture()
        {
            // Binding to port 0 makes the OS pick an unused port. The listener is stopped straight
            // away so the server can bind that port itself.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The server gets its data under Folder and the instance name that ConnControl looks
            // up, so the project's connection code finds this port without being changed.
            server = new TdsServer(Path.Combine(Folder, "data"), port, ConnControl.instanceName);
            server.Start();
        }

        // Runs CreateHDMDatabase as HDM's start does, with dbstate.txt holding the given first
        // line in the current directory; returns that line afterwards.
        public string CreateHDMDatabase(string dbState)
        {
            new Database().SetHardwareType();
            // Closes any connection a previous test left open, so the database code below opens
            // its own.
            ConnControl.CloseSqlExpressConnection();
            // Only the first line of dbstate.txt is compared afterwards; the trailing newline
            // makes it a complete line.
            File.WriteAllText(Path.Combine(Folder, "dbstate.txt"), dbState + Environment.NewLine);
            string cwd = Directory.GetCurrentDirectory();
            // CreateHDMDatabase finds dbstate.txt through the current directory. The finally block
            // puts the directory back even if creation throws, so a failure cannot leave the next
            // test running inside Folder.
            Directory.SetCurrentDirectory(Folder);
            try { new Database().CreateHDMDatabase(); }
            finally { Directory.SetCurrentDirectory(cwd); }
            return File.ReadAllLines(Path.Combine(Folder, "dbstate.txt"))[0];
        }

        public void Dispose()
        {
            // The client connection is closed before the server stops. The server is disposed
            // before the recursive delete, so its data files are no longer held open.
            ConnControl.CloseSqlExpressConnection();
            server.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    [Collection("SQL Server stand-in")]
    public class SqlServerStandInTests : Tests.Manager.HdmTest
    {
        readonly SqlServerFixture server;

        public SqlServerStandInTests(SqlServerFixture server) { this.server = server; }

        [Fact]
        public void CreateHDMDatabase_BuildsTheDatabase_ThenUpgradesItKeepingItsRows()
        {
            // State "1" asks for a fresh build. The database code writes "0" back afterwards, so
            // "1" goes in and "0" comes out.
            Assert.Equal("0", server.CreateHDMDatabase("1"));

            Guid guid = Guid.NewGuid();
            SqlCommand insert = new SqlCommand("INSERT INTO FARM (number, name, zerodate, hsf_count_guid) VALUES (@number, @name, @zerodate, @guid)", ConnControl.ExpressConnection);
            insert.Parameters.AddWithValue("@number", "12");
            insert.Parameters.AddWithValue("@name", "Home farm");
            insert.Parameters.AddWithValue("@zerodate", new DateTime(2024, 1, 5, 10, 30, 0));
            insert.Parameters.AddWithValue("@guid", guid);
            Assert.Equal(1, insert.ExecuteNonQuery());
            // A database from before BH_ORIG_EVENTS gets the table from the upgrade.
            new SqlCommand("DROP TABLE BH_ORIG_EVENTS", ConnControl.ExpressConnection).ExecuteNonQuery();

            // A second run with state "0" takes the upgrade path over the existing database, which
            // must keep the FARM row and recreate the dropped table.
            Assert.Equal("0", server.CreateHDMDatabase("0"));

            using (SqlDataReader r = new SqlCommand("SELECT number, zerodate, hsf_count_guid, hsf_count FROM FARM", ConnControl.ExpressConnection).ExecuteReader())
            {
                Assert.True(r.Read());
                Assert.Equal("12", r.GetString(0));
                Assert.Equal(new DateTime(2024, 1, 5, 10, 30, 0), r.GetDateTime(1));
                Assert.Equal(guid, r.GetGuid(2));
                // hsf_count was never inserted. Checking its field type shows the column exists as
                // int after the upgrade.
                Assert.Equal(typeof(int), r.GetFieldType(3));
                // Exactly one FARM row, the one inserted above.
                Assert.False(r.Read());
            }
            // ExecuteScalar returns null when the query finds no row, so NotNull here proves the
            // column exists.
            object fosteredOff = new SqlCommand("SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='PRODUCTION_SUMMARY' and COLUMN_NAME='fostered_off'", ConnControl.ExpressConnection).ExecuteScalar();
            Assert.NotNull(fosteredOff);
            Assert.NotNull(new SqlCommand("SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME='BH_ORIG_EVENTS'", ConnControl.ExpressConnection).ExecuteScalar());
        }

        [Fact]
        public void Log2DB_WritesEventLogRowsNumberedFromTheTable()
        {
            server.CreateHDMDatabase("1");

            // Three calls whose rows are checked in order below. Import is stored as 0 and Sync as
            // 1. A count of 0 is stored as NULL and 5 as 5. A null address is read back as "".
            Logger.log2DB(HDMEventType.Import, "7", "127.0.0.1", 0, "import", false);
            Logger.log2DB(HDMEventType.Sync, "7", "127.0.0.1", 0, "sync", true);
            Logger.log2DB(HDMEventType.Sync, "7", null, 5, "finished", false);

            // Ordering by eventID returns the rows in the order of the log2DB calls.
            using (SqlDataReader r = new SqlCommand("SELECT eventType, hsf_ID, sync_ID, numTrans, hhIP, eventDate FROM EventLog ORDER BY eventID", ConnControl.ExpressConnection).ExecuteReader())
            {
                Assert.True(r.Read());
                Assert.Equal(new object[] { 0, 1, DBNull.Value, DBNull.Value, "127.0.0.1" }, new[] { r[0], r[1], r[2], r[3], r[4] });
                // Duration makes the five-minute window hold whether the stored time is just
                // before or just after now.
                Assert.True((DateTime.Now - r.GetDateTime(5)).Duration() < TimeSpan.FromMinutes(5));
                Assert.True(r.Read());
                Assert.Equal(new object[] { 1, 1, 1, DBNull.Value }, new[] { r[0], r[1], r[2], r[3] });
                Assert.True(r.Read());
                Assert.Equal(new object[] { 1, 1, 1, 5, "" }, new[] { r[0], r[1], r[2], r[3], r[4] });
                Assert.False(r.Read());
            }
        }

        // Inserts an event row as the handheld's sync does (status 0, date as yyyyMMdd text).
        static void SentEvent(string identityKey, short eventType, DateTime date, string xml)
        {
            // transaction_id is left out, so the table numbers the rows. The tests rely on the
            // first row getting 1, the next 2, and so on.
            SqlCommand cmd = new SqlCommand(@"INSERT INTO [BH_EVENTS] (identity_id, is_female, status, event_date, event_type, creation_date, xml_event_fields, is_deleted, is_updated)
                                              VALUES (@key, 1, 0, @date, @type, @created, @xml, 0, 0)", ConnControl.ExpressConnection);
            cmd.Parameters.AddWithValue("@key", identityKey);
            cmd.Parameters.AddWithValue("@date", date.ToString("yyyyMMdd"));
            cmd.Parameters.AddWithValue("@type", eventType);
            cmd.Parameters.AddWithValue("@created", DateTime.Now);
            cmd.Parameters.AddWithValue("@xml", xml);
            cmd.ExecuteNonQuery();
        }

        [Fact]
        public void LogBLCounts_ComeBackAsInt()
        {
            server.CreateHDMDatabase("1");
            // On a freshly built database with no events the maximum comes back as 0, not null.
            Assert.Equal(0, LogBL.maxTransactionIdHDM());

            SentEvent("K1", (short)EventCode.SOW_NOTE, DateTime.Today, "<E></E>");
            SentEvent("K1", (short)EventCode.SOW_NOTE, DateTime.Today, "<E></E>");
            // Marks the second event as exported (status 1), leaving transaction 1 with status 0.
            new SqlCommand("UPDATE BH_EVENTS SET status = 1 WHERE transaction_id = 2", ConnControl.ExpressConnection).ExecuteNonQuery();

            // The highest id is 2, and one row still has status 0. Each result must be an int, not
            // another numeric type.
            Assert.Equal(2, LogBL.maxTransactionIdHDM());
            Assert.Equal(1, LogBL.checkIfAllTransHasNotBeenExported());
            Assert.Equal(1, LogBL.numTransactionRecFromHDC(1));
        }

        [Fact]
        public void ProcessEventsOnHDM_DropsSameDayDuplicates_AndReplaysSentSowEventsIntoTheHeader()
        {
            server.CreateHDMDatabase("1");
            // Thirty days back keeps the arrival on a different day from the two moves, so it is
            // not treated as their duplicate.
            DateTime arrived = DateTime.Today.AddDays(-30);
            SentEvent("N1", (short)EventCode.GILT_ARRIVAL, arrived,
                      "<E><Identity>N1</Identity><VI>G77</VI><Transponder></Transponder><Barn>B1</Barn><Room>R1</Room><EventDate>" + arrived.ToString("yyyyMMdd") + "</EventDate><Supervisor></Supervisor></E>");
            // The same movement sent twice on one day: only the later one is kept.
            foreach (string barn in new[] { "B9", "B2" })
                SentEvent("N1", (short)EventCode.SOW_LOCATION_CHANGE, DateTime.Today,
                          "<E><Identity>N1</Identity><Transponder></Transponder><Barn>" + barn + "</Barn><Room>R2</Room><EventDate>" + DateTime.Today.ToString("yyyyMMdd") + "</EventDate><Supervisor></Supervisor></E>");

            Assert.True(Synchronization.ProcessEventsOnHDM());

            // Transaction 1 (arrival) and transaction 3 (the later move to B2) end with status 1.
            // Transaction 2 (the move to B9) is gone, since only two rows remain in total.
            Assert.Equal(new object[] { 1, 3 }, Column("SELECT transaction_id FROM BH_EVENTS WHERE status = 1 ORDER BY transaction_id"));
            Assert.Equal(2, Column("SELECT transaction_id FROM BH_EVENTS").Length);
            using (SqlDataReader r = new SqlCommand("SELECT primary_identity, barn, room, date_arrived FROM HDR_SOWS WHERE identity_id = 'N1'", ConnControl.ExpressConnection).ExecuteReader())
            {
                Assert.True(r.Read());
                // The header takes primary_identity from the arrival's VI. Barn and room come from
                // the kept move, and the arrival date stays as sent.
                Assert.Equal(new object[] { "G77", "B2", "R2", arrived }, new[] { r[0], r[1], r[2], r[3] });
            }
        }

        /// <summary>
        /// Collects the first column of every row, boxed, so results compare directly with object
        /// arrays such as { 1, 3 }.
        /// </summary>
        static object[] Column(string sql)
        {
            System.Collections.Generic.List<object> values = new System.Collections.Generic.List<object>();
            using (SqlDataReader r = new SqlCommand(sql, ConnControl.ExpressConnection).ExecuteReader())
                while (r.Read()) values.Add(r[0]);
            return values.ToArray();
        }

        [Fact]
        public void BadStatement_ThrowsSqlException_AndARolledBackInsertLeavesNoRow()
        {
            server.CreateHDMDatabase("1");
            SqlConnection conn = ConnControl.ExpressConnection;

            // An unknown table must raise SqlException. The same connection is then used again,
            // showing it stays usable after the error.
            Assert.Throws<SqlException>(() => new SqlCommand("SELECT * FROM NO_SUCH_TABLE", conn).ExecuteScalar());

            // SqlClient requires each command on a connection with a pending transaction to be
            // given that transaction, hence the third argument.
            SqlTransaction tx = conn.BeginTransaction();
            new SqlCommand("INSERT INTO EventLog (eventType, hsf_ID, hhID) VALUES (0, 1, '1')", conn, tx).ExecuteNonQuery();
            tx.Rollback();
            // This runs after the rollback, so no transaction is passed. A count of 0 shows the
            // insert left nothing behind in the freshly built, empty EventLog.
            Assert.Equal(0, new SqlCommand("SELECT COUNT(*) FROM EventLog", conn).ExecuteScalar());
        }
    }
}
