/*
 * Miscellaneous event entry: Tag holds EventCode.SOW_LOCATION_CHANGE, Text comes from the
 * FemaleMovement language key, and the row shows image 20.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;


namespace CustomListviewItems.Miscellaneous_Category_Items
{
    class SowMovementListViewItem : baseEventListViewItem
    {
        public SowMovementListViewItem()
        {
            Tag = EventCode.SOW_LOCATION_CHANGE;

            Text = Language.GetString("FemaleMovement");

            ImageIndex = 20;
        }
    }
}
