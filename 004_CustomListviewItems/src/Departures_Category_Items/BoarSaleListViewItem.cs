/*
 * Departures event entry: Tag holds EventCode.BOAR_SALE, Text comes from the BoarSale language
 * key, and the row shows image 11.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Departures_Category_Items
{
    class BoarSaleListViewItem : baseEventListViewItem
    {
        public BoarSaleListViewItem()
        {
            Tag = EventCode.BOAR_SALE;

            Text = Language.GetString("BoarSale");

            ImageIndex = 11;
        }
    }
}
