/*
 * Miscellaneous event entry: Tag holds EventCode.BOAR_RETAG, Text comes from the BoarRetag
 * language key, and the row shows image 43.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Miscellaneous_Category_Items
{
    class BoarRetagListViewItem : baseEventListViewItem
    {
        public BoarRetagListViewItem()
        {
            Tag = EventCode.BOAR_RETAG;

            Text = Language.GetString("BoarRetag");

            ImageIndex = 43;
        }
    }
}
