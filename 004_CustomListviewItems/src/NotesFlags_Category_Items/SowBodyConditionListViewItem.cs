/*
 * Notes/flags event entry: Tag holds EventCode.SOW_BODY_CONDITION, Text comes from the
 * FemaleBodyCondition language key, and the row shows image 17.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace CustomListviewItems.NotesFlags_Category_Items
{
    class SowBodyConditionListViewItem : baseEventListViewItem
    {
        public SowBodyConditionListViewItem()
        {
            Tag = EventCode.SOW_BODY_CONDITION;

            Text = Language.GetString("FemaleBodyCondition");
            
            ImageIndex = 17;
        }
    }
}
