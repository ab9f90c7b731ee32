/*
 * Miscellaneous event entry: Tag holds EventCode.FEMALE_MOVEMENT, Text comes from the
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
            Tag = EventCode.FEMALE_MOVEMENT;

            Text = Language.GetString("FemaleMovement");

            ImageIndex = 20;
        }
    }
}
