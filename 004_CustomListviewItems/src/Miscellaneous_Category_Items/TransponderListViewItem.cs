/*
 * Miscellaneous event entry: Tag holds EventCode.TRANSPONDER, Text comes from the Transponder
 * language key, and the row shows image 0.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Miscellaneous_Category_Items
{
    class TransponderListViewItem : baseEventListViewItem
    {
        public TransponderListViewItem()
        {
            Tag = EventCode.TRANSPONDER;

            Text = Language.GetString("Transponder");
            
            ImageIndex = 0;
        }
    }
}
