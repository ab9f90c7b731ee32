using System.ComponentModel;
using System.IO.Ports;
using System.Windows.Forms;


namespace HDC
{
	/// <summary>
	/// This class handles all communication with Agrident RFID Readers.
	/// Code initialy copied from HDC 1.0 code.
	/// </summary>
	class RFIDReaderAgrident
	{
		frmMain tempForm;
		private SerialPort agridentReader;
		public string oldRFID = "";
		byte[] receiveBuffer = new byte[58];

		public RFIDReaderAgrident(frmMain frm, IContainer ictr)
		{
			tempForm = frm;
			// Open the serial port as a RFID reader
			agridentReader = new SerialPort(ictr);                  // System.IO.Ports namespace

			agridentReader.ReadBufferSize = 32768;
			// Add event handlers for received data
			agridentReader.DataReceived += new SerialDataReceivedEventHandler(agridentReader_DataReceived); // System.IO.Ports namespace
			agridentReader.ErrorReceived += new SerialErrorReceivedEventHandler(agridentReader_ErrorReceived);  // System.IO.Ports namespace
		}

		/// <summary>
		/// Start the reading of the tag
		/// </summary>
		public void startReadingTag()
		{
			if (!agridentReader.IsOpen)
				agridentReader.Open();                  // System.IO.Ports class
			agridentReader.RtsEnable = true;        // System.IO.Ports class  (has to be enabled to read connected to the Savannah)
		}

		/// <summary>
		/// Ends the reading of the tag, disposes the serial port.
		/// </summary>
		public void StopReadingRFIDTag()
		{
			agridentReader.RtsEnable = false;			// System.IO.Ports class
			agridentReader.Close();						// System.IO.Ports class
			agridentReader.Dispose();					// System.IO.Ports class

			CommonLibrary.Configurations.currentRFIDDevice = null;
		}

		/// <summary>
		/// This method will trigger when there are characters in the receivebuffer of the UART port
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void agridentReader_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			string rfidNumber = ParseAgridentRfidPacket();
			StoreRFID(rfidNumber);
		}

		/// <summary>
		/// This method is used in the processing rfidwand packet. It checks if the character is a valid
		/// character or not
		/// </summary>
		/// <param name="rfidValue">rfid tag</param>
		/// <param name="character">character</param>
		private void AddCharacter(ref string rfidValue, char character)
		{
			if (character != 0 && character != '\n' && character != '\r')
				rfidValue += character;
		}

		/// <summary>
		/// This method will parse the rfid reader packet.
		/// </summary>
		/// <returns>rfid tag number</returns>
		private string ParseAgridentRfidPacket()
		{
			bool packetStarted = false;
			bool detectDle = false;
			bool detectEtx = false;
			int packetBegin = 5;
			string value = "";
			string rfidTagValue = "";
			int position = 0;
			int length = 0;

			int bytesRead = agridentReader.Read(receiveBuffer, 0, 58);

			// Each byte represents a character.
			for (int i = 0; i < bytesRead; i++)
			{
				if (!packetStarted)
				{
					if (receiveBuffer[i] == 2)
					{
						packetStarted = true;
						detectDle = false;
						detectEtx = false;
						value = "";
						position = 1;
						length = 15;
					}
					else
					{
						return "";
					}
				}

				switch (receiveBuffer[i])
				{
					case 2:         // STX (start of transmission)
						if (detectDle)
						{
							if (position >= packetBegin)
								AddCharacter(ref value, (char)0x02);
							position++;
							detectDle = false;
						}
						else
						{
							value = "";
							position = 1;
						}
						break;
					case 16:
						if (detectDle)
						{
							if (position >= packetBegin)
								AddCharacter(ref value, (char)0x10);
							position++;
							detectDle = false;
						}
						else
						{
							detectDle = true;
						}
						break;
					case 3:        // ETX (end of transmission)
						if (detectDle)
						{
							if (position >= packetBegin)
								value += (char)0x03;
							position++;
							detectDle = false;
						}
						else
						{
							detectEtx = true;

							if (position > 16)
							{
								if (value.Length > length)  // Length with STX
									rfidTagValue = value.Substring(1, length - 1); // Remove the starting STX
							}
							packetStarted = true;
							detectDle = false;
							detectEtx = false;
							value = "";
							position = 1;
						}
						break;
					default:
						if (position >= packetBegin)
						{
							AddCharacter(ref value, (char)receiveBuffer[i]);
						}
						else
						{
							if (position == 4)
							{
								length = (int)receiveBuffer[i];

								if (length > 5)
									length--;   // Remove one from length because after optimization the range is one less.
							}
						}
						position++;
						detectDle = false;
						break;
				}
			}

			return rfidTagValue;
		}

		/// <summary>
		/// This method will triggered when some error is in the receive data
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void agridentReader_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
		{
			MessageBox.Show(e.ToString());
		}

		void StoreRFID(string rfidNumber)
		{
			if (rfidNumber != "")
			{
				tempForm.Invoke(tempForm.deletegateStoreRFID, rfidNumber);
				oldRFID = rfidNumber;
			}
		}
	}
}
