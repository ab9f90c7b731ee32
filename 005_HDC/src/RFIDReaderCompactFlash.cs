/*
 * Reads tag numbers from a serial reader on COM1 at 9600 baud, 8 data bits, no parity and one stop
 * bit, and hands each accepted number to the main form. Data arrives through reader_DataReceived,
 * which collects a burst of bytes, keeps only letters and digits, and trims the result to a tag
 * number. StoreRFID then passes that number across to the form's thread. startReadingTag opens a
 * fresh port with the same settings, and StopReadingRFIDTag closes whichever port the field holds.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.IO.Ports;

namespace HDC
{
    class RFIDReaderCompactFlash
    {
        frmMain tempForm;
        SerialPort compactFlash = null;
        byte[] receiveBuffer = new byte[58];
        public string oldRFID = "";
        /// <summary>
        /// Opens the port as soon as the object is built, with one-second read and write timeouts,
        /// so it is already receiving before startReadingTag is called; a failure to open throws
        /// from the constructor.
        /// </summary>
        public RFIDReaderCompactFlash(frmMain frm, System.ComponentModel.IContainer ictr)
        {
            tempForm = frm;
            compactFlash = new SerialPort("COM1", 9600, Parity.None, 8, StopBits.One);
            compactFlash.Handshake = Handshake.None;
            compactFlash.RtsEnable = true;
            compactFlash.ReadTimeout = 1000;
            compactFlash.WriteTimeout = 1000;
            // A threshold of one raises DataReceived as soon as the first byte of a message
            // arrives.
            compactFlash.ReceivedBytesThreshold = 1;
            compactFlash.DataReceived += new SerialDataReceivedEventHandler(reader_DataReceived);
            compactFlash.Open();

            if (compactFlash.IsOpen)
            {
                compactFlash.DtrEnable = true;
            }
        }
        void CompactFlashReaderInit()
        {
            if (compactFlash != null && compactFlash.IsOpen)
            {
                return;
            }
            compactFlash = new SerialPort("COM1", 9600, Parity.None, 8, StopBits.One);
            compactFlash.Handshake = Handshake.None;
            compactFlash.RtsEnable = true;
            compactFlash.ReceivedBytesThreshold = 1;
            compactFlash.DataReceived += new SerialDataReceivedEventHandler(reader_DataReceived);
            compactFlash.Open();

            if (compactFlash.IsOpen)
            {
                compactFlash.DtrEnable = true;
            }
        }
        /// <summary>
        /// Runs on the port's event thread. Sleeping 200 ms first lets the rest of the message
        /// arrive, so one Read sees it whole. The buffer is new and zero-filled, so slots Read does
        /// not fill decode to NUL characters, and the regex strips these along with spaces and line
        /// ends.
        /// </summary>
        void reader_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            Thread.Sleep(200);
            String data = "";
            
            byte[] bytes = new byte[125];
            compactFlash.Read(bytes, 0, bytes.Length);
            data = Encoding.ASCII.GetString(bytes, 0, bytes.Length);
            
            String replaceData = string.Empty;
            Regex formatData = new Regex("[^A-Za-z0-9]");
            String data_1 = formatData.Replace(data, string.Empty);


            
            // Cleaned strings of 2 to 14 characters are dropped. A string longer than 15 drops a
            // leading '0' and keeps the next 15, e.g. "0982000123456789" gives "982000123456789";
            // without a leading '0' it keeps the first 15. A string of exactly 15 passes
            // unchanged.
            if (data_1.Length > 1)
            {
                if (data_1.Length > 15)
                {
                    if (data_1[0].ToString() == "0")
                    {
                        StoreRFID(data_1.Substring(1, 15));
                    }
                    else
                    {
                        StoreRFID(data_1.Substring(0, 15));
                    }
                }
                else if (data_1.Length >= 15)
                {
                    StoreRFID(data_1);
                }
            }
        }
        public void startReadingTag()
        {
            CompactFlashReaderInit();
        }
        public void StopReadingRFIDTag()
        {
            compactFlash.Close();
        }

        void compactFlash_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            String indata = compactFlash.ReadExisting();

            if (indata.Length > 10)
            {
                StoreRFID(indata);
            }
        }
        void compactFlash_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            MessageBox.Show(e.ToString());
        }

        /// <summary>
        /// Control.Invoke runs the form's delegate on the UI thread and waits for it to return;
        /// empty strings are never sent.
        /// </summary>
        void StoreRFID(String rfidNumber)
        {
            if (rfidNumber != "")
            {
                tempForm.Invoke(tempForm.deletegateStoreRFID, rfidNumber);
            }
        }
    }
}
