/*
 * Miscellaneous event entry: Tag holds EventCode.SOW_RETAG, Text comes from the FemaleRetag
 * language key, and the row shows image 44.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Miscellaneous_Category_Items
{
    class SowRetagListViewItem : baseEventListViewItem
    {
        public SowRetagListViewItem()
        {
            Tag = EventCode.SOW_RETAG;

            Text = Language.GetString("FemaleRetag");

            ImageIndex = 44;
        }
    }
}
