/*
 * Departures event entry: Tag holds EventCode.SOW_SALE, Text comes from the FemaleSale language
 * key, and the row shows image 23.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Departures_Category_Items
{
    class SowSaleListViewItem : baseEventListViewItem
    {
        public SowSaleListViewItem()
        {
            Tag = EventCode.SOW_SALE;

            Text = Language.GetString("FemaleSale");

            ImageIndex = 23;
        }
    }
}
