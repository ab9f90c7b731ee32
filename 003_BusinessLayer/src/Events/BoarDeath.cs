/*
 * Records a boar death: only the event code and sex "B" are set here, and all fields, checks and
 * saving come from DisposalBase.
 */
using System;
using CommonLibrary;
using static CommonLibrary.Enumerations;
using DataAccessLayer;

namespace BusinessLayer.Events
{
  /// <summary>
  /// Summary description for the event type of a death of a boar pig.
  /// </summary>
  public class BoarDeath : DisposalBase
  {
    public BoarDeath(int eventId)
      : base(eventId)
    { }
    protected override void Initialize()
    {
      EventType = Convert.ToInt16(EventCode.BOAR_DEATH);
      sex = "B";
      base.Initialize();
    }
  }
}
