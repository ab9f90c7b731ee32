/*
 * Notes/flags event entry: Tag holds EventCode.SOW_MARK_CULL, Text comes from the
 * FemaleMarkforCull language key, and the row shows image 34.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.NotesFlags_Category_Items
{
    class SowMarkCullListViewItem : baseEventListViewItem
    {
        public SowMarkCullListViewItem()
        {
            Tag = EventCode.SOW_MARK_CULL;

            Text = Language.GetString("FemaleMarkforCull");
            
            ImageIndex = 34;
        }
    }
}
