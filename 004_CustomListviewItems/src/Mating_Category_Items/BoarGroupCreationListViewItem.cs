/*
 * Mating event entry: Tag holds EventCode.BOAR_GROUP_CREATION, Text comes from the BoarGroupCreation
 * language key, and the row shows image 27.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Mating_Category_Items
{
    class BoarGroupCreationListViewItem : baseEventListViewItem
    {
        public BoarGroupCreationListViewItem()
        {
            Tag = EventCode.BOAR_GROUP_CREATION;

            Text = Language.GetString("BoarGroupCreation");
            
            ImageIndex = 27;
        }
    }
}
