/*
 * Notes/flags event entry: Tag holds EventCode.GENERAL_NOTE, Text comes from the GeneralNote
 * language key, and the row shows image 0.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.NotesFlags_Category_Items
{
    class GeneralNoteListViewItem : baseEventListViewItem
    {
        public GeneralNoteListViewItem()
        {
            Tag = EventCode.GENERAL_NOTE;

            Text = Language.GetString("GeneralNote");
            
            ImageIndex = 0;
        }
    }
}
