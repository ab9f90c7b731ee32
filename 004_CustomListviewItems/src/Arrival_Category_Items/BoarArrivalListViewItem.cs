/*
 * Arrival event entry: Tag holds EventCode.BOAR_ARRIVAL, Text comes from the BoarArrival language
 * key, and the row shows image 1.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Arrival_Category_Items
{
    class BoarArrivalListViewItem : baseEventListViewItem
    {
        public BoarArrivalListViewItem()
        {
            Tag = EventCode.BOAR_ARRIVAL;

            Text = Language.GetString("BoarArrival");

            ImageIndex = 1;
        }
    }
}
