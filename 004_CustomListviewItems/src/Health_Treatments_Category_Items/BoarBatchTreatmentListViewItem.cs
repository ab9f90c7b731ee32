/*
 * Health-treatment event entry: Tag holds EventCode.BOAR_BATCH_TREATMENT, Text comes from the
 * BoarBatchTreatment language key, and the row shows image 2.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Health_Treatments_Category_Items
{
    class BoarBatchTreatmentListViewItem : baseEventListViewItem
    {
        public BoarBatchTreatmentListViewItem()
        {
            Tag = EventCode.BOAR_BATCH_TREATMENT;

            Text = Language.GetString("BoarBatchTreatment");

            ImageIndex = 2;
        }
    }
}
