/*
 * Stores a free-text note as a boar event. The note is its only field and travels as one XML field
 * named Note: Save adds it only when it is non-empty, and LoadEventXml reads it back before the
 * base loads the rest.
 */
using System;
using CommonLibrary;
using static CommonLibrary.Enumerations;
using BusinessLayer.Pigs;
using DataAccessLayer;

namespace BusinessLayer.Events
{
  /// <summary>
  /// Summary description for an event type of a note for a boar pig.
  /// </summary>
  public class BoarNote : boBase
  {
    #region Instance variables

    private string  note;

    #endregion

    #region ParameterNames

    public string Note
    {
      get { return note; }
      set { note = value; }
    }

    #endregion

    #region Public methods
    public BoarNote(int eventId)
      : base(eventId)
    { }
    #endregion

    #region Protected internal methods

    protected override void Initialize()
    {
      EventType = Convert.ToInt16(EventCode.BOAR_NOTE);
      sex = "B";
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
      // Reset to an empty string rather than null, so Save leaves the field out.
      note = "";
      base.Clear();
    }

    public override void Save()
    {
      // Single quotes are doubled in a copy, so the object keeps the original text after
      // saving.
      string savedNote = note.Replace("'", "''");
      if (savedNote != "") AddXmlField("Note", savedNote);
      base.Save();
    }

    public override void LoadEventXml()
    {
      GetXmlField("Note", out note);
      base.LoadEventXml();
    }
    #endregion

  }
}
