/*
 * Notes/flags event entry: Tag holds EventCode.SOW_NOTE, Text comes from the FemaleNote
 * language key, and the row shows image 21.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.NotesFlags_Category_Items
{
    class SowNoteListViewItem : baseEventListViewItem
    {
        public SowNoteListViewItem()
        {
            Tag = EventCode.SOW_NOTE;

            Text = Language.GetString("FemaleNote");
            
            ImageIndex = 21;
        }
    }
}
