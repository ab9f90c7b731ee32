/*
 * Health-treatment event entry: Tag holds EventCode.PIGLET_TREATMENT, Text comes from the
 * PigletTreatment language key, and the row shows image 41.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Health_Treatments_Category_Items
{
    class PigletTreatmentListViewItem : baseEventListViewItem
    {
        public PigletTreatmentListViewItem()
        {
            Tag = EventCode.PIGLET_TREATMENT;

            Text = Language.GetString("PigletTreatment");

            ImageIndex = 41;
        }
    }
}
