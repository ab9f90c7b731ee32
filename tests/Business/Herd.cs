using System;
using System.Data;
using System.Data.SqlServerCe;
using BusinessLayer.Events;
using DataAccessLayer;
using Tests.Screens;
using Xunit;
using static CommonLibrary.Enumerations;

namespace Tests.Business
{
    /// <summary>
    /// Enters events as the data entry screen does (boBase.GetBusinessObject, the fields,
    /// CheckEvent, Save) on the handheld database, and reads the sow header back.
    /// </summary>
    static class Herd
    {
        static int count;

        /// <summary>An identity no earlier run or test has used.</summary>
        public static string Id(string prefix)
        {
            return HandheldDb.NewIdentity(prefix) + (++count % 10);
        }

        public static T Check<T>(EventCode code, string identity, DateTime date, Action<T> fill) where T : boBase
        {
            T ev = (T)boBase.GetBusinessObject(code, 0);
            ev.Identity = identity;
            ev.EventDate = date;
            fill?.Invoke(ev);
            ev.CheckEvent();
            return ev;
        }

        /// <summary>Checks and saves; the check must find no error.</summary>
        public static T Save<T>(EventCode code, string identity, DateTime date, Action<T> fill) where T : boBase
        {
            T ev = Check(code, identity, date, fill);
            Assert.Empty(ev.DictOfErrors);
            ev.Save();
            return ev;
        }

        public static DataTable Query(string sql, params object[] values)
        {
            HandheldDb.Run("select 1");
            SqlCeCommand cmd = ConnControl.Connection.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            DataTable dt = new DataTable();
            new SqlCeDataAdapter(cmd).Fill(dt);
            return dt;
        }

        public static DataRow Sow(string identity)
        {
            DataTable dt = Query("select * from HDR_SOWS where primary_identity = @p0", identity);
            Assert.Equal(1, dt.Rows.Count);
            return dt.Rows[0];
        }

        public static int Status(DataRow header)
        {
            return Convert.ToInt32(header["current_status"]);
        }

        public static DateTime? Date(DataRow header, string column)
        {
            return header.IsNull(column) ? (DateTime?)null : Convert.ToDateTime(header[column]).Date;
        }

        /// <summary>
        /// A sow header row with the values chosen (column, value, column, value ...); dates go in
        /// as the events write them, yyyyMMdd. Returns her identity.
        /// </summary>
        public static string SowRow(string prefix, Status status, params object[] columnsAndValues)
        {
            string id = Id(prefix);
            string columns = "identity_id, primary_identity, genetics, current_parity, current_cycle, current_status, is_marked_for_cull, barn, room, pen, date_arrived";
            string values = "@p0, @p1, '', 1, 1, @p2, 0, 'B1', 'R1', '', @p3";
            object[] args = new object[4 + columnsAndValues.Length / 2];
            args[0] = "K" + id; args[1] = id; args[2] = (int)status; args[3] = DateTime.Today.AddDays(-400).ToString("yyyyMMdd");
            for (int i = 0; i < columnsAndValues.Length; i += 2)
            {
                columns += ", " + columnsAndValues[i];
                values += ", @p" + (4 + i / 2);
                object v = columnsAndValues[i + 1];
                args[4 + i / 2] = v is DateTime ? ((DateTime)v).ToString("yyyyMMdd") : v;
            }
            HandheldDb.Run("insert into HDR_SOWS (" + columns + ") values (" + values + ")", args);
            return id;
        }

        /// <summary>A gilt arrived, served by a new boar 114 days before farrowing, farrowed.</summary>
        public static string FarrowedSow(string prefix, DateTime farrowed, string liveborn)
        {
            string boar = Boar(farrowed.AddDays(-300));
            string sow = Id(prefix);
            Save<GiltArrival>(EventCode.GILT_ARRIVAL, sow, farrowed.AddDays(-200), null);
            Save<MatingNaturalAI>(EventCode.MATINGS, sow, farrowed.AddDays(-114), m => m.MaleIdentity = boar);
            Save<Farrowing>(EventCode.FARROWING, sow, farrowed, f => f.Liveborn = liveborn);
            return sow;
        }

        /// <summary>A boar on the farm since the given date, for matings.</summary>
        public static string Boar(DateTime arrived)
        {
            string boar = Id("B");
            Save<BoarArrival>(EventCode.BOAR_ARRIVAL, boar, arrived, null);
            return boar;
        }
    }
}
