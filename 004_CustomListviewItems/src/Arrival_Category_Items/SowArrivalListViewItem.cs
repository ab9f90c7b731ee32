/*
 * Arrival event entry: Tag holds EventCode.SOW_ARRIVAL, Text comes from the SowArrival language
 * key, and the row shows image 45.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Arrival_Category_Items
{
    class SowArrivalListViewItem : baseEventListViewItem
    {
        public SowArrivalListViewItem()
        {
            Tag = EventCode.SOW_ARRIVAL;

            Text = Language.GetString("SowArrival");

            ImageIndex = 45;
        }
    }
}
