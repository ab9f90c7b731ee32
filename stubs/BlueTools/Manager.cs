/*
 * Stands in for Franson.BlueTools.Manager and Network, the Bluetooth stack's entry point. There is
 * one network; discovery reports the devices named in the stand-in's configuration file (see
 * Configuration.cs).
 */
namespace Franson.BlueTools
{
    public class Manager
    {
        private static Manager manager;

        public Network[] Networks { get; } = { new Network() };

        public static Manager GetManager()
        {
            if (manager == null)
                manager = new Manager();
            return manager;
        }
    }

    public partial class Network
    {
        public Device[] DiscoverDevices()
        {
            return Configuration.Devices();
        }
    }
}
