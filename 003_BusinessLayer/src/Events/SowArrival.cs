/*
 * Checks and saves a sow arriving in the herd together with her earlier breeding history: parity,
 * last service and wean dates, and previous litter counts. The history is held as strings,
 * validated in CheckEvent against the arrival date and against each other, and written as optional
 * XML fields in Save; LoadEventXml reads the same fields back before the base loads its own.
 */
using System;
using CommonLibrary;
using static CommonLibrary.Enumerations;
using BusinessLayer.Pigs;
using DataAccessLayer;

namespace BusinessLayer.Events
{
  /// <summary>
  /// Summary description for a sow event type of an arrival.
  /// </summary>
  public class SowArrival : ArrivalBase
  {
    #region Instance variables

    private string    parity;
    private string    serviceDate;
    private string    weanDate;
    private string    previousLiveborn;
    private string    previousStillborn;
    private string    previousWeaned;

    #endregion

    #region Namespace paramenters

    public string Parity
    {
      get { return parity; }
      set { parity = value; }
    }

    public string ServiceDate
    {
      get { return serviceDate; }
      set { serviceDate = value; }
    }

    public string WeanDate
    {
      get { return weanDate; }
      set { weanDate = value; }
    }

    public string PreviousLiveborn
    {
      get { return previousLiveborn; }
      set { previousLiveborn = value; }
    }

    public string PreviousStillborn
    {
      get { return previousStillborn; }
      set { previousStillborn = value; }
    }

    public string PreviousWeaned
    {
      get { return previousWeaned; }
      set { previousWeaned = value; }
    }

    #endregion Namespace paramenters

    #region Public methods

    public SowArrival(int eventId)
      : base(eventId)
    { }
    
    #endregion

    #region Protected internal methods

    protected override void Initialize()
    {
      EventType = Convert.ToInt16(EventCode.SOW_ARRIVAL);
      sex = "S";
      base.Initialize();
    }

    #endregion

    #region Public methods

    public override void Clear()
    {
      parity = "";
      serviceDate = "";
      weanDate = "";
      previousLiveborn = "";
      previousStillborn = "";
      previousWeaned = "";
      base.Clear();
    }

    public override void CheckEvent()
    {
      base.CheckEvent();
      // A date parsed to DateTime.MinValue is treated as not entered throughout the checks below.
      DateTime dob = Farm.StrToDate(dateOfBirth);
      DateTime service = Farm.StrToDate(serviceDate);
      DateTime wean = Farm.StrToDate(weanDate);

      // An empty parity counts as zero.
      short p = 0;
      if (parity != "") p = Convert.ToInt16(parity);
      // At least one of last service or last wean must be given.
      if (service == DateTime.MinValue && wean == DateTime.MinValue)
        dictOfErrors.Add("LastEventDate", Language.GetString("EnterServiceOrWeanedDT"));
      else
      {
        if (wean != DateTime.MinValue)
        {
          // A wean date needs a parity of at least one and must not fall after the arrival date.
          if (p == 0) dictOfErrors.Add("WeanedDate", Language.GetString("ParityGreaterZero"));
          else if (p > 0 && wean > EventDate) dictOfErrors.Add("WeanedDate", Language.GetString("WeanedGreaterArrival"));
        }
        if (service != DateTime.MinValue)
        {
          // The service date must lie between the arrival date and 125 days before it: a service
          // 130 days before arrival fails, since adding 125 days still falls short of arrival. It
          // must also not precede the wean date.
          if (service > EventDate) dictOfErrors.Add("ServiceDate", Language.GetString("LastServeBeforeArrival"));
          else if (service.AddDays(125) < EventDate) dictOfErrors.Add("ServiceDate", Language.GetString("LastServe125BeforeArrival"));
          else if (wean != DateTime.MinValue && service < wean) dictOfErrors.Add("ServiceDate", Language.GetString("LastServeBeforeWeaned"));
        }
      }
      if (dob != DateTime.MinValue)
      {
        // A known birth date must be strictly earlier than both history dates.
        if (service != DateTime.MinValue && dob >= service) dictOfErrors.Add("DateOfBirthServiceDate", Language.GetString("DOBBeforeService"));
        if (wean != DateTime.MinValue && dob >= wean) dictOfErrors.Add("DateOfBirthWeanedDate", Language.GetString("DOBBeforeWeaned"));
      }

      // Earlier litter counts other than zero require a parity of at least one, and none may
      // exceed 999.
      if (p == 0 && previousLiveborn != "" && Convert.ToInt32(previousLiveborn) != 0) dictOfErrors.Add("Liveborn", Language.GetString("SowParityMinOneLB"));
      if (previousLiveborn != "" && Convert.ToInt32(previousLiveborn) > 999) dictOfErrors.Add("Liveborn", Language.GetString("LivebornGrThanMax"));
      if (p == 0 && previousStillborn != "" && Convert.ToInt32(previousStillborn) != 0) dictOfErrors.Add("Stillborn", Language.GetString("SowParityMinOneSB"));
      if (previousStillborn != "" && Convert.ToInt32(previousStillborn) > 999) dictOfErrors.Add("Stillborn", Language.GetString("StillbornGrThanMax"));
      if (p == 0 && previousWeaned != "" && Convert.ToInt32(previousWeaned) != 0) dictOfErrors.Add("Weaned", Language.GetString("SowParityMinOneWN"));
      if (previousWeaned != "" && Convert.ToInt32(previousWeaned) > 999) dictOfErrors.Add("Weaned", Language.GetString("WeanedGrThanMax"));
      
      // For a new event whose sow already exists, every other error is dropped so only the
      // existing-identity message is shown.
      if(eventId == 0 && pig.Exists())
      {
        dictOfErrors.Clear();
        dictOfErrors.Add("Exists", Language.GetString("SowIDExist"));
      }
    }

    public override void Save()
    {
      if (parity != "") AddXmlField("Parity", parity);
      // Dates are stored in yyyyMMdd form, and empty fields are left out of the XML.
      if (serviceDate != "") AddXmlField("DateLastServed", Farm.StrToDate(serviceDate).ToString("yyyyMMdd"));
      if (weanDate != "") AddXmlField("DateLastWeaned", Farm.StrToDate(weanDate).ToString("yyyyMMdd"));
      if (previousLiveborn != "") AddXmlField("PreviousLiveborn", previousLiveborn);
      if (previousStillborn != "") AddXmlField("PreviousStillborn", previousStillborn);
      if (previousWeaned != "") AddXmlField("PreviousWeaned", previousWeaned);
      base.Save();
    }
    
    public override void LoadEventXml()
    {
      // Fields are read back as the stored strings, so dates hold the yyyyMMdd text written by
      // Save.
      GetXmlField("Parity", out parity);
      GetXmlField("DateLastServed", out serviceDate);
      GetXmlField("DateLastWeaned", out weanDate);
      GetXmlField("PreviousLiveborn", out previousLiveborn);
      GetXmlField("PreviousStillborn", out previousStillborn);
      GetXmlField("PreviousWeaned", out previousWeaned);
      base.LoadEventXml();
    }

    #endregion

  }
}
