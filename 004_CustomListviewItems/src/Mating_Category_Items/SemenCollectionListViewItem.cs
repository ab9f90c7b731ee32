/*
 * Mating event entry: Tag holds EventCode.SEMEN_COLLECTION, Text comes from the SemenCollection
 * language key, and the row shows image 46.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Mating_Category_Items
{
    class SemenCollectionListViewItem : baseEventListViewItem
    {
        public SemenCollectionListViewItem()
        {
            Tag = EventCode.SEMEN_COLLECTION;

            Text = Language.GetString("SemenCollection");

            ImageIndex = 46;
        }
    }
}
