/*
 * Mating event entry: Tag holds EventCode.MATINGS, Text comes from the Mating language key, and the
 * row shows image 35.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Mating_Category_Items
{
    class MatingsListViewItem : baseEventListViewItem
    {
        public MatingsListViewItem()
        {
            Tag = EventCode.MATINGS;

            Text = Language.GetString("Mating");

            ImageIndex = 35;
        }
    }
}
