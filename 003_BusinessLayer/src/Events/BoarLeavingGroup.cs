/*
 * Records a boar leaving a boar group, with the group identity kept as one XML field. CheckEvent
 * requires the group to exist and, for a new event, the boar to be an active member of it.
 */
using System;
using CommonLibrary;
using static CommonLibrary.Enumerations;
using BusinessLayer.Pigs;
using DataAccessLayer;

namespace BusinessLayer.Events
{
  /// <summary>
  /// Summary description for a boar event type of a boar leaving a boar group.
  /// </summary>
  public class BoarLeavingGroup : boBase
  {
    #region Instance variables

    private string    boarGroup;

    #endregion


    #region Namespace parameters

    public string BoarGroup
    {
      get { return boarGroup; }
      set { boarGroup = value; }
    }

    #endregion

    #region Public methods

    public BoarLeavingGroup(int eventId)
      : base(eventId)
    { }

    #endregion

    #region Protected internal methods

    protected override void Initialize()
    {
      EventType = Convert.ToInt16(EventCode.BOAR_GROUP_LEAVE);
      sex = "B";
      base.Initialize();
    }

    #endregion

    #region Public methods

    public override void Clear()
    {
      boarGroup = "";
      base.Clear();
    }

    public override void CheckEvent()
    {
      base.CheckEvent();
      BoarGroup bg = new BoarGroup(boarGroup);
      // The membership test runs only when the group exists and no earlier error is present.
      if (!bg.Exists()) dictOfErrors.Add("Boar Group", Language.GetString("BGNotExist"));
      else if (dictOfErrors.Count == 0)
      {
        BoarJoinGroup bjg = new BoarJoinGroup(identity, boarGroup);
        BoarLeaveGroup blg = new BoarLeaveGroup(identity, boarGroup);
        // Active means the boar has a join record for the group and no leave record yet; already
        // saved events skip this test.
        if (eventId == 0 && (!bjg.Exists() || blg.Exists())) dictOfErrors.Add("Boar Group", Language.GetString("BoarNotActiveBG"));
      }
    }

    public override void Save()
    {
      // The group is added only when set, so an empty group leaves no field.
      if (boarGroup != "") AddXmlField("BoarGroup", boarGroup);
      base.Save();
    }

    public override void LoadEventXml()
    {
      GetXmlField("BoarGroup", out boarGroup);
      base.LoadEventXml();
    }
    #endregion
  }
}
