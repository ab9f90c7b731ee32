/*
 * Passes event screen layout requests to DataAccessLayer.DynamicControls: the static
 * GetEventControls and the instance GetEventControls1 return a DataSet for an event code, and Save
 * passes a DataSet back through the same dControls instance.
 */
using  CommonLibrary;
using  DataAccessLayer;
using System.Data;

namespace BusinessLayer
{
    public class DynamicControls
    {
        DataAccessLayer.DynamicControls dControls = new DataAccessLayer.DynamicControls();
        public static DataSet GetEventControls(Enumerations.EventCode eventCode)
        {
            return DataAccessLayer.DynamicControls.GetEventControls(eventCode);
        }

        public DataSet GetEventControls1(Enumerations.EventCode eventCode, bool tempGarbage)
        {
            return dControls.GetEventControls1(eventCode, false);
        }

        public void Save(DataSet ds) {
            dControls.Save(ds);
        }
    }
}
