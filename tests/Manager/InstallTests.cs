/*
 * Tests installing cab files on a device through frmMain's menu handlers. RAPI_DEVICE_FOLDER names
 * a folder that takes the device's place, and tests that expect a device create it with
 * windows\wceload.exe inside. Cab files are written next to the HDM assembly and deleted in
 * Dispose, which also restores the variable. ClosingMessageBoxes closes each modal box as it opens
 * and returns their titles for checking.
 */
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
        /// <summary>
        /// The cab is expected beside frmMain's assembly.
        /// </summary>
        readonly string cab = Path.Combine(Path.GetDirectoryName(typeof(frmMain).Assembly.Location), "NETCFv2.wm.armv4i.cab");
        /// <summary>
        /// The variable's value before the test, restored in Dispose.
        /// </summary>
        readonly string deviceFolder = Environment.GetEnvironmentVariable("RAPI_DEVICE_FOLDER");

        public override void Dispose()
        {
            base.Dispose();
            Environment.SetEnvironmentVariable("RAPI_DEVICE_FOLDER", deviceFolder);
            File.Delete(cab);
            File.Delete(Path.Combine(Path.GetDirectoryName(cab), "sql.ppc.wce5.armv4i.CAB"));
            File.Delete(Path.Combine(Path.GetDirectoryName(cab), "pcmobile.CAB"));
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
            // The device folder is named but never created.
            Environment.SetEnvironmentVariable("RAPI_DEVICE_FOLDER", Path.Combine(folder, "device"));

            using (frmMain main = new frmMain())
                Assert.Equal(new[] { "No Device Present" }, ClosingMessageBoxes(() => Click(main, "compactFrameworkToolStripMenuItem_Click")));
        }

        [Fact]
        public void AnInstallThatNeverCompletesOnTheDeviceCanBeStopped()
        {
            string device = Path.Combine(folder, "device"), exeFolder = Path.GetDirectoryName(cab);
            Directory.CreateDirectory(Path.Combine(device, "windows"));
            File.WriteAllText(Path.Combine(device, "windows", "wceload.exe"), "");
            File.WriteAllText(Path.Combine(exeFolder, "sql.ppc.wce5.armv4i.CAB"), "sql");
            File.WriteAllText(Path.Combine(exeFolder, "pcmobile.CAB"), "app");
            Environment.SetEnvironmentVariable("RAPI_DEVICE_FOLDER", device);

            // Neither the SQL client nor, once it is there, the application ever gets installed:
            // each wait ends when its question is cancelled.
            using (frmMain main = new frmMain())
            {
                // On the first run, with no windows\dbnetlib.dll on the device, the application
                // cab is not copied. Once that file exists, the second run copies pcmobile.CAB.
                Assert.Equal(new[] { "Installing..." }, ClosingMessageBoxes(() => Click(main, "dorriLixMobileToolStripMenuItem_Click")));
                Assert.False(File.Exists(Path.Combine(device, "pcmobile.CAB")));
                File.WriteAllText(Path.Combine(device, "windows", "dbnetlib.dll"), "");
                Assert.Equal(new[] { "Installing..." }, ClosingMessageBoxes(() => Click(main, "dorriLixMobileToolStripMenuItem_Click")));
                Assert.Equal("app", File.ReadAllText(Path.Combine(device, "pcmobile.CAB")));
            }
        }
    }
}
