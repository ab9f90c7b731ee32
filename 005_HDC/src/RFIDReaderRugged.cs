using System;
using RFID;
using System.Windows.Forms;
using RFID.Logging;

namespace HDC
{
    class RFIDReaderRugged 
    {

        // RFID module for connection and communication with reader and decoder
        private RFIDModule rfidmodule;
        public RFIDModule RFIDmodule { get { return rfidmodule; } }

        // Module modes
        private Boolean connecting = false;
        private Boolean connected = false;

        // Serial data myStorage
        private byte[] previousData = null;  // myUltraLight protocol

        // For GUI updates
        private delegate void StartProgressbarDelegate();
        UpdateGuiDelegate updateGuiDelegate;
        private delegate void UpdateGuiDelegate(byte[] data, ReceivedMessage message);
        
        // How the RFID module should act (Default/Livestock/Custom)
        RFIDModule.RFModes modes;
		frmMain tempForm;

        // Sending Callback function
        private delegate void SendCallback();

        /// <summary>
        /// Constructor for this class
        /// </summary>
        public RFIDReaderRugged(frmMain frm)
        {
            // Set the lowest logging , so everything works
            Log.LogLevel = Log.LogLevels.Full;
			tempForm = frm;
            // Initialize settings and stream
            init();
        }

        /// <summary>
        /// Initialize all settings and events
        /// </summary>
        public void init()
        {
            rfidmodule = new RFIDModule();
            // Default Bluetooth State : ON
            rfidmodule.SetBTState(true);
            // Event registration
            rfidmodule.ModuleDataReceivedEvent += new RFIDModule.ModuleDataReceived(rfidmodule_moduleDataReceivedEvent);
            rfidmodule.ModuleOpenedEvent += new RFIDModule.ModuleOpened(rfidmodule_moduleOpenedEvent);
            rfidmodule.ModulePowerStateChangedEvent += new RFIDModule.ModulePowerStateChanged(rfidmodule_modulePowerStateChangedEvent);
            rfidmodule.ModuleConnectionStateChangedEvent += new RFIDModule.ModuleConnectionStateChanged(rfidmodule_ModuleConnectionStateChangedEvent);
            rfidmodule.ModuleReceiveThreadExceptionOccurredEvent += new RFIDModule.ModuleReceiveThreadExceptionOccurred(rfidmodule_ModuleReceiveThreadExceptionOccurredEvent);

            // Auto prevent sleep
            rfidmodule.PreventDeviceSleep();

            // Delegate for updating GUI
            updateGuiDelegate = new UpdateGuiDelegate(UpdateGui);
        }

        /// <summary>
        /// Called when there is an exception in the receive thread. Should re open connection
        /// </summary>
        /// <param name="e"></param>
        void rfidmodule_ModuleReceiveThreadExceptionOccurredEvent(ReceiveThreadExceptionsEventargs e)
        {
            // Something bad happened with bluetooth or the connection
            Log.Write("An exception occurred in the receive thread and the receivethread is closed", Log.LogType.Error);
            // Close the connection to prevent any further exceptions and allow reconnect
            rfidmodule.Close();
        }

        /// <summary>
        /// Modules power state has changed, reader is going to standby
        /// </summary>
        void rfidmodule_modulePowerStateChangedEvent()
        {
            // DO here whatever you like to prevent going standby, a custom request every time will do the trick as well
            rfidmodule.Close();
            if (MessageBox.Show("RFID reader going into low power mode, click no to prevent this", "Alert", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            {
                rfidmodule.BeginOpen();
                // If there is no response of the module for the bluetooth timeout period on a broken connection
                // the connectionState changes into closed.
                rfidmodule.StartReadTimeOut();
            }
        }

        /// <summary>
        /// We tried to send something to the module, check if it was successful
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Argument</param>
        void rfidmodule_moduleDataSendEvent(object sender, DataSendEventArgs e)
        {
            // If the attempt is successful it returns true
            if (!e.SendSuccesfull)
            {
                // The current module is still connected, just the sending of the datapacket was unsuccessful, try to send again or show message
                if (rfidmodule.Connected)
                {
                }
                else
                {
                    // The connection is lost and should be build up again, try again or drop the command
                    MessageBox.Show("connection is up but writing data generated an error");
                }
            }
        }

        /// <summary>
        /// Called when the connection is made
        /// </summary>
        void rfidmodule_moduleOpenedEvent(object sender, ModuleOpenEventArgs e)
        {
            // if there is a error this will *not* be triggered
            if (e.Connected)
            {
                Log.Write("A connection is made successful, openedEvent triggered", Log.LogType.Message);
                rfidmodule.BeginReceiving();
                connected = true;
            }
            else
            {
                    DialogResult result = MessageBox.Show("While connecting to the device something went wrong, try again? Reason: " + e.ConnectionError, "Connection Error", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        rfidmodule.Close();
                        rfidmodule.BeginOpen();
                        connecting = false;
                    }
                    else if (result == DialogResult.No)
                    {
                        rfidmodule.Close();
                    }
            }
        }

        /// <summary>
        /// This event triggers if there is new data received
        /// </summary>
        /// <param name="e"></param>
        void rfidmodule_moduleDataReceivedEvent(object sender, DataEventArgs e)
        {
            // gets the rawdata from the reader and convert the byte array to a string
            byte [] data = e.RawData;
            string rfidNumber = RFID.Helper.ConvertByteToHexString(data);
			tempForm.Invoke(tempForm.deletegateStoreRFID, rfidNumber);
			
        }

        /// <summary>
        /// Event is risen when a connection is lost
        /// </summary>
        /// <param name="e">Connectionstate arguments</param>
        void rfidmodule_ModuleConnectionStateChangedEvent(ConnectionStateChangedArgs e)
        {
            // after moduleOpenedEvent this event will be triggered
            if (e.ConnectionState == RFIDModule.ModuleConnectionState.Closed)
            {
                if(connected)
                {
                    DialogResult result = MessageBox.Show("The connection to the device is lost. Would you try to reconnect? ", "Connection lost", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (result == DialogResult.Yes)
                    {
                        Log.Write("Reconnect", Log.LogType.Message);
                        rfidmodule.Close();
                        rfidmodule.BeginOpen();
                    }
                }
            }
        }

        private void UpdateGui(byte[] data, ReceivedMessage message)
        {
            switch (message.TypeOfMessage)
            {
                case ReceivedMessage.MessageType.Error:
                    break;
            }
        }

		/// <summary>
		/// This method will start the reading of rfidtags.
		/// </summary>
        public void startReadingTag()
        {
            rfidmodule.BeginOpen();
        }
		/// <summary>
		/// This method will disconnect the device.
		/// </summary>
        public void StopReadingRFIDTag()
        {
            rfidmodule.Close();
        }
    }
}
