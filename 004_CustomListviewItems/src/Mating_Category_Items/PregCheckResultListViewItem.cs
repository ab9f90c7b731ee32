/*
 * Mating event entry: Tag holds EventCode.PREGNANCY_CHECK, Text comes from the
 * PregCheckResult language key, and the row shows image 39.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Mating_Category_Items
{
    class PregCheckResultListViewItem : baseEventListViewItem
    {
        public PregCheckResultListViewItem()
        {
            Tag = EventCode.PREGNANCY_CHECK;

            Text = Language.GetString("PregCheckResult");

            ImageIndex = 39;
        }
    }
}
