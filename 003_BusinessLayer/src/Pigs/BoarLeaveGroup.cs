/*
 * Keeps the database record of a boar leaving a boar group, one row of HDR_BOAR_GROUP_LEAVE per
 * boar and group; the twin of BoarJoinGroup. BoarLeaveGroupDB holds the SQL. LeaveGroup saves a
 * leaving event, then re-reads the row and updates or removes it to match.
 */
using System;
using BusinessLayer.Events;

namespace BusinessLayer.Pigs
{
  class BoarLeaveGroup
  {
    internal string      boarIdentity;
    internal string      groupIdentity;
    /// <summary>
    /// Stays DateTime.MinValue while no row is found, and Exists relies on that.
    /// </summary>
    internal DateTime    leftDate   = DateTime.MinValue;

    public BoarLeaveGroup(string boarIdentity, string groupIdentity)
    {
      this.boarIdentity = boarIdentity;
      this.groupIdentity = groupIdentity;
      RefreshHeaderDetails();
    }

    public bool Exists()
    {
      return leftDate != DateTime.MinValue;
    }

    public void RefreshHeaderDetails()
    {
      BoarLeaveGroupDB.ReadHeader(this);
    }

    public bool LeaveGroup(boBase ev)
    {
      Boolean res = false;
      try
      {
        if (BoarLeaveGroupDB.SaveEvent(ev)) res = true;
      }
      finally
      {
        RefreshHeaderDetails();
        BoarLeaveGroupDB.UpdateHeaderDetails(this);
      }

      return res;
    }
  }
}
