/*
 * Miscellaneous event entry: Tag holds EventCode.BOAR_LOCATION_CHANGE, Text comes from the BoarMovement
 * language key, and the row shows image 9.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Miscellaneous_Category_Items
{
    class BoarMovementListViewItem : baseEventListViewItem
    {
        public BoarMovementListViewItem()
        {
            Tag = EventCode.BOAR_LOCATION_CHANGE;

            Text = Language.GetString("BoarMovement");
            
            ImageIndex = 9;
        }
    }
}
