/*
 * Notes/flags event entry: Tag holds EventCode.LITTER_NOTE, Text comes from the LitterNote
 * language key, and the row shows image 31.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.NotesFlags_Category_Items
{
    class LitterNoteListViewItem : baseEventListViewItem
    {
        public LitterNoteListViewItem()
        {
            Tag = EventCode.LITTER_NOTE;

            Text = Language.GetString("LitterNote");
            
            ImageIndex = 31;
        }
    }
}
