/*
 * Drives the handheld's configuration dialog the way a user would. A new supervisor is signed on,
 * then a date format, a language, the wand kind and a Bluetooth device and service are chosen
 * through the dialog's private controls and handlers. The save is then checked in
 * Configurations.txt and in that supervisor's SUPERVISORS row. Every static setting the dialog can
 * change, and the signed-on operator, is copied first and put back in finally, and
 * KeepSettingsFile restores the file. Later tests in the same process therefore see the settings
 * unchanged.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CommonLibrary;
using ControlLibrary;
using DataAccessLayer;
using Xunit;

namespace Tests.Screens
{
    [Collection("Handheld database")]
    public class ConfigurationTests
    {
        [Fact]
        public void ChosenWandAndDateFormatAreSaved()
        {
            // A fresh name, so this row cannot collide with a supervisor left in the database by
            // an earlier run.
            string name = HandheldDb.NewIdentity("cf");
            HandheldDb.Run("insert into SUPERVISORS (operator_name, password, allow_delete, language) values (@p0, 'x', 1, 'en-US')", name);
            string devices = Path.GetTempFileName();
            // One semicolon-separated device entry; the saved values asserted below are built from
            // its fields.
            File.WriteAllText(devices, "00A0962E1F25;Wand 1;1;Serial Port\n");
            string dateFormat = Configurations.DateFormat, rfid = Configurations.RFIDDevice, language = Configurations.CurrentLanguage;
            string btDevice = Configurations.CurrentBluetoothDevice, btService = Configurations.CurrentBluetoothService;
            string signedOn = Operator.SignOnOperator;
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configurations.txt");
            // Set before btSearchDevice_Click runs, so the search has this one-entry list to
            // offer; cleared again in finally.
            Environment.SetEnvironmentVariable("BLUETOOLS_DEVICES", devices);
            try
            {
                using (HandheldDb.KeepSettingsFile())
                {
                    Operator.SignOnOperator = name;
                    dlgConfiguration dlg = new dlgConfiguration();
                    dlg.Show();
                    HandheldDb.Field<ComboBox>(dlg, "cbxDateFormats").SelectedIndex = 1;
                    HandheldDb.Field<ComboBox>(dlg, "cbLanguage").SelectedIndex = 1;
                    HandheldDb.Field<RadioButton>(dlg, "rdAllFlexWand").Checked = true;
                    HandheldDb.Call(dlg, "btSearchDevice_Click");
                    // Picking the device at index 1 and its service at index 1 is what yields the
                    // two Bluetooth lines asserted below.
                    HandheldDb.Field<ComboBox>(dlg, "cbDevices").SelectedIndex = 1;
                    HandheldDb.Field<ComboBox>(dlg, "cbServices").SelectedIndex = 1;
                    HandheldDb.Call(dlg, "btSave_Click");
                    dlg.Close();

                    string saved = File.ReadAllText(file);
                    Assert.Contains("DateFormat=dd/MM/yy", saved);
                    Assert.Contains("RFIDDevice=1", saved);
                    Assert.Contains("CurrentBluetoothDevice=Wand 1 00A0962E1F25", saved);
                    Assert.Contains("CurrentBluetoothService=Serial Port 1", saved);
                    // The language index chosen above is saved against the signed-on operator in
                    // the database, not in the settings file.
                    Assert.Equal("fr", HandheldDb.Run("select language from SUPERVISORS where operator_name = @p0", name));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("BLUETOOLS_DEVICES", null);
                File.Delete(devices);
                Configurations.DateFormat = dateFormat; Configurations.RFIDDevice = rfid; Configurations.CurrentLanguage = language;
                Configurations.CurrentBluetoothDevice = btDevice; Configurations.CurrentBluetoothService = btService;
                Operator.SignOnOperator = signedOn;
            }
        }
    }
}
