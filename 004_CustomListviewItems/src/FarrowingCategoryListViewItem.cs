/*
 * Farrowing category row. It shows the translated FarrowingDepartment label and keeps a fixed
 * English description. Each read of CategoryItems builds eight new event entries, in display
 * order, covering farrowing, fostering, the weaning kinds, piglet deaths and piglet defects.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using CommonLibrary;

namespace CustomListviewItems
{
    class FarrowingCategoryListViewItem : baseCategoryListViewItem, ICategoryListviewItem
    {
        private String name, description;

        public FarrowingCategoryListViewItem()
        {
            name = Language.GetString("FarrowingDepartment");
            description = "All events in the Farrowing Department category are shown.";

            Text = name;
        }

        public List<ListViewItem> CategoryItems
        {
            get
            {
                // The capacity of 9 is one more than the eight items added; it only pre-sizes the
                // list.
                List<ListViewItem> returnValue = new List<ListViewItem>(9);

                // The class for the farrowing entry is named FarrowingListViewItems, in the
                // plural, unlike the other item classes.
                returnValue.Add(new Farrowing_Category_Items.FarrowingListViewItems());
                returnValue.Add(new Farrowing_Category_Items.FosteringListViewItem());
                returnValue.Add(new Farrowing_Category_Items.PartWeaningListViewItem());
                returnValue.Add(new Farrowing_Category_Items.CompleteWeaningListViewItem());
                returnValue.Add(new Farrowing_Category_Items.BatchWeaningListViewItem());
                returnValue.Add(new Farrowing_Category_Items.NurseSowWeaningListViewItem());
                returnValue.Add(new Farrowing_Category_Items.PigletDeathListViewItem());
                returnValue.Add(new Farrowing_Category_Items.PigletDefectsListViewItem());


                // The list is not cached, so each caller owns the list it receives and may add its
                // items to a ListView.
                return returnValue;
            }
        }

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public String Description
        {
            get { return description; }
            set { description = value; }
        }
    }
}
