/*
 * Reads RFID tag text from a Bluetooth wand and passes each tag to the main form. initializeError
 * parses the configured device and service strings and connects, and StartReadingRFID then runs
 * ReadRFID on the calling thread until StopReadingRFID clears isRunnning. ReadRFID gets a stream
 * through getServiceStream, builds one tag from repeated reads and invokes the form's store
 * delegate. StopReadingRFID clears the stream, service and device, so initializeError has to
 * succeed again before reading can restart.
 */
using System;
using System.Text;
using Franson.BlueTools;
using CommonLibrary;
using System.Threading;

namespace HDC
{
    /// <summary>
    /// This class is used to read the RFID tags using Allflex wand.
    /// </summary>
    public class RFIDReaderAllflexWand
    {
        /// <summary>
        /// Static, so every instance shares it; ReadRFID zeroes it after each read so that the
        /// nonzero count reflects only new bytes. Its 15-byte length is also the number of nonzero
        /// bytes that completes one tag.
        /// </summary>
        public static byte[] m_buffer = new byte[15];
		private frmMain tempForm;
        private RemoteDevice myDevice;
        private RemoteService myService;
        private ServiceStream serviceStream;
        /// <summary>
        /// Loop flag for ReadRFID and getServiceStream, cleared by StopReadingRFID.
        /// </summary>
        private bool isRunnning;

        private string deviceNameAddress;
        private string deviceName;
        private string deviceAddress;
        private string serviceNameAddress;
        private string serviceName;
        private string serviceAddress;

        public RFIDReaderAllflexWand(frmMain tempForm)
		{
			this.tempForm = tempForm;
		}
        /// <summary>
        /// This method will look for any error in setting up Bluetooth connection.
        /// </summary>
        /// <returns> true if initialization error exists</returns>
        public bool initializeError()
        {
            bool initError = false;
            try
            {
                deviceNameAddress = Configurations.CurrentBluetoothDevice;
                // Each setting is split at its last space: for "Serial Port 1F" the name is
                // "Serial Port" and the address is "1F", which connectToDevice parses as hex 31. A
                // value with no space makes Substring throw, and the catch reports that as an init
                // error.
                deviceName = deviceNameAddress.Substring(0, deviceNameAddress.LastIndexOf(" "));
                deviceAddress = deviceNameAddress.Substring(deviceNameAddress.LastIndexOf(" ") + 1);

                serviceNameAddress = Configurations.CurrentBluetoothService;
                serviceName = serviceNameAddress.Substring(0, serviceNameAddress.LastIndexOf(" "));
                serviceAddress = serviceNameAddress.Substring(serviceNameAddress.LastIndexOf(" ") + 1);

                // The method returns true on error, so the connect result is inverted.
                initError = !connectToDevice();
            }
            catch (Exception)
            {
                initError = true;
            }
            return initError;
        }

