/*
 * Mating event entry: Tag holds EventCode.OBSERVED_HEAT, Text comes from the ObservedHeat language
 * key, and the row shows image 38.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Mating_Category_Items
{
    class ObservedHeatListViewItem : baseEventListViewItem
    {
        public ObservedHeatListViewItem()
        {
            Tag = EventCode.OBSERVED_HEAT;

            Text = Language.GetString("ObservedHeat");
            
            ImageIndex = 38;
        }
    }
}
