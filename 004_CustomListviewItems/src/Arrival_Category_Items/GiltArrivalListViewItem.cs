/*
 * Arrival event entry: Tag holds EventCode.GILT_ARRIVAL, Text comes from the GiltArrival language
 * key, and the row shows image 26.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Arrival_Category_Items
{
    class GiltArrivalListViewItem : baseEventListViewItem
    {
        public GiltArrivalListViewItem()
        {
            Tag = EventCode.GILT_ARRIVAL;

            Text = Language.GetString("GiltArrival");

            ImageIndex = 26;
        }
    }
}
