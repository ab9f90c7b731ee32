/*
 * Departures event entry: Tag holds EventCode.SOW_TRANSFER, Text comes from the FemaleTransfer
 * language key, and the row shows image 48.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Departures_Category_Items
{
    class SowTransferListViewItem : baseEventListViewItem
    {
        public SowTransferListViewItem()
        {
            Tag = EventCode.SOW_TRANSFER;

            Text = Language.GetString("FemaleTransfer");

            ImageIndex = 48;
        }
    }
}
