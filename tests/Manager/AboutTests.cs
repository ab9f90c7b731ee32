/*
 * Tests the manager's About dialog and license check against a license file moved into the test's
 * temporary folder. The constructor points About.licenseFile there, and Dispose restores the saved
 * path after the base class cleans up.
 */
using System.IO;
using System.Windows.Forms;
using CommonLibrary;
using HDM;
using Xunit;
using static Tests.Manager.PcDatabase;

namespace Tests.Manager
{
    [Collection("SQL Server stand-in")]
    public class AboutTests : HdmTest
    {
        readonly string licenseFile = About.licenseFile;

        public AboutTests()
        {
            About.licenseFile = Path.Combine(folder, "license.key");
        }

        public override void Dispose()
        {
            base.Dispose();
            About.licenseFile = licenseFile;
        }

        [Fact]
        public void AboutShowsTheMacAddressAndRefusesRegistration()
        {
            using (frmMain main = new frmMain())
            using (About about = new About(main))
            {
                // The MAC label must contain what GetMACAddress returns. The key ABCD-EFGH is
                // expected to be refused with the Key_Invalid message, and no license file is
                // written.
                Assert.Contains(About.GetMACAddress(), Field<Label>(about, "lblMac").Text);
                Field<TextBox>(about, "txtKey").Text = "ABCD-EFGH";
                Click(about, "btnRegister_Click");

                Assert.Equal(commonFunctions.GetLicenseKeyErrorMessage(Enumerations.LICENSE_KEY_ERROR.Key_Invalid), Field<Label>(about, "lblMessage").Text);
                Assert.False(File.Exists(About.licenseFile));
            }
        }

        [Fact]
        public void TheLicenceIsMissingWithoutARecordAndInvalidWithOne()
        {
            Enumerations.LICENSE_KEY_ERROR error = Enumerations.LICENSE_KEY_ERROR.None;
            // With no file the check fails with File_Missing. Once a key is written to the file,
            // the check fails with Key_Invalid instead.
            Assert.False(About.checkLicenseValid(ref error));
            Assert.Equal(Enumerations.LICENSE_KEY_ERROR.File_Missing, error);

            File.WriteAllText(About.licenseFile, "ABCD-EFGH");
            Assert.False(About.checkLicenseValid(ref error));
            Assert.Equal(Enumerations.LICENSE_KEY_ERROR.Key_Invalid, error);
        }
    }
}
