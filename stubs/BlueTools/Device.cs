/*
 * Stands in for Franson.BlueTools.Device, RemoteDevice, Service and ServiceType: a discovered
 * Bluetooth device and the services it offers, as the stand-in's configuration file names them.
 */
using System.Collections.Generic;

namespace Franson.BlueTools
{
    public enum ServiceType
    {
        RFCOMM
    }

    public class Device
    {
        public string Name { get; }
        public Address Address { get; }

        public Device(string name, Address address)
        {
            Name = name;
            Address = address;
        }
    }

    public partial class RemoteDevice : Device
    {
        internal readonly List<Service> services = new List<Service>();

        public RemoteDevice(string name, Address address) : base(name, address)
        {
        }

        public Service[] DiscoverServices(ServiceType type)
        {
            return services.ToArray();
        }
    }

    public class Service
    {
        public string Name { get; }
        /// <summary>"device address:channel", the channel in hex.</summary>
        public string Address { get; }

        public Service(string name, string address)
        {
            Name = name;
            Address = address;
        }
    }
}
