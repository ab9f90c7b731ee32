/*
 * Miscellaneous event entry: Tag holds EventCode.BATCH_LOCATION_CHANGE, Text comes from the
 * BatchMovement language key, and the row shows image 0.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Miscellaneous_Category_Items
{
    class SowTransferListViewItem : baseEventListViewItem
    {
        public SowTransferListViewItem()
        {
            Tag = EventCode.BATCH_LOCATION_CHANGE;

            Text = Language.GetString("BatchMovement");

            ImageIndex = 0;
        }
    }
}
