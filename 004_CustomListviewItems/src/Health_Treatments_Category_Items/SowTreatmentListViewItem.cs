/*
 * Health-treatment event entry: Tag holds EventCode.SOW_TREATMENT, Text comes from the
 * FemaleTreatment language key, and the row shows image 24.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Health_Treatments_Category_Items
{
    class SowTreatmentListViewItem : baseEventListViewItem
    {
        public SowTreatmentListViewItem()
        {
            Tag = EventCode.SOW_TREATMENT;

            Text = Language.GetString("FemaleTreatment");
            
            ImageIndex = 24;
        }
    }
}
