/*
 * Grid layout of the "due to be farrowed" warning list. Its twin SowDueToFarrow fills a table of
 * the same name, WarningListNotFarrowed, with the same columns, so the layout is SowDueToFarrow's.
 */
using System.Windows.Forms;

namespace BusinessLayer.Reports
{
    public class WarningListNotFarrowed : boReports
    {
        public static DataGridTableStyle SetDataGridStyle()
        {
            return SowDueToFarrow.SetDataGridStyle();
        }
    }
}
