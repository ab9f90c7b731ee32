/*
 * Groups the app's shared enums as nested types of one class, so callers write Enumerations.Status
 * and the like. Members with explicit values keep those numbers when cast to int. The others are
 * numbered from zero in declaration order, so inserting a member shifts every later value.
 */
using System.Windows.Forms;
using System.Data.OleDb;


namespace CommonLibrary
{
  public class Enumerations
  {
    public enum HDMEventType
    {
      Import,
      Sync,
      Export
    }

    /// <summary>
    /// Members run 0 to 15 in this order, and ToString yields each name exactly as written,
    /// underscores included.
    /// </summary>
    public enum EventFields
    {
      data_item_key,
      event_code,
      data_type,
      lookup_code,
      label,
      userdefined,
      position,
      must_show,
      must_fill,
      number_chars,
      number_decs,
      min_value,
      max_value,
      options,
      default_value,
      primary_key

    }

    /// <summary>
    /// A cast from an int outside 0 to 15 still succeeds and yields an unnamed value, so check with
    /// Enum.IsDefined when reading numbers back.
    /// </summary>
    public enum Status
    {
      stNotInHerd = 0,		// Not in the herd - belongs to someone else
      stMaidenGilt = 1,		// Maiden Gilt on register
      stRetainedGilt = 2,		// Retained Gilt on register
      stAvailableGilt = 3,	// Ready to breed, retained for more than 3 weeks
      stInPig = 4,		// 2nd Preg check was positive and pigs still in uterus
      stAborted = 5,		// Recheck found her to have aborted a pregnacy
      stPregCheckNeg = 6,		// 2nd Preg Check found her to be empty
      stLactating = 7,		// Farrowed - has piglets with her
      stDry = 8,			// Weaned the piglets but is still on the farm
      stDisposedSow = 9,		// Has been disposed
      stDisposedBoar = 10,	// Has been disposed
      stUnworkedBoar = 11,	// Boar available but doesn't work
      stWorkingBoar = 12,		// Boar working overtime
      stActiveSemenBatch = 13,	// Semen batch without disposal date and age <= FIVE_DAYS
      stExpiredSemenBatch = 14, // Semen batch with no disposal date but age > FIVE_DAYS
      stLactatingNurse = 15,     // Nursing sows are flagged as a new identity to avoid confusion.
    }

    /// <summary>
    /// Values are explicit and not in order, so reordering lines is harmless, but changing a number
    /// alters what a cast produces; for example, (int)EventCode.FARROWING is 170.
    /// </summary>
    public enum EventCode : int
    {
      SEMEN_DELIVERY = 155,
      BOAR_ARRIVAL = 150,
      GILT_ARRIVAL = 100,
      GILT_RETAINED = 105,
      SOW_ARRIVAL = 110,
      BATCH_GILT_ARRIVAL = 8,

      BOAR_DEATH = 299,
      SOW_DEATH = 298,

      BOAR_SALE = 301,
      SOW_SALE = 300,

      BOAR_MARK_CULL = 281,
      SOW_MARK_CULL = 280,

      GILT_AVAILABLE = 160,

      HEAT_CHECK = 200,
      MATINGS = 270,
      PREGNANCY_CHECK = 130,
      ABORTION = 272,

      ABORTION_HSFCODE = 168,

      BOAR_GROUP_CREATION = 250,
      BOAR_GROUP_JOIN  = 252,
      BOAR_GROUP_LEAVE  = 254,

      SEMEN_COLLECTION = 157,


      FARROWING = 170,
      FOSTERING = 185,

      PART_WEANING = 220,
      COMPLETE_WEANING = 265,
      BATCH_WEANING = 30,
      NURSE_SOW = 260,
      PIGLET_LOSS = 210,

      BOAR_TREATMENT = 241,
      SOW_TREATMENT = 240,
      PIGLET_TREATMENT = 175,

      BOAR_RETAG = 231,
      SOW_RETAG = 230,

      BOAR_LOCATION_CHANGE = 275,
      SOW_LOCATION_CHANGE = 274,

      BOAR_NOTE = 288,
      SOW_NOTE = 287,

      LITTER_NOTE = 215,

      BATCH_LOCATION_CHANGE = 42,

      SOW_TRANSFER = 295,
      SOW_TRANSFER_ON = 294,

      BOAR_FLAG = 285,
      SOW_FLAG = 286,
      PIGLET_DEFECT = 211,

      BOAR_BATCH_TREATMENT = 48,
      SOW_BATCH_TREATMENT = 49,

      BOAR_BODY_CONDITION = 282,
      SOW_BODY_CONDITION = 283,

      TRANSPONDER = 55,
      GENERAL_NOTE = 9965,
      DELETE_PAST_MATING = 61,
      DELETE_PAST_REMOVAL = 62,
      BatchBoarArrival = 9,
      BatchSowArrival = 10,
      boarinformation = 151,
      boarmark = 152,
    }

    /// <summary>
    /// The first eight take 0 to 7; textbox restarts the count at 20, so combobox is 21 and
    /// batchIdentity is 26, leaving 8 to 19 unnamed.
    /// </summary>
    public enum ControlType
    {
      alphaNumeric,
      numeric,
      options,
      diarydate,
      date,
      yesno,
      alpha,
      identity,
      textbox = 20,
      combobox,
      checkbox,
      datetimepicker,
      sowtextbox,
      location,
      batchIdentity,
      ChartNo,
      String,
      LName,
      EAN,
      Time,
      TextArea,
      LongString
    }

    /// <summary>
    /// The RFID devices used in the app
    /// </summary>
    public enum RFIDDevice
    {
      /// <summary>
      /// None is 0, the default for a field of this type, so an unset device reads as None.
      /// </summary>
      None,
      AllFlexWand,
      AgridentReader,
      SDiDReader,
      CompactFlash,
      RuggedReader
    }

    public enum LICENSE_KEY_ERROR
    {
      /// <summary>
      /// None is 0, so a fresh or default value reports no error.
      /// </summary>
      None,
      Key_Expired,
      Key_Invalid,
      File_Missing
    }

    /// <summary>
    /// The potentail dates used to calculate the Animal's Age in MSP
    /// </summary>
    public enum LastMainEventDate
    {
      /// <summary>
      /// Numbering starts at 1, so default(LastMainEventDate), which is 0, matches no member.
      /// </summary>
      birthDate = 1,
      arrivalDate = 2,
      breedDate = 3,
      farrowDate = 4,
      weanDate = 5,
      disposalDate = 6
    }
  }


}
