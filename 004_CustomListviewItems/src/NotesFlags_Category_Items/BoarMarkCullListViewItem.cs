/*
 * Notes/flags event entry: Tag holds EventCode.BOAR_MARK_CULL, Text comes from the
 * BoarMarkforCull language key, and the row shows image 33.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.NotesFlags_Category_Items
{
    class BoarMarkCullListViewItem : baseEventListViewItem
    {
        public BoarMarkCullListViewItem()
        {
            Tag = EventCode.BOAR_MARK_CULL;

            Text = Language.GetString("BoarMarkforCull");

            ImageIndex = 33;
        }
    }
}
