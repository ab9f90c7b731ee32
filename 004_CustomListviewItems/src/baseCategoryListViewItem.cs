/*
 * Builds the category rows for the event picker and, through each category's CategoryItems, the
 * event rows under each one. Categories returns one new instance of each of seven category
 * classes. All of them derive from baseCategoryListViewItem, whose constructor sets the shared
 * category image before the subclass constructor sets Text to the translated name. Each category
 * keeps its name and description in its own fields and builds a fresh list of event items on every
 * read. CategoryNamesAndDescriptions is a separate lookup that is rebuilt on every read and is not
 * tied to those fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CommonLibrary;

namespace CustomListviewItems
{
    public class baseCategoryListViewItem : baseCustomListViewItems
    {
        /// <summary>
        /// Base constructors run before subclass constructors, so every category row starts with
        /// image 50. A subclass could replace it only by assigning ImageIndex in its own
        /// constructor.
        /// </summary>
        public baseCategoryListViewItem ()
        {
            ImageIndex = 50;
        }

        /// <summary>
        /// Each read allocates a new list and new items in this fixed order, and that order is the
        /// display order. A ListViewItem can belong to only one ListView at a time, so fresh
        /// instances let callers fill more than one list without moving items between them.
        /// </summary>
        public static List<ListViewItem> Categories
        {
            get
            {
                List<ListViewItem> returnValue = new List<ListViewItem>();
                returnValue.Add(new ArrivalCategoryListViewItem());
                returnValue.Add(new DeparturesCategoryListViewItem());
                returnValue.Add(new MatingCategoryListViewItem());
                returnValue.Add(new FarrowingCategoryListViewItem());
                returnValue.Add(new HealthTreatmentsCategoryListViewItem());
                returnValue.Add(new MiscellaneousCategoryListViewItem());
                returnValue.Add(new NotesFlagsCategoryListViewItem());
                return returnValue;
            }
        }


        /// <summary>
        /// The dictionary is keyed by English category name. Dictionary.Add throws
        /// ArgumentException on a repeated key, so every key added here must be distinct. The
        /// values match the description strings set in the Mating and Arrival constructors.
        /// </summary>
        public static Dictionary<string, string> CategoryNamesAndDescriptions
        {
            get
            {
                Dictionary<string, string> returnValue = new Dictionary<string, string>();
                returnValue.Add("Mating Department", "All events in the Mating Department category are shown.");
                returnValue.Add("Arrival Department", "All events in the Arrival Department category are shown.");
                return returnValue;
            }
        }

        /// <summary>
        /// Lets callers tell category rows from event rows without checking the concrete type.
        /// </summary>
        public override ItemType ItemIndex
        {
            get { return ItemType.Category; }
        }
    }

    /* This class corresponds to the Mating Department Category (with description "All events in the Mating Department category
     *  are shown."), and references each of the classes (each derived from the baseEventListViewItem) that should be included 
     * under this category.
     */
    class MatingCategoryListViewItem : baseCategoryListViewItem, ICategoryListviewItem
    {
        /// <summary>
        /// name holds the translated label. description is a fixed English string that is not
        /// passed through Language.GetString.
        /// </summary>
        private String name, description;

        public MatingCategoryListViewItem()
        {
            name = Language.GetString("MatingDepartment");
            description = "All events in the Mating Department category are shown.";

            // Text is copied from name only once, here. Assigning Name later changes only the
            // field, not the label shown in the list.
            Text = name;
        }

        public List<ListViewItem> CategoryItems
        {
            get 
            {
                // The capacity of 9 matches the nine items added. Each read builds new instances,
                // which appear in the order listed.
                List<ListViewItem> returnValue = new List<ListViewItem>(9);
                
                returnValue.Add(new Mating_Category_Items.AbortionListViewItem());
                returnValue.Add(new Mating_Category_Items.BoarGroupCreationListViewItem());
                returnValue.Add(new Mating_Category_Items.BoarJoiningGroupListViewItem());
                returnValue.Add(new Mating_Category_Items.BoarLeavingBoarGroupListViewItem());
                returnValue.Add(new Mating_Category_Items.GiltMadeAvailableListViewItem());
                returnValue.Add(new Mating_Category_Items.MatingsListViewItem());
                returnValue.Add(new Mating_Category_Items.ObservedHeatListViewItem());
                returnValue.Add(new Mating_Category_Items.PregCheckResultListViewItem());
                returnValue.Add(new Mating_Category_Items.SemenCollectionListViewItem());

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

    /* This class corresponds to the Departures Department Category (with description "All events in the Departures category
     *  are shown."), and references each of the classes (each derived from the baseEventListViewItem) that should be included 
     * under this category.
     */
    class DeparturesCategoryListViewItem : baseCategoryListViewItem, ICategoryListviewItem
    {
        private String name, description;

        public DeparturesCategoryListViewItem()
        {
            name = Language.GetString("DeparturesDepartment");
            description = "All events in the Departures category are shown.";

            Text = name;
        }

        public List<ListViewItem> CategoryItems
        {
            get
            {
                // The capacity only pre-sizes the list. Five items are added, so Count is 5.
                List<ListViewItem> returnValue = new List<ListViewItem>(9);

                returnValue.Add(new Departures_Category_Items.SowDeathListViewItem());
                returnValue.Add(new Departures_Category_Items.BoarDeathListViewItem());
                returnValue.Add(new Departures_Category_Items.SowSaleListViewItem());
                returnValue.Add(new Departures_Category_Items.BoarSaleListViewItem());
                // This is the Departures_Category_Items class, tagged SOW_TRANSFER. It is not
                // the Miscellaneous class of the same name, which carries BATCH_LOCATION_CHANGE.
                returnValue.Add(new Departures_Category_Items.SowTransferListViewItem());
                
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

    /* This class corresponds to the Notes/Flags Category (with description "All events in the Notes/Flags category
     *  are shown."), and references each of the classes (each derived from the baseEventListViewItem) that should be included 
     * under this category.
     */
    class NotesFlagsCategoryListViewItem : baseCategoryListViewItem, ICategoryListviewItem
    {
        private String name, description;

        public NotesFlagsCategoryListViewItem()
        {
            name = Language.GetString("NotesFlags");
            description = "All events in the Notes/Flags category are shown.";

            Text = name;
        }

        public List<ListViewItem> CategoryItems
        {
            get
            {
                // Ten items fill the capacity of 10. The order below, with the general note first,
                // is the order shown to the user.
                List<ListViewItem> returnValue = new List<ListViewItem>(10);

                returnValue.Add(new NotesFlags_Category_Items.GeneralNoteListViewItem());
                returnValue.Add(new NotesFlags_Category_Items.BoarNoteListViewItem());
                returnValue.Add(new NotesFlags_Category_Items.SowNoteListViewItem());
                returnValue.Add(new NotesFlags_Category_Items.LitterNoteListViewItem());
                returnValue.Add(new NotesFlags_Category_Items.BoarFlagListViewItem());
                returnValue.Add(new NotesFlags_Category_Items.SowFlagListViewItem());
                returnValue.Add(new NotesFlags_Category_Items.BoarBodyConditionListViewItem());
                returnValue.Add(new NotesFlags_Category_Items.SowBodyConditionListViewItem());
                returnValue.Add(new NotesFlags_Category_Items.BoarMarkCullListViewItem());
                returnValue.Add(new NotesFlags_Category_Items.SowMarkCullListViewItem());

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
