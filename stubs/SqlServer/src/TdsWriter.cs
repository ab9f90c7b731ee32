/*
 * Part of the SQL Server stand-in (see TdsServer.cs): builds the server's side of the TDS wire
 * protocol (tokens of a tabular result) into a buffer and sends it in packets of the negotiated size.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    internal class TdsWriter
    {
        // SQL_Latin1_General_CP1_CI_AS, sent with every character column.
        internal static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        internal const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
        internal const ushort CmdSelect = 0xC1;

        readonly MemoryStream buf = new MemoryStream();

        internal void Byte(int b) { buf.WriteByte((byte)b); }
        internal void Bytes(byte[] b) { buf.Write(b, 0, b.Length); }
        internal void UShort(int v) { Byte(v); Byte(v >> 8); }
        internal void Int(int v) { Bytes(BitConverter.GetBytes(v)); }
        internal void Long(long v) { Bytes(BitConverter.GetBytes(v)); }
        internal void BVarChar(string s) { Byte(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        internal void UsVarChar(string s) { UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        // A token whose body is preceded by its 2-byte length.
        internal void Sized(int token, Action<TdsWriter> body)
        {
            TdsWriter inner = new TdsWriter();
            body(inner);
            Byte(token);
            UShort((int)inner.buf.Length);
            inner.buf.WriteTo(buf);
        }

        internal void EnvChange(int type, string newValue, string oldValue)
        {
            Sized(0xE3, w => { w.Byte(type); w.BVarChar(newValue); w.BVarChar(oldValue); });
        }

        internal void EnvChangeBytes(int type, byte[] newValue, byte[] oldValue)
        {
            Sized(0xE3, w => { w.Byte(type); w.Byte(newValue.Length); w.Bytes(newValue); w.Byte(oldValue.Length); w.Bytes(oldValue); });
        }

        internal void Done(int token, int status, int curCmd, long count)
        {
            Byte(token); UShort(status); UShort(curCmd); Long(count);
        }

        internal void Error(int number, int cls, string message)
        {
            Sized(0xAA, w =>
            {
                w.Int(number); w.Byte(1); w.Byte(cls);
                // The line number is always 1 and the procedure name is empty, whatever statement
                // failed.
                w.UsVarChar(message); w.BVarChar(Environment.MachineName); w.BVarChar(""); w.Int(1);
            });
        }

        // One result set: COLMETADATA typed from the engine's column types, the rows, and a DONE
        // token with the row count.
        internal void ResultSet(TSqlResultSet set, int doneToken)
        {
            int n = set.Names.Length;
            List<object[]> rows = set.Rows;
            Type[] types = new Type[n];
            bool[] max = new bool[n];
            byte[] scale = new byte[n];
            for (int i = 0; i < n; i++)
            {
                types[i] = set.Types[i];
                // Column types come from the engine or, failing that, from the first non-null
                // value. SQL Server sends each column's declared type instead.
                if (types[i] == null || types[i] == typeof(object))
                {
                    types[i] = typeof(string);
                    foreach (object[] row in rows)
                        if (!(row[i] is DBNull) && row[i] != null) { types[i] = row[i].GetType(); break; }
                }
                if (Kind(types[i]) == 0) types[i] = typeof(string);
                foreach (object[] row in rows)
                {
                    if (row[i] is DBNull || row[i] == null) continue;
                    if (row[i].GetType() != types[i])
                        row[i] = types[i] == typeof(string) ? Convert.ToString(row[i]) : Convert.ChangeType(row[i], types[i]);
                    if (row[i] is string s && s.Length > 4000) max[i] = true;
                    if (row[i] is byte[] b && b.Length > 8000) max[i] = true;
                    if (row[i] is decimal d) scale[i] = Math.Max(scale[i], (byte)((decimal.GetBits(d)[3] >> 16) & 0xFF));
                }
            }

            Byte(0x81);
            UShort(n);
            for (int i = 0; i < n; i++)
            {
                Int(0);          // user type
                // Every column is sent as nullable with user type 0, and character and binary
                // columns as length 8000 or MAX. SQL Server sends each column's declared
                // nullability and length.
                UShort(0x0001);  // nullable
                TypeInfo(types[i], max[i], scale[i]);
                BVarChar(set.Names[i] ?? "");
            }
            foreach (object[] row in rows)
            {
                Byte(0xD1);
                for (int i = 0; i < n; i++) Value(types[i], max[i], scale[i], row[i]);
            }
            Done(doneToken, DoneMore | DoneCount, CmdSelect, rows.Count);
        }

        static int Kind(Type t)
        {
            if (t == typeof(byte)) return 1;
            if (t == typeof(short)) return 2;
            if (t == typeof(int)) return 4;
            if (t == typeof(long)) return 8;
            if (t == typeof(bool)) return 10;
            if (t == typeof(double)) return 11;
            if (t == typeof(float)) return 12;
            if (t == typeof(DateTime)) return 13;
            if (t == typeof(Guid)) return 14;
            if (t == typeof(decimal)) return 15;
            if (t == typeof(string)) return 16;
            if (t == typeof(byte[])) return 17;
            return 0;
        }

        void TypeInfo(Type t, bool max, byte scale)
        {
            int k = Kind(t);
            switch (k)
            {
                case 1: case 2: case 4: case 8: Byte(0x26); Byte(k); break;   // INTN
                case 10: Byte(0x68); Byte(1); break;                          // BITN
                case 11: Byte(0x6D); Byte(8); break;                          // FLTN
                case 12: Byte(0x6D); Byte(4); break;
                case 13: Byte(0x6F); Byte(8); break;                          // DATETIMN
                case 14: Byte(0x24); Byte(16); break;                         // GUID
                // Decimals always claim precision 38, with the largest scale seen in the data,
                // rather than the column's declared precision and scale.
                case 15: Byte(0x6A); Byte(17); Byte(38); Byte(scale); break;  // DECIMALN
                case 16: Byte(0xE7); UShort(max ? 0xFFFF : 8000); Bytes(Collation); break; // NVARCHAR
                case 17: Byte(0xA5); UShort(max ? 0xFFFF : 8000); break;      // BIGVARBINARY
            }
        }

        void Value(Type t, bool max, byte scale, object v)
        {
            int k = Kind(t);
            bool isNull = v == null || v is DBNull;
            if (k == 16 || k == 17)
            {
                byte[] data = isNull ? null : k == 16 ? Encoding.Unicode.GetBytes((string)v) : (byte[])v;
                if (max)
                {
                    if (data == null) { Long(-1); return; }
                    Long(data.Length);
                    if (data.Length > 0) { Int(data.Length); Bytes(data); }
                    Int(0);
                }
                else if (data == null) UShort(0xFFFF);
                else { UShort(data.Length); Bytes(data); }
                return;
            }
            if (isNull) { Byte(0); return; }
            switch (k)
            {
                case 1: Byte(1); Byte((byte)v); break;
                case 2: Byte(2); UShort((short)v); break;
                case 4: Byte(4); Int((int)v); break;
                case 8: Byte(8); Long((long)v); break;
                case 10: Byte(1); Byte((bool)v ? 1 : 0); break;
                case 11: Byte(8); Bytes(BitConverter.GetBytes((double)v)); break;
                case 12: Byte(4); Bytes(BitConverter.GetBytes((float)v)); break;
                case 13:
                    DateTime dt = (DateTime)v;
                    int days = (dt.Date - new DateTime(1900, 1, 1)).Days;
                    long ticks = (long)Math.Round(dt.TimeOfDay.Ticks * 300m / TimeSpan.TicksPerSecond);
                    if (ticks >= 25920000) { days++; ticks = 0; }
                    Byte(8); Int(days); Int((int)ticks);
                    break;
                case 14: Byte(16); Bytes(((Guid)v).ToByteArray()); break;
                case 15:
                    decimal d = (decimal)v;
                    for (int i = 0; i < scale; i++) d *= 10;
                    int[] bits = decimal.GetBits(decimal.Truncate(d));
                    Byte(17); Byte(d < 0 ? 0 : 1); Int(bits[0]); Int(bits[1]); Int(bits[2]); Int(0);
                    break;
            }
        }

        // Sends the buffer as one message of the given packet type, split to the packet size.
        internal void Send(Stream s, int type, int packetSize)
        {
            byte[] data = buf.ToArray();
            int chunk = packetSize - 8, pos = 0, id = 1;
            do
            {
                int len = Math.Min(chunk, data.Length - pos);
                bool last = pos + len >= data.Length;
                // Bytes 4 and 5 of the header stay 0, where SQL Server fills in the session id.
                byte[] header = { (byte)type, (byte)(last ? 1 : 0), (byte)((len + 8) >> 8), (byte)(len + 8), 0, 0, (byte)id++, 0 };
                s.Write(header, 0, 8);
                s.Write(data, pos, len);
                pos += len;
            } while (pos < data.Length);
            s.Flush();
            buf.SetLength(0);
        }
    }
}
