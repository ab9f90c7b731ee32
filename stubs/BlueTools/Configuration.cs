/*
 * The stand-in's configuration: the file that the environment variable BLUETOOLS_DEVICES names
 * lists the Bluetooth devices in reach, one RFCOMM service a line, as
 *     device address;device name;channel (hex);service name
 * Lines with the same address are one device. No variable or no file: no devices.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Franson.BlueTools
{
    internal static class Configuration
    {
        internal static Device[] Devices()
        {
            var devices = new List<Device>();
            string path = Environment.GetEnvironmentVariable("BLUETOOLS_DEVICES");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return devices.ToArray();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Split(';');
                if (f.Length < 4)
                    continue;
                RemoteDevice device = (RemoteDevice)devices.Find(d => d.Address.ToString() == f[0]);
                if (device == null)
                {
                    device = new RemoteDevice(f[1], new Address(f[0]));
                    devices.Add(device);
                }
                device.services.Add(new Service(f[3], f[0] + ":" + f[2]));
            }
            return devices.ToArray();
        }
    }
}
