/*
 * Notes/flags event entry: Tag holds EventCode.BOAR_BODY_CONDITION, Text comes from the
 * BoarBodyCondition language key, and the row shows image 3.
 */
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;


namespace CustomListviewItems.NotesFlags_Category_Items
{
    class BoarBodyConditionListViewItem : baseEventListViewItem
    {
        public BoarBodyConditionListViewItem()
        {
            Tag = EventCode.BOAR_BODY_CONDITION;

            Text = Language.GetString("BoarBodyCondition");
            
            ImageIndex = 3;
        }
    }
}
