/*
 * Tests of the PC database path (issue 8): the project's own SqlClient code against the SQL Server
 * stand-in (stubs/SqlServer), started here on a free port with its own data folder. The instance
 * is reached as HDM reaches it, through the browser query for ConnControl.instanceName.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DataAccessLayer;
using SqlServerStandIn;
using Xunit;
using static CommonLibrary.Enumerations;

namespace Tests.SqlServer
{
    [CollectionDefinition("SQL Server stand-in")]
    public class SqlServerCollection : ICollectionFixture<SqlServerFixture> { }

    public class SqlServerFixture : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "sqlserver-standin-" + Guid.NewGuid().ToString("N"));
        readonly TdsServer server;

        public SqlServerFixture()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            server = new TdsServer(Path.Combine(Folder, "data"), port, ConnControl.instanceName);
            server.Start();
        }

        // Runs CreateHDMDatabase as HDM's start does, with dbstate.txt holding the given first
        // line in the current directory; returns that line afterwards.
        public string CreateHDMDatabase(string dbState)
        {
            new Database().SetHardwareType();
            ConnControl.CloseSqlExpressConnection();
            File.WriteAllText(Path.Combine(Folder, "dbstate.txt"), dbState + Environment.NewLine);
            string cwd = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(Folder);
            try { new Database().CreateHDMDatabase(); }
            finally { Directory.SetCurrentDirectory(cwd); }
            return File.ReadAllLines(Path.Combine(Folder, "dbstate.txt"))[0];
        }

        public void Dispose()
        {
            ConnControl.CloseSqlExpressConnection();
            server.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    [Collection("SQL Server stand-in")]
    public class SqlServerStandInTests
    {
        readonly SqlServerFixture server;

        public SqlServerStandInTests(SqlServerFixture server) { this.server = server; }

        [Fact]
        public void CreateHDMDatabase_BuildsTheDatabase_ThenUpgradesItKeepingItsRows()
        {
            Assert.Equal("0", server.CreateHDMDatabase("1"));

            Guid guid = Guid.NewGuid();
            SqlCommand insert = new SqlCommand("INSERT INTO FARM (number, name, zerodate, hsf_count_guid) VALUES (@number, @name, @zerodate, @guid)", ConnControl.ExpressConnection);
            insert.Parameters.AddWithValue("@number", "12");
            insert.Parameters.AddWithValue("@name", "Home farm");
            insert.Parameters.AddWithValue("@zerodate", new DateTime(2024, 1, 5, 10, 30, 0));
            insert.Parameters.AddWithValue("@guid", guid);
            Assert.Equal(1, insert.ExecuteNonQuery());

            Assert.Equal("0", server.CreateHDMDatabase("0"));

            using (SqlDataReader r = new SqlCommand("SELECT number, zerodate, hsf_count_guid, hsf_count FROM FARM", ConnControl.ExpressConnection).ExecuteReader())
            {
                Assert.True(r.Read());
                Assert.Equal("12", r.GetString(0));
                Assert.Equal(new DateTime(2024, 1, 5, 10, 30, 0), r.GetDateTime(1));
                Assert.Equal(guid, r.GetGuid(2));
                Assert.Equal(typeof(int), r.GetFieldType(3));
                Assert.False(r.Read());
            }
            object fosteredOff = new SqlCommand("SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='PRODUCTION_SUMMARY' and COLUMN_NAME='fostered_off'", ConnControl.ExpressConnection).ExecuteScalar();
            Assert.NotNull(fosteredOff);
        }

        [Fact]
        public void Log2DB_WritesEventLogRowsNumberedFromTheTable()
        {
            server.CreateHDMDatabase("1");

            Logger.log2DB(HDMEventType.Import, "7", "127.0.0.1", 0, "import", false);
            Logger.log2DB(HDMEventType.Sync, "7", "127.0.0.1", 0, "sync", true);
            Logger.log2DB(HDMEventType.Sync, "7", null, 5, "finished", false);

            using (SqlDataReader r = new SqlCommand("SELECT eventType, hsf_ID, sync_ID, numTrans, hhIP, eventDate FROM EventLog ORDER BY eventID", ConnControl.ExpressConnection).ExecuteReader())
            {
                Assert.True(r.Read());
                Assert.Equal(new object[] { 0, 1, DBNull.Value, DBNull.Value, "127.0.0.1" }, new[] { r[0], r[1], r[2], r[3], r[4] });
                Assert.True((DateTime.Now - r.GetDateTime(5)).Duration() < TimeSpan.FromMinutes(5));
                Assert.True(r.Read());
                Assert.Equal(new object[] { 1, 1, 1, DBNull.Value }, new[] { r[0], r[1], r[2], r[3] });
                Assert.True(r.Read());
                Assert.Equal(new object[] { 1, 1, 1, 5, "" }, new[] { r[0], r[1], r[2], r[3], r[4] });
                Assert.False(r.Read());
            }
        }

        [Fact]
        public void BadStatement_ThrowsSqlException_AndARolledBackInsertLeavesNoRow()
        {
            server.CreateHDMDatabase("1");
            SqlConnection conn = ConnControl.ExpressConnection;

            Assert.Throws<SqlException>(() => new SqlCommand("SELECT * FROM NO_SUCH_TABLE", conn).ExecuteScalar());

            SqlTransaction tx = conn.BeginTransaction();
            new SqlCommand("INSERT INTO EventLog (eventType, hsf_ID, hhID) VALUES (0, 1, '1')", conn, tx).ExecuteNonQuery();
            tx.Rollback();
            Assert.Equal(0, new SqlCommand("SELECT COUNT(*) FROM EventLog", conn).ExecuteScalar());
        }
    }
}
