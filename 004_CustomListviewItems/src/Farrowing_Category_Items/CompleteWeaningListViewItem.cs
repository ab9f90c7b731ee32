/*
 * Farrowing event entry: Tag holds EventCode.COMPLETE_WEANING, Text comes from the CompleteWeaning
 * language key, and the row shows image 14.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Farrowing_Category_Items
{
    class CompleteWeaningListViewItem : baseEventListViewItem
    {
        public CompleteWeaningListViewItem()
        {
            Tag = EventCode.COMPLETE_WEANING;

            Text = Language.GetString("CompleteWeaning");

            ImageIndex = 14;
        }
    }
}
