/*
 * Mating event entry: Tag holds EventCode.GILT_AVAILABLE, Text comes from the
 * GiltMadeAvailable language key, and the row shows image 28.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Mating_Category_Items
{
    class GiltMadeAvailableListViewItem : baseEventListViewItem
    {
        public GiltMadeAvailableListViewItem()
        {
            Tag = EventCode.GILT_AVAILABLE;

            Text = Language.GetString("GiltMadeAvailable");

            ImageIndex = 28;
        }
    }
}
