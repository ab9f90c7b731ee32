/*
 * Notes/flags event entry: Tag holds EventCode.BOAR_FLAG, Text comes from the BoarFlag language
 * key, and the row shows image 5.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.NotesFlags_Category_Items
{
    class BoarFlagListViewItem : baseEventListViewItem
    {
        public BoarFlagListViewItem()
        {
            Tag = EventCode.BOAR_FLAG;

            Text = Language.GetString("BoarFlag");

            ImageIndex = 5;
        }
    }
}
