/*
 * Health-treatment event entry: Tag holds EventCode.SOW_BATCH_TREATMENT, Text comes from the
 * FemaleBatchTreatment language key, and the row shows image 16.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Health_Treatments_Category_Items
{
    class SowBatchTreatmentListViewItem : baseEventListViewItem
    {
        public SowBatchTreatmentListViewItem()
        {
            Tag = EventCode.SOW_BATCH_TREATMENT;

            Text = Language.GetString("FemaleBatchTreatment");

            ImageIndex = 16;
        }
    }
}
