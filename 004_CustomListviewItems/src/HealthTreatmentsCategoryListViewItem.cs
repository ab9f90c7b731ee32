/*
 * Health-treatment category row. The constructor uses the translated HealthTreatments label as
 * both the stored name and the shown Text. Each read of CategoryItems builds five new treatment
 * entries: first the individual boar, sow and piglet treatments, then the two batch treatments.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using CommonLibrary;

namespace CustomListviewItems
{
    class HealthTreatmentsCategoryListViewItem : baseCategoryListViewItem, ICategoryListviewItem
    {
        private String name;
        private String description;

        public HealthTreatmentsCategoryListViewItem()
        {
            // Unlike the other category constructors, this one assigns no description string.
            name = Language.GetString("HealthTreatments");

            Text = name;
        }

        public List<ListViewItem> CategoryItems
        {
            get
            {
                // The capacity of 9 only pre-sizes the list. Five items are added, and the order
                // here is the display order.
                List<ListViewItem> returnValue = new List<ListViewItem>(9);

                returnValue.Add(new Health_Treatments_Category_Items.BoarTreatmentListViewItem());
                returnValue.Add(new Health_Treatments_Category_Items.SowTreatmentListViewItem());
                returnValue.Add(new Health_Treatments_Category_Items.PigletTreatmentListViewItem());
                returnValue.Add(new Health_Treatments_Category_Items.BoarBatchTreatmentListViewItem());
                returnValue.Add(new Health_Treatments_Category_Items.SowBatchTreatmentListViewItem());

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
