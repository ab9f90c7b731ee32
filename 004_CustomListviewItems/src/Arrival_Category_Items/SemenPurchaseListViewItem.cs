/*
 * Arrival event entry: Tag holds EventCode.SEMEN_DELIVERY, Text comes from the SemenPurchase
 * language key, and the row shows image 47.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Arrival_Category_Items
{
    class SemenPurchaseListViewItem : baseEventListViewItem
    {
        public SemenPurchaseListViewItem()
        {
            Tag = EventCode.SEMEN_DELIVERY;

            Text = Language.GetString("SemenPurchase");

            ImageIndex = 47;
        }
    }
}
