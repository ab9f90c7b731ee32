/*
 * Stands in for the connecting part of Franson.BlueTools that the wand reader uses:
 * Network.ConnectDevice, RemoteDevice.ConnectService, RemoteService, ServiceStream and
 * BlueToolsException. Only a device and channel that the stand-in's configuration names (see
 * Configuration.cs) connect. The stream delivers each line taken from the tag file (see
 * ../RFID/TagFile.cs) as the wand's ASCII text; with no line waiting, Read returns 0 bytes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Franson.BlueTools
{
    public class BlueToolsException : Exception
    {
        public BlueToolsException(string message) : base(message)
        {
        }
    }

    public partial class Network
    {
        public RemoteDevice ConnectDevice(Address address, string name)
        {
            foreach (Device device in DiscoverDevices())
                if (device.Address.ToString() == address.ToString())
                    return (RemoteDevice)device;
            throw new BlueToolsException("Device " + address + " not in reach");
        }
    }

    public partial class RemoteDevice
    {
        public RemoteService ConnectService(int channel, string name)
        {
            foreach (Service service in services)
                if (Convert.ToInt32(service.Address.Substring(service.Address.LastIndexOf(':') + 1), 16) == channel)
                    return new RemoteService(service.Name, service.Address);
            throw new BlueToolsException("Service " + channel + " not offered by " + Address);
        }
    }

    public class RemoteService : Service
    {
        public RemoteService(string name, string address) : base(name, address)
        {
        }

        public ServiceStream Stream { get; } = new ServiceStream();
    }

    public class ServiceStream : Stream
    {
        byte[] pending = new byte[0];

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (pending.Length == 0)
                pending = Encoding.ASCII.GetBytes(TagFile.Take() ?? "");
            int n = Math.Min(count, pending.Length);
            Array.Copy(pending, 0, buffer, offset, n);
            pending = pending.Skip(n).ToArray();
            return n;
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
    }
}
