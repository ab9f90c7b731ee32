/*
 * Stands in for the rugged reader's SDK (namespace RFID: RFIDModule, its events and argument
 * types, Helper). BeginOpen connects at once; after BeginReceiving, each line taken from the tag
 * file (see TagFile.cs) is the reader's raw data written as hex digits, raised as
 * ModuleDataReceivedEvent on the receive thread. Close ends the receive thread. The connection is
 * never lost and the module never goes to standby, so those two events stay silent.
 */
using System;
using System.Threading;

namespace RFID
{
    public class RFIDModule
    {
        public enum RFModes { Default, Livestock, Custom }
        public enum ModuleConnectionState { Closed, Open }

        public delegate void ModuleDataReceived(object sender, DataEventArgs e);
        public delegate void ModuleOpened(object sender, ModuleOpenEventArgs e);
        public delegate void ModulePowerStateChanged();
        public delegate void ModuleConnectionStateChanged(ConnectionStateChangedArgs e);
        public delegate void ModuleReceiveThreadExceptionOccurred(ReceiveThreadExceptionsEventargs e);

        public event ModuleDataReceived ModuleDataReceivedEvent;
        public event ModuleOpened ModuleOpenedEvent;
        public event ModulePowerStateChanged ModulePowerStateChangedEvent;
        public event ModuleConnectionStateChanged ModuleConnectionStateChangedEvent;
        public event ModuleReceiveThreadExceptionOccurred ModuleReceiveThreadExceptionOccurredEvent;

        volatile Thread receiver;

        public bool Connected { get; private set; }

        public void SetBTState(bool on) { }

        public void PreventDeviceSleep() { }

        public void StartReadTimeOut() { }

        public void BeginOpen()
        {
            Connected = true;
            new Thread(() => ModuleOpenedEvent?.Invoke(this, new ModuleOpenEventArgs { Connected = true })) { IsBackground = true }.Start();
        }

        public void BeginReceiving()
        {
            receiver = new Thread(Receive) { IsBackground = true };
            receiver.Start();
        }

        public void Close()
        {
            Connected = false;
            receiver = null;
        }

        void Receive()
        {
            try
            {
                while (receiver == Thread.CurrentThread)
                {
                    string hex = TagFile.Take();
                    if (!string.IsNullOrEmpty(hex))
                        ModuleDataReceivedEvent?.Invoke(this, new DataEventArgs { RawData = Helper.ConvertHexStringToByte(hex) });
                    Thread.Sleep(200);
                }
            }
            catch (Exception)
            {
                ModuleReceiveThreadExceptionOccurredEvent?.Invoke(new ReceiveThreadExceptionsEventargs());
            }
        }
    }

    public class DataEventArgs : EventArgs
    {
        public byte[] RawData;
    }

    public class DataSendEventArgs : EventArgs
    {
        public bool SendSuccesfull;
    }

    public class ModuleOpenEventArgs : EventArgs
    {
        public bool Connected;
        public string ConnectionError;
    }

    public class ConnectionStateChangedArgs : EventArgs
    {
        public RFIDModule.ModuleConnectionState ConnectionState;
    }

    public class ReceiveThreadExceptionsEventargs : EventArgs
    {
    }

    public class ReceivedMessage
    {
        public enum MessageType { Error, Data }
        public MessageType TypeOfMessage;
    }

    public static class Helper
    {
        public static string ConvertByteToHexString(byte[] data)
        {
            return BitConverter.ToString(data).Replace("-", "");
        }

        /// <summary>Hex digits to bytes; an odd count is read with a leading 0.</summary>
        internal static byte[] ConvertHexStringToByte(string hex)
        {
            if (hex.Length % 2 == 1)
                hex = "0" + hex;
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
                data[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            return data;
        }
    }
}
