/*
 * Grid layout of the herd summary: a Name and a Value column with hidden headers, as in the
 * production summary, mapped to a table named HerdStatus.
 */
using System.Windows.Forms;

namespace BusinessLayer.Reports
{
    public class HerdStatus : boReports
    {
        public static DataGridTableStyle SetDataGridStyle()
        {
            DataGridTableStyle style = ProductionSummary.SetDataGridStyle();
            style.MappingName = "HerdStatus";
            return style;
        }
    }
}
