/*
 * Stands in for OpenNETCF.Desktop.Communication.RAPI, the ActiveSync link to a docked handheld.
 * A folder plays the device's storage: the environment variable RAPI_DEVICE_FOLDER names it, and a
 * device path such as \windows\dbnetlib.dll is that folder's windows/dbnetlib.dll. The device is
 * present once Connect has run while the folder exists. No program runs on this device, so
 * CreateProcess only checks that the program file is there.
 */
using System;
using System.IO;

namespace OpenNETCF.Desktop.Communication
{
    public class RAPI
    {
        private string root;

        public bool DevicePresent
        {
            get { return root != null; }
        }

        public void Connect()
        {
            string folder = Environment.GetEnvironmentVariable("RAPI_DEVICE_FOLDER");
            root = (folder != null && Directory.Exists(folder)) ? folder : null;
        }

        private string LocalPath(string remotePath)
        {
            if (root == null)
                throw new InvalidOperationException("No device is connected.");
            return Path.Combine(root, remotePath.TrimStart('\\').Replace('\\', Path.DirectorySeparatorChar));
        }

        public bool DeviceFileExists(string remotePath)
        {
            return File.Exists(LocalPath(remotePath));
        }

        public void CopyFileToDevice(string localPath, string remotePath, bool overwrite)
        {
            File.Copy(localPath, LocalPath(remotePath), overwrite);
        }

        public bool CreateProcess(string applicationName, string commandLine)
        {
            if (!DeviceFileExists(applicationName))
                throw new FileNotFoundException("The program is not on the device.", applicationName);
            return true;
        }
    }
}
