/*
 * Turns Windows CE device-change messages into card-inserted and card-removed events, through a
 * single hidden message window created on first use.
 */
using System;
using Microsoft.WindowsCE.Forms;

namespace HDC
{
    class DeviceEvents : MessageWindow
    {

        public delegate void CardInsertedHandler(object sender, EventArgs e);
        public delegate void CardRemovedHandler(object sender, EventArgs e);

        private static DeviceEvents instance = null;

        /// <summary>
        /// Creates the window on first access. Its messages are delivered on the thread that
        /// created it, so that thread needs a running message loop.
        /// </summary>
        public static DeviceEvents Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DeviceEvents();
                }
                return instance;
            }
        }

        public static DeviceEvents GetInstance()
        {
            return Instance;
        }

        private DeviceEvents()
        {
        }

        public event CardInsertedHandler CardInsertedEvent;
        public event CardRemovedHandler CardRemovedEvent;

        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m)
        {
            switch (m.Msg)
            {

                // Only arrival and removal-complete notifications raise events; all other messages
                // and device-change codes fall through.
                case 0x0219: //WM_DEVICECHANGE
                    {
                        if (m.WParam.ToInt32() == 0x8000) //DBT_DEVICEARRIVAL
                        {
                            if (CardInsertedEvent != null) CardInsertedEvent(this, new EventArgs());
                        }
                        else if (m.WParam.ToInt32() == 0x8004) // DBT_DEVICEREMOVECOMPLETE
                        {
                            if (CardRemovedEvent != null) CardRemovedEvent(this, new EventArgs());
                        }
                    }
                    break;
            }

            // Always passes the message on, so default processing still happens.
            base.WndProc(ref m);
        }
    }
}
