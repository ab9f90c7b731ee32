/*
 * Abstract base for every row in the event picker; ItemIndex tells callers whether a row is a
 * category or an event entry.
 */
using System.Windows.Forms;

namespace CustomListviewItems
{
    public abstract class baseCustomListViewItems : ListViewItem
    {
        public enum ItemType
        {
            Category,
            EventItem
        }

        public abstract ItemType ItemIndex
        {
            get;
        }
    }
}
