/*
 * Keeps the database record of a boar belonging to a boar group, one row of HDR_BOAR_GROUP_JOIN
 * per boar and group. BoarJoinGroup holds a row's keys and join date and reads the row when built
 * with both keys; BoarJoinGroupDB holds the SQL. JoinGroup saves a joining event, then re-reads
 * the row and updates or removes it to match. Each call picks the express connection on a PC
 * database and the main connection otherwise.
 */
using System;
using CommonLibrary;
using static CommonLibrary.Enumerations;
using BusinessLayer.Events;
using System.Data;
using System.Data.Common;
using DataAccessLayer;
using System.Windows.Forms;


namespace BusinessLayer.Pigs
{
  class BoarJoinGroup
  {
    internal string      boarIdentity;
    internal string      groupIdentity;
    /// <summary>
    /// Stays DateTime.MinValue while no row is found, and Exists relies on that.
    /// </summary>
    internal DateTime    arrivalDate   = DateTime.MinValue;

    #region namespace paramenters

    public string BoarIdentity
    {
      get { return boarIdentity; }
    }

    public string GroupIdentity
    {
      get { return groupIdentity; }
    }

    public DateTime ArrivalDate
    {
      get { return arrivalDate;} 
    }
    #endregion


    #region public methods

    /// <summary>
    /// The parameterless form reads nothing, so its keys stay null and the object does not exist.
    /// </summary>
    public BoarJoinGroup(){}
    
    /// <summary>
    /// Reads the row at once, so Exists is meaningful right after construction.
    /// </summary>
    public BoarJoinGroup(string boarIdentity, string groupIdentity)
    {
      this.boarIdentity = boarIdentity;
      this.groupIdentity = groupIdentity;
      RefreshHeaderDetails();
    }

    public bool Exists()
    {
      return arrivalDate != DateTime.MinValue;
    }


    public void CheckValid(boBase ev)
    {
      return;
    }

    public void RefreshHeaderDetails()
    {
      BoarJoinGroupDB.ReadHeader(this);
    }

    /// <summary>
    /// Returns true only if SaveEvent succeeded; if it throws, the finally block still runs and the
    /// exception then leaves the method.
    /// </summary>
    public bool JoinGroup(boBase ev)
    {
      Boolean res = false;
      try
      {
        if (BoarJoinGroupDB.SaveEvent(ev)) res = true;
      }
      finally
      {
        // The row is re-read after the save and then written back using what was found.
        RefreshHeaderDetails();
        BoarJoinGroupDB.UpdateHeaderDetails(this);
      }

      return res;
    }

    #endregion
  }


  #region data access

  internal static class BoarJoinGroupDB
  {
    #region helpers

    private static void AddParameter(IDbCommand command, string name, object value)
    {
      IDbDataParameter parameter = command.CreateParameter();
      parameter.ParameterName = name;
      // Null values are sent as an empty string.
      parameter.Value = value ?? string.Empty;
      command.Parameters.Add(parameter);
    }

    #endregion

    #region read

    /// <summary>
    /// Read a group header.
    /// </summary>
    internal static void ReadHeader(BoarJoinGroup bjg)
    {
      IDbConnection myConnection;
      if (Database.isPC) myConnection = ConnControl.ExpressConnection;
      else myConnection = ConnControl.Connection;
      using (IDbCommand command = myConnection.CreateCommand())
      {
        command.CommandType = CommandType.Text;
        command.CommandText = 
          @"SELECT *
            FROM [HDR_BOAR_GROUP_JOIN]
            WHERE identity_id = @identity
            AND  boarGroupID = @groupId";
        AddParameter(command, "@identity", bjg.boarIdentity);
        AddParameter(command, "@groupId", bjg.groupIdentity);

        using (DbDataReader dataReader = (DbDataReader)command.ExecuteReader())
        {
          // Only the first matching row is read; with none, arrivalDate keeps its previous value.
          if (dataReader.Read())
            bjg.arrivalDate = dataReader.GetDateTime(dataReader.GetOrdinal("date_joined"));
        }
      }
    }
    #endregion

    #region Write methods

