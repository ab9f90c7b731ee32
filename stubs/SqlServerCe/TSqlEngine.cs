// Stand-in engine for SQL Server Compact and SQL Server: runs T-SQL batches on SQLite.
//
// Entry points (also used by the SQL Server stand-in):
//   public static SqliteConnection TSqlEngine.Open(string file, string catalog, bool create)
//   public static TSqlResult TSqlEngine.Execute(SqliteConnection connection, string commandText, IDictionary<string, object> parameters)
using System.Collections.Generic;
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

    public static class TSqlEngine
    {
        public static SqliteConnection Open(string file, string catalog, bool create)
        {
            var c = new SqliteConnection("Data Source=" + file);
            c.Open();
            return c;
        }

        public static string SourceTable(string selectText) => null;

        public static TSqlResult Execute(SqliteConnection connection, string commandText, IDictionary<string, object> parameters)
        {
            throw new NotImplementedException();
        }
    }
}
