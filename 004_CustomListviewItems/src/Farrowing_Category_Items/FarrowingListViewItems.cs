/*
 * Farrowing event entry: Tag holds EventCode.FARROWING, Text comes from the Farrowing language
 * key, and the row shows image 25.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Farrowing_Category_Items
{
    class FarrowingListViewItems : baseEventListViewItem
    {
        public FarrowingListViewItems()
        {
            Tag = EventCode.FARROWING;

            Text = Language.GetString("Farrowing");
            
            ImageIndex = 25;
        }
    }
}
