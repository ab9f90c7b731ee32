/*
 * Tests the synchronization settings of dlgMaintenanceTool, kept in ExportFilePath.xml beside the
 * application, and the automatic export and sync that read them. The constructor saves the file's
 * content, and Dispose writes it back, or deletes the file if there was none. Dialogs are driven
 * through reflection, and any message box is closed by ClosingMessageBoxes.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using DataAccessLayer;
using HDM;
using Xunit;
using static Tests.Manager.PcDatabase;

namespace Tests.Manager
{
    [Collection("SQL Server stand-in")]
    public class SettingsTests : HdmTest
    {
        readonly string settingsFile = Application.StartupPath + "\\ExportFilePath.xml";
        readonly string before;

        readonly Tests.SqlServer.SqlServerFixture server;

        public SettingsTests(Tests.SqlServer.SqlServerFixture server)
        {
            this.server = server;
            before = File.Exists(settingsFile) ? File.ReadAllText(settingsFile) : null;
        }

        public override void Dispose()
        {
            base.Dispose();
            if (before == null) File.Delete(settingsFile); else File.WriteAllText(settingsFile, before);
        }

        /// <summary>
        /// Calls the Load handler directly, so the dialog reads the saved settings without being
        /// shown.
        /// </summary>
        static dlgMaintenanceTool Loaded()
        {
            dlgMaintenanceTool tool = new dlgMaintenanceTool();
            Click(tool, "dlgMaintenanceTool_Load");
            return tool;
        }

        /// <summary>
        /// Chooses automatic generation with saving to a folder, then saves and closes the box that
        /// follows.
        /// </summary>
        void SaveAutoExportTo(string path)
        {
            dlgMaintenanceTool tool = new dlgMaintenanceTool();
            Field<RadioButton>(tool, "rdbautogenerate").Checked = true;
            Field<CheckBox>(tool, "chkSaveTo").Checked = true;
            Field<TextBox>(tool, "txtsave").Text = path;
            ClosingMessageBoxes(() => Click(tool, "btnSave_Click"));
        }

        [Fact]
        public void SavedSynchronizationSettingsLoadBack()
        {
            // A folder name with a space and an ampersand is expected to come back unchanged, and
            // saving is expected to create the folder.
            string htf = Path.Combine(folder, "htf & pdf");
            SaveAutoExportTo(htf);

            dlgMaintenanceTool tool = Loaded();
            Assert.True(Field<RadioButton>(tool, "rdbautogenerate").Checked);
            Assert.True(Field<CheckBox>(tool, "chkSaveTo").Checked);
            Assert.False(Field<CheckBox>(tool, "chkPostTo").Checked);
            Assert.Equal(htf, Field<TextBox>(tool, "txtsave").Text);
            Assert.True(Directory.Exists(htf));
        }

        [Fact]
        public void AValidSavePathIsNotCalledInvalidWhenTheFtpDetailsAreRefused()
        {
            dlgMaintenanceTool tool = new dlgMaintenanceTool();
            Field<RadioButton>(tool, "rdbautogenerate").Checked = true;
            Field<CheckBox>(tool, "chkPostTo").Checked = true;
            Field<CheckBox>(tool, "chkSaveTo").Checked = true;
            Field<TextBox>(tool, "txtsave").Text = Path.Combine(folder, "htf");

            bool valid = true;
            // The one box is the FTP site's: its details are empty.
            Assert.Single(ClosingMessageBoxes(() => valid = Call<bool>(tool, "Check_Form")));
            Assert.False(valid);
        }

        [Fact]
        public void AutoExportWritesTheFileToTheChosenFolder()
        {
            server.CreateHDMDatabase("1");
            // A FARM row and one received event with status 1 give the export something to write.
            Execute("INSERT INTO FARM (number,name,zerodate,hsf_count,hsf_count_guid) VALUES ('1','Farm','20200101',1,'6F9619FF-8B86-D011-B42D-00C04FC964FF')");
            Execute("INSERT INTO BH_EVENTS (identity_id,is_female,event_date,event_type,status,is_deleted,is_updated,creation_date,xml_event_fields) VALUES ('S1',1,'20240210',287,1,0,0,'20240210','<Event><Note>Thin</Note></Event>')");
            string htf = Path.Combine(folder, "htf");
            SaveAutoExportTo(htf);

            // What a sync runs after processing the received events.
            ClosingMessageBoxes(() => new dlgMaintenanceTool().ExportHTF(0));

            // Exactly one file matching Farm*.htf is expected, holding the single event line.
            string[] files = Directory.GetFiles(htf, "Farm*.htf");
            Assert.Single(files);
            Assert.Equal("S1,287,20240210,\"Thin\",\"\",\"\"", File.ReadAllText(files[0]).Trim());
        }

        [Fact]
        public void ASyncWithAutoExportToFtpOnlyIsNotStoppedByTheEmptySavePath()
        {
            server.CreateHDMDatabase("1");
            Execute("INSERT INTO BH_ORIG_EVENTS (transaction_id,is_female,event_date,event_type,status,is_deleted,is_updated,creation_date,xml_event_fields) VALUES (1,1,'20240210',287,1,0,0,'20240210','<Event/>')");
            // Settings with automatic generation and posting on, saving off, and an empty
            // SavePath.
            File.WriteAllText(settingsFile, "<htf><AutoGenerateHTF>1</AutoGenerateHTF><Save>0</Save><SavePath></SavePath><Post>1</Post><PostType>0</PostType></htf>");

            using (frmMain main = new frmMain())
                ClosingMessageBoxes(() => Click(main, "synchronizeAll_Click"));

            // The sync went past the folder step: it emptied the previous sync's table.
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM BH_ORIG_EVENTS")));
        }
    }
}
