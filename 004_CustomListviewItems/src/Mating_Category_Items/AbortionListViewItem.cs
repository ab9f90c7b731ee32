/*
 * Mating event entry: Tag holds EventCode.ABORTION, Text comes from the Abortion language key, and
 * the row shows image 0.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Mating_Category_Items
{
    class AbortionListViewItem : baseEventListViewItem
    {
        public AbortionListViewItem()
        {
            Tag = EventCode.ABORTION;

            Text = Language.GetString("Abortion");

            ImageIndex = 0;
        }
    }
}
