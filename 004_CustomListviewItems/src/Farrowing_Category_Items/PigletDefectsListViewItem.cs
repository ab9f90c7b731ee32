/*
 * Farrowing event entry: Tag holds EventCode.PIGLET_DEFECT, Text comes from the PigletDefects
 * language key, and the row shows image 15.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Farrowing_Category_Items
{
    class PigletDefectsListViewItem : baseEventListViewItem
    {
        public PigletDefectsListViewItem()
        {
            Tag = EventCode.PIGLET_DEFECT;

            Text = Language.GetString("PigletDefects");

            ImageIndex = 15;
        }
    }
}
