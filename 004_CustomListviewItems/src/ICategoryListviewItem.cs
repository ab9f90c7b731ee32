/*
 * Defines the contract every category row fulfils: a list of its event entries plus a read-write
 * name and description. Every shown category also derives from baseCategoryListViewItem.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CustomListviewItems
{
    /* This interface is lik an abstract class for the various categories to be implemented by those
     * categories.  Each category must provide a list of the events (e.g., MatingsListViewItem) to be 
     * included under it, and also the name and description (optional) of that category.
     */
    public interface ICategoryListviewItem
    {
        /// <summary>
        /// Every shown implementation builds a new list with new items on each read.
        /// </summary>
        List<ListViewItem> CategoryItems
        {
            get; 
        }

        String Name
        {
            get;
            set;
        }

        String Description
        {
            get;
            set;
        }        
    }
}
