/*
 * Deletes one stored event for the animal in identity, treated as a sow. Problems are reported as
 * entries in dictOfErrors rather than by throwing.
 */
using System;
using System.Text;
using DataAccessLayer;
using CommonLibrary;
using static CommonLibrary.Enumerations;
using BusinessLayer.Events;
using BusinessLayer.Pigs;

namespace BusinessLayer
{
    public class DeletePastEntries : boBase
    {        
        #region Fields
        private string boarOrSemenID;
        #endregion Fields

        #region Attributes
        public string BoarSemenID
        {
            get { return boarOrSemenID; }
            set { boarOrSemenID = value; }
        }
        #endregion Attributes
        
        #region Constructor
        public DeletePastEntries(int eventId) : base(eventId) { sex = "S"; }
        #endregion Constructor

        #region Methods
        public override void Clear()
        {
            boarOrSemenID = "";
            base.Clear();
        }
        public override void CheckEvent()
        {
            base.CheckEvent();
        }
        public void  Delete(int eventid)
        {
            Pig pg = new Sow((string)identity);

            // Errors are cleared first. A missing sow is recorded, yet the delete is still
            // attempted, and both a false result and any exception from DeleteEvent end as the
            // CanNotDelete message.
            dictOfErrors.Clear();
            if (!pg.Exists())
                dictOfErrors.Add("Identity", Language.GetString("CantFind") + identity);

            try
            {

                Boolean result = pg.DeleteEvent(eventid);
                if (result == false) dictOfErrors.Add("Error", Language.GetString("CanNotDelete"));
 
            }
            catch (Exception)
            {
                dictOfErrors.Add("Error", Language.GetString("CanNotDelete"));
            }
        }
        
        public override void LoadEventXml()
        {
            // Only the BS field is read back, into BoarSemenID.
            GetXmlField("BS", out boarOrSemenID);
        }
        #endregion Methods
    }
}
