/*
 * Checks the event pickers. Typing a two-letter code into the keyboard picker selects that event
 * and upper-cases the code. Every item of every category list must also map, through its Tag, to a
 * business object of the same event type.
 */
using System.Linq;
using System.Windows.Forms;
using BusinessLayer.Events;
using CommonLibrary;
using ControlLibrary;
using CustomListviewItems;
using Xunit;

namespace Tests.Screens
{
    [Collection("Handheld database")]
    public class EventPickerTests
    {
        [Fact]
        public void TwoLetterCodeSelectsItsEvent()
        {
            using (Form form = new Form())
            {
                KeyboardEventSelection picker = new KeyboardEventSelection();
                form.Controls.Add(picker);
                form.Show();
                // Setting the text alone does the selection; no key press or button is needed.
                picker.txtEventCode.Text = "sa";
                Event chosen = (Event)picker.listView1.SelectedItems[0].Tag;
                Assert.Equal(Enumerations.EventCode.SOW_ARRIVAL, chosen.eventCode);
                Assert.Equal("SA", picker.txtEventCode.Text);
            }
        }

        [Fact]
        public void EveryCategoryItemGivesABusinessObject()
        {
            var items = baseCategoryListViewItem.Categories.Cast<ICategoryListviewItem>().SelectMany(c => c.CategoryItems).ToList();
            // Fixes the total number of category items, so adding or removing one fails here
            // first.
            Assert.Equal(49, items.Count);
            foreach (ListViewItem item in items)
            {
                boBase bo = boBase.GetBusinessObject((Enumerations.EventCode)item.Tag, 0);
                // The item's text names the failing event in the message.
                Assert.True(bo != null, item.Text);
                Assert.Equal((short)(Enumerations.EventCode)item.Tag, bo.EventType);
            }
        }
    }
}
