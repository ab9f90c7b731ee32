/*
 * Checks three CommonLibrary services: a saved setting that survives a reload of the
 * Configurations class, XML escaping helpers that round-trip text and turn null into an empty
 * string, and Language text that falls back to the key itself when no resource matches.
 */
using System;
using System.IO;
using CommonLibrary;
using Xunit;

namespace Tests.Common
{
    public class ConfigurationsTests
    {
        [Fact]
        public void SavedSettingReadsBackAfterRestart()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configurations.txt");
            // Kept so the finally block can restore the file exactly, deleting it if it did not
            // exist before the test.
            string before = File.Exists(file) ? File.ReadAllText(file) : null;
            string date = Configurations.DateFormat;
            try
            {
                Configurations.DateFormat = DateFormats.DDMMYY;
                Configurations.SaveConfiguration();

                // A fresh application domain loads the class anew, as a restarted program does.
                AppDomain restarted = AppDomain.CreateDomain("restart", null, AppDomain.CurrentDomain.SetupInformation);
                try
                {
                    // The lambda runs inside the new domain and returns its reading through
                    // SetData and GetData; portToSendData is read as well, to check that unchanged
                    // settings still load.
                    restarted.DoCallBack(() => AppDomain.CurrentDomain.SetData("read", Configurations.DateFormat + "|" + Configurations.portToSendData));
                    Assert.Equal(DateFormats.DDMMYY + "|" + Configurations.portToSendData, restarted.GetData("read"));
                }
                finally { AppDomain.Unload(restarted); }
            }
            finally
            {
                Configurations.DateFormat = date;
                if (before == null) File.Delete(file); else File.WriteAllText(file, before);
            }
        }

        [Fact]
        public void XmlEscapingRoundTrips()
        {
            string text = "Barn <5> & 'pen' \"A\"";
            string escaped = commonFunctions.changeFromSpecialCharacter(text);
            Assert.DoesNotContain("<", escaped);
            Assert.Equal(text, commonFunctions.changeBackToSpecialCharacter(escaped));
            Assert.Equal("", commonFunctions.changeFromSpecialCharacter(null));
        }

        [Fact]
        public void TextComesFromResourcesAndMissingKeyGivesKey()
        {
            Assert.Equal("Aborted sows", Language.GetString("AbortedSows"));
            Assert.Equal("NoSuchKey", Language.GetString("NoSuchKey"));
        }
    }
}
