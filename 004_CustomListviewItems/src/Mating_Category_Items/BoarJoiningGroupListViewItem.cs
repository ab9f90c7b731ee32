/*
 * Mating event entry: Tag holds EventCode.BOAR_GROUP_JOIN, Text comes from the
 * BoarJoiningGroup language key, and the row shows image 7.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Mating_Category_Items
{
    class BoarJoiningGroupListViewItem : baseEventListViewItem
    {
        public BoarJoiningGroupListViewItem()
        {
            Tag = EventCode.BOAR_GROUP_JOIN;

            Text = Language.GetString("BoarJoiningGroup");
            
            ImageIndex = 7;
        }
    }
}