    /// <summary>
    /// Expects a BoarJoiningGroup event; the identity, join date and group are taken from it, and
    /// on a PC database its Pig must be a Boar.
    /// </summary>
    internal static Boolean SaveEvent(boBase ev)
    {
      IDbConnection myConnection;
      if (Database.isPC) myConnection = ConnControl.ExpressConnection;
      else myConnection = ConnControl.Connection;
      DbTransaction myTransaction;

      bool sucess = false;
      using (IDbCommand command = myConnection.CreateCommand())
      {
        myTransaction = (DbTransaction)myConnection.BeginTransaction();
        command.CommandType = CommandType.Text;
        command.Transaction = myTransaction;


        using (myTransaction)
        {
          try
          {
            command.CommandType = System.Data.CommandType.Text;

            string commandText = @" 
                                     INSERT INTO [HDR_BOAR_GROUP_JOIN]
                                                        ( identity_id
                                                        , date_joined
                                                        , boarGroupID
                                                        )
                                                 VALUES ( @identity
                                                        , @dateJoined
                                                        , @groupId
                                                        )";
            AddParameter(command, "@identity", ((BoarJoiningGroup)ev).Identity);
            // Only the date part is stored, so the time of the event is dropped.
            AddParameter(command, "@dateJoined", ev.EventDate.Date);
            AddParameter(command, "@groupId", ((BoarJoiningGroup)ev).BoarGroup);
            
            
            // On the main database only new events are inserted; an already saved event runs no
            // command but is still committed and reported as saved. On a PC database the command
            // runs every time.
            if (ev.EventId == 0 || Database.isPC)
            {
              if (!Database.isPC) command.CommandText = commandText;
              else
              {
                AddParameter(command, "@identityKey", ((Boar)ev.Pig).IdentityKey);
                // Insert-or-update on the PC database: when no row matches the boar's IdentityKey
                // and the group, the row is inserted; otherwise the boar's row for this group gets
                // this join date.
                command.CommandText = @"IF NOT EXISTS (SELECT identity_id FROM [HDR_BOAR_GROUP_JOIN] WHERE identity_id = @identityKey AND boarGroupID= @groupId)
                                                  BEGIN " + commandText + @"
                                                  END
                                                ELSE
                                                  BEGIN
                                                    UPDATE [HDR_BOAR_GROUP_JOIN]                                                        
                                                       SET boarGroupID = @groupId,
                                                           date_joined = @dateJoined
                                                       WHERE identity_id = @identity AND boarGroupID = @groupId
                                                                                                                         
                                                  END";
              }
              command.ExecuteNonQuery();
            }
            myTransaction.Commit();
            sucess = true;
          }
          catch (Exception ex)
          {
            // Any failure rolls the transaction back and is rethrown, so the method either returns
            // true or throws.
            myTransaction.Rollback();
            throw ex;
          }
        }
      }

      return sucess;
    }


    /// <summary>
    /// Update group header.
    /// </summary>
    /// <param name="group">Group to be saved.</param>
    internal static void UpdateHeaderDetails(BoarJoinGroup group)
    {
      IDbConnection myConnection;
      if (Database.isPC) myConnection = ConnControl.ExpressConnection;
      else myConnection = ConnControl.Connection;
      using (IDbCommand command = myConnection.CreateCommand())
      {
        command.CommandType = CommandType.Text;
        // When the row exists, only the boar's row for this group is updated, so rows for other
        // groups are kept; otherwise a DELETE is run for the boar and group.
        if (group.Exists())
        {
          command.CommandText = @"UPDATE [HDR_BOAR_GROUP_JOIN]
                                           SET boarGroupID = @groupId
                                          WHERE   identity_id = @identity
                                              AND  boarGroupID = @groupId";
        }
        else 
        {
          command.CommandText = @"DELETE FROM [HDR_BOAR_GROUP_JOIN]
                                        WHERE   identity_id = @identity 
                                              AND  boarGroupID = @groupId";
        }
        AddParameter(command, "@identity", group.boarIdentity);
        AddParameter(command, "@groupId", group.groupIdentity);
        command.ExecuteNonQuery();
      }
    }
    #endregion
  }
  #endregion
  
}
