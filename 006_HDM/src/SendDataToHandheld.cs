using System;
using System.Drawing;
using System.Net.Sockets;
using CommonLibrary;
using DataAccessLayer;

namespace HDM
{
    /// <summary>
    /// Sends one handheld the command to reload its data from the PC (byte 1) and reads its one
    /// byte reply: 5 turns its tile green, anything else or a failure red. The last thread to
    /// finish re-enables the main window's toolbar and menu.
    /// </summary>
    public class SendDataToHandheld
    {
        private static object threadLeftLock = new object();
        private frmMain form;
        private string ip;
        private string identifier;

        public SendDataToHandheld(frmMain form, string ip, string identifier)
        {
            this.form = form;
            this.ip = ip;
            this.identifier = identifier;
        }

        public void SendTheData()
        {
            int readByte = 9;
            try
            {
                TcpClient clnt = new TcpClient(ip, Configurations.portToSendData);
                NetworkStream netstr = clnt.GetStream();
                netstr.WriteByte(1);
                readByte = netstr.ReadByte();
                netstr.Close();
                clnt.Close();
                Logger.log2file("SendDataToHandheld", "SendTheData", "Data sent to " + identifier + " (" + ip + ") reply " + readByte);
            }
            catch (Exception ex)
            {
                Logger.log2file("SendDataToHandheld", "SendTheData", "Error sending data to " + identifier + " (" + ip + ") Message : " + ex.Message);
            }

            form.Invoke(form.handheldStatus, identifier, readByte == 5 ? Color.Green : Color.Firebrick);
            lock (threadLeftLock)
            {
                if (--frmMain.threadLeft == 0)
                    form.Invoke(form.enableToolbar);
            }
        }
    }
}
