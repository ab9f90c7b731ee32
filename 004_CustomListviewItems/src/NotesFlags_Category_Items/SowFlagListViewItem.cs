/*
 * Notes/flags event entry: Tag holds EventCode.SOW_FLAG, Text comes from the FemaleFlag
 * language key, and the row shows image 19.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.NotesFlags_Category_Items
{
    class SowFlagListViewItem : baseEventListViewItem
    {
        public SowFlagListViewItem()
        {
            Tag = EventCode.SOW_FLAG;

            Text = Language.GetString("FemaleFlag");

            ImageIndex = 19;
        }
    }
}
