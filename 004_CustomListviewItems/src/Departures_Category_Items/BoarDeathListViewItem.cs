/*
 * Departures event entry: Tag holds EventCode.BOAR_DEATH, Text comes from the BoarDeath language
 * key, and the row shows image 4.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Departures_Category_Items
{
    class BoarDeathListViewItem : baseEventListViewItem
    {
        public BoarDeathListViewItem()
        {
            Tag = EventCode.BOAR_DEATH;

            Text = Language.GetString("BoarDeath");

            ImageIndex = 4;
        }
    }
}
