/*
 * Farrowing event entry: Tag holds EventCode.BATCH_WEANING, Text comes from the BatchWeaning
 * language key, and the row shows image 13.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Farrowing_Category_Items
{
    class BatchWeaningListViewItem : baseEventListViewItem
    {
        public BatchWeaningListViewItem()
        {
            Tag = EventCode.BATCH_WEANING;

            Text = Language.GetString("BatchWeaning");
            
            ImageIndex = 13;
        }
    }
}
