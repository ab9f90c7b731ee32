/*
 * Base for event entries: ItemIndex always reports EventItem, and each subclass sets its own Tag,
 * Text and ImageIndex.
 */
namespace CustomListviewItems
{
    public class baseEventListViewItem : baseCustomListViewItems
    {
        public override ItemType ItemIndex
        {
            get { return ItemType.EventItem; }
        }

        public baseEventListViewItem()
        { }
    }
}
