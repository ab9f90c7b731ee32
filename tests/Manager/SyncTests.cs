/*
 * Sync between HDM and one HDC on this machine. The handheld runs in its own
 * application domain of this test process (its statics - isPC, the connections, the settings -
 * are its own, as in its own program), with its main form on a thread of its own and its
 * Communications listener on 127.0.0.1. HDM's side begins behind the licence: the steps of
 * synchronizeAll_Click after its licence check, through frmMain's own methods, Synchronization
 * and SendDataToHandheld.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using BusinessLayer;
using BusinessLayer.Events;
using BusinessLayer.Files;
using CommonLibrary;
using DataAccessLayer;
using HDM;
using SqlServerStandIn;
using Xunit;
using static Tests.Manager.PcDatabase;

namespace Tests.Manager
{
    /// <summary>The handheld program, in its own application domain.</summary>
    public class Handheld : MarshalByRefObject
    {
        HDC.frmMain main;

        public void Start(int sqlPort, int listenPort)
        {
            Configurations.portSqlExpress = sqlPort;
            Configurations.portToSendData = listenPort;
            ManualResetEvent ready = new ManualResetEvent(false);
            Exception failed = null;
            Thread ui = new Thread(() =>
            {
              try
              {
                // What HDC's start sets before its listener runs (frmMain_Load): the handheld's
                // folder, which its log file names too.
                Database.isPC = false;
                string log = (string)typeof(Logger).GetField("filePathMobilePath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
                Database.dbSqlCePath = log.Substring(0, log.LastIndexOf('\\'));
                new Database().CreateHDCDatabase();
                main = new HDC.frmMain();
                main.Handle.ToString();
                main.StartListener();
              }
              catch (Exception ex) { failed = ex; }
                ready.Set();
                // The listener shows its box on its own thread. Mono's X11 driver is not safe for
                // windows of two threads in one domain (an expose read on one thread can change a
                // list the other is painting), so such a fault is passed over and the loop goes on.
                Application.ThreadException += delegate { };
                while (true)
                    try { Application.Run(); return; }
                    catch (InvalidOperationException) { }
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ready.WaitOne();
            if (failed != null)
                throw new Exception("The handheld did not start", failed);
            // The handheld shows a box after each reload; it is closed as it opens.
            new Thread(() =>
            {
                while (true)
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                        f.BeginInvoke((MethodInvoker)f.Close);
                    Thread.Sleep(50);
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            main.Invoke((MethodInvoker)delegate { main.Close(); Application.ExitThread(); });
        }

        /// <summary>A sow note entered as the data entry screen enters it.</summary>
        public void EnterNote(string identity, DateTime date, string note)
        {
            main.Invoke((MethodInvoker)delegate
            {
                FemaleNote ev = (FemaleNote)boBase.GetBusinessObject(Enumerations.EventCode.SOW_NOTE, 0);
                ev.Identity = identity;
                ev.EventDate = date;
                ev.Note = note;
                ev.CheckEvent();
                ev.Save();
            });
        }

        public object Scalar(string sql)
        {
            object result = null;
            main.Invoke((MethodInvoker)delegate
            {
                System.Data.SqlServerCe.SqlCeCommand cmd = ConnControl.Connection.CreateCommand();
                cmd.CommandText = sql;
                result = cmd.ExecuteScalar();
            });
            return result is DBNull ? null : result;
        }
    }

    [Collection("SQL Server stand-in")]
    public class SyncTests : HdmTest
    {
        // One handheld for the whole run: its domain is never unloaded, because the native
        // window and drawing libraries it started keep callbacks into it for the process.
        static Handheld handheld;
        static readonly string handheldHome = NewFolder();
        static readonly int port = FreePort();
        readonly string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        readonly string listFile = XmlSettings.hhIPsAndIdentsFile;
        readonly frmMain form = new frmMain();

        public SyncTests(Tests.SqlServer.SqlServerFixture server)
        {
            server.CreateHDMDatabase("1");
            ConnControl.CloseSqlExpressConnection();
            Configurations.portToSendData = port;
            // The handheld keeps its database in the user's application data: a folder of these tests'.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", handheldHome);
            if (handheld == null)
            {
                AppDomain domain = AppDomain.CreateDomain("handheld", null, AppDomain.CurrentDomain.SetupInformation);
                handheld = (Handheld)domain.CreateInstanceAndUnwrap(typeof(Handheld).Assembly.FullName, typeof(Handheld).FullName);
                handheld.Start(Field<int>(Field<TdsServer>(server, "server"), "port"), port);
                AppDomain.CurrentDomain.DomainUnload += delegate { handheld.Stop(); };
            }
            // Events an earlier test left on the handheld.
            handheld.Scalar("DELETE FROM BH_EVENTS");

            XmlSettings.hhIPsAndIdentsFile = Path.Combine(folder, "hhIPsAndIdents.xml");
            Field<dsHHIdents>(form, "dsHHIdents").HHIdents.Rows.Add("H1", "127.0.0.1");
            ClosingMessageBoxes(() => form.Show());
            form.RefreshHandheldStatusLabels();
            ImportExport.ImportHSFFile(ImportExportTests.WriteHsf(folder, 253));
        }

        public override void Dispose()
        {
            form.Dispose();
            XmlSettings.hhIPsAndIdentsFile = listFile;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            base.Dispose();
        }

        static int FreePort()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int p = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return p;
        }

        Label Tile(string identifier)
        {
            return Field<FlowLayoutPanel>(form, "flpStatusLabels").Controls.Cast<Label>().Single(l => l.Text == identifier);
        }

        int Ask(byte command)
        {
            using (TcpClient client = new TcpClient("127.0.0.1", port))
            {
                NetworkStream stream = client.GetStream();
                stream.WriteByte(command);
                return stream.ReadByte();
            }
        }

        /// <summary>
        /// synchronizeAll_Click after its licence check, for the one handheld: readiness, the
        /// handheld pushes its events (byte 0), the PC replays them, and SendDataToHandheld asks
        /// the handheld to reload (byte 1). Returns the number of events received.
        /// </summary>
        int Sync()
        {
            Assert.True(Call<bool>(form, "VerifyHandheldsReady"));
            Synchronization.EmptyOldTransTable();
            int begin = LogBL.maxTransactionIdHDM();
            Assert.Equal(5, Ask(0));
            int received = LogBL.numTransactionRecFromHDC(begin);
            Assert.True(Synchronization.ProcessEventsOnHDM());
            SendToHandhelds("H1");
            Assert.Equal(System.Drawing.Color.Green, Tile("H1").BackColor);
            return received;
        }

        /// <summary>
        /// The last step of synchronizeAll_Click: one SendDataToHandheld thread for each
        /// handheld, with the toolbar and menu disabled until the last thread has finished.
        /// </summary>
        void SendToHandhelds(params string[] identifiers)
        {
            Field<MenuStrip>(form, "menuStrip1").Enabled = false;
            DataTable list = Field<dsHHIdents>(form, "dsHHIdents").HHIdents;
            frmMain.threadLeft = identifiers.Length;
            foreach (string id in identifiers)
                new Thread(new SendDataToHandheld(form, (string)list.Rows.Find(id)["IP Address"], id).SendTheData).Start();
            for (int i = 0; i < 600 && !Field<MenuStrip>(form, "menuStrip1").Enabled; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.Equal(0, frmMain.threadLeft);
        }

        [Fact]
        public void TheHandheldsTablesAreReloadedFromThePc()
        {
            Sync();

            Assert.Equal("Test Farm", handheld.Scalar("SELECT name FROM FARM"));
            Assert.Equal(2, Convert.ToInt32(handheld.Scalar("SELECT COUNT(*) FROM HDR_SOWS")));
            Assert.Equal(1, Convert.ToInt32(handheld.Scalar("SELECT COUNT(*) FROM HDR_BOARS")));
            Assert.Equal("Ann", handheld.Scalar("SELECT operator_name FROM SUPERVISORS"));
            Assert.Equal(0, Call<int>(form, "VerifyHandheldsHSFTStatus"));
            Assert.Equal(System.Drawing.Color.Green, Tile("H1").BackColor);
        }

        [Fact]
        public void EventsEnteredOnTheHandheldReachThePcAndAreReplayedThere()
        {
            Sync();
            handheld.EnterNote("S1", new DateTime(2024, 2, 10), "Thin");

            Assert.Equal(1, Sync());

            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT status FROM BH_EVENTS WHERE identity_id='S1' and event_type=287")));
            Assert.Contains("Thin", (string)Scalar("SELECT xml_event_fields FROM BH_EVENTS WHERE identity_id='S1' and event_type=287"));
            object id = Scalar("SELECT transaction_id FROM BH_EVENTS WHERE identity_id='S1' and event_type=287");
            Assert.Equal(Convert.ToInt32(id), Convert.ToInt32(handheld.Scalar("SELECT hdm_transaction_id FROM BH_EVENTS WHERE identity_id='S1' and event_type=287")));
        }

        [Fact]
        public void ASecondSyncSendsNothingTwice()
        {
            Sync();
            handheld.EnterNote("S1", new DateTime(2024, 2, 10), "Thin");
            Sync();

            Assert.Equal(0, Sync());
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM BH_EVENTS WHERE identity_id='S1' and event_type=287")));
        }

        [Fact]
        public void TwoEntriesOfOneEventOnOneDayKeepOnlyTheLaterOnThePc()
        {
            Sync();
            handheld.EnterNote("S1", new DateTime(2024, 2, 10), "Thin");
            handheld.EnterNote("S1", new DateTime(2024, 2, 10), "Lame");

            Sync();

            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM BH_EVENTS WHERE identity_id='S1' and event_type=287")));
            Assert.Contains("Lame", (string)Scalar("SELECT xml_event_fields FROM BH_EVENTS WHERE identity_id='S1' and event_type=287"));
        }

        [Fact]
        public void AfterANewImportTheHandheldAnswers2AndDoesNotPushItsPendingEvents()
        {
            Sync();
            handheld.EnterNote("S1", new DateTime(2024, 2, 10), "Thin");
            ImportExport.ImportHSFFile(ImportExportTests.WriteHsf(folder, 254));

            Assert.Equal(1, Call<int>(form, "VerifyHandheldsHSFTStatus"));
            Assert.Equal(System.Drawing.Color.DarkGray, Tile("H1").BackColor);
            Assert.Equal(5, Ask(0));
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM BH_EVENTS WHERE identity_id='S1' and event_type=287")));
        }

        [Fact]
        public void AHandheldThatDoesNotAnswerIsMarkedFailedAndTheRestStillSync()
        {
            // Nothing listens for a handheld at ::1 (the handheld's listener takes IPv4 only).
            Field<dsHHIdents>(form, "dsHHIdents").HHIdents.Rows.Add("H2", "::1");
            form.RefreshHandheldStatusLabels();

            SendToHandhelds("H1", "H2");

            Assert.Equal(System.Drawing.Color.Firebrick, Tile("H2").BackColor);
            Assert.Equal(System.Drawing.Color.Green, Tile("H1").BackColor);
            Assert.Equal("Test Farm", handheld.Scalar("SELECT name FROM FARM"));
        }
    }
}
