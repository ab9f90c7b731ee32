/*
 * Arrival event entry: Tag holds EventCode.GILT_RETAINED, Text comes from the GiltRetained
 * language key, and the row shows image 29.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Arrival_Category_Items
{
    class GiltRetainedListViewItem : baseEventListViewItem
    {
        public GiltRetainedListViewItem()
        {
            Tag = EventCode.GILT_RETAINED;

            Text = Language.GetString("GiltRetained");

            ImageIndex = 29;
        }
    }
}
