/*
 * Stands in for Microsoft.WindowsMobile.Status (SystemState, SystemProperty, ChangeEventArgs,
 * ChangeEventHandler), the Windows Mobile system-state notifications. The connection counts come
 * from this machine's network interfaces that are up (loopback included, since both programs talk
 * over it here); Changed is never raised.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace Microsoft.WindowsMobile.Status
{
    public enum SystemProperty
    {
        ConnectionsNetworkCount,
        ConnectionsModemCount
    }

    public class ChangeEventArgs : EventArgs
    {
    }

    public delegate void ChangeEventHandler(object sender, ChangeEventArgs args);

    public class SystemState
    {
        public event ChangeEventHandler Changed;

        public SystemState(SystemProperty property)
        {
        }

        public static int ConnectionsNetworkCount
        {
            get { return CountUp(false); }
        }

        public static int ConnectionsModemCount
        {
            get { return CountUp(true); }
        }

        static int CountUp(bool modem)
        {
            return NetworkInterface.GetAllNetworkInterfaces().Count(n => n.OperationalStatus != OperationalStatus.Down
                && (n.NetworkInterfaceType == NetworkInterfaceType.Ppp) == modem);
        }
    }
}
