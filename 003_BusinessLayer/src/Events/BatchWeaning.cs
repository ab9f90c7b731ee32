/*
 * Weans several sows in one entry by splitting a piglet total, and optionally a weight, evenly
 * across a comma-separated list of sow identities. CheckEvent validates the list as a whole, then
 * runs each sow through one reused CompleteWeaning to sort failing sows into message lists. Save
 * never saves the batch itself: it saves one CompleteWeaning per sow with the shared fields and
 * that sow's share.
 */
using System;
using System.Collections.Generic;
using CommonLibrary;
using BusinessLayer.Pigs;
using DataAccessLayer;
using static CommonLibrary.Enumerations;

namespace BusinessLayer.Events
{
  /// <summary>
  /// Summary description for a sow event type of an batch weaning.
  /// </summary>
  public class BatchWeaning : boBase
  {

    #region Instance variables

    private string    totalWeaned;
    /// <summary>
    /// Comma-separated sow identities; PigletIDs and FemaleIdentities both read and write this one
    /// field.
    /// </summary>
    private string    femaleIdentities;
    private string    destination;
    private string    trasportation;
    private string    weight;
    private string    weanedGroup;
    List<string> listOfFailedIDs;

    #endregion

    #region Namespace paramenters

    public string PigletIDs
    {
      get { return femaleIdentities; }
      set { femaleIdentities = value; }
    }

    public List<string> ListOfFailedIDs
    {
      get { return listOfFailedIDs; }
    }

    public string Piglets
    {
      get { return totalWeaned; }
      set { totalWeaned = value;    }
    }

    public string FemaleIdentities
    {
      get { return femaleIdentities; }
      set { femaleIdentities = value; }
    }

    public string Destination
    {
      get { return destination; }
      set { destination = value; }
    }

    public string Transportation
    {
      get { return trasportation; }
      set { trasportation = value; }
    }

    public string Weight
    {
      get { return weight; }
      set { weight = value; }
    }

    public string WeanedGroup
    {
      get { return weanedGroup; }
      set { weanedGroup = value; }
    }

    #endregion Namespace paramenters

    #region Public methods

    /// <summary>
    /// No event id is passed on here, so the base is built with its parameterless constructor.
    /// </summary>
    public BatchWeaning()
    {
      listOfFailedIDs = new List<string>();
    }

    #endregion

    #region Protected internal methods

