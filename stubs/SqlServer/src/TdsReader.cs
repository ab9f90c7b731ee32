/*
 * Part of the SQL Server stand-in (see TdsServer.cs): reads one typed RPC parameter (TYPE_INFO
 * followed by its value) as SqlClient sends it, giving the matching .NET value or DBNull.
 */
using System;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    internal static class TdsReader
    {
        static readonly Encoding Ansi = GetAnsi();

        static Encoding GetAnsi()
        {
            try { return Encoding.GetEncoding(1252); }
            catch (Exception) { return Encoding.GetEncoding(28591); }
        }

        internal static object Value(byte[] m, ref int p)
        {
            int type = m[p++];
            switch (type)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x24: case 0x6E:
                    {
                        p++; // maximum length
                        int len = m[p++];
                        if (len == 0) return DBNull.Value;
                        object v = Fixed(type, m, p, len);
                        p += len;
                        return v;
                    }
                case 0x6A: case 0x6C:
                    {
                        p++;
                        p++; // precision
                        int scale = m[p++];
                        int len = m[p++];
                        if (len == 0) return DBNull.Value;
                        decimal d = new decimal(BitConverter.ToInt32(m, p + 1), len > 5 ? BitConverter.ToInt32(m, p + 5) : 0,
                                                len > 9 ? BitConverter.ToInt32(m, p + 9) : 0, m[p] == 0, (byte)scale);
                        p += len;
                        return d;
                    }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                    {
                        int max = BitConverter.ToUInt16(m, p); p += 2;
                        if (type != 0xA5 && type != 0xAD) p += 5; // collation
                        byte[] data;
                        if (max == 0xFFFF) data = Plp(m, ref p);
                        else
                        {
                            int len = BitConverter.ToUInt16(m, p); p += 2;
                            if (len == 0xFFFF) return DBNull.Value;
                            data = new byte[len];
                            Array.Copy(m, p, data, 0, len);
                            p += len;
                        }
                        if (data == null) return DBNull.Value;
                        if (type == 0xA5 || type == 0xAD) return data;
                        return (type == 0xE7 || type == 0xEF ? Encoding.Unicode : Ansi).GetString(data);
                    }
                case 0x63: case 0x23:
                    {
                        p += 4 + 5; // maximum length, collation
                        int len = BitConverter.ToInt32(m, p); p += 4;
                        if (len == -1) return DBNull.Value;
                        string s = (type == 0x63 ? Encoding.Unicode : Ansi).GetString(m, p, len);
                        p += len;
                        return s;
                    }
                default:
                    throw new InvalidDataException("The parameter type 0x" + type.ToString("X2") + " is not supported.");
            }
        }

        static object Fixed(int type, byte[] m, int p, int len)
        {
            switch (type)
            {
                case 0x26:
                    return len == 1 ? (object)m[p] : len == 2 ? (object)BitConverter.ToInt16(m, p) : len == 4 ? (object)BitConverter.ToInt32(m, p) : BitConverter.ToInt64(m, p);
                case 0x68: return m[p] != 0;
                case 0x6D: return len == 4 ? (double)BitConverter.ToSingle(m, p) : BitConverter.ToDouble(m, p);
                case 0x6F:
                    if (len == 4) return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(m, p)).AddMinutes(BitConverter.ToUInt16(m, p + 2));
                    return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(m, p))
                        .AddMilliseconds((long)(BitConverter.ToUInt32(m, p + 4) / 0.3 + 0.5));
                case 0x24: { byte[] g = new byte[16]; Array.Copy(m, p, g, 0, 16); return new Guid(g); }
                default: // MONEYN
                    long money = len == 4 ? BitConverter.ToInt32(m, p) : ((long)BitConverter.ToInt32(m, p) << 32) | BitConverter.ToUInt32(m, p + 4);
                    return money / 10000m;
            }
        }

        static byte[] Plp(byte[] m, ref int p)
        {
            long total = BitConverter.ToInt64(m, p); p += 8;
            if (total == -1) return null;
            MemoryStream data = new MemoryStream();
            for (int chunk; (chunk = BitConverter.ToInt32(m, p)) != 0; p += chunk)
            {
                p += 4;
                data.Write(m, p, chunk);
            }
            p += 4;
            return data.ToArray();
        }
    }
}
