// Stand-in engine for SQL Server Compact and SQL Server (part of TSqlEngine): reads T-SQL text into
// tokens and rewrites each statement into SQLite's dialect.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Reads T-SQL text into tokens, dropping comments and the dbo. prefix, then rewrites those
    /// tokens into SQLite statements that run through the batch's Exec and Query calls. Each
    /// expression passes through Rewrite first, which renames functions and variables and moves TOP
    /// to a LIMIT clause. It then passes through Additions, which turns each chain containing '+'
    /// into nested TSQL_ADD calls. Table definitions and changes are rebuilt as SQLite table text,
    /// and the triggers that keep datetime columns in one text form are refreshed after each.
    /// </summary>
    enum K { Word, Ident, Str, Num, Var, SysVar, Op, LParen, RParen, Comma, Semi, Dot, Raw }

    sealed class Tok
    {
        public K Kind;
        public string Text;
        public int Start, End;
        public Tok(K kind, string text) { Kind = kind; Text = text; }
        public bool Is(string word) => (Kind == K.Word) && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
        public bool IsName => Kind == K.Word || Kind == K.Ident;
        public override string ToString()
        {
            switch (Kind)
            {
                case K.Ident: return "[" + Text.Replace("]", "]]") + "]";
                case K.Str: return "'" + Text.Replace("'", "''") + "'";
                case K.Var: return "@" + Text;
                case K.SysVar: return "@@" + Text;
                default: return Text;
            }
        }
    }

    static class Lexer
    {
        public static List<Tok> Lex(string s)
        {
            var list = new List<Tok>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                int start = i;
                Tok tok;
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && s[i + 1] == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? n : e + 2; continue; }
                if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    var sb = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= n) throw new TSqlException("Unclosed quotation mark after the character string '" + sb + "'.");
                        if (s[i] == '\'') { if (i + 1 < n && s[i + 1] == '\'') { sb.Append('\''); i += 2; continue; } i++; break; }
                        sb.Append(s[i++]);
                    }
                    tok = new Tok(K.Str, sb.ToString());
                }
                else if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    var sb = new StringBuilder();
                    i++;
                    // An identifier opened with [ or " and never closed runs to the end of the
                    // text here without an error, while SQL Server reports an unclosed quotation
                    // mark.
                    while (i < n)
                    {
                        if (s[i] == close) { if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i += 2; continue; } break; }
                        sb.Append(s[i++]);
                    }
                    i++;
                    tok = new Tok(K.Ident, sb.ToString());
                }
                else if (c == '@')
                {
                    bool sys = i + 1 < n && s[i + 1] == '@';
                    i += sys ? 2 : 1;
                    int b = i;
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$' || s[i] == '@')) i++;
                    tok = new Tok(sys ? K.SysVar : K.Var, s.Substring(b, i - b));
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || s[i + 1] == '-' || s[i + 1] == '+'))
                    {
                        i += 2;
                        while (i < n && char.IsDigit(s[i])) i++;
                    }
                    tok = new Tok(K.Num, s.Substring(start, i - start));
                }
                else if (char.IsLetter(c) || c == '_' || c == '#')
                {
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$')) i++;
                    tok = new Tok(K.Word, s.Substring(start, i - start));
                }
                else
                {
                    i++;
                    K kind = K.Op;
                    if (c == '(') kind = K.LParen;
                    else if (c == ')') kind = K.RParen;
                    else if (c == ',') kind = K.Comma;
                    else if (c == ';') kind = K.Semi;
                    else if (c == '.') kind = K.Dot;
                    else if (i < n && ((c == '<' && (s[i] == '>' || s[i] == '=')) || ((c == '>' || c == '!') && (s[i] == '=' || s[i] == '<' || s[i] == '>')) || (c == '|' && s[i] == '|')))
                        i++;
                    tok = new Tok(kind, s.Substring(start, i - start));
                }
                tok.Start = start;
                tok.End = i;
                list.Add(tok);
            }
            // [dbo]. and dbo. name nothing here: one schema per file.
            for (int k = list.Count - 2; k >= 0; k--)
                if (list[k].IsName && list[k].Text.Equals("dbo", StringComparison.OrdinalIgnoreCase) && list[k + 1].Kind == K.Dot
                    && (k == 0 || list[k - 1].Kind != K.Dot))
                    list.RemoveRange(k, 2);
            return list;
        }
    }

    public static partial class TSqlEngine
    {
        static class Translator
        {
            public static string Emit(IEnumerable<Tok> toks) => string.Join(" ", toks.Select(t => t.ToString()));

            public static IEnumerable<string> ParameterNames(string sql) =>
                Lexer.Lex(sql).Where(t => t.Kind == K.Var).Select(t => t.Text).Distinct(StringComparer.OrdinalIgnoreCase);

            public static List<List<Tok>> SplitTop(List<Tok> t, K separator)
            {
                var parts = new List<List<Tok>> { new List<Tok>() };
                int depth = 0;
                foreach (Tok x in t)
                {
                    if (x.Kind == K.LParen) depth++;
                    if (x.Kind == K.RParen) depth--;
                    if (depth == 0 && x.Kind == separator) { parts.Add(new List<Tok>()); continue; }
                    parts[parts.Count - 1].Add(x);
                }
                return parts;
            }

            static int Close(List<Tok> t, int open)
            {
                int depth = 0;
                for (int i = open; i < t.Count; i++)
                {
                    if (t[i].Kind == K.LParen) depth++;
                    else if (t[i].Kind == K.RParen && --depth == 0) return i;
                }
                throw new TSqlException("Incorrect syntax: missing ')'.");
            }

            static Tok Raw(string text) => new Tok(K.Raw, text);

            // ------------------------------------------------------------ expressions

            public static string Expression(List<Tok> t, Batch b) => Emit(Rewrite(t, b));

            static readonly HashSet<string> dateTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "datetime", "smalldatetime", "date", "datetime2" };
            static readonly HashSet<string> textTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "varchar", "nvarchar", "char", "nchar", "text", "ntext", "sysname", "uniqueidentifier" };

            static List<Tok> Rewrite(List<Tok> input, Batch b)
            {
                var t = new List<Tok>(input);
                for (int i = 0; i < t.Count; i++)
                {
                    Tok x = t[i];
                    bool call = i + 1 < t.Count && t[i + 1].Kind == K.LParen;
                    // @@IDENTITY and SCOPE_IDENTITY() both read the same __identity value here,
                    // while in SQL Server SCOPE_IDENTITY leaves out identity values made in other
                    // scopes, such as inside triggers.
                    if (x.Kind == K.SysVar && (x.Text.Equals("IDENTITY", StringComparison.OrdinalIgnoreCase)))
                        t[i] = new Tok(K.Var, "__identity");
                    else if (x.Kind == K.SysVar && x.Text.Equals("ROWCOUNT", StringComparison.OrdinalIgnoreCase))
                        t[i] = new Tok(K.Var, "__rowcount");
                    else if (x.Is("SCOPE_IDENTITY") && call && t[i + 2].Kind == K.RParen)
                    {
                        t.RemoveRange(i + 1, 2);
                        t[i] = new Tok(K.Var, "__identity");
                    }
                    else if (x.Kind == K.Var && b.Variables.ContainsKey(x.Text))
                        t[i] = Raw("TSQL_VAR('" + x.Text.Replace("'", "''") + "')");
                    else if (x.Is("INFORMATION_SCHEMA") && i + 2 < t.Count && t[i + 1].Kind == K.Dot)
                    {
                        t[i] = Raw("(" + InformationSchema(t[i + 2].Text, b.Catalog) + ")");
                        t.RemoveRange(i + 1, 2);
                    }
                    else if (x.Is("ISNULL") && call)
                        t[i] = new Tok(K.Word, "IFNULL");
                    else if ((x.Is("DATEADD") || x.Is("DATEDIFF")) && call && t[i + 2].IsName)
                        t[i + 2] = new Tok(K.Str, t[i + 2].Text);
                    else if (x.Is("CONVERT") && call)
                    {
                        int comma = i + 2;
                        while (comma < t.Count && t[comma].Kind != K.Comma) comma++;
                        string type = string.Concat(t.GetRange(i + 2, comma - i - 2).Select(y => y.Kind == K.Ident ? y.Text : y.ToString()));
                        t.RemoveRange(i + 2, comma - i - 2);
                        t.Insert(i + 2, new Tok(K.Str, type));
                        t[i] = new Tok(K.Word, dateTypes.Contains(type.Split('(')[0]) ? "TSQL_CONVERT_DATE" : "TSQL_CONVERT");
                    }
                    else if (x.Is("CAST") && call)
                    {
                        int close = Close(t, i + 1), depth = 0, asAt = -1;
                        for (int k = i + 1; k < close && asAt < 0; k++)
                        {
                            if (t[k].Kind == K.LParen) depth++;
                            else if (t[k].Kind == K.RParen) depth--;
                            else if (depth == 1 && t[k].Is("AS")) asAt = k;
                        }
                        if (asAt < 0) throw new TSqlException("Incorrect syntax near CAST.");
                        string type = t[asAt + 1].Text;
                        // The length is removed along with the rest of the type, so CAST('abcdef'
                        // AS varchar(3)) keeps all six characters here, while SQL Server cuts the
                        // value to 'abc'.
                        t.RemoveRange(asAt + 1, close - asAt - 1);
                        if (dateTypes.Contains(type)) { t.RemoveAt(asAt); t[i] = new Tok(K.Word, "TSQL_DATE"); }
                        else t.Insert(asAt + 1, new Tok(K.Word, textTypes.Contains(type) ? "TEXT" : type.IndexOf("int", StringComparison.OrdinalIgnoreCase) >= 0 || type.Equals("bit", StringComparison.OrdinalIgnoreCase) ? "INTEGER" : type.Equals("float", StringComparison.OrdinalIgnoreCase) || type.Equals("real", StringComparison.OrdinalIgnoreCase) ? "REAL" : "NUMERIC"));
                    }
                    else if (x.Is("TOP") && i > 0 && t[i - 1].Is("SELECT") || x.Is("TOP") && i > 1 && t[i - 1].Is("DISTINCT"))
                    {
                        // SELECT TOP n ... becomes SELECT ... LIMIT n, at the end of that SELECT.
                        List<Tok> count = t[i + 1].Kind == K.LParen ? t.GetRange(i + 1, Close(t, i + 1) - i) : t.GetRange(i + 1, 1);
                        t.RemoveRange(i, count.Count + 1);
                        int depth = 0, end = i;
                        for (; end < t.Count; end++)
                        {
                            if (t[end].Kind == K.LParen) depth++;
                            else if (t[end].Kind == K.RParen && --depth < 0) break;
                            else if (depth == 0 && t[end].Kind == K.Semi) break;
                        }
                        t.InsertRange(end, new[] { new Tok(K.Word, "LIMIT") }.Concat(count));
                        i--;
                    }
                    // A date a function gives compares as a date with the text it meets, as T-SQL
                    // converts that text to datetime.
                    if ((t[i].Is("DATEADD") || t[i].Is("GETDATE") || t[i].Is("TSQL_DATE") || t[i].Is("TSQL_CONVERT_DATE")) && i + 1 < t.Count && t[i + 1].Kind == K.LParen)
                    {
                        if (t[i].Is("TSQL_CONVERT_DATE")) t[i] = new Tok(K.Word, "TSQL_CONVERT");
                        int close = Close(t, i + 1);
                        if (!(close + 1 < t.Count && t[close + 1].Is("COLLATE")))
                            t.InsertRange(close + 1, new[] { new Tok(K.Word, "COLLATE"), new Tok(K.Word, "TSQLDATE") });
                    }
                }
                return Additions(t);
            }

            // '+' joins strings in T-SQL and adds numbers; SQLite's '+' only adds. Each additive chain
            // a + b - c + d becomes TSQL_ADD(TSQL_ADD(a, b) - c, d), keeping T-SQL's precedence.
            static readonly HashSet<string> boundaryWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "SELECT", "FROM", "WHERE", "AND", "OR", "NOT", "AS", "ON", "JOIN", "INNER", "LEFT", "RIGHT", "OUTER", "CROSS", "FULL",
                "WHEN", "THEN", "ELSE", "END", "BETWEEN", "IN", "IS", "LIKE", "ESCAPE", "ORDER", "GROUP", "BY", "HAVING", "SET",
                "VALUES", "UNION", "ALL", "EXCEPT", "INTERSECT", "DISTINCT", "INTO", "INSERT", "UPDATE", "DELETE", "ASC", "DESC",
                "LIMIT", "EXISTS", "WITH", "OFFSET"
            };

            static List<Tok> Additions(List<Tok> t)
            {
                // pieces: kind 0 = other, 1 = '+', 2 = '-', 3 = boundary
                var pieces = new List<KeyValuePair<int, List<Tok>>>();
                for (int i = 0; i < t.Count; i++)
                {
                    Tok x = t[i];
                    if (x.Kind == K.LParen)
                    {
                        int close = Close(t, i);
                        var group = new List<Tok> { x };
                        group.AddRange(Additions(t.GetRange(i + 1, close - i - 1)));
                        group.Add(t[close]);
                        pieces.Add(new KeyValuePair<int, List<Tok>>(0, group));
                        i = close;
                    }
                    else if (x.Is("CASE"))
                    {
                        int depth = 0, end = i + 1;
                        for (int cases = 1; end < t.Count; end++)
                        {
                            if (t[end].Kind == K.LParen) depth++;
                            else if (t[end].Kind == K.RParen) depth--;
                            else if (depth == 0 && t[end].Is("CASE")) cases++;
                            else if (depth == 0 && t[end].Is("END") && --cases == 0) break;
                        }
                        var group = new List<Tok> { x };
                        group.AddRange(Additions(t.GetRange(i + 1, end - i - 1)));
                        if (end < t.Count) group.Add(t[end]);
                        pieces.Add(new KeyValuePair<int, List<Tok>>(0, group));
                        i = end;
                    }
                    else
                    {
                        int kind = x.Kind == K.Op && x.Text == "+" ? 1 : x.Kind == K.Op && x.Text == "-" ? 2
                            : x.Kind == K.Comma || x.Kind == K.Semi || (x.Kind == K.Op && "= <> != < > <= >= !< !>".Split(' ').Contains(x.Text))
                              || (x.Kind == K.Word && boundaryWords.Contains(x.Text)) ? 3 : 0;
                        pieces.Add(new KeyValuePair<int, List<Tok>>(kind, new List<Tok> { x }));
                    }
                }
                var output = new List<Tok>();
                for (int p = 0; p < pieces.Count;)
                {
                    if (pieces[p].Key == 3) { output.AddRange(pieces[p].Value); p++; continue; }
                    var operands = new List<List<Tok>>();
                    var ops = new List<int>();
                    var current = new List<Tok>();
                    bool expect = true;
                    for (; p < pieces.Count && pieces[p].Key != 3; p++)
                    {
                        var piece = pieces[p];
                        if (piece.Key != 0 && !expect) { operands.Add(current); ops.Add(piece.Key); current = new List<Tok>(); expect = true; continue; }
                        current.AddRange(piece.Value);
                        Tok last = piece.Value[piece.Value.Count - 1];
                        expect = piece.Key != 0 || (last.Kind == K.Op) || last.Kind == K.Dot;
                    }
                    operands.Add(current);
                    if (!ops.Contains(1)) { for (int k = 0; k < operands.Count; k++) { if (k > 0) output.Add(new Tok(K.Op, "-")); output.AddRange(operands[k]); } continue; }
                    List<Tok> acc = operands[0];
                    for (int k = 0; k < ops.Count; k++)
                    {
                        var next = new List<Tok>();
                        if (ops[k] == 1)
                        {
                            next.Add(new Tok(K.Word, "TSQL_ADD"));
                            next.Add(new Tok(K.LParen, "("));
                            next.AddRange(acc);
                            next.Add(new Tok(K.Comma, ","));
                            next.AddRange(operands[k + 1]);
                            next.Add(new Tok(K.RParen, ")"));
                        }
                        else
                        {
                            next.AddRange(acc);
                            next.Add(new Tok(K.Op, "-"));
                            next.AddRange(operands[k + 1]);
                        }
                        acc = next;
                    }
                    output.AddRange(acc);
                }
                return output;
            }

            static string InformationSchema(string view, string catalog)
            {
                string cat = "'" + (catalog ?? "").Replace("'", "''") + "' COLLATE NOCASE AS TABLE_CATALOG, 'dbo' COLLATE NOCASE AS TABLE_SCHEMA";
                switch (view.ToUpperInvariant())
                {
                    case "COLUMNS":
                        return "SELECT " + cat + ", m.name COLLATE NOCASE AS TABLE_NAME, p.name COLLATE NOCASE AS COLUMN_NAME, p.cid + 1 AS ORDINAL_POSITION,"
                            + " p.dflt_value AS COLUMN_DEFAULT, CASE WHEN p.\"notnull\" THEN 'NO' ELSE 'YES' END AS IS_NULLABLE,"
                            + " TSQL_TYPENAME(p.type) COLLATE NOCASE AS DATA_TYPE, TSQL_TYPELEN(p.type) AS CHARACTER_MAXIMUM_LENGTH"
                            + " FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type = 'table' AND m.name NOT LIKE 'sqlite_%'";
                    case "TABLES":
                        return "SELECT " + cat + ", name COLLATE NOCASE AS TABLE_NAME, CASE type WHEN 'view' THEN 'VIEW' ELSE 'BASE TABLE' END COLLATE NOCASE AS TABLE_TYPE"
                            + " FROM main.sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite_%'";
                    case "INDEXES":
                        return "SELECT " + cat + ", m.tbl_name COLLATE NOCASE AS TABLE_NAME, m.name COLLATE NOCASE AS INDEX_NAME, i.name COLLATE NOCASE AS COLUMN_NAME,"
                            + " i.seqno + 1 AS ORDINAL_POSITION FROM main.sqlite_master m JOIN pragma_index_info(m.name) i WHERE m.type = 'index'";
                    default:
                        throw new TSqlException("Invalid object name 'INFORMATION_SCHEMA." + view + "'.");
                }
            }

            /// <summary>SELECT @v = expr, ... FROM ...: assigns row by row, as T-SQL does.</summary>
            public static string AssigningSelect(List<Tok> t, Batch b)
            {
                int from = t.Count, depth = 0;
                for (int i = 1; i < t.Count; i++)
                {
                    if (t[i].Kind == K.LParen) depth++;
                    else if (t[i].Kind == K.RParen) depth--;
                    else if (depth == 0 && t[i].Is("FROM")) { from = i; break; }
                }
                var items = new List<string>();
                foreach (List<Tok> item in SplitTop(t.GetRange(1, from - 1), K.Comma))
                {
                    if (item.Count < 3 || item[0].Kind != K.Var || item[1].Text != "=") throw new TSqlException("A SELECT statement that assigns a value to a variable must not be combined with data-retrieval operations.");
                    if (!b.Variables.ContainsKey(item[0].Text)) throw new TSqlException("Must declare the scalar variable \"@" + item[0].Text + "\".");
                    items.Add("TSQL_SETVAR('" + item[0].Text.Replace("'", "''") + "', " + Expression(item.GetRange(2, item.Count - 2), b) + ")");
                }
                return "SELECT " + string.Join(", ", items) + " " + Expression(t.GetRange(from, t.Count - from), b);
            }

            // ------------------------------------------------------------ statements

            public static void Statement(List<Tok> t, Batch b)
            {
                if (t[0].Is("CREATE") && t.Count > 2 && t[1].Is("TABLE")) { CreateTable(t, b); return; }
                if (t[0].Is("CREATE") && t.Any(x => x.Is("INDEX")))
                {
                    b.Exec(Emit(t.Where(x => !x.Is("CLUSTERED") && !x.Is("NONCLUSTERED"))));
                    return;
                }
                if (t[0].Is("ALTER") && t.Count > 3 && t[1].Is("TABLE")) { AlterTable(t, b); return; }
                if (t[0].Is("TRUNCATE") && t.Count == 3)
                {
                    b.Exec("DELETE FROM " + t[2]);
                    if (Scalar(b.Conn, "SELECT 1 FROM sqlite_master WHERE name = 'sqlite_sequence'") != null)
                        b.Exec("DELETE FROM sqlite_sequence WHERE name = '" + t[2].Text.Replace("'", "''") + "' COLLATE NOCASE");
                    return;
                }
                if (t[0].Is("DROP")) { b.Exec(Emit(t)); return; }
                if (t[0].Is("INSERT"))
                {
                    if (!t[1].Is("INTO")) t.Insert(1, new Tok(K.Word, "INTO"));
                    b.Query(Expression(t, b), dml: true);
                    b.NoteInsert(t[2].Text);
                    return;
                }
                if (t[0].Is("DELETE") && !t[1].Is("FROM")) t.Insert(1, new Tok(K.Word, "FROM"));
                if (t[0].Is("UPDATE") || t[0].Is("DELETE")) { b.Query(Expression(t, b), dml: true); return; }
                if (t[0].Is("SELECT")) { b.Query(Expression(t, b), keep: true); return; }
                throw new TSqlException("Statement not supported by this engine: " + Emit(t));
            }

            static void CreateTable(List<Tok> t, Batch b)
            {
                Tok name = t[2];
                int open = 3, close = Close(t, open);
                var defs = new List<string>();
                foreach (List<Tok> def in SplitTop(t.GetRange(open + 1, close - open - 1), K.Comma))
                {
                    if (def.Count == 0) continue;
                    if (def[0].Is("CONSTRAINT") || def[0].Is("PRIMARY") || def[0].Is("UNIQUE") || def[0].Is("FOREIGN") || def[0].Is("CHECK"))
                        defs.Add(TableConstraint(def));
                    else
                        defs.Add(ColumnDef(def, b));
                }
                b.Exec("CREATE TABLE " + name + " (" + string.Join(", ", defs) + ")");
                DateTriggers(b, name.Text);
            }

            static string TableConstraint(List<Tok> def)
            {
                var t = new List<Tok>(def);
                if (t[0].Is("CONSTRAINT")) t.RemoveRange(0, 2);
                int with = t.FindIndex(x => x.Is("WITH"));
                if (with >= 0) t.RemoveRange(with, Close(t, with + 1) - with + 1);
                int on = t.FindIndex(x => x.Is("ON"));
                if (on >= 0 && !t[0].Is("FOREIGN")) t.RemoveRange(on, t.Count - on);
                return Emit(t.Where(x => !x.Is("CLUSTERED") && !x.Is("NONCLUSTERED")));
            }

            /// <summary>One column definition in SQLite form (see the type notes at the top of TSqlEngine.cs).</summary>
            static string ColumnDef(List<Tok> def, Batch b)
            {
                int i = 1;
                string type = def[i++].Text.ToLowerInvariant();
                string size = null;
                if (i < def.Count && def[i].Kind == K.LParen)
                {
                    int close = Close(def, i);
                    size = string.Concat(def.GetRange(i + 1, close - i - 1).Select(x => x.Text));
                    i = close + 1;
                }
                bool identity = false, notNull = false, key = false, unique = false;
                string dflt = null;
                for (; i < def.Count; i++)
                {
                    Tok x = def[i];
                    // The seed and increment in IDENTITY(seed, increment) are skipped, so
                    // numbering follows SQLite's AUTOINCREMENT. SQL Server instead starts at the
                    // given seed and steps by the given increment.
                    if (x.Is("IDENTITY")) { identity = true; if (i + 1 < def.Count && def[i + 1].Kind == K.LParen) i = Close(def, i + 1); }
                    else if (x.Is("NOT") && i + 1 < def.Count && def[i + 1].Is("NULL")) { notNull = true; i++; }
                    else if (x.Is("CONSTRAINT") || x.Is("COLLATE")) i++;
                    else if (x.Is("PRIMARY")) { key = true; i++; }
                    else if (x.Is("UNIQUE")) unique = true;
                    else if (x.Is("DEFAULT"))
                    {
                        List<Tok> e;
                        if (def[i + 1].Kind == K.LParen) { int close = Close(def, i + 1); e = def.GetRange(i + 1, close - i); i = close; }
                        else if (def[i + 1].Text == "-") { e = def.GetRange(i + 1, 2); i += 2; }
                        else { e = def.GetRange(i + 1, 1); i++; }
                        string text = Expression(e, b);
                        dflt = "(" + Text.RegularExpressions.Regex.Replace(text, @"\bGETDATE \( \)", "strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')", Text.RegularExpressions.RegexOptions.IgnoreCase) + ")";
                    }
                }
                var sb = new StringBuilder("[" + def[0].Text.Replace("]", "]]") + "] ");
                if (identity) sb.Append("INTEGER PRIMARY KEY AUTOINCREMENT");
                else
                {
                    sb.Append(TSqlValues.StoredType(type, size));
                    string collation = TSqlValues.Collation(type);
                    if (collation != null) sb.Append(" COLLATE " + collation);
                    if (key) sb.Append(" PRIMARY KEY");
                    if (unique) sb.Append(" UNIQUE");
                }
                if (notNull) sb.Append(" NOT NULL");
                if (dflt != null) sb.Append(" DEFAULT " + dflt);
                return sb.ToString();
            }

            static void AlterTable(List<Tok> t, Batch b)
            {
                Tok table = t[2];
                if (t[3].Is("ADD") && (t[4].Is("CONSTRAINT") || t[4].Is("PRIMARY") || t[4].Is("UNIQUE")))
                {
                    string name = t[4].Is("CONSTRAINT") ? t[5].Text : "UQ_" + table.Text;
                    int open = t.FindIndex(x => x.Kind == K.LParen);
                    if (open < 0 || !t.Any(x => x.Is("PRIMARY") || x.Is("UNIQUE"))) throw new TSqlException("Constraint not supported by this engine: " + Emit(t));
                    // SQLite cannot add a key to a table: a unique index keeps the same rule.
                    b.Exec("CREATE UNIQUE INDEX [" + name.Replace("]", "]]") + "] ON " + table + " " + Emit(t.GetRange(open, Close(t, open) - open + 1)));
                    return;
                }
                if (t[3].Is("ADD"))
                {
                    foreach (List<Tok> def in SplitTop(t.GetRange(t[4].Is("COLUMN") ? 5 : 4, t.Count - (t[4].Is("COLUMN") ? 5 : 4)), K.Comma))
                        b.Exec("ALTER TABLE " + table + " ADD COLUMN " + ColumnDef(def, b));
                    DateTriggers(b, table.Text);
                    return;
                }
                if (t[3].Is("ALTER") && t[4].Is("COLUMN")) { AlterColumn(table.Text, t.GetRange(5, t.Count - 5), b); return; }
                // DROP INDEX IF EXISTS makes dropping a constraint that does not exist a silent
                // no-op, while SQL Server raises an error for it.
                if (t[3].Is("DROP") && t[4].Is("CONSTRAINT")) { b.Exec("DROP INDEX IF EXISTS " + t[5]); return; }
                b.Exec(Emit(t));
            }

            /// <summary>
            /// SQLite has no ALTER COLUMN: the column's definition is replaced in the stored CREATE TABLE
            /// text and the values are converted to the new type.
            /// </summary>
            static void AlterColumn(string table, List<Tok> def, Batch b)
            {
                string sql = (string)Scalar(b.Conn, "SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @a0 COLLATE NOCASE", table)
                    ?? throw new TSqlException("Invalid object name '" + table + "'.");
                List<Tok> stored = Lexer.Lex(sql);
                int open = stored.FindIndex(x => x.Kind == K.LParen);
                int close = Close(stored, open);
                int depth = 0, start = open + 1;
                Tok first = null;
                for (int i = open + 1; i <= close; i++)
                {
                    Tok x = stored[i];
                    if (i == start) first = x;
                    if (x.Kind == K.LParen) depth++;
                    else if (x.Kind == K.RParen && i < close) depth--;
                    else if (depth == 0 && (x.Kind == K.Comma || i == close))
                    {
                        if (first != null && first.IsName && first.Text.Equals(def[0].Text, StringComparison.OrdinalIgnoreCase))
                        {
                            if (sql.Substring(stored[start].Start, stored[i - 1].End - stored[start].Start).IndexOf("AUTOINCREMENT", StringComparison.OrdinalIgnoreCase) >= 0)
                                throw new TSqlException("Cannot alter the identity column '" + def[0].Text + "'.");
                            string altered = sql.Substring(0, stored[start].Start) + ColumnDef(def, b) + sql.Substring(stored[i - 1].End);
                            object version = Scalar(b.Conn, "PRAGMA schema_version");
                            Run(b.Conn, "PRAGMA writable_schema = ON");
                            try
                            {
                                Scalar(b.Conn, "UPDATE sqlite_master SET sql = @a0 WHERE type = 'table' AND name = @a1 COLLATE NOCASE", altered, table);
                                Run(b.Conn, "PRAGMA schema_version = " + (Convert.ToInt64(version) + 1));
                            }
                            finally { Run(b.Conn, "PRAGMA writable_schema = OFF"); }
                            string type = def[1].Text;
                            string column = "[" + def[0].Text.Replace("]", "]]") + "]";
                            // SQLite's CAST raises no conversion errors, so values SQL Server
                            // would refuse to convert when altering the column are changed here
                            // without any error.
                            string converted = dateTypes.Contains(type) ? "TSQL_DATE(" + column + ")" : "CAST(" + column + " AS " + TSqlValues.StoredType(type.ToLowerInvariant(), null) + ")";
                            b.Exec("UPDATE [" + table.Replace("]", "]]") + "] SET " + column + " = " + converted);
                            DateTriggers(b, table);
                            return;
                        }
                        start = i + 1;
                        first = null;
                    }
                }
                throw new TSqlException("Invalid column name '" + def[0].Text + "'.");
            }

            /// <summary>Triggers that rewrite every value stored in a datetime column to one text form.</summary>
            static void DateTriggers(Batch b, string table)
            {
                var columns = new List<string>();
                using (var cmd = b.Conn.CreateCommand())
                {
                    cmd.CommandText = "SELECT name, type FROM pragma_table_info(@a0)";
                    cmd.Parameters.Add(new SqliteParameter("@a0", table));
                    using (var r = cmd.ExecuteReader())
                        while (r.Read())
                            if (TSqlValues.ClrType(r.GetString(1)) == typeof(DateTime)) columns.Add("[" + r.GetString(0).Replace("]", "]]") + "]");
                }
                string t = "[" + table.Replace("]", "]]") + "]";
                string name = table.Replace("]", "");
                b.Exec("DROP TRIGGER IF EXISTS [tsql_dates_insert_" + name + "]");
                b.Exec("DROP TRIGGER IF EXISTS [tsql_dates_update_" + name + "]");
                if (columns.Count == 0) return;
                string when = " WHEN TSQL_NONCANON(" + string.Join(", ", columns.Select(c => "NEW." + c)) + ")";
                string body = " BEGIN UPDATE " + t + " SET " + string.Join(", ", columns.Select(c => c + " = TSQL_DATE(" + c + ")")) + " WHERE rowid = NEW.rowid; END";
                b.Exec("CREATE TRIGGER [tsql_dates_insert_" + name + "] AFTER INSERT ON " + t + when + body);
                b.Exec("CREATE TRIGGER [tsql_dates_update_" + name + "] AFTER UPDATE OF " + string.Join(", ", columns) + " ON " + t + when + body);
            }
        }
    }
}
