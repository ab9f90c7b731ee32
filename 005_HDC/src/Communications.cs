/*
 * Runs a TCP server on the handheld that a remote host connects to for synchronization, starting
 * and stopping it as network or modem connections appear and vanish. Start subscribes to
 * connection-change events, and when at least one connection exists SetupListener launches
 * ListenerThread; TakeDownListener stops the socket and joins that thread. ListenerThread accepts
 * one client at a time, reads a single command byte, runs the matching sync work through the
 * business layer and answers with a single status byte. The static currentSyncState is shared by
 * these methods and decides both whether a new listener thread may start and whether the accept
 * loop keeps running.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.WindowsMobile.Status;
using System.Data;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CommonLibrary;
using System.Reflection;
using DataAccessLayer;
using BusinessLayer;

namespace HDC
{
    static class Communications
    {
        /// <summary>
        /// Process indicators
        /// </summary>
        public enum ProcessStatus
        {
            WaitingForConnection = 0,
            ConnectedWaitingForInstruction,
            SendingData,
            ReceivingData,
            Completed,
            Error
        }       

        /// <summary>
        /// Synchronization Status
        /// </summary>
        public enum SyncState
        {
            Synchronizing,
            Connected,
            Disconnected
        }
        /// <summary>
        /// Setting the value to Disconnected. The state will be in disconnected, during application startup.
        /// </summary>
        public static SyncState currentSyncState = SyncState.Disconnected;

        /// <summary>
        /// Flag sent to the server when a process completed successfully.
        /// </summary>
        const byte SuccessFlag = 5;
        /// <summary>
        /// Flag sent to the server when a process failed.
        /// </summary>
        const byte ErrorFlag = 9;

        /// <summary>
        /// Main form used to marshal dialog enabling and disabling onto the UI thread through
        /// Invoke; it must be assigned before a client sends command 0 or 1, or those Invoke calls
        /// fail.
        /// </summary>
        public static frmMain HDC;
        /// <summary>
        /// Background thread running ListenerThread; TakeDownListener joins it, so TakeDownListener
        /// must not be called from this thread itself.
        /// </summary>
        static Thread listener;
        /// <summary>
        /// Listening socket created by ListenerThread; stopping it from TakeDownListener is what
        /// unblocks a pending AcceptTcpClient.
        /// </summary>
        static TcpListener tcpCommunicator;
        /// <summary>
        /// Both connection-state objects must be assigned before Start, since Start subscribes to
        /// their Changed events.
        /// </summary>
        static SystemState networkConState;
        static SystemState modemConState;

        public static Thread Listener
        {
            get
            {
                return listener;
            }
            set
            {
                listener = value;
            }
        }

        public static TcpListener TcpCommunicator
        {
            get
            {
                return tcpCommunicator;
            }
            set
            {
                tcpCommunicator = value;
            }
        }

        public static SystemState NetworkConState
        {
            get
            {
                return networkConState;
            }
            set
            {
                networkConState = value;
            }
        }

        public static SystemState ModemConState
        {
            get
            {
                return modemConState;
            }
            set
            {
                modemConState = value;
            }
        }
        /// <summary>
        /// This method will start the listener, if the wifi or GPRS connection is already in place.
        /// </summary>
        public static void Start()
        {
            // Both sources share one handler that re-checks both connection counts, so a change in
            // either is enough to start or stop the listener.
            networkConState.Changed += new ChangeEventHandler(ConnectionState_Changed);
            modemConState.Changed += new ChangeEventHandler(ConnectionState_Changed);

            // Covers a connection that is already up at startup, because the Changed events report
            // only later transitions.
            if (SystemState.ConnectionsNetworkCount > 0 || SystemState.ConnectionsModemCount > 0)
            {
                DataAccessLayer.Logger.log2file("Communications", "Start", "Setting listener up, Build" + Release.VERSION_NUMBER);
                SetupListener();
            }
        }
        /// <summary>
        /// This method will stop the listener
        /// </summary>
        public static void Stop()
        {
            TakeDownListener();
        }

        /// <summary>
        /// This method will setup the listener.
        /// </summary>
        static void SetupListener()
        {
            // The Disconnected check keeps a second listener thread from starting when change
            // events repeat while the state is Connected or Synchronizing; the state is set before
            // the thread starts so the loop's first state check passes.
            if (currentSyncState == SyncState.Disconnected)
            {
                currentSyncState = SyncState.Connected;
                Listener = new System.Threading.Thread(new ThreadStart(ListenerThread));
                listener.Start();
            }
        }
        /// <summary>
        /// This method will destroy the listener. This will be called when the wifi connection goes off.
        /// Moreover, this method will be called to disconnect the synchonization with the server.
        /// </summary>
        static void TakeDownListener()
        {
            // Setting Disconnected first makes the accept loop return at its next check, and Stop
            // makes a waiting AcceptTcpClient throw a SocketException that the loop turns into a
            // break.
            currentSyncState = SyncState.Disconnected;
            if (tcpCommunicator != null)
            {
                tcpCommunicator.Stop();
            }
            // Join waits until ListenerThread exits, so the caller stays blocked for as long as
            // any sync already in progress takes to finish.
            if (listener != null)
                listener.Join();
        }

        /// <summary>
        /// Listens to connection state changed, When the wifi or GPRS connection is on, setuplistener will be called.
        /// When both go off, takedownListener will be called.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="args">connection state change event</param>
        private static void ConnectionState_Changed(object sender, ChangeEventArgs args)
        {
            // Runs on each change of either source: zero network and zero modem connections take
            // the listener down, and anything else makes sure it is up.
            if (SystemState.ConnectionsNetworkCount > 0 || SystemState.ConnectionsModemCount > 0)
            {
                SetupListener();
            }
            else
            {
                TakeDownListener();
            }
        }
        /// <summary>
        /// This method will be called when the synchronization is invoked.
        /// The synchronization processes between HDC and HDM is defined in this method.
        /// </summary>
        static void ListenerThread()
        {
            try
            {
                // Binds to every local interface on the configured port. If construction or Start
                // fails, the error is only reported; the first AcceptTcpClient below then throws
                // into an outer catch, which sets Disconnected and ends the thread.
                tcpCommunicator = new TcpListener(IPAddress.Any, Configurations.portToSendData);
                DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "starting TcpListener");
                tcpCommunicator.Start();
                DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "TcpListener started");
            }
            catch (Exception ex)
            {
                DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "TCPException", ex.StackTrace);
                MessageBox.Show("ListenerThread first try/catch error: \n" + ex.Message);
            }

            while (true)
            {
                try
                {
                    // Lets TakeDownListener end the loop between clients by changing the state.
                    if (currentSyncState != SyncState.Connected)
                        return;

                    // Blocks until the remote host connects; stopping tcpCommunicator from another
                    // thread makes this call throw.
                    TcpClient client = tcpCommunicator.AcceptTcpClient();
                    DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "Connected to HDM");

                    // Overwritten on every accepted connection, so the stored value always holds
                    // the most recent peer's address.
                    string hdmIp = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
                    Configurations.ipAddressHDM = hdmIp;

                    NetworkStream stream = client.GetStream();

                    Cursor.Current = Cursors.WaitCursor;

                    // Synchronizing marks a connection in progress; the finally block restores
                    // Connected only if no other thread has set Disconnected in the meantime.
                    currentSyncState = SyncState.Synchronizing;
                    try
                    {
                        BinaryReader br = new BinaryReader(stream);
                        // Starts at 9 so that when ReadByte fails with a SocketException no
                        // handled command matches, and the final else replies with ErrorFlag. Any
                        // other exception from ReadByte, such as the stream ending, skips every
                        // branch and is only logged below.
                        byte direction = 9;
                        try
                        {
                            direction = br.ReadByte();
                            DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "Read Byte" + direction.ToString());
                        }
                        catch (SocketException socketEx)
                        {
                            DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "Socket Exception", socketEx.StackTrace);
                            MessageBox.Show(Language.GetString("HDMDBError"),
                                Language.GetString("NoResponsefromHDM"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        }
                        // Start data receive
                        if (direction == 0)
                        {
                            // Command 0: with UI dialogs disabled, events are sent from this
                            // device only when HasHsfBeenImportedOnHDM returns false; otherwise
                            // nothing is sent, but SuccessFlag is still returned.
                            HDC.Invoke(HDC.disbleAllDialogue);
                            DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "Disabling all HDC dialogues");
                            try
                            {

                                if (!BusinessLayer.Synchronization.HasHsfBeenImportedOnHDM())
                                {
                                    BusinessLayer.Synchronization.UpdateStatusOfEventsOnHDCSentInHTF();

                                    BusinessLayer.Synchronization.SendEventsFromHDCtoHDM();
                                }
                                DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "Sending success flag to server");

                                // The single-byte reply is what the peer waits for; it is written
                                // only after the send work returns without throwing.
                                stream.WriteByte(SuccessFlag);
                            }
                            catch (Exception ex)
                            {
                                DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "Sending error flag to server");

                                // Reads Message by reflection on the exception's runtime type and
                                // logs it next to ex.Message.
                                string theErr1 = ex.GetType().GetProperty("Message").GetValue(ex, null).ToString();

                                DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "Exception proc 0, message : " + ex.Message + " - " + theErr1, ex.StackTrace);
                                // On failure the peer receives ErrorFlag, and the dialogs disabled
                                // above are re-enabled.
                                stream.WriteByte(ErrorFlag);
                                HDC.Invoke(HDC.enableAllDialogue);
                            }
                            finally
                            {
                                DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "enable all HDC dialogue");

                            }
                        }
                        else if (direction == 1)
                        {
                            // Command 1: MsgBody starts as the failure text and switches to the
                            // success text only after both the import and the lookup refresh
                            // finish.
                            String MsgBody = Language.GetString("Syncprocessfailed");
                            HDC.Invoke(HDC.disbleAllDialogue);
                            DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "Disabling all HDC dialogues");
                            try
                            {
                                // Send all new data.
                                Synchronization.SendDataFromHDMtoHDC();

                                // Runs only after SendDataFromHDMtoHDC succeeds; an exception in
                                // either call skips SuccessFlag and goes to the catch.
                                LookupItems.RefreshAllLookupItems();

                                stream.WriteByte(SuccessFlag);
                                DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "Sending success flag to server");
                                MsgBody = Language.GetString("Syncprocesscompleted");
                            }
                            catch (Exception ex)
                            {
                                MsgBody = Language.GetString("Syncprocessfailed");
                                string theErr1 = ex.GetType().GetProperty("Message").GetValue(ex, null).ToString();
                                DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "Exception Proc 1," + ex.Message + " " + theErr1, ex.StackTrace);
                                stream.WriteByte(ErrorFlag);
                                DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "Sending error flag to server");
                            }
                            finally
                            {
                                // Whatever the outcome, the database connection is closed, the
                                // dialogs are re-enabled and a modal message box is shown. The
                                // status byte has already been written by then, and the socket
                                // stays open until the user dismisses the box.
                                DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "Closing Sql Express connection");
                                ConnControl.CloseSqlExpressConnection();
                                DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "enabling all HDC dialogues");
                                HDC.Invoke(HDC.enableAllDialogue);

                                MessageBox.Show(MsgBody, Language.GetString("SyncProcess"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                            }
                        }
                        else if (direction == 4)
                        {
                            // Command 4 does no work and only answers SuccessFlag.
                            DataAccessLayer.Logger.log2file("Communication", "ListenerThread proc4", "Sending success flag to server");
                            stream.WriteByte(SuccessFlag);
                            DataAccessLayer.Logger.log2file("Communication", "ListenerThread proc4 ", "Success after stream.writebyte");
                        }
                        else if(direction == 7) 
                        {
                            // Command 7 answers 1 or 2, not the success or error flags, to report
                            // the result of HasHsfBeenImportedOnHDM.
                            if (!BusinessLayer.Synchronization.HasHsfBeenImportedOnHDM())
                            {
                                stream.WriteByte((byte)(1)); //1 for not imported
                                DataAccessLayer.Logger.log2file("Communication", "ListenerThread proc4", "Sending success flag to server");
                            }
                            else
                            {
                                stream.WriteByte((byte)(2)); //2 for imported
                                DataAccessLayer.Logger.log2file("Communication", "ListenerThread proc4", "Sending success flag to server");
                            }
                        }
                        else
                        {
                            // Any other command byte, including the 9 left by a failed read, gets
                            // ErrorFlag.
                            DataAccessLayer.Logger.log2file("Communication", "ListenerThread proc no", "Sending error flag to server");
                            stream.WriteByte(ErrorFlag);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from any command, including ones raised while writing a
                        // reply, end here and are only logged; the loop then continues with the
                        // next client.
                        string theErr1 = ex.GetType().GetProperty("Message").GetValue(ex, null).ToString();
                        DataAccessLayer.Logger.log2file("Communication", "new catch block", "Error: " + ex.Message + " - " + theErr1, ex.StackTrace);
                    }
                    finally
                    {
                        // Runs for every accepted client, so its socket is released before the
                        // next AcceptTcpClient.
                        stream.Close();
                        client.Close();
                        // Only Synchronizing is turned back into Connected; a Disconnected set by
                        // TakeDownListener during the sync is kept, so the loop returns at its
                        // next check.
                        if (currentSyncState == SyncState.Synchronizing)
                            currentSyncState = SyncState.Connected;
                        Cursor.Current = Cursors.Default;
                    }

                }
                catch (SocketException socketEx)
                {
                    DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "Exception before outer most", socketEx.StackTrace);
                    DataAccessLayer.Logger.log2file("Communication", "SocketException", "socket error code & Message : " + socketEx.ErrorCode, socketEx.Message);
                    // Marking Disconnected lets a later connection change start a fresh listener
                    // through SetupListener.
                    currentSyncState = SyncState.Disconnected;
                    // Error code 10004 is only logged, while every other socket error also shows a
                    // message box; in both cases the loop ends.
                    if (socketEx.ErrorCode != 10004)
                        MessageBox.Show("ListenerThread socketexception: \n" + socketEx.Message);
                    break;

                }
                catch (Exception ex)
                {
                    string theErr1 = ex.GetType().GetProperty("Message").GetValue(ex, null).ToString();
                    DataAccessLayer.Logger.log2file("Communication", "ListenerThread", "Exception outer most, " + ex.Message + " - " + theErr1, ex.StackTrace);
                    // Any non-socket failure outside the per-client block, such as accepting on a
                    // listener that never started, also ends the thread.
                    currentSyncState = SyncState.Disconnected;
                    MessageBox.Show("ListenerThread second try/catch error: \n" + ex.Message);
                    break;
                }
            }
        }
    }
}
