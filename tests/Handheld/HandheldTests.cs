/*
 * Tests of the handheld program through frmMain and the classes it creates. Start runs
 * what HDC's start runs around the operator's sign-on (the sign-on dialog is modal, so it is left
 * out). Tags are presented to the device stand-ins through the file HDC_TAGS names; the
 * sync listener is asked as HDM asks it, one byte over TCP.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using CommonLibrary;
using ControlLibrary;
using DataAccessLayer;
using HDC;
using SqlServerStandIn;
using Tests.Screens;
using Xunit;
using static CommonLibrary.Enumerations;

namespace Tests.Handheld
{
    /// <summary>
    /// xUnit creates a new instance for each test, so the constructor and Dispose run around every
    /// test, and these fields live for one test only.
    /// </summary>
    public class HandheldTests : IDisposable
    {
        /// <summary>
        /// A uniquely named temporary folder holds the tag file and the device list. Dispose
        /// deletes it with everything in it.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "hdctests-" + Guid.NewGuid().ToString("N"));
        readonly string tags;
        readonly frmMain main;

        public HandheldTests()
        {
            // Replaces the sow flag event's data entry items with one item of type
            // ControlType.identity, so the dialog's items are the same whatever earlier runs left
            // in the table.
            HandheldDb.Run("delete from DATA_ENTRY_ITEMS where event_code = @p0", (int)EventCode.SOW_FLAG);
            HandheldDb.Run("insert into DATA_ENTRY_ITEMS (data_item_key, event_code, data_type, lookup_code, label, userdefined, position, must_show, must_fill, number_chars, number_decs, min_value, max_value, options, default_value) " +
                           "values ('Identity', @p0, @p1, 0, 'Identity', 0, 1, 1, 1, 20, 0, 0, 0, '', '')", (int)EventCode.SOW_FLAG, (int)ControlType.identity);
            Directory.CreateDirectory(folder);
            tags = Path.Combine(folder, "tags.txt");
            Environment.SetEnvironmentVariable("HDC_TAGS", tags);
            Environment.SetEnvironmentVariable("BLUETOOLS_DEVICES", Path.Combine(folder, "devices.txt"));
            // The device list has one entry. The configured device and service strings below
            // combine its name, address, service name and number.
            File.WriteAllText(Path.Combine(folder, "devices.txt"), "00:11:22:33:44:55;Wand;1;Serial port\n");
            Configurations.CurrentBluetoothDevice = "Wand 00:11:22:33:44:55";
            Configurations.CurrentBluetoothService = "Serial port 1";
            Configurations.EventSelection = "VisualEventSelection";
            // Asks the OS for a port that is free now, so this test's listener does not collide
            // with another one.
            Configurations.portToSendData = FreePort();
            main = new frmMain();
            // Reading Handle creates the window handle without showing the form.
            main.Handle.ToString();
        }

        public void Dispose()
        {
            // ClosingTheMainFormStopsTheListener closes main itself, so it is closed here only if
            // it is not already disposed.
            if (!main.IsDisposed)
                main.Close();
            // RFIDDevice is a process-wide setting. Setting it back to None keeps the reader one
            // test chose from carrying into the next test.
            Configurations.RFIDDevice = ((int)RFIDDevice.None).ToString();
            Environment.SetEnvironmentVariable("HDC_TAGS", null);
            Environment.SetEnvironmentVariable("BLUETOOLS_DEVICES", null);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Binding to port 0 lets the OS choose an unused loopback port. The listener is stopped at
        /// once so the caller can use that port.
        /// </summary>
        static int FreePort()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }

        /// <summary>
        /// The reader setting is written before StartListener and ApplySettings run, so the chosen
        /// device is in place when they do.
        /// </summary>
        void Start(RFIDDevice device)
        {
            Configurations.RFIDDevice = ((int)device).ToString();
            main.StartListener();
            main.ApplySettings();
        }

        /// <summary>Sends one command byte to the listener as HDM does and returns the reply.</summary>
        static int Ask(byte command)
        {
            // Catches SocketException on attempts 0 to 49, sleeping 100 ms after each, which is
            // about five seconds in all. The failure of attempt 50 reaches the test.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using (TcpClient client = new TcpClient("127.0.0.1", Configurations.portToSendData))
                    {
                        // The read blocks for at most 30 s. ReadByte returns -1 if the listener
                        // closes without answering.
                        client.ReceiveTimeout = 30000;
                        NetworkStream stream = client.GetStream();
                        stream.WriteByte(command);
                        return stream.ReadByte();
                    }
                }
                catch (SocketException) when (attempt < 50)
                {
                    // The listener thread may not be listening yet.
                    Thread.Sleep(100);
                }
            }
        }

        [Theory]
        [InlineData(RFIDDevice.AllFlexWand, "982000123456789", "982000123456789")]
        [InlineData(RFIDDevice.RuggedReader, "A1B2C3D4E5", "A1B2C3D4E5")]
        [InlineData(RFIDDevice.SDiDReader, "HDX 982000000000042", "982000000000042")]
        public void TagPresentedToTheReaderLandsInTheOpenDataEntry(RFIDDevice device, string presented, string identity)
        {
            Start(device);
            // The dialog is shown before the tag is written, so the tag arrives while a data entry
            // is open.
            using (dlgDataEntry dlg = new dlgDataEntry("Sow flag", EventCode.SOW_FLAG))
            {
                dlg.Show();
                File.WriteAllText(tags, presented + "\n");
                // Polls up to 300 times at 50 ms, about 15 s, and stops as soon as the identity
                // matches. DoEvents processes the messages queued on this thread between checks.
                for (int i = 0; i < 300 && dlg.Identity != identity; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.Equal(identity, dlg.Identity);
                dlg.DisposeControls();
            }
        }

        [Fact]
        public void ListenerAnswersReadyAndWhetherThePcHasANewerSummaryFile()
        {
            int port = FreePort();
            using (TdsServer server = new TdsServer(Path.Combine(folder, "sql"), port, ConnControl.instanceName))
            {
                server.Start();
                Guid hsf = Guid.NewGuid();
                // Pc acts as the PC side. It creates the HandHeld database and a FARM row with
                // count 3 and the guid hsf.
                Pc(port, "master", "CREATE DATABASE HandHeld");
                Pc(port, "HandHeld", "CREATE TABLE FARM (hsf_count int NULL, hsf_count_guid uniqueidentifier NULL)");
                Pc(port, "HandHeld", "INSERT INTO FARM (hsf_count, hsf_count_guid) VALUES (3, '" + hsf + "')");
                // The handheld's own FARM row gets the same count and guid, so both sides start
                // out matching.
                HandheldDb.Run("delete from FARM");
                HandheldDb.Run("insert into FARM (number, name, zerodate, hsf_count, hsf_count_guid) values ('1', 'Farm', @p0, 3, @p1)", DateTime.Today, hsf);
                Configurations.portSqlExpress = port;
                ConnControl.CloseSqlExpressConnection();
                Start(RFIDDevice.None);

                // Command 4 is expected to get 5. Command 7 gets 1 while the count and guid match
                // on both sides, and 2 once the PC row changes.
                Assert.Equal(5, Ask(4));
                Assert.Equal(1, Ask(7));
                Pc(port, "HandHeld", "UPDATE FARM SET hsf_count = 4, hsf_count_guid = '" + Guid.NewGuid() + "'");
                Assert.Equal(2, Ask(7));
                // Closes the handheld's connection before the server is disposed.
                ConnControl.CloseSqlExpressConnection();
            }
        }

        static void Pc(int port, string database, string sql)
        {
            // Opens a new connection for each statement, to the given database at the server's
            // loopback port.
            using (SqlConnection conn = new SqlConnection("Data Source=127.0.0.1," + port + ";Initial Catalog=" + database + ";user id=sa;Password=x"))
            {
                conn.Open();
                new SqlCommand(sql, conn).ExecuteNonQuery();
            }
        }

        [Fact]
        public void ClosingTheMainFormStopsTheListener()
        {
            Start(RFIDDevice.None);
            Assert.Equal(5, Ask(4));
            main.Close();
            // Once the form is closed, a connection to the port is refused.
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", Configurations.portToSendData));
        }
    }
}
