/*
 * Miscellaneous category row. It shows the translated Miscellaneous label with a fixed English
 * description. Each read of CategoryItems returns six new entries covering retags, boar and sow
 * movements, batch sow movement and transponders.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using CommonLibrary;

namespace CustomListviewItems
{
    class MiscellaneousCategoryListViewItem : baseCategoryListViewItem, ICategoryListviewItem
    {
        private String name, description;

        public MiscellaneousCategoryListViewItem()
        {
            name = Language.GetString("Miscellaneous");
            description = "All events in the Miscellaneous category are shown.";

            Text = name;
        }

        public List<ListViewItem> CategoryItems
        {
            get
            {
                // The capacity of 6 matches the six items added, and the order here is the display
                // order.
                List<ListViewItem> returnValue = new List<ListViewItem>(6);

                returnValue.Add(new Miscellaneous_Category_Items.BoarRetagListViewItem());
                returnValue.Add(new Miscellaneous_Category_Items.SowRetagListViewItem());
                returnValue.Add(new Miscellaneous_Category_Items.BoarMovementListViewItem());
                returnValue.Add(new Miscellaneous_Category_Items.SowMovementListViewItem());
                // This is the Miscellaneous_Category_Items class of that name, tagged
                // BATCH_LOCATION_CHANGE and labelled from BatchMovement. It is not the Departures
                // class tagged SOW_TRANSFER.
                returnValue.Add(new Miscellaneous_Category_Items.SowTransferListViewItem());
                returnValue.Add(new Miscellaneous_Category_Items.TransponderListViewItem());
                
                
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
