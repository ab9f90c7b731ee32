/*
 * Farrowing event entry: Tag holds EventCode.PART_WEANING, Text comes from the PartWeaning
 * language key, and the row shows image 42.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Farrowing_Category_Items
{
    class PartWeaningListViewItem : baseEventListViewItem
    {
        public PartWeaningListViewItem()
        {
            Tag = EventCode.PART_WEANING;

            Text = Language.GetString("PartWeaning");
            
            ImageIndex = 42;
        }
    }
}
