using System;
using System.IO;
using HDM;
using Xunit;
using static Tests.Manager.PcDatabase;

namespace Tests.Manager
{
    /// <summary>
    /// Install via ActiveSync, through the RAPI stand-in: the folder that RAPI_DEVICE_FOLDER names
    /// plays the device's storage.
    /// </summary>
    [Collection("SQL Server stand-in")]
    public class InstallTests : HdmTest
    {
        readonly string cab = Path.Combine(Path.GetDirectoryName(typeof(frmMain).Assembly.Location), "NETCFv2.wm.armv4i.cab");
        readonly string deviceFolder = Environment.GetEnvironmentVariable("RAPI_DEVICE_FOLDER");

        public override void Dispose()
        {
            base.Dispose();
            Environment.SetEnvironmentVariable("RAPI_DEVICE_FOLDER", deviceFolder);
            File.Delete(cab);
        }

        [Fact]
        public void InstallCopiesTheCabToTheDeviceAndReachesItsCompletionMessage()
        {
            string device = Path.Combine(folder, "device");
            Directory.CreateDirectory(Path.Combine(device, "windows"));
            File.WriteAllText(Path.Combine(device, "windows", "wceload.exe"), "");
            File.WriteAllText(cab, "cab");
            Environment.SetEnvironmentVariable("RAPI_DEVICE_FOLDER", device);

            using (frmMain main = new frmMain())
                Assert.Equal(new[] { "Installing..." }, ClosingMessageBoxes(() => Click(main, "compactFrameworkToolStripMenuItem_Click")));
            Assert.Equal("cab", File.ReadAllText(Path.Combine(device, "NETCFv2.wm.armv4i.cab")));
        }

        [Fact]
        public void InstallWithoutADeviceAsksForIt()
        {
            Environment.SetEnvironmentVariable("RAPI_DEVICE_FOLDER", Path.Combine(folder, "device"));

            using (frmMain main = new frmMain())
                Assert.Equal(new[] { "No Device Present" }, ClosingMessageBoxes(() => Click(main, "compactFrameworkToolStripMenuItem_Click")));
        }
    }
}
