/*
 * Tests the manager's handheld list: identifiers paired with IP addresses, saved in an XML file
 * and shown as status tiles on frmMain. Each test moves XmlSettings.hhIPsAndIdentsFile into its
 * temporary folder, and Dispose restores it. Lists are written with CreateXMLFile before the form
 * is shown and read back with LoadDataSet. Dialogs are driven by setting their private fields and
 * calling their handlers through reflection.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using HDM;
using Xunit;
using static Tests.Manager.PcDatabase;

namespace Tests.Manager
{
    [Collection("SQL Server stand-in")]
    public class HandheldListTests : HdmTest
    {
        readonly string listFile = XmlSettings.hhIPsAndIdentsFile;
        /// <summary>
        /// The form is created with the test object, before the constructor redirects the list
        /// file, and is disposed in Dispose.
        /// </summary>
        readonly frmMain form = new frmMain();

        public HandheldListTests()
        {
            XmlSettings.hhIPsAndIdentsFile = Path.Combine(folder, "hhIPsAndIdents.xml");
        }

        public override void Dispose()
        {
            base.Dispose();
            form.Dispose();
            XmlSettings.hhIPsAndIdentsFile = listFile;
        }

        // Shows the main window as the start does; its licence box is closed as it opens.
        void Start()
        {
            ClosingMessageBoxes(() => form.Show());
        }

        // Saves a handheld list of identifier and address pairs, then starts with it.
        void StartWith(params string[] identifiersAndAddresses)
        {
            dsHHIdents list = new dsHHIdents();
            for (int i = 0; i < identifiersAndAddresses.Length; i += 2)
                list.HHIdents.Rows.Add(identifiersAndAddresses[i], identifiersAndAddresses[i + 1]);
            XmlSettings.CreateXMLFile(list);
            Start();
        }

        List<string> Tiles()
        {
            // The tiles' texts, in panel order.
            return Field<FlowLayoutPanel>(form, "flpStatusLabels").Controls.Cast<Label>().Select(l => l.Text).ToList();
        }

        static dsHHIdents SavedList()
        {
            dsHHIdents saved = new dsHHIdents();
            XmlSettings.LoadDataSet(saved);
            return saved;
        }

        [Fact]
        public void StartLoadsTheListSortedWithOneGoldTileEachAndTheLicenceDisablesTheToolbar()
        {
            // The rows are saved out of order (B, then A). The tiles are expected sorted as A, B,
            // all gold, with the toolbar disabled.
            StartWith("B", "127.0.0.2", "A", "127.0.0.1");

            Assert.Equal(new[] { "A", "B" }, Tiles());
            Assert.All(Field<FlowLayoutPanel>(form, "flpStatusLabels").Controls.Cast<Label>(), l => Assert.Equal(Color.Gold, l.BackColor));
            Assert.False(Field<ToolStrip>(form, "toolStrip1").Enabled);
        }

        [Fact]
        public void StartWithoutAListCreatesTheFile()
        {
            Start();

            Assert.True(File.Exists(XmlSettings.hhIPsAndIdentsFile));
            Assert.Empty(Tiles());
        }

        [Fact]
        public void AddEditAndDeleteAHandheldSaveTheListAndRefreshTheTiles()
        {
            Start();
            dsHHIdents ds = Field<dsHHIdents>(form, "dsHHIdents");

            // Here true is used to add a handheld, and false with HandheldInfo to edit one.
            dlgAddHandheld add = new dlgAddHandheld(ds, form, true);
            Field<TextBox>(add, "txtIdentifier").Text = "H1";
            Field<TextBox>(add, "txtIPAddress").Text = "127.0.0.1";
            Click(add, "btnSave_Click");
            Assert.Equal(new[] { "H1" }, Tiles());
            // Rows.Find looks a row up by the table's primary key, the identifier.
            Assert.Equal("127.0.0.1", SavedList().HHIdents.Rows.Find("H1")["IP Address"]);

            dlgAddHandheld edit = new dlgAddHandheld(ds, form, false);
            edit.HandheldInfo = new List<string> { "H1", "127.0.0.1" };
            Field<TextBox>(edit, "txtIdentifier").Text = "H2";
            Field<TextBox>(edit, "txtIPAddress").Text = "10.0.0.5";
            Click(edit, "btnSave_Click");
            Assert.Equal(new[] { "H2" }, Tiles());
            Assert.Equal("10.0.0.5", SavedList().HHIdents.Rows.Find("H2")["IP Address"]);
            // Saving the edit renames H1 to H2 instead of adding a row, so one row remains.
            Assert.Equal(1, SavedList().HHIdents.Rows.Count);

            DataGridView grid = Field<DataGridView>(form, "dataGridView1");
            // The delete handler acts on the selected grid row.
            grid.Rows[0].Selected = true;
            Click(form, "tsbDeleteHandheld_Click");
            Assert.Empty(Tiles());
            Assert.Equal(0, SavedList().HHIdents.Rows.Count);
        }

        [Fact]
        public void TestOnlineColoursAnAnsweringHandheldGreenAndAnUnreachableOneRed()
        {
            StartWith("A", "127.0.0.1", "B", "handheld.invalid");

            Click(form, "testAllHandheldsOnline_Click");

            Label[] tiles = Field<FlowLayoutPanel>(form, "flpStatusLabels").Controls.Cast<Label>().ToArray();
            Assert.Equal(Color.Green, tiles[0].BackColor);
            Assert.Equal(Color.Firebrick, tiles[1].BackColor);
            Assert.Equal("One or more IPs are not online.", Field<ToolStripStatusLabel>(form, "toolStripStatusLabel1").Text);
        }

        [Theory]
        [InlineData("", "127.0.0.1")]
        [InlineData("H1", "127.0.0.1")]
        [InlineData("H3", "127.0.0")]
        [InlineData("H3", "300.1.1.1")]
        public void AddRefusesAnEmptyOrRepeatedIdentifierAndAnInvalidAddress(string identifier, string ip)
        {
            Start();
            dsHHIdents ds = Field<dsHHIdents>(form, "dsHHIdents");
            // Adding H1 first makes the second case a repeated identifier. The other cases are an
            // empty identifier, an address with three parts and a part above 255.
            ds.HHIdents.Rows.Add("H1", "127.0.0.1");

            dlgAddHandheld add = new dlgAddHandheld(ds, form, true);
            Field<TextBox>(add, "txtIdentifier").Text = identifier;
            Field<TextBox>(add, "txtIPAddress").Text = ip;
            Click(add, "btnSave_Click");

            // A refused save adds no row, shows a message, and leaves DialogResult other than OK.
            Assert.Equal(1, ds.HHIdents.Rows.Count);
            Assert.NotEqual("", Field<Label>(add, "lblMessage").Text);
            Assert.NotEqual(DialogResult.OK, add.DialogResult);
        }
    }
}
