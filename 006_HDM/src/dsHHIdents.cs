using System.Data;

namespace HDM
{
    /// <summary>
    /// The handheld list: one row per handheld with its identifier (unique) and IP address.
    /// </summary>
    public class dsHHIdents : DataSet
    {
        public dsHHIdents()
        {
            DataTable table = Tables.Add("HHIdents");
            DataColumn identifier = table.Columns.Add("Identifier", typeof(string));
            table.Columns.Add("IP Address", typeof(string));
            table.PrimaryKey = new DataColumn[] { identifier };
        }

        public DataTable HHIdents
        {
            get { return Tables["HHIdents"]; }
        }
    }
}
