/*
 * Exercises the handheld data access layer on a throwaway SQL Server Compact file. Each test opens
 * a HandheldFile, which gives it a fresh folder and no open connection, and builds the schema with
 * CreateHDCDatabase. It then seeds rows through HandheldFile.Run, AddSow and AddEvent, and checks
 * what EventList and Operator return, or how the engine compares, matches and types values. The
 * using blocks dispose the HandheldFile, which puts the folder, the environment variable and the
 * connection back. The tests share the handheld collection with the business tests, so they run
 * one after another.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using DataAccessLayer;
using Xunit;
using static CommonLibrary.Enumerations;

namespace Tests.DataAccess
{
    /// <summary>001_DataAccessLayer's handheld jobs, on the SQL Server Compact stand-in.</summary>
    [Collection("Handheld database")]
    public class DataAccessTests
    {
        [Fact]
        public void CreateHDCDatabase_BuildsAFreshFile_AndARerunUpgradesIt()
        {
            using (var file = new HandheldFile())
            {
                // The first run, on a missing file, creates Care.sdf and every table checked
                // below.
                new Database().CreateHDCDatabase();

                Assert.True(File.Exists(file.SdfPath));
                var tables = HandheldFile.Query("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES").Rows.Cast<DataRow>().Select(r => (string)r[0]).ToList();
                foreach (string t in new[] { "HDR_SOWS", "HDR_BOARS", "HDR_BOAR_GROUPS", "HDR_SEMEN_BATCHES", "BH_EVENTS", "CURRENT_EVENTS", "DATA_ENTRY_ITEMS", "FARM", "COMMON_LOOKUPS", "LOCATIONS", "PRODUCTION_SUMMARY", "SUPERVISORS" })
                    Assert.Contains(t, tables);

                // A file from before CURRENT_EVENTS, holding one pending and one exported event.
                HandheldFile.Run("DROP TABLE CURRENT_EVENTS");
                HandheldFile.AddSow("K1", "Sow1", "20240101");
                // The status 0 event is the one expected back as pending; the status 2 event must
                // be left out.
                int pending = HandheldFile.AddEvent("K1", true, "20240103", (short)EventCode.SOW_NOTE, 0);
                HandheldFile.AddEvent("K1", true, "20240104", (short)EventCode.SOW_NOTE, 2);

                // Rerun on an existing file, CreateHDCDatabase must recreate the dropped table and
                // fill it from BH_EVENTS.
                new Database().CreateHDCDatabase();

                DataTable current = EventList.GetCurrentEvents();
                Assert.Equal(1, current.Rows.Count);
                Assert.Equal(pending, current.Rows[0]["transaction_id"]);
                Assert.Equal("Sow1", current.Rows[0]["primary_identity"]);
                // The date stored as the string 20240103 comes back as a DateTime.
                Assert.Equal(new DateTime(2024, 1, 3), current.Rows[0]["event_date"]);
                // The rerun also leaves exactly one IDX_EVENT_TYPE index on BH_EVENTS.
                Assert.Equal(1, HandheldFile.Query("SELECT 1 FROM INFORMATION_SCHEMA.INDEXES WHERE TABLE_NAME='BH_EVENTS' and INDEX_NAME = 'IDX_EVENT_TYPE'").Rows.Count);

                // A third run must not copy the pending event into CURRENT_EVENTS a second time.
                new Database().CreateHDCDatabase();
                Assert.Equal(1, EventList.GetCurrentEvents().Rows.Count);
            }
        }

        [Fact]
        public void Operator_SignsOnAgainstSupervisors()
        {
            using (new HandheldFile())
            {
                new Database().CreateHDCDatabase();
                HandheldFile.Run("INSERT INTO SUPERVISORS (operator_name, password, allow_delete, language) VALUES ('Anna', 'Secret1', 1, 'fr')");
                HandheldFile.Run("INSERT INTO SUPERVISORS (operator_name, password, allow_delete, language) VALUES ('Bert', 'pw', 0, NULL)");

                // Both names come back; they are sorted here because the order of the lookup is
                // not asserted.
                Assert.Equal(new[] { "Anna", "Bert" }, Operator.GetLookupItems().OrderBy(n => n));

                // The name is matched as SQL Server matches it (any case); the password exactly.
                Assert.True(Operator.IsPasswordCorrect("ANNA", "Secret1"));
                // A successful sign-on stores that operator's language.
                Assert.Equal("fr", Operator.SignOnOperatorLang);
                Assert.False(Operator.IsPasswordCorrect("Anna", "secret1"));
                Assert.False(Operator.IsPasswordCorrect("Bert", "wrong"));
                // After the failed attempt for Bert, whose language is NULL, the stored language
                // reads en-US and no longer fr.
                Assert.Equal("en-US", Operator.SignOnOperatorLang);
                // An unknown name fails just as a wrong password does.
                Assert.False(Operator.IsPasswordCorrect("Nobody", "pw"));
            }
        }

        [Fact]
        public void EventsNotSentToHDM_ListsPendingEventsOfEveryAnimalKind()
        {
            using (new HandheldFile())
            {
                new Database().CreateHDCDatabase();
                HandheldFile.AddSow("K1", "Sow1", "20240101");
                HandheldFile.Run("INSERT INTO HDR_BOARS (identity_id, primary_identity, current_status, is_marked_for_cull, vasectomized) VALUES ('B1', 'Boar1', 12, 0, 0)");
                HandheldFile.Run("INSERT INTO HDR_SEMEN_BATCHES (identity_id, primary_identity, date_collected, doses_used) VALUES ('M1', 'Semen1', '20240101', 0)");
                HandheldFile.Run("INSERT INTO HDR_BOAR_GROUPS (identity_id, primary_identity, date_arrived) VALUES ('G1', 'Group1', '20240101')");
                // The sow event has status 1 and the other three have status 0; all four are
                // expected in the list.
                int sow = HandheldFile.AddEvent("K1", true, "20240105", (short)EventCode.SOW_NOTE, 1);
                int boar = HandheldFile.AddEvent("B1", false, "20240105", (short)EventCode.BOAR_NOTE, 0);
                int semen = HandheldFile.AddEvent("M1", false, "20240105", (short)EventCode.SEMEN_DELIVERY, 0);
                int group = HandheldFile.AddEvent("G1", false, "20240105", (short)EventCode.BOAR_GROUP_CREATION, 0);
                // Not listed: exported, deleted, and the kinds kept out of CURRENT_EVENTS.
                HandheldFile.AddEvent("K1", true, "20240105", (short)EventCode.SOW_NOTE, 2);
                HandheldFile.AddEvent("K1", true, "20240105", (short)EventCode.SOW_NOTE, 0, deleted: true);
                HandheldFile.AddEvent("K1", true, "20240105", (short)EventCode.SOW_RETAG, 0);
                HandheldFile.AddEvent("B1", false, "20240105", (short)EventCode.BOAR_RETAG, 0);
                HandheldFile.AddEvent("K1", true, "20240105", (short)EventCode.TRANSPONDER, 0);

                DataTable events = EventList.GetEventsNotSentToHDM();

                Assert.Equal(new[] { sow, boar, semen, group }, events.Rows.Cast<DataRow>().Select(r => (int)r["transaction_id"]).OrderBy(i => i));
                // Primary identities come from the sow, boar, semen batch and boar group headers
                // alike, and are sorted before comparing.
                Assert.Equal(new[] { "Boar1", "Group1", "Semen1", "Sow1" }, events.Rows.Cast<DataRow>().Select(r => (string)r["primary_identity"]).OrderBy(i => i));
            }
        }

        [Fact]
        public void EventsSentToHDM_OffersRecentMatingsAndRemovalsForDeletion()
        {
            using (new HandheldFile())
            {
                new Database().CreateHDCDatabase();
                // Sow1 was last served on 10 January; Sow2 has the same service date and was
                // disposed on 20 January.
                HandheldFile.AddSow("K1", "Sow1", "20240110");
                HandheldFile.AddSow("K2", "Sow2", "20240110", disposed: "20240120");
                // Sent with status 2 and dated two days after the last service, this is the only
                // mating expected back.
                int mating = HandheldFile.AddEvent("K1", true, "20240112", (short)EventCode.MATINGS, 2);
                HandheldFile.AddEvent("K1", true, "20240105", (short)EventCode.MATINGS, 2);   // before the last service
                HandheldFile.AddEvent("K1", true, "20240116", (short)EventCode.MATINGS, 3);   // five days after it
                HandheldFile.AddEvent("K1", true, "20240111", (short)EventCode.MATINGS, 0);   // not yet sent
                int removal = HandheldFile.AddEvent("K2", true, "20240120", (short)EventCode.SOW_DEATH, 3);

                // The lower-case identity still finds Sow1.
                DataTable sow1 = EventList.GetEventsSentToHDM("sow1");
                Assert.Equal(new[] { mating }, sow1.Rows.Cast<DataRow>().Select(r => (int)r["eventid"]));
                // Event_Type holds a display name, not the numeric code.
                Assert.Equal("Mating", sow1.Rows[0]["Event_Type"]);

                // For the disposed sow, the death event on its disposal date, with status 3, is
                // offered.
                DataTable sow2 = EventList.GetEventsSentToHDM("Sow2");
                Assert.Equal(new[] { removal }, sow2.Rows.Cast<DataRow>().Select(r => (int)r["eventid"]));
                Assert.Equal("Removal", sow2.Rows[0]["Event_Type"]);
            }
        }

        [Fact]
        public void Engine_ComparesOrdersAndGroupsDatesAcrossTheirFormats()
        {
            using (new HandheldFile())
            {
                new Database().CreateHDCDatabase();
                HandheldFile.AddSow("K1", "Sow1", "20240101");
                // The same kind of date is written here as a compact string, next as an ISO string
                // and later as a DateTime parameter.
                HandheldFile.AddEvent("K1", true, "20240107", 287, 0);
                HandheldFile.AddEvent("K1", true, "2024-01-05 00:00:00.000", 287, 0);
                // Only the first two rows exist at this point, so the row inserted next has no
                // last_update_date.
                HandheldFile.Run("UPDATE BH_EVENTS SET last_update_date = @p0", new DateTime(2024, 1, 6, 13, 0, 0));
                HandheldFile.Run("INSERT INTO BH_EVENTS (identity_id, is_female, event_date, event_type, status, is_deleted, is_updated, creation_date, xml_event_fields)"
                    + " VALUES ('K1', 1, @p0, 287, 0, 0, 0, @p1, '')", new DateTime(2024, 1, 5), new DateTime(2024, 1, 6).ToString());

                DataTable byDate = HandheldFile.Query("SELECT event_date, COUNT(*) n FROM BH_EVENTS WHERE event_date BETWEEN '20240105' AND @p0 GROUP BY event_date ORDER BY event_date DESC",
                    new DateTime(2024, 1, 7));
                // Rows sorted newest first: 7 January on its own, then both 5 January rows, one
                // from a string and one from a DateTime, grouped as one date with a count of 2.
                Assert.Equal(new DateTime(2024, 1, 7), byDate.Rows[0]["event_date"]);
                Assert.Equal(1, byDate.Rows[0]["n"]);
                Assert.Equal(new DateTime(2024, 1, 5), byDate.Rows[1]["event_date"]);
                Assert.Equal(2, byDate.Rows[1]["n"]);

                // Only the 5 January row is earlier than its 6 January 13:00 update; the 7 January
                // row is later, and the third row has no update date to compare.
                Assert.Equal(1, HandheldFile.Query("SELECT 1 FROM BH_EVENTS WHERE event_date < last_update_date").Rows.Count);
                // The two GETDATE() rows and the row created on 6 January all pass a comparison
                // against a date string.
                Assert.Equal(3, HandheldFile.Query("SELECT 1 FROM BH_EVENTS WHERE creation_date >= @p0", new DateTime(2024, 1, 6).ToString()).Rows.Count);
                // DateAdd gives 6 January, so only the 7 January event is later.
                Assert.Equal(1, HandheldFile.Query("SELECT 1 FROM BH_EVENTS WHERE event_date > DateAdd(d, 5, '20240101')").Rows.Count);
                // From 1 January to the earliest event, on 5 January, is 4 days.
                Assert.Equal(4, HandheldFile.Query("SELECT DATEDIFF(day, '20240101', MIN(event_date)) FROM BH_EVENTS").Rows[0][0]);
            }
        }

        [Fact]
        public void Engine_MatchesIdentitiesInAnyCase()
        {
            using (new HandheldFile())
            {
                new Database().CreateHDCDatabase();
                // The transponder is stored in upper case and the identity in mixed case.
                HandheldFile.AddSow("K1", "AB12x", "20240101", transponder: "982000ABCDEF");

                // The RFID lookup matches the lower-case transponder and returns the identity as
                // it is stored.
                Assert.Equal("AB12x", EventList.getPrimaryIDUsingRFID("982000abcdef"));
                Assert.Equal(1, HandheldFile.Query("SELECT 1 FROM HDR_SOWS WHERE primary_identity = @p0", "ab12X").Rows.Count);
                Assert.Equal(1, HandheldFile.Query("SELECT 1 FROM HDR_SOWS WHERE primary_identity LIKE 'ab%'").Rows.Count);
                // Equality still compares the whole value, so a prefix does not match.
                Assert.Equal(0, HandheldFile.Query("SELECT 1 FROM HDR_SOWS WHERE primary_identity = 'AB12'").Rows.Count);
            }
        }

        [Fact]
        public void Engine_ReturnsValuesTypedByTheirDeclaredColumns()
        {
            using (new HandheldFile())
            {
                new Database().CreateHDCDatabase();
                Guid guid = Guid.NewGuid();
                // Values go in as strings, a number and a Guid parameter, and are checked against
                // the .NET types of their columns.
                HandheldFile.Run("INSERT INTO FARM (number, name, zerodate, hsf_count, hsf_count_guid) VALUES ('12', 'Farm', '20000101', 3, @p0)", guid);
                HandheldFile.AddSow("K1", "Sow1", "20240101");
                int first = HandheldFile.AddEvent("K1", true, "20240105", 287, 1);
                int second = HandheldFile.AddEvent("K1", true, "20240106", 287, 1);

                DataRow farm = HandheldFile.Query("SELECT number, zerodate, hsf_count, hsf_count_guid, (SELECT COUNT(*) FROM BH_EVENTS) events, (SELECT MAX(transaction_id) FROM BH_EVENTS) last FROM FARM").Rows[0];
                Assert.Equal("12", farm["number"]);
                // The date string comes back as a DateTime, and the count as an int.
                Assert.Equal(new DateTime(2000, 1, 1), farm["zerodate"]);
                Assert.Equal(3, farm["hsf_count"]);
                Assert.Equal(guid, farm["hsf_count_guid"]);
                Assert.Equal(2, farm["events"]);
                // MAX(transaction_id) is the second event, and the two identity values are
                // consecutive.
                Assert.Equal(second, farm["last"]);
                Assert.Equal(first + 1, second);

                DataRow ev = HandheldFile.Query("SELECT event_type, status, is_female, xml_event_fields FROM BH_EVENTS WHERE transaction_id = @p0", first).Rows[0];
                // The small columns come back as short, byte and bool, so the expected values are
                // cast to match.
                Assert.Equal((short)287, ev["event_type"]);
                Assert.Equal((byte)1, ev["status"]);
                Assert.Equal(true, ev["is_female"]);
                Assert.Equal("<E/>", ev["xml_event_fields"]);
            }
        }
    }
}
