/*
 * Notes/flags event entry: Tag holds EventCode.BOAR_NOTE, Text comes from the BoarNote language
 * key, and the row shows image 10.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.NotesFlags_Category_Items
{
    class BoarNoteListViewItem : baseEventListViewItem
    {
        public BoarNoteListViewItem()
        {
            Tag = EventCode.BOAR_NOTE;

            Text = Language.GetString("BoarNote");

            ImageIndex = 10;
        }
    }
}
