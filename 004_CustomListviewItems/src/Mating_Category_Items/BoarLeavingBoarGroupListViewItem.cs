/*
 * Mating event entry: Tag holds EventCode.BOAR_GROUP_LEAVE, Text comes from the
 * BoarLeavingBoarGroup language key, and the row shows image 8.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Mating_Category_Items
{
    class BoarLeavingBoarGroupListViewItem : baseEventListViewItem
    {
        public BoarLeavingBoarGroupListViewItem()
        {
            Tag = EventCode.BOAR_GROUP_LEAVE;

            Text = Language.GetString("BoarLeavingBoarGroup");
            
            ImageIndex = 8;
        }
    }
}
