/*
 * Records a gilt made available as a sow event with no fields of its own: every override passes
 * straight to boBase, so checking, clearing, saving and XML loading behave exactly as in the base.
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
  /// Summary description for a sow event type of a gilt made available.
  /// </summary>
  public class GiltMadeAvailable : boBase
  {

    #region Public methods

    public GiltMadeAvailable(int eventId)
      : base(eventId)
    { }

    #endregion

    #region Protected internal methods

    protected override void Initialize()
    {
      // The event code and sex "S" are set before base.Initialize is called.
      EventType = Convert.ToInt16(EventCode.GILT_AVAILABLE);
      sex = "S";
      base.Initialize();
    }

    #endregion

    #region Public methods

    public override void CheckEvent()
    {
      base.CheckEvent();
    }

    public override void Clear()
    {
      base.Clear();
    }

    public override void Save()
    {
      base.Save();
    }

    public override void LoadEventXml()
    {
      base.LoadEventXml();
    }

    #endregion

  }
}
