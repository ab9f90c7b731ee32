/*
 * Farrowing event entry: Tag holds EventCode.PIGLET_LOSS, Text comes from the PigletDeath
 * language key, and the row shows image 40.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Farrowing_Category_Items
{
    class PigletDeathListViewItem : baseEventListViewItem
    {
        public PigletDeathListViewItem()
        {
            Tag = EventCode.PIGLET_LOSS;

            Text = Language.GetString("PigletDeath");

            ImageIndex = 40;
        }
    }
}
