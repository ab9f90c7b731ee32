/*
 * Stands in for Microsoft.WindowsCE.Forms.MessageWindow and Message, a hidden window that receives
 * Windows CE messages. This host sends no device messages, so WndProc is only called by code that
 * passes a Message to it itself.
 */
using System;

namespace Microsoft.WindowsCE.Forms
{
    public struct Message
    {
        public IntPtr HWnd;
        public int Msg;
        public IntPtr WParam;
        public IntPtr LParam;
        public IntPtr Result;
    }

    public class MessageWindow
    {
        protected virtual void WndProc(ref Message m)
        {
        }
    }
}