    protected override void Initialize()
    {
      EventType = Convert.ToInt16(EventCode.BATCH_WEANING);
      sex = "S";
      base.Initialize();
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Check the parameters of the complete weaning.
    /// </summary>
    public override void CheckEvent()
    {
      base.CheckEvent();
      CompleteWeaning completeWean = new CompleteWeaning(0);
      // Wrapping the list in commas lets every identity be matched as a whole token, so A1 does
      // not match inside A10.
      string femIds = "," + femaleIdentities + ",";
      string[] female = femaleIdentities.Split(',');
      string fails = string.Empty, notActInHerd = "", invEvent = "", notAsLatLact = "", identMultTimes = "";
      int femCount = 0;
      bool success = true;
      foreach (string f in female)
      {
        if (f != "")
        {
          femCount++;
          // The second search starts just past the first match. Example: "A1,B2,A1" gives
          // ",A1,B2,A1,"; ",A1," is first at 0, the search resumes at 0+1+2=3 and finds it again
          // at 6, so A1 counts as repeated.
          if (femIds.IndexOf("," + f + ",", femIds.IndexOf("," + f + ",") + 1 + f.Length) >= 0)
          {
            identMultTimes = identMultTimes + "," + f;
            success = false;
          }
        }
      }

      // An empty or zero total is normalised to "0" so the next test reports it as zero weaned.
      if (totalWeaned == "" || Convert.ToInt16(totalWeaned) == 0) totalWeaned = "0";
      // Otherwise the total must divide evenly by the number of listed sows: 22 piglets over 3
      // sows leaves 1 and fails, while 21 gives 7 each. Repeated and per-sow results are only
      // reported once this passes.
      if (totalWeaned == "0") dictOfErrors.Add("Piglets Weaned", Language.GetString("WeanedZero"));
      else if (femCount == 0 || Convert.ToInt16(totalWeaned) % femCount != 0) dictOfErrors.Add("Piglets Weaned", Language.GetString("DistributeEvently"));
      else
      {
        foreach (string id in female)
        {
          if (id.Trim() == "") continue;
          // The one CompleteWeaning is reused, so results from the previous sow are cleared before
          // checking this one.
          completeWean.dictOfErrors.Clear();
          completeWean.dictOfWarnings.Clear();
          completeWean.Identity = id;
          completeWean.EventDate = eventDate;
          Sow s = new Sow(id);
          if (!s.Exists())
          {
            fails = fails + id + ",";
            success = false;
          }
          else
          {
            // CheckValid fills completeWean's error keys for this sow; only the first of Event,
            // Sow Identity and InvalidEvent found decides which list the sow joins.
            s.CheckValid(completeWean);
            if (completeWean.dictOfErrors.ContainsKey("Event"))
            {
              notActInHerd = notActInHerd + id + ",";
              success = false;
            }
            else if (completeWean.dictOfErrors.ContainsKey("Sow Identity"))
            {
              notAsLatLact = notAsLatLact + id + ",";
              success = false;
            }
            else if (completeWean.dictOfErrors.ContainsKey("InvalidEvent"))
            {
              invEvent = invEvent + id + ",";
              success = false;
            }
          }
        }
        fails = fails.Trim(',');
        notActInHerd = notActInHerd.Trim(',');
        notAsLatLact = notAsLatLact.Trim(',');
        invEvent = invEvent.Trim(',');        
        identMultTimes = identMultTimes.Trim(',');        

        // Repeated identities take precedence: when any identity is listed twice, only that
        // message is added and the per-sow lists are not reported.
        if (!success)
        {
          if (identMultTimes != "") dictOfErrors.Add("SpcifiedMulti", Language.GetString("IdSpecMultiTimes") + identMultTimes);
          else
          {
            if (fails != "") dictOfErrors.Add("identityNotExist", Language.GetString("SowsDoNotExist") + fails);
            if (notActInHerd != "") dictOfErrors.Add("notActiveInHerd", Language.GetString("SowsNotInHerd") + notActInHerd);
            if (notAsLatLact != "") dictOfErrors.Add("MustLact", Language.GetString("SowsMustLact") + notAsLatLact);
            if (invEvent != "") dictOfErrors.Add("InvEvent", Language.GetString("InvalidEventForSows") + invEvent);
          }
        }
      }
    }

    public override void Clear()
    {
      totalWeaned = "";
      destination = "";
      trasportation = "";
      weight = "";
      weanedGroup = "";
      base.Clear();
    }

    /// <summary>
    /// Relies on CheckEvent having passed: each sow's share is integer division of the total, so 21
    /// piglets over 3 sows saves 7 on each sow's weaning.
    /// </summary>
    public override void Save()
    {
      // get the individual weaning
      CompleteWeaning completeWean = new CompleteWeaning(0);

      //split the females in group
      string[] female = femaleIdentities.Split(',');
      int femCount = 0;
      foreach (string f in female)
        if (f != "") femCount++;

      // doing the total average first
      foreach (string id in female)
      {
        if (id == "") continue;
        completeWean.Identity = id;
        completeWean.Pig.Identity = id;
        completeWean.TotalWeaned = Convert.ToString(Convert.ToInt16(totalWeaned) / femCount);
        completeWean.EventDate = eventDate;
        completeWean.Origin = destination;
        completeWean.Transportation = trasportation;
        // The weight is split as a double, so 50 over 3 sows gives about 16.67 each; an empty
        // weight is left unset.
        if (weight != null && weight != "") completeWean.WeanedWeight = Convert.ToString(Convert.ToDouble(weight) / femCount);
        completeWean.WeanedGroup = weanedGroup;
        completeWean.Destination = destination;
        completeWean.Barn = Barn;
        completeWean.Room = Room;
        completeWean.Pen = Pen;
        completeWean.Save();
        // Cleared after each save so no field from one sow carries into the next.
        completeWean.Clear();
      }
    }
    #endregion
  }
}
