/*
 * Farrowing event entry: Tag holds EventCode.NURSE_SOW, Text comes from the NurseSowWeaning
 * language key, and the row shows image 37.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Farrowing_Category_Items
{
    class NurseSowWeaningListViewItem : baseEventListViewItem
    {
        public NurseSowWeaningListViewItem()
        {
            Tag = EventCode.NURSE_SOW;

            Text = Language.GetString("NurseSowWeaning");
            
            ImageIndex = 37;
        }
    }
}
