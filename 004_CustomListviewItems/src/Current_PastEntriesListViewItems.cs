/*
 * Defines two fixed rows labelled with the translated CurrentEntries and PastEntries text. Both
 * report EventItem as their ItemIndex but put no event code in Tag, and they show images 0 and 1
 * respectively.
 */
using System.Text;

namespace CustomListviewItems
{
    public class CurrentEntriesListViewItem : baseCustomListViewItems
    {
        public override ItemType ItemIndex
        {
            get{ return ItemType.EventItem; }
        }

        public CurrentEntriesListViewItem()
        {
            Text = CommonLibrary.Language.GetString("CurrentEntries");
            ImageIndex = 0;
        }
    }

    public class PastEntriesListViewItem : baseCustomListViewItems
    {
        public override ItemType ItemIndex
        {
            get{ return ItemType.EventItem; }
        }

        public PastEntriesListViewItem()
        {
            Text = CommonLibrary.Language.GetString("PastEntries");
            ImageIndex = 1;
        }
    }
}
