/*
 * Farrowing event entry: Tag holds EventCode.FOSTERING, Text comes from the Fostering
 * language key, and the row shows image 22.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Farrowing_Category_Items
{
    class FosteringListViewItem : baseEventListViewItem
    {
        public FosteringListViewItem()
        {
            Tag = EventCode.FOSTERING;

            Text = Language.GetString("Fostering");
            
            ImageIndex = 22;
        }
    }
}
