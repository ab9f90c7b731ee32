// Stand-in engine for SQL Server Compact and SQL Server: runs T-SQL batches on SQLite
// (Mono.Data.Sqlite), giving back what those engines would give back.
//
// Entry points (the SQL Server stand-in calls these too):
//   public static SqliteConnection TSqlEngine.Open(string file, string catalog, bool create)
//       Opens (or creates) the SQLite file; catalog is the database name INFORMATION_SCHEMA reports.
//   public static TSqlResult TSqlEngine.Execute(SqliteConnection connection, string commandText,
//                                               IDictionary<string, object> parameters)
//       Runs one T-SQL batch. Parameter names without '@', case-insensitive. The result holds every
//       result set (column names, .NET types from the declared column types, rows with null for
//       NULL), the rows affected (-1 if no INSERT/UPDATE/DELETE ran) and the last identity value.
//
// How the T-SQL maps onto SQLite:
//  - Declared types are stored as T_<type> (for instance T_NVARCHAR(15), T_DATETIME_TEXT), so that
//    SQLite gives each column the right affinity, Mono.Data.Sqlite hands back raw values and the
//    engine converts them to the declared .NET type. IDENTITY columns are INTEGER PRIMARY KEY
//    AUTOINCREMENT.
//  - Text and uniqueidentifier columns compare with NOCASE (SQL Server's default collation is
//    case-insensitive); datetime columns use the TSQLDATE collation, which compares the dates that
//    any of the accepted text forms stand for. Triggers rewrite stored dates to one text form.
//  - Batches are split into statements and IF/ELSE, BEGIN/END, DECLARE, SET and SELECT @v = ... are
//    run here; every other statement is rewritten (functions, '+', TOP, INFORMATION_SCHEMA, DDL)
//    and handed to SQLite.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class TSqlException : Exception
    {
        public TSqlException(string message) : base(message) { }
    }

    public sealed class TSqlResultSet
    {
        internal static readonly TSqlResultSet Empty = new TSqlResultSet { Names = new string[0], Types = new Type[0] };
        public string[] Names;
        public Type[] Types;
        public string Table;
        public List<object[]> Rows = new List<object[]>();
    }

    public sealed class TSqlResult
    {
        public List<TSqlResultSet> ResultSets = new List<TSqlResultSet>();
        public int RowsAffected = -1;
        public long? LastIdentity;
    }

    public static partial class TSqlEngine
    {
        sealed class State
        {
            public string Catalog;
            public long? Identity;
            public int RowCount;
        }

        static readonly ConditionalWeakTable<SqliteConnection, State> states = new ConditionalWeakTable<SqliteConnection, State>();

        public static SqliteConnection Open(string file, string catalog, bool create)
        {
            TSqlFunctions.Register();
            var c = new SqliteConnection("Data Source=" + file + ";FailIfMissing=" + (create ? "False" : "True"));
            c.Open();
            Run(c, "PRAGMA busy_timeout = 30000");
            states.Add(c, new State { Catalog = catalog });
            return c;
        }

        static State StateOf(SqliteConnection c) => states.GetValue(c, k => new State());

        /// <summary>The table a "SELECT ... FROM table" reads (for result sets that insert).</summary>
        public static string SourceTable(string selectText)
        {
            List<Tok> t = Lexer.Lex(selectText);
            int i = t.FindIndex(x => x.Is("FROM"));
            return i >= 0 && i + 1 < t.Count ? t[i + 1].Text : null;
        }

        public static TSqlResult Execute(SqliteConnection connection, string commandText, IDictionary<string, object> parameters)
        {
            var batch = new Batch(connection, StateOf(connection), parameters);
            List<Tok> tokens = Lexer.Lex(commandText);
            int pos = 0;
            var saved = TSqlFunctions.Variables;
            TSqlFunctions.Variables = batch.Variables;
            try
            {
                while (pos < tokens.Count) batch.RunStatement(Parser.Statement(tokens, ref pos));
            }
            finally { TSqlFunctions.Variables = saved; }
            batch.Result.LastIdentity = batch.State.Identity;
            return batch.Result;
        }

        static void Run(SqliteConnection c, string sql)
        {
            using (var cmd = c.CreateCommand()) { cmd.CommandText = sql; cmd.ExecuteNonQuery(); }
        }

        static object Scalar(SqliteConnection c, string sql, params object[] args)
        {
            using (var cmd = c.CreateCommand())
            {
                cmd.CommandText = sql;
                for (int i = 0; i < args.Length; i++) cmd.Parameters.Add(new SqliteParameter("@a" + i, args[i]));
                object v = cmd.ExecuteScalar();
                return v is DBNull ? null : v;
            }
        }

        // ---------------------------------------------------------------- statements

        /// <summary>One statement, or an IF / BEGIN..END block of statements.</summary>
        sealed class Stmt
        {
            public List<Tok> Tokens;          // simple statement
            public List<Tok> Condition;       // IF
            public Stmt Then, Else;
            public List<Stmt> Block;          // BEGIN .. END
        }

        static class Parser
        {
            static readonly HashSet<string> starts = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "ALTER", "DROP", "DECLARE", "SET", "IF", "BEGIN", "TRUNCATE", "WHILE", "RETURN", "PRINT", "EXEC", "EXECUTE", "USE", "COMMIT", "ROLLBACK" };

            public static Stmt Statement(List<Tok> t, ref int pos)
            {
                while (pos < t.Count && t[pos].Kind == K.Semi) pos++;
                if (pos >= t.Count) return new Stmt { Tokens = new List<Tok>() };
                if (t[pos].Is("IF"))
                {
                    pos++;
                    var cond = Simple(t, ref pos, true);
                    var s = new Stmt { Condition = cond, Then = Statement(t, ref pos) };
                    int p = pos;
                    while (p < t.Count && t[p].Kind == K.Semi) p++;
                    if (p < t.Count && t[p].Is("ELSE")) { pos = p + 1; s.Else = Statement(t, ref pos); }
                    return s;
                }
                if (t[pos].Is("BEGIN") && !(pos + 1 < t.Count && (t[pos + 1].Is("TRAN") || t[pos + 1].Is("TRANSACTION"))))
                {
                    pos++;
                    var block = new List<Stmt>();
                    while (true)
                    {
                        while (pos < t.Count && t[pos].Kind == K.Semi) pos++;
                        if (pos >= t.Count) throw new TSqlException("Incorrect syntax: BEGIN without END.");
                        if (t[pos].Is("END")) { pos++; break; }
                        block.Add(Statement(t, ref pos));
                    }
                    return new Stmt { Block = block };
                }
                return new Stmt { Tokens = Simple(t, ref pos, false) };
            }

            /// <summary>Tokens up to where the next statement starts (T-SQL needs no ';').</summary>
            static List<Tok> Simple(List<Tok> t, ref int pos, bool condition)
            {
                var s = new List<Tok>();
                int depth = 0, cases = 0;
                bool sourceSeen = false, setSeen = false;
                for (; pos < t.Count; pos++)
                {
                    Tok x = t[pos];
                    if (depth == 0 && cases == 0)
                    {
                        if (x.Kind == K.Semi) { pos++; break; }
                        if (x.Is("END") || x.Is("ELSE")) break;
                        if (s.Count > 0 && x.Kind == K.Word && starts.Contains(x.Text) && !Continues(s, x, sourceSeen, setSeen)) break;
                        if (condition && s.Count > 0 && x.Kind == K.Word && starts.Contains(x.Text)) break;
                        if (x.Is("SELECT") || x.Is("VALUES")) sourceSeen = true;
                        if (x.Is("SET")) setSeen = true;
                    }
                    if (x.Kind == K.LParen) depth++;
                    else if (x.Kind == K.RParen) depth--;
                    else if (x.Is("CASE")) cases++;
                    else if (x.Is("END") && cases > 0) cases--;
                    s.Add(x);
                }
                return s;
            }

            static bool Continues(List<Tok> s, Tok x, bool sourceSeen, bool setSeen)
            {
                Tok prev = s[s.Count - 1];
                if (x.Is("SELECT"))
                    return prev.Is("UNION") || prev.Is("ALL") || prev.Is("EXCEPT") || prev.Is("INTERSECT") || (s[0].Is("INSERT") && !sourceSeen);
                if (x.Is("SET")) return s[0].Is("UPDATE") && !setSeen;
                if (x.Is("ALTER") || x.Is("DROP")) return s[0].Is("ALTER") && s.Count == 3;
                return false;
            }
        }

        // ---------------------------------------------------------------- running

        sealed class Batch
        {
            public readonly SqliteConnection Conn;
            public readonly State State;
            public readonly IDictionary<string, object> Parameters;
            public readonly Dictionary<string, object> Variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            public readonly TSqlResult Result = new TSqlResult();

            public Batch(SqliteConnection conn, State state, IDictionary<string, object> parameters)
            {
                Conn = conn;
                State = state;
                Parameters = parameters ?? new Dictionary<string, object>();
            }

            public void RunStatement(Stmt s)
            {
                if (s.Block != null) { foreach (Stmt b in s.Block) RunStatement(b); return; }
                if (s.Condition != null)
                {
                    object v = Query("SELECT CASE WHEN " + Translator.Expression(s.Condition, this) + " THEN 1 ELSE 0 END").Rows[0][0];
                    if (Convert.ToInt64(v) == 1) RunStatement(s.Then);
                    else if (s.Else != null) RunStatement(s.Else);
                    return;
                }
                List<Tok> t = s.Tokens;
                if (t.Count == 0) return;
                if (t[0].Is("DECLARE")) { Declare(t); return; }
                if (t[0].Is("SET"))
                {
                    if (t.Count > 2 && t[1].Kind == K.Var && t[2].Text == "=")
                        Variables[t[1].Text] = Query("SELECT " + Translator.Expression(t.GetRange(3, t.Count - 3), this)).Rows[0][0];
                    return; // SET options (NOCOUNT, DATEFORMAT ...) change nothing here
                }
                if (t[0].Is("SELECT") && t.Count > 2 && t[1].Kind == K.Var && t[2].Text == "=")
                {
                    Query(Translator.AssigningSelect(t, this));
                    return;
                }
                Translator.Statement(t, this);
            }

            void Declare(List<Tok> t)
            {
                foreach (List<Tok> part in Translator.SplitTop(t.GetRange(1, t.Count - 1), K.Comma))
                {
                    if (part.Count == 0 || part[0].Kind != K.Var) throw new TSqlException("Incorrect syntax near DECLARE.");
                    int eq = part.FindIndex(x => x.Text == "=");
                    Variables[part[0].Text] = eq < 0 ? null : Query("SELECT " + Translator.Expression(part.GetRange(eq + 1, part.Count - eq - 1), this)).Rows[0][0];
                }
            }

            /// <summary>Runs translated SQL; a statement giving rows adds a result set.</summary>
            public TSqlResultSet Query(string sql, bool keep = false, bool dml = false)
            {
                using (var cmd = Conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    foreach (string name in Translator.ParameterNames(sql))
                    {
                        object value;
                        if (name.Equals("__identity", StringComparison.OrdinalIgnoreCase)) value = State.Identity;
                        else if (name.Equals("__rowcount", StringComparison.OrdinalIgnoreCase)) value = State.RowCount;
                        else if (!Parameters.TryGetValue(name, out value) && !Parameters.TryGetValue("@" + name, out value))
                            throw new TSqlException("Must declare the scalar variable \"@" + name + "\".");
                        cmd.Parameters.Add(new SqliteParameter("@" + name, TSqlValues.ToStorage(value)));
                    }
                    using (var r = cmd.ExecuteReader())
                    {
                        TSqlResultSet set = null;
                        if (r.FieldCount > 0)
                        {
                            set = new TSqlResultSet { Names = new string[r.FieldCount] };
                            string[] declared = new string[r.FieldCount];
                            for (int i = 0; i < r.FieldCount; i++) { set.Names[i] = Unnamed(r.GetName(i)) ? "" : r.GetName(i); declared[i] = r.GetDataTypeName(i); }
                            while (r.Read())
                            {
                                var row = new object[r.FieldCount];
                                for (int i = 0; i < row.Length; i++) { object v = r.GetValue(i); row[i] = v is DBNull ? null : v; }
                                set.Rows.Add(row);
                            }
                            TSqlValues.Type(set, declared);
                            if (keep) Result.ResultSets.Add(set);
                        }
                        if (dml)
                        {
                            int n = Math.Max(r.RecordsAffected, 0);
                            State.RowCount = n;
                            Result.RowsAffected = Math.Max(Result.RowsAffected, 0) + n;
                        }
                        else if (set != null) State.RowCount = set.Rows.Count;
                        return set;
                    }
                }
            }

            public void Exec(string sql) => Query(sql);

            // SQLite names a column without an alias after its expression; SQL Server leaves it unnamed.
            static bool Unnamed(string name) =>
                name.Length == 0 || name.IndexOf('(') >= 0 || name[0] == '@' || name[0] == '\'' || name[0] == '-' || char.IsDigit(name[0]);

            public void NoteInsert(string table)
            {
                if (State.RowCount == 0 || table == null) return;
                object sql = Scalar(Conn, "SELECT sql FROM sqlite_master WHERE type='table' AND name=@a0 COLLATE NOCASE", table);
                if (sql != null && sql.ToString().IndexOf("AUTOINCREMENT", StringComparison.OrdinalIgnoreCase) >= 0)
                    State.Identity = Convert.ToInt64(Scalar(Conn, "SELECT last_insert_rowid()"));
            }

            public string Catalog => State.Catalog;
        }
    }
}
