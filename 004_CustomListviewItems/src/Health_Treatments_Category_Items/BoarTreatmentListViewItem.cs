/*
 * Health-treatment event entry: Tag holds EventCode.BOAR_TREATMENT, Text comes from the
 * BoarTreatment language key, and the row shows image 12.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.Health_Treatments_Category_Items
{
    class BoarTreatmentListViewItem : baseEventListViewItem
    {
        public BoarTreatmentListViewItem()
        {
            Tag = EventCode.BOAR_TREATMENT;

            Text = Language.GetString("BoarTreatment");

            ImageIndex = 12;
        }
    }
}
