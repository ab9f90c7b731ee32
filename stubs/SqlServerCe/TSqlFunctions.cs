// Stand-in engine for SQL Server Compact and SQL Server (part of TSqlEngine): the T-SQL functions and
// the date collation, registered in SQLite, and the conversions between .NET and stored values.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    static class TSqlValues
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        static readonly string[] formats =
        {
            DateFormat, "yyyyMMdd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFF",
            "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm", "yyyyMMdd HH:mm:ss.fff"
        };

        public static bool IsCanonical(string s) =>
            s.Length == 23 && s[4] == '-' && s[7] == '-' && s[10] == ' ' && s[13] == ':' && s[16] == ':' && s[19] == '.' && char.IsDigit(s[0]) && char.IsDigit(s[22]);

        /// <summary>The date a stored or given value stands for, or null. '' is 1900-01-01, as in T-SQL.</summary>
        public static DateTime? ParseDate(object v)
        {
            switch (v)
            {
                case DateTime d: return d;
                // An integer in this range is read as yyyyMMdd digits, so 20240131 gives
                // 2024-01-31. SQL Server instead treats an integer converted to datetime as a
                // count of days from 1900-01-01.
                case long l when l >= 17530101 && l <= 99991231:
                    return DateTime.TryParseExact(l.ToString(CultureInfo.InvariantCulture), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime x) ? x : (DateTime?)null;
                case string s:
                    s = s.Trim();
                    if (s.Length == 0) return new DateTime(1900, 1, 1);
                    if (DateTime.TryParseExact(s, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime e)) return e;
                    if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out e)) return e;
                    if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out e)) return e;
                    return null;
                default: return null;
            }
        }

        /// <summary>
        /// Milliseconds are written exactly as the DateTime holds them. SQL Server's datetime type
        /// instead rounds them to steps of about 1/300 second (.000, .003, .007).
        /// </summary>
        public static string Canonical(DateTime d) => d.ToString(DateFormat, CultureInfo.InvariantCulture);

        /// <summary>A .NET value as SQLite stores it.</summary>
        public static object ToStorage(object v)
        {
            switch (v)
            {
                case null: return null;
                case DBNull _: return null;
                case bool b: return b ? 1L : 0L;
                case DateTime d: return Canonical(d);
                case Guid g: return g.ToString().ToUpperInvariant();
                case Enum e: return Convert.ToInt64(e);
                case string s: return s;
                case char c: return c.ToString();
                case byte[] bytes: return bytes;
                case float f: return (double)f;
                case double d: return d;
                // Decimal values are stored as double, so they keep only double precision. SQL
                // Server's decimal and money types are exact.
                case decimal m: return (double)m;
                case System.Data.SqlTypes.INullable n when n.IsNull: return null;
                case IConvertible c: return c.ToInt64(CultureInfo.InvariantCulture);
                default: return v.ToString();
            }
        }

        // Declared T-SQL types are stored as T_<TYPE>, with affinity-giving suffixes (see TSqlEngine.cs).
        public static string StoredType(string type, string size)
        {
            switch (type)
            {
                case "datetime": case "smalldatetime": case "date": case "datetime2": return "T_" + type.ToUpperInvariant() + "_TEXT";
                case "uniqueidentifier": return "T_UNIQUEIDENTIFIER_TEXT";
                case "sysname": return "T_NVARCHAR(128)";
                case "integer": return "T_INT";
                default: return "T_" + type.ToUpperInvariant() + (size != null ? "(" + size + ")" : "");
            }
        }

        public static string Collation(string type)
        {
            Type t = ClrType(StoredType(type, null));
            return t == typeof(DateTime) ? "TSQLDATE" : t == typeof(string) || t == typeof(Guid) ? "NOCASE" : null;
        }

        /// <summary>The T-SQL type name of a stored declared type, and its length.</summary>
        public static string TypeName(string declared, out int? length)
        {
            length = null;
            if (string.IsNullOrEmpty(declared)) return null;
            string d = declared.Replace(" ", "");
            if (d.Equals("INTEGER", StringComparison.OrdinalIgnoreCase)) return "int";
            if (!d.StartsWith("T_", StringComparison.OrdinalIgnoreCase)) return d.ToLowerInvariant();
            d = d.Substring(2);
            int paren = d.IndexOf('(');
            if (paren >= 0)
            {
                string size = d.Substring(paren + 1).TrimEnd(')');
                if (int.TryParse(size, out int n)) length = n;
                else if (size.Equals("max", StringComparison.OrdinalIgnoreCase)) length = -1;
                d = d.Substring(0, paren);
            }
            if (d.EndsWith("_TEXT", StringComparison.OrdinalIgnoreCase)) d = d.Substring(0, d.Length - 5);
            return d.ToLowerInvariant();
        }

        public static Type ClrType(string declared)
        {
            switch (TypeName(declared, out int? _))
            {
                case "int": return typeof(int);
                case "smallint": return typeof(short);
                case "tinyint": return typeof(byte);
                case "bigint": return typeof(long);
                case "bit": return typeof(bool);
                case "datetime": case "smalldatetime": case "date": case "datetime2": return typeof(DateTime);
                case "uniqueidentifier": return typeof(Guid);
                case "real": return typeof(float);
                case "float": return typeof(double);
                case "decimal": case "numeric": case "money": case "smallmoney": return typeof(decimal);
                case "nvarchar": case "varchar": case "nchar": case "char": case "ntext": case "text": return typeof(string);
                case "binary": case "varbinary": case "image": return typeof(byte[]);
                default: return null;
            }
        }

        /// <summary>Gives each column its .NET type (from the declared type, else from the values) and converts the rows.</summary>
        public static void Type(TSqlResultSet set, string[] declared)
        {
            set.Types = new Type[declared.Length];
            for (int c = 0; c < declared.Length; c++)
            {
                Type t = ClrType(declared[c]);
                if (t == null)
                {
                    var values = set.Rows.Select(r => r[c]).Where(v => v != null).ToList();
                    if (values.Count == 0) t = typeof(string);
                    else if (values.All(v => v is string s && IsCanonical(s))) t = typeof(DateTime);
                    else if (values.Any(v => v is string)) t = typeof(string);
                    else if (values.All(v => v is long)) t = values.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) ? typeof(int) : typeof(long);
                    else if (values.All(v => v is long || v is double)) t = typeof(double);
                    else t = values[0].GetType();
                }
                set.Types[c] = t;
                foreach (object[] row in set.Rows) row[c] = To(row[c], t);
            }
        }

        public static object To(object v, Type t)
        {
            if (v == null || v.GetType() == t) return v;
            var inv = CultureInfo.InvariantCulture;
            if (t == typeof(string)) return v is byte[] b ? BitConverter.ToString(b) : Convert.ToString(v, inv);
            if (t == typeof(DateTime)) return ParseDate(v) ?? throw new TSqlException("Conversion failed when converting date and/or time from character string.");
            if (t == typeof(Guid)) return v is byte[] g ? new Guid(g) : Guid.Parse(v.ToString());
            if (t == typeof(bool))
            {
                if (v is string s) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
                return Convert.ToDouble(v, inv) != 0;
            }
            if (v is string text)
            {
                if (text.Trim().Length == 0) v = 0L;
                else if (double.TryParse(text, NumberStyles.Float, inv, out double d)) v = d;
                else throw new TSqlException("Conversion failed when converting the value '" + text + "' to data type " + t.Name + ".");
            }
            if (t == typeof(byte[])) return v;
            // A string with a fraction, such as '2.7', was parsed to a double above and is
            // truncated here to 2 for integer types. SQL Server raises a conversion error for such
            // a string and truncates only numeric values.
            if (v is double dbl && (t == typeof(int) || t == typeof(short) || t == typeof(byte) || t == typeof(long))) v = Math.Truncate(dbl);
            return Convert.ChangeType(v, t, inv);
        }
    }

    static class TSqlFunctions
    {
        [ThreadStatic] public static Dictionary<string, object> Variables;
        static bool registered;

        public static void Register()
        {
            lock (typeof(TSqlFunctions))
            {
                if (registered) return;
                foreach (Type t in typeof(TSqlFunctions).GetNestedTypes(Reflection.BindingFlags.NonPublic))
                    if (t.IsSubclassOf(typeof(SqliteFunction))) SqliteFunction.RegisterFunction(t);
                registered = true;
            }
        }

        static object Null(object v) => v is DBNull ? null : v;
        static object Out(object v) => v ?? DBNull.Value;

        [SqliteFunction(Name = "TSQLDATE", FuncType = FunctionType.Collation)]
        sealed class DateCollation : SqliteFunction
        {
            public override int Compare(string a, string b)
            {
                if (TSqlValues.IsCanonical(a) && TSqlValues.IsCanonical(b)) return string.CompareOrdinal(a, b);
                DateTime? x = TSqlValues.ParseDate(a), y = TSqlValues.ParseDate(b);
                if (x != null && y != null) return x.Value.CompareTo(y.Value);
                if (x != null) return -1;
                if (y != null) return 1;
                return string.CompareOrdinal(a, b);
            }
        }

        [SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
        sealed class GetDate : SqliteFunction
        {
            public override object Invoke(object[] a) => TSqlValues.Canonical(DateTime.Now);
        }

        [SqliteFunction(Name = "NEWID", Arguments = 0, FuncType = FunctionType.Scalar)]
        sealed class NewId : SqliteFunction
        {
            public override object Invoke(object[] a) => Guid.NewGuid().ToString().ToUpperInvariant();
        }

        [SqliteFunction(Name = "TSQL_DATE", Arguments = 1, FuncType = FunctionType.Scalar)]
        sealed class ToDate : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                object v = Null(a[0]);
                if (v == null) return DBNull.Value;
                DateTime? d = TSqlValues.ParseDate(v);
                if (d == null) throw new TSqlException("Conversion failed when converting date and/or time from character string.");
                return TSqlValues.Canonical(d.Value);
            }
        }

        [SqliteFunction(Name = "TSQL_NONCANON", Arguments = -1, FuncType = FunctionType.Scalar)]
        sealed class NonCanonical : SqliteFunction
        {
            public override object Invoke(object[] a) => a.Any(v => !(v is DBNull) && !(v is string s && TSqlValues.IsCanonical(s))) ? 1L : 0L;
        }

        static string Part(object p) => Convert.ToString(p, CultureInfo.InvariantCulture).ToLowerInvariant();

        [SqliteFunction(Name = "DATEADD", Arguments = 3, FuncType = FunctionType.Scalar)]
        sealed class DateAdd : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (a[1] is DBNull || a[2] is DBNull) return DBNull.Value;
                DateTime d = TSqlValues.ParseDate(a[2]) ?? throw new TSqlException("Conversion failed when converting date and/or time from character string.");
                int n = Convert.ToInt32(a[1], CultureInfo.InvariantCulture);
                switch (Part(a[0]))
                {
                    case "year": case "yy": case "yyyy": d = d.AddYears(n); break;
                    case "quarter": case "qq": case "q": d = d.AddMonths(3 * n); break;
                    case "month": case "mm": case "m": d = d.AddMonths(n); break;
                    case "day": case "dd": case "d": case "dayofyear": case "dy": case "y": case "weekday": case "dw": case "w": d = d.AddDays(n); break;
                    case "week": case "wk": case "ww": d = d.AddDays(7 * n); break;
                    case "hour": case "hh": d = d.AddHours(n); break;
                    case "minute": case "mi": case "n": d = d.AddMinutes(n); break;
                    case "second": case "ss": case "s": d = d.AddSeconds(n); break;
                    case "millisecond": case "ms": d = d.AddMilliseconds(n); break;
                    default: throw new TSqlException("'" + a[0] + "' is not a recognized dateadd option.");
                }
                return TSqlValues.Canonical(d);
            }
        }

        [SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
        sealed class DateDiff : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (a[1] is DBNull || a[2] is DBNull) return DBNull.Value;
                DateTime x = TSqlValues.ParseDate(a[1]) ?? throw new TSqlException("Conversion failed when converting date and/or time from character string.");
                DateTime y = TSqlValues.ParseDate(a[2]) ?? throw new TSqlException("Conversion failed when converting date and/or time from character string.");
                // T-SQL counts the boundaries crossed between the two dates.
                switch (Part(a[0]))
                {
                    case "year": case "yy": case "yyyy": return (long)(y.Year - x.Year);
                    case "quarter": case "qq": case "q": return (long)((y.Year - x.Year) * 4 + (y.Month - 1) / 3 - (x.Month - 1) / 3);
                    case "month": case "mm": case "m": return (long)((y.Year - x.Year) * 12 + y.Month - x.Month);
                    case "day": case "dd": case "d": case "dayofyear": case "dy": case "y": return (long)(y.Date - x.Date).TotalDays;
                    case "week": case "wk": case "ww": return (long)((y.Date.AddDays(-(int)y.DayOfWeek) - x.Date.AddDays(-(int)x.DayOfWeek)).TotalDays / 7);
                    case "hour": case "hh": return (long)Math.Floor((y - x.Date.AddHours(x.Hour)).TotalHours - (y - y.Date.AddHours(y.Hour)).TotalHours);
                    case "minute": case "mi": case "n": return (long)(Trunc(y, TimeSpan.TicksPerMinute) - Trunc(x, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute;
                    case "second": case "ss": case "s": return (long)(Trunc(y, TimeSpan.TicksPerSecond) - Trunc(x, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond;
                    // Only parts down to the second are handled, so millisecond and smaller parts
                    // give this error here. SQL Server's DATEDIFF accepts them.
                    default: throw new TSqlException("'" + a[0] + "' is not a recognized datediff option.");
                }
            }

            static long Trunc(DateTime d, long unit) => d.Ticks - d.Ticks % unit;
        }

        /// <summary>CONVERT(type, value [, style]); the type arrives as text.</summary>
        [SqliteFunction(Name = "TSQL_CONVERT", Arguments = -1, FuncType = FunctionType.Scalar)]
        sealed class ConvertTo : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                object v = Null(a[1]);
                if (v == null) return DBNull.Value;
                string spec = Part(a[0]);
                int paren = spec.IndexOf('(');
                string type = paren < 0 ? spec : spec.Substring(0, paren);
                int? size = paren < 0 ? (int?)null : int.TryParse(spec.Substring(paren + 1).TrimEnd(')'), out int n) ? n : (int?)null;
                Type t = TSqlValues.ClrType(TSqlValues.StoredType(type, null));
                if (t == typeof(DateTime)) return TSqlValues.Canonical(TSqlValues.ParseDate(v) ?? throw new TSqlException("Conversion failed when converting date and/or time from character string."));
                if (t == typeof(string))
                {
                    string s;
                    if (v is string text && TSqlValues.IsCanonical(text))
                    {
                        DateTime d = TSqlValues.ParseDate(text).Value;
                        int style = a.Length > 2 && !(a[2] is DBNull) ? Convert.ToInt32(a[2], CultureInfo.InvariantCulture) : 0;
                        s = d.ToString(Style(style), CultureInfo.InvariantCulture);
                    }
                    else s = Convert.ToString(v, CultureInfo.InvariantCulture);
                    // Without a length the text is left whole. In SQL Server, CONVERT to char or
                    // varchar with no length gives at most 30 characters.
                    return size != null && s.Length > size ? s.Substring(0, size.Value) : s;
                }
                if (t == null) throw new TSqlException("Type " + type + " is not a defined system type.");
                return TSqlValues.ToStorage(TSqlValues.To(v, t));
            }

            static string Style(int style)
            {
                switch (style)
                {
                    case 1: return "MM/dd/yy";
                    case 101: return "MM/dd/yyyy";
                    case 2: return "yy.MM.dd";
                    case 102: return "yyyy.MM.dd";
                    case 3: return "dd/MM/yy";
                    case 103: return "dd/MM/yyyy";
                    case 4: return "dd.MM.yy";
                    case 104: return "dd.MM.yyyy";
                    case 5: return "dd-MM-yy";
                    case 105: return "dd-MM-yyyy";
                    case 10: return "MM-dd-yy";
                    case 110: return "MM-dd-yyyy";
                    case 11: return "yy/MM/dd";
                    case 111: return "yyyy/MM/dd";
                    case 12: return "yyMMdd";
                    case 112: return "yyyyMMdd";
                    case 20: case 120: return "yyyy-MM-dd HH:mm:ss";
                    case 21: case 121: return TSqlValues.DateFormat;
                    case 126: return "yyyy-MM-ddTHH:mm:ss.fff";
                    // Any style not listed falls back to this month-name form. SQL Server rejects
                    // style numbers it does not define when converting a datetime to text.
                    default: return "MMM d yyyy h:mmtt";
                }
            }
        }

        /// <summary>T-SQL '+': joins two strings, adds numbers, adds days to a date.</summary>
        [SqliteFunction(Name = "TSQL_ADD", Arguments = 2, FuncType = FunctionType.Scalar)]
        sealed class Add : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                object x = Null(a[0]), y = Null(a[1]);
                if (x == null || y == null) return DBNull.Value;
                if (x is string sx && y is string sy) return sx + sy;
                if (x is string dx && TSqlValues.IsCanonical(dx) && !(y is string)) return TSqlValues.Canonical(TSqlValues.ParseDate(dx).Value.AddDays(Convert.ToDouble(y, CultureInfo.InvariantCulture)));
                x = Number(x);
                y = Number(y);
                // A non-numeric string beside a number is joined as text here, so 1 + 'abc' gives
                // '1abc'. SQL Server raises a conversion error instead.
                if (x is string || y is string) return Convert.ToString(a[0], CultureInfo.InvariantCulture) + Convert.ToString(a[1], CultureInfo.InvariantCulture);
                if (x is long lx && y is long ly) return lx + ly;
                return Convert.ToDouble(x, CultureInfo.InvariantCulture) + Convert.ToDouble(y, CultureInfo.InvariantCulture);
            }

            static object Number(object v)
            {
                if (!(v is string s)) return v;
                if (long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long l)) return l;
                if (double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d;
                return s;
            }
        }

        [SqliteFunction(Name = "TSQL_VAR", Arguments = 1, FuncType = FunctionType.Scalar)]
        sealed class GetVar : SqliteFunction
        {
            public override object Invoke(object[] a) => Out(TSqlValues.ToStorage(Variables[(string)a[0]]));
        }

        [SqliteFunction(Name = "TSQL_SETVAR", Arguments = 2, FuncType = FunctionType.Scalar)]
        sealed class SetVar : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                Variables[(string)a[0]] = Null(a[1]);
                return a[1];
            }
        }

        [SqliteFunction(Name = "TSQL_TYPENAME", Arguments = 1, FuncType = FunctionType.Scalar)]
        sealed class TypeNameOf : SqliteFunction
        {
            public override object Invoke(object[] a) => Out(TSqlValues.TypeName(Null(a[0]) as string, out int? _));
        }

        [SqliteFunction(Name = "TSQL_TYPELEN", Arguments = 1, FuncType = FunctionType.Scalar)]
        sealed class TypeLengthOf : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                TSqlValues.TypeName(Null(a[0]) as string, out int? length);
                return length.HasValue ? (object)(long)length.Value : DBNull.Value;
            }
        }
    }
}