        /// <summary>
        /// This methods connects the mobile to the bluetooth device.
        /// </summary>
        /// <returns></returns>
        private bool connectToDevice()
        {
            try
            {
                // Uses the first Bluetooth network from the manager; any failure here or in the
                // service connect is reported only as false.
                myDevice = Manager.GetManager().Networks[0].ConnectDevice(new Address(deviceAddress), deviceName);
                myService = myDevice.ConnectService(int.Parse(serviceAddress, System.Globalization.NumberStyles.HexNumber), serviceName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// This methods starts reading the RFID tags using allflex wand.
        /// </summary>
        public void StartReadingRFID()
        {
            // ReadRFID loops with sleeps until isRunnning is cleared, so this call does not return
            // until reading stops and has to run off the UI thread.
            isRunnning = true;
            ReadRFID();
        }

        /// <summary>
        /// This method stops the reading of rfid tags.
        /// </summary>
        public void StopReadingRFID()
        {
            isRunnning = false;

            ServiceStream streamToClose = serviceStream;
            serviceStream = null;
            if (streamToClose != null)
            {
                try
                {
                    streamToClose.Close();
                }
                catch (Exception)
                {
                }
            }
            myService = null;
            myDevice = null;

            CommonLibrary.Configurations.currentRFIDDevice = null;
        }
        /// <summary>
        /// This method reads the RFID tags is triggered in a separate thread. It will be continued to execute until the user stops reading the tags.
        /// </summary>
        public void ReadRFID()
        {
            byte[] readData = new byte[1];
            string convertedReadData = "";
            string currentReadData = "";
            int numberOfAsciiValues = 0;
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            // Blocks and retries until a stream is obtained or reading is stopped.
            serviceStream = getServiceStream();
            while (isRunnning)
            {
                bool canRead = true;
                try
                {
                    // If CanRead throws or returns false, a fresh stream is fetched before
                    // reading.
                    canRead = serviceStream.CanRead;
                }
                catch (Exception ex)
                {
                    canRead = false;
                }

                if (!canRead)
                    serviceStream = getServiceStream();

                numberOfAsciiValues = 0;
                currentReadData = "";
                // One tag is assembled from as many reads as needed until 15 nonzero bytes have
                // been counted in total; for example, reads with 9 and then 6 nonzero bytes end
                // the loop after the second read.
                while (numberOfAsciiValues < m_buffer.Length)
                {
                    try
                    {
                        serviceStream.Read(m_buffer, 0, m_buffer.Length);
                    }
                    catch (ObjectDisposedException)
                    {
                    	// A disposed stream stops reading altogether and leaves the inner loop;
                    	// any other read error discards the partial text and leaves it, and the
                    	// outer loop tries again.
                    	tempForm.message(Language.GetString("Unable2ConnectBT"));
                        StopReadingRFID();
                        break;
                    }
                    catch (Exception ex)
                    {
                        currentReadData = "";
                        break;
                    }

                    foreach (Byte val in m_buffer)
                    {
                        if (val != 0)
                            numberOfAsciiValues++;
                    }

                    convertedReadData = encoding.GetString(m_buffer, 0, m_buffer.Length);
                    for (int i = 0; i < convertedReadData.Length; i++)
                    {
                        // NUL, LF and CR are dropped here and spaces are removed below, so only
                        // tag characters build up.
                        if (convertedReadData[i] != 0 && convertedReadData[i] != 10 && convertedReadData[i] != 13)
                        {
                            currentReadData += convertedReadData[i];
                        }
                    }
                    // Zeroing keeps bytes from this read from being counted or decoded again when
                    // the next read returns fewer bytes.
                    for (int i = 0; i < m_buffer.Length; i++)
                    {
                        m_buffer[i] = 0;
                    }

                    currentReadData = currentReadData.Replace(" ", "");

                    System.Threading.Thread.Sleep(200);
                }

                // Only non-empty text is passed on, through Invoke, so the store delegate runs on
                // the UI thread.
                if (currentReadData != "")
                {
                    tempForm.showedBluetootherrMsg = false;
                    tempForm.Invoke(tempForm.deletegateStoreRFID, currentReadData);
                }
                // Pauses between tags before the next cycle.
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// This method returns the service stream from which rfid tags are read.
        /// </summary>
        /// <returns></returns>
        private ServiceStream getServiceStream()
        {
            ServiceStream tempServiceStream = null;
            while (tempServiceStream == null && isRunnning)
            {
                try
                {
                    // Ordinary errors are retried every 2.5 seconds; a BlueToolsException instead
                    // shows a message, stops reading and returns null.
                    tempServiceStream = myService.Stream;
                }
                catch (BlueToolsException)
                {
                	tempForm.message(Language.GetString("Unable2ConnectBT"));
                    StopReadingRFID();
                    return null;
                }
                catch (Exception)
                {
                    System.Threading.Thread.Sleep(2500);
                }
            }
            return tempServiceStream;
        }
    }
}
