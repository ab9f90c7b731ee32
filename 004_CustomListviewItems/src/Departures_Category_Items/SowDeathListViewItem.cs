/*
 * Departures event entry: Tag holds EventCode.SOW_DEATH, Text comes from the FemaleDeath
 * language key, and the row shows image 18.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Departures_Category_Items
{
    class SowDeathListViewItem : baseEventListViewItem
    {
        public SowDeathListViewItem()
        {
            Tag = EventCode.SOW_DEATH;

            Text = Language.GetString("FemaleDeath");

            ImageIndex = 18;
        }
    }
}
