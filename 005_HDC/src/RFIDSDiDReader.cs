/*
 * Polls an SDiD card reader for tags and sends each number read to the main form. The constructor
 * subscribes to card-inserted and card-removed events from the shared DeviceEvents window, and
 * checks the registry to learn whether the card is present at start. startReadingTag then loops on
 * the calling thread, reading while the card is present and prompting once while it is absent,
 * until StopReadingRFIDTag clears isRunning. ReadRFIDTags tries the FDX interface before HDX,
 * joins the country code and national code into one digit string and hands it to StoreRFID.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using SDiD121X;

namespace HDC
{
    class RFIDSDiDReader
    {
        #region Variables

        protected static readonly string pleaseInsertSDiD = "Please insert SDiD.";
        protected static readonly string sdidInserted = "SDiD inserted.";
        protected static readonly string searchingForTag = "Searching for tag";
        protected static readonly string tagFound = "Tag found.";
        protected static readonly string readFinished = "Finished.";

        // SDiD Registry Constants
        private enum KeyAccess : uint
        {
            None = 0,
            QueryValue = 0x0001,  //KEY_QUERY_VALUE = 0x0001,
            SetValue = 0x0002,  //KEY_SET_VALUE = 0x0002,
            CreateSubKey = 0x0004,  //KEY_CREATE_SUB_KEY = 0x0004,
            EnumerateSubKeys = 0x0008,  //KEY_ENUMERATE_SUB_KEYS = 0x0008,
            Notify = 0x0010,  //KEY_NOTIFY = 0x0010,
            CreateLink = 0x0020,  //KEY_CREATE_LINK = 0x0020  
        }

        private enum KeyType : uint
        {
            None = 0,
            String = 1,  //REG_SZ
            Dword = 4,  //REG_DWORD
        }

        private static UIntPtr HKCR = new UIntPtr(0x80000000);
        private static UIntPtr HKCU = new UIntPtr(0x80000001);
        private static UIntPtr HKLM = new UIntPtr(0x80000002);
        private static UIntPtr HKU = new UIntPtr(0x80000003);
        /// <summary>
        /// RegOpenKeyEx and RegQueryValueEx return this value on success; IsSDiDInserted compares
        /// every result against it.
        /// </summary>
        private const int ERROR_SUCCESS = 0x0;

        [DllImport("coredll.dll", EntryPoint = "RegOpenKeyEx", SetLastError = true)]
        private static extern int RegOpenKeyEx(UIntPtr hkey, string lpSubKey, uint ulOptions, KeyAccess samDesired, ref UIntPtr phkResult);

        [DllImport("coredll.dll", EntryPoint = "RegQueryValueEx", SetLastError = true)]
        private static extern int RegQueryValueEx(UIntPtr hkey, string lpValueName, IntPtr lpReserved, ref KeyType lpType, byte[] lpData, ref uint lpcbData);

        [DllImport("coredll.dll", EntryPoint = "RegCloseKey", SetLastError = true)]
        private static extern int RegCloseKey(UIntPtr hkey);

        frmMain tempForm;

        /// <summary>
        /// One window is shared by every reader, so each reader constructed adds its own handlers
        /// to the same events.
        /// </summary>
        private DeviceEvents deviceEvents = DeviceEvents.Instance;

        // SDiD variables
        private SDiD121X.FDX fdx;
        private SDiD121X.HDX hdx;
        private bool IsTagAV = false;
                private string oldRFID = String.Empty;

        // SDiD card variables
        private bool warningShown = false;
        /// <summary>
        /// Set at construction from the registry and afterwards only by the card events;
        /// startReadingTag reads it to choose between reading and prompting.
        /// </summary>
        private bool IsCardPresent = false;

        // Process workhorse
        private bool isRunning = true;

        #endregion

        #region Constructor
        public RFIDSDiDReader(frmMain frm)
        {
            tempForm = frm;

            deviceEvents.CardInsertedEvent += new DeviceEvents.CardInsertedHandler(deviceEvents_CardInsertedEvent);
            deviceEvents.CardRemovedEvent += new DeviceEvents.CardRemovedHandler(deviceEvents_CardRemovedEvent);
            // If the registry lookup fails, the reader starts as card-absent and waits for an
            // insert event.
            if (IsSDiDInserted()) IsCardPresent = true;


            fdx = new SDiD121X.FDX();
            hdx = new SDiD121X.HDX();
        }

        #endregion

        #region Start/Stop

        private bool checkIfThreadIsRunning()
        {
            return isRunning;
        }

        /// <summary>
        /// Holds the caller's thread for the whole session. isRunning is checked only at the top of
        /// each pass, so a stop takes effect after the current sleep, which can last up to three
        /// seconds.
        /// </summary>
        public void startReadingTag()
        {
            while (true)
            {
                if (checkIfThreadIsRunning() == false) return;

                if (IsCardPresent == true) 
                {
                    ReadRFIDTags();

                    Thread.Sleep(1000);
                }
                else
                {
                    // The prompt appears once per absence, because warningShown stays true until a
                    // card-removed event resets it.
                    if (warningShown == false)
                    {
                        MessageBox.Show("Please insert the SDiD reader Card", "DorriLix Mobile");
                        warningShown = !warningShown;
                    }

                    Thread.Sleep(3 * 1000);
                }
            }
        }

        /// <summary>
        /// Clearing isRunning ends the loop at its next check; the FDX and HDX objects are released
        /// and the shared current-device setting is cleared.
        /// </summary>
        public void StopReadingRFIDTag()
        {
            isRunning = false;
            deviceEvents.CardInsertedEvent -= new DeviceEvents.CardInsertedHandler(deviceEvents_CardInsertedEvent);
            deviceEvents.CardRemovedEvent -= new DeviceEvents.CardRemovedHandler(deviceEvents_CardRemovedEvent);
            fdx = null;
            hdx = null;
            CommonLibrary.Configurations.currentRFIDDevice = null;
        }

        #endregion

        #region SDiD

        /// <summary>
        /// HDX is queried only when FDX returns anything other than OK; when both fail, nothing is
        /// sent.
        /// </summary>
        private void ReadRFIDTags()
        {
            SDiD121X.ERR ret = (SDiD121X.ERR)0;
            byte[] nic = new byte[SDiD121X.FDX.NIC_SIZE];
            byte[] realNic = new byte[8];
            byte[] trailer = new byte[SDiD121X.FDX.TRAILER_SIZE];
            byte[] uid = new byte[SDiD121X.FDX.UID_SIZE];
            int ctryCode = 0x000;
            int retagType = 0x00;
            int appFlag = 0x00;
            int dataFlag = 0x00;
            int userInfo = 0x000;
            string desiredString = "";

            ret = fdx.IsTagAvailable(uid);
            

            if (ret == SDiD121X.ERR.NONE)
            {
                fdx.GetLastCountryCode(ref ctryCode);
                fdx.GetLastNIC(nic);
                fdx.GetLastAppFlag(ref appFlag);
                fdx.GetLastDataFlag(ref dataFlag);
                fdx.GetLastRetagCount(ref retagType);
                fdx.GetLastUserInfo(ref userInfo);
                fdx.GetLastTrailer(trailer);

                // realNic holds the NIC bytes in reverse order so that BitConverter.ToUInt64 reads
                // them as one number. This needs NIC_SIZE to be at most 8, and any high bytes left
                // unfilled stay zero.
                for (int i = 0; i < nic.Length; i++)
                {
                    realNic[i] = nic[nic.Length - i - 1];
                }

                // The country code is padded to three digits and the NIC to twelve. For example,
                // code 982 and NIC 123456789 give "982" + "000 123 456 789", and removing the
                // spaces yields "982000123456789". Wider values print all their digits.
                desiredString = String.Format("{0:000}", ctryCode);
                desiredString += String.Format("{0:000 000 000 000}", System.BitConverter.ToUInt64(realNic, 0)).Replace(" ", "");
                StoreRFID(desiredString);
            }
            else
            {
                ret = hdx.IsTagAvailable(uid);

                if (ret == SDiD121X.ERR.NONE)
                {
                    hdx.GetLastCountryCode(ref ctryCode);
                    hdx.GetLastNIC(nic);
                    hdx.GetLastAppFlag(ref appFlag);
                    hdx.GetLastDataFlag(ref dataFlag);
                    hdx.GetLastRetagCount(ref retagType);
                    hdx.GetLastUserInfo(ref userInfo);
                    hdx.GetLastTrailer(trailer);

                    for (int i = 0; i < nic.Length; i++)
                    {
                        realNic[i] = nic[nic.Length - i - 1];
                    }

                    desiredString = String.Format("{0:000}", ctryCode);
                    // Uses the same layout as the FDX branch but without group spaces, so both
                    // interfaces yield identical strings for equal values.
                    desiredString += String.Format("{0:000000000000}", System.BitConverter.ToUInt64(realNic, 0));
                    StoreRFID(desiredString);
                }
            }
        }

        /// <summary>
        /// Invoke waits for the form's handler to finish before oldRFID is updated, so oldRFID
        /// holds the last number the form received.
        /// </summary>
        void StoreRFID(String rfidNumber)
        {
            if (rfidNumber != "")
            {
                tempForm.Invoke(tempForm.deletegateStoreRFID, rfidNumber);
                oldRFID = rfidNumber;
            }
        }

        #endregion

        #region SDiD Events

        /// <summary>
        /// Raised for any device removal the window hears of, not only the SDiD card; clearing
        /// warningShown lets the next pass of startReadingTag prompt again.
        /// </summary>
        void deviceEvents_CardRemovedEvent(object sender, System.EventArgs e)
        {
            IsCardPresent = false;
            warningShown = false;
        }

        /// <summary>
        /// Any device arrival marks the card present; the prompt flag is left as it is.
        /// </summary>
        void deviceEvents_CardInsertedEvent(object sender, System.EventArgs e)
        {
            IsCardPresent = true;
        }

        /// <summary>
        /// Reports the card present only when HKCU\Software\WDI\SDiD has a LoadPath value and the
        /// key that value names can be opened under HKLM. Any call that returns an error code sets
        /// noSDiDDLL, which makes the result false.
        /// </summary>
        private static bool IsSDiDInserted()
        {
            UIntPtr rHandle = UIntPtr.Zero;
            string loadPath = "";
            bool noSDiDDLL = false;
            int retVal = 0;

            try
            {
                retVal = RegOpenKeyEx(HKCU, "Software\\WDI\\SDiD", 0, KeyAccess.None, ref rHandle);

                if (retVal != ERROR_SUCCESS) noSDiDDLL = true;

                if (!noSDiDDLL)
                {
                    byte[] retVData = null;
                    uint datalen = 0;
                    KeyType type = KeyType.None;

                    // The first query passes a null buffer to learn the value's size in bytes; the
                    // second fills a buffer of that size.
                    retVal = RegQueryValueEx(rHandle, "LoadPath", IntPtr.Zero, ref type, null, ref datalen);

                    if (retVal == ERROR_SUCCESS)
                    {
                        retVData = new byte[(long)datalen];
                        retVal = RegQueryValueEx(rHandle, "LoadPath", IntPtr.Zero, ref type, retVData, ref datalen);
                    }

                    if (retVal == ERROR_SUCCESS)
                    {
                        // Registry strings are UTF-16, hence the Unicode decoding of the whole
                        // buffer.
                        loadPath = Encoding.Unicode.GetString(retVData, 0, retVData.Length);
                    }
                    else
                    {
                        noSDiDDLL = true;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (rHandle != UIntPtr.Zero) RegCloseKey(rHandle);
            }


            // Reset so that the finally below closes only a key opened by the second lookup.
            rHandle = UIntPtr.Zero;
            if (!noSDiDDLL)
            {
                try
                {
                    retVal = RegOpenKeyEx(HKLM, loadPath, 0, KeyAccess.None, ref rHandle);

                    if (retVal != ERROR_SUCCESS) noSDiDDLL = true;
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    if (rHandle != UIntPtr.Zero) RegCloseKey(rHandle);
                }
            }

            return !noSDiDDLL;
        }

        #endregion

    }
}
