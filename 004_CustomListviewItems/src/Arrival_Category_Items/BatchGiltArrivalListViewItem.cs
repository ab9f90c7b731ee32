/*
 * Arrival event entry: Tag holds EventCode.BATCH_GILT_ARRIVAL, Text comes from the BatchGiltArrival
 * language key, and the row shows image 6.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Arrival_Category_Items
{
    class BatchGiltArrivalListViewItem : baseEventListViewItem
    {
        public BatchGiltArrivalListViewItem()
        {
            Tag = EventCode.BATCH_GILT_ARRIVAL;

            Text = Language.GetString("BatchGiltArrival");

            ImageIndex = 6;
        }
    }
}
