/*
 * Arrival category row. Its Text is the translated ArrivalDepartment label and its description is
 * a fixed English sentence. Each read of CategoryItems builds six new event entries for purchases,
 * arrivals and retained gilts, in the order they are added.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using CommonLibrary;

namespace CustomListviewItems
{
    class ArrivalCategoryListViewItem : baseCategoryListViewItem, ICategoryListviewItem
    {
        private String name, description;

        public ArrivalCategoryListViewItem()
        {
            name = Language.GetString("ArrivalDepartment");
            description = "All events in the Arrival Department category are shown.";

            Text = name;
        }

        public List<ListViewItem> CategoryItems
        {
            get
            {
                // The capacity of 9 only pre-sizes the list. Six items are added, so Count is 6.
                List<ListViewItem> returnValue = new List<ListViewItem>(9);

                // The classes come from the Arrival_Category_Items namespace, so each one carries
                // an arrival-side event code in its Tag.
                returnValue.Add(new Arrival_Category_Items.SemenPurchaseListViewItem());
                returnValue.Add(new Arrival_Category_Items.BoarArrivalListViewItem());
                returnValue.Add(new Arrival_Category_Items.GiltArrivalListViewItem());
                returnValue.Add(new Arrival_Category_Items.GiltRetainedListViewItem());
                returnValue.Add(new Arrival_Category_Items.SowArrivalListViewItem());
                returnValue.Add(new Arrival_Category_Items.BatchGiltArrivalListViewItem());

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
