/*
 * Records a semen collection from a boar, which creates a semen batch with its own identity.
 * CheckEvent makes sure a new batch identity is not yet used by any male and warns on open-ended
 * doses or expiry. Save runs the base save twice, first with the pig swapped to the Semen batch
 * and then back to the Boar with the collection fields added.
 */
using System;
using CommonLibrary;
using static CommonLibrary.Enumerations;
using BusinessLayer.Pigs;
using DataAccessLayer;
using System.Windows.Forms;

namespace BusinessLayer.Events
{
  /// <summary>
  /// Summary description for a boar event type of a semen collection.
  /// </summary>
  public class SemenCollection : boBase
  {
    #region Instance variables

    private string    batchIdentity;
    /// <summary>
    /// Index of the batch identity; Save uses it on the PC database when the batch has no key of
    /// its own, and LoadEventXml fills it from the BK field.
    /// </summary>
    private string    batchIdentityKey;
    private string    doses;
    private string    expiryDate;
    private string    cost;

    #endregion

    #region Namespace parameters

    public string BatchIdentity
    {
      get { return batchIdentity; }
      set { batchIdentity = value; }
    }

    public string BatchIdentityKey
    {
      get { return batchIdentityKey; }
      set { batchIdentityKey = value; }
    }
    public string Doses
    {
      get { return doses; }
      set { doses = value; }
    }

    public string ExpiryDate
    {
      get { return expiryDate; }
      set { expiryDate = value; }
    }

    public string Cost
    {
      get { return cost; }
      set { cost = value; }
    }

    #endregion


    #region Public methods

    public SemenCollection(int eventId)
      : base(eventId)
    { }

    #endregion

    #region Protected internal methods

    protected override void Initialize()
    {
      EventType = Convert.ToInt16(EventCode.SEMEN_COLLECTION);
      sex = "B";
      base.Initialize();
    }

    #endregion

    #region Public methods

    public override void CheckEvent()
    {
      base.CheckEvent();
      if (eventId == 0)
      {
        // Only new events are checked: the batch identity is looked up among males and rejected if
        // it already names semen, a boar or a boar group.
        Pig p = Pig.GetMaleByIdentity(batchIdentity);
        if (p is Semen) dictOfErrors.Add("Exists", Language.GetString("SemenIDExist"));
        else if (p is Boar) dictOfErrors.Add("Exists", Language.GetString("BoarIDExist"));
        else if( p is BoarGroup) dictOfErrors.Add("Exists", Language.GetString("BGIDExist"));

        // A vasectomized boar cannot give a collection; the pig is cast to Boar here.
        if(pig.Exists() && ((Boar)pig).vasectomized) dictOfErrors.Add("vasectomized", Language.GetString("BoarVasect"));
      }

      // Empty or zero doses and an empty expiry date only warn; an expiry before the collection
      // date is an error.
      if (doses == "" || Convert.ToInt32(doses) == 0) dictOfWarnings.Add("Semen Doses", Language.GetString("UnlimitedDoses"));
      if (expiryDate == "") dictOfWarnings.Add("Expiry Date", Language.GetString("NeverExpire"));
      if (expiryDate != "" && Farm.StrToDate(expiryDate) < EventDate) dictOfErrors.Add("Expiry Date", Language.GetString("ExpireDtAfterCollection"));
    }

    public override void Clear()
    {
      batchIdentity = "";
      batchIdentityKey = "";
      doses = "";
      expiryDate = "";
      cost = "";
      base.Clear();
    }

    public override void Save()
    {
      // A dose count of zero is stored as empty, the same as unlimited.
      if (doses != "" && Convert.ToInt32(doses) == 0) doses = "";
      pig = new Semen(batchIdentity);
      if (Database.isPC && pig.IdentityKey == "") pig.IdentityKey = batchIdentityKey;
      // This first save runs with the Semen batch as the pig.
      base.Save();

      //... promote the batch identity object to contain an index
      if(pig.IdentityKey != "") AddXmlField("BK", pig.IdentityKey);

      //... promote the parent class object to be of the right sex
      //... without this line Save would be executed on the Pig object (which is not the right behaviour)
      pig = new Boar(this.Identity);
      
      AddXmlField("Identity", Pig.IdentityKey);
      // The collection fields are added only now, before the second save that runs with the boar
      // as the pig.
      if (expiryDate != "") AddXmlField("ExpiryDate", Farm.StrToDate(expiryDate).ToString("yyyyMMdd"));
      if (batchIdentity != "") AddXmlField("BatchIdentity", batchIdentity);
      if (doses != "") AddXmlField("Doses", doses);
      if (cost != "") AddXmlField("Cost", cost);
      base.Save();
    }

    public override void LoadEventXml()
    {
      GetXmlField("BK", out batchIdentityKey);
      GetXmlField("BatchIdentity", out batchIdentity);
      GetXmlField("Doses", out doses);
      GetXmlField("ExpiryDate", out expiryDate);
      GetXmlField("Cost", out cost);
      base.LoadEventXml();
    }
    #endregion
  }
}
