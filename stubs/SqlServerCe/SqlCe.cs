// Stand-in for Microsoft SQL Server Compact's ADO.NET provider (System.Data.SqlServerCe).
// Only the classes and members the project calls. The ".sdf" file named by "Data Source="
// is one SQLite file (a '\' in the path is a separator); each command's T-SQL runs through
// TSqlEngine (TSqlEngine.cs), which also serves the SQL Server stand-in.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlTypes;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    [Flags]
    public enum ResultSetOptions { None = 0, Updatable = 1, Scrollable = 2, Sensitive = 4, Insensitive = 8 }

    /// <summary>
    /// Only a message and an inner exception are carried. The public SqlCeException also exposes
    /// NativeError and an Errors collection, which this class does not have.
    /// </summary>
    public class SqlCeException : DbException
    {
        public SqlCeException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class SqlCeEngine : IDisposable
    {
        readonly string connectionString;
        public SqlCeEngine(string connectionString) { this.connectionString = connectionString; }

        public void CreateDatabase()
        {
            string file = SqlCeConnection.FileOf(connectionString);
            if (File.Exists(file)) throw new SqlCeException("The database file already exists. " + file);
            TSqlEngine.Open(file, Path.GetFileNameWithoutExtension(file), true).Dispose();
        }

        public void Dispose() { }
    }

    public class SqlCeConnection : DbConnection
    {
        string connectionString;
        internal SqliteConnection Inner;
        internal SqlCeTransaction CurrentTransaction;

        public SqlCeConnection() { }
        public SqlCeConnection(string connectionString) { this.connectionString = connectionString; }

        /// <summary>
        /// Only Data Source is read, and |DataDirectory| is not expanded as SQL Server Compact
        /// does. Other keywords, such as a password, are ignored by every caller.
        /// </summary>
        internal static string FileOf(string connectionString)
        {
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && part.Substring(0, eq).Trim().Replace(" ", "").Equals("DataSource", StringComparison.OrdinalIgnoreCase))
                    return part.Substring(eq + 1).Trim().Trim('"').Replace('\\', '/');
            }
            throw new ArgumentException("No Data Source in connection string.");
        }

        public override string ConnectionString { get => connectionString; set => connectionString = value; }
        public override string Database => Path.GetFileNameWithoutExtension(DataSource);
        public override string DataSource => FileOf(connectionString);
        /// <summary>
        /// This is a fixed version string, not the one the real engine reports.
        /// </summary>
        public override string ServerVersion => "3.5";
        public override ConnectionState State => Inner == null ? ConnectionState.Closed : ConnectionState.Open;
        public override void ChangeDatabase(string databaseName) => throw new NotSupportedException();

        public override void Open()
        {
            if (Inner != null) throw new InvalidOperationException("The connection is already open.");
            string file = DataSource;
            if (!File.Exists(file)) throw new SqlCeException("The database file cannot be found. Check the path to the database. [ File name = " + file + " ]");
            Inner = TSqlEngine.Open(file, Database, false);
        }

        public override void Close()
        {
            if (Inner == null) return;
            CurrentTransaction = null;
            Inner.Dispose();
            Inner = null;
        }

        public new SqlCeTransaction BeginTransaction() => (SqlCeTransaction)BeginDbTransaction(IsolationLevel.ReadCommitted);
        public new SqlCeTransaction BeginTransaction(IsolationLevel level) => (SqlCeTransaction)BeginDbTransaction(level);

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (Inner == null) throw new InvalidOperationException("The connection is not open.");
            if (CurrentTransaction != null) throw new InvalidOperationException("A transaction is already open on this connection.");
            // The requested isolation level is dropped, and the transaction always reports
            // ReadCommitted. SQL Server Compact honours the level asked for.
            return CurrentTransaction = new SqlCeTransaction(this, Inner.BeginTransaction());
        }

        public new SqlCeCommand CreateCommand() => new SqlCeCommand(null, this);
        protected override DbCommand CreateDbCommand() => CreateCommand();

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }

    public class SqlCeTransaction : DbTransaction
    {
        readonly SqlCeConnection connection;
        internal SqliteTransaction Inner;

        internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner) { this.connection = connection; Inner = inner; }

        public override IsolationLevel IsolationLevel => IsolationLevel.ReadCommitted;
        protected override DbConnection DbConnection => connection;

        public override void Commit() { Inner.Commit(); End(); }
        public override void Rollback() { Inner.Rollback(); End(); }

        void End()
        {
            if (connection.CurrentTransaction == this) connection.CurrentTransaction = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && connection.CurrentTransaction == this && connection.Inner != null) Rollback();
            base.Dispose(disposing);
        }
    }

    public class SqlCeCommand : DbCommand
    {
        SqlCeConnection connection;
        readonly SqlCeParameterCollection parameters = new SqlCeParameterCollection();

        public SqlCeCommand() { }
        public SqlCeCommand(string commandText) { CommandText = commandText; }
        public SqlCeCommand(string commandText, SqlCeConnection connection) { CommandText = commandText; this.connection = connection; }
        public SqlCeCommand(string commandText, SqlCeConnection connection, SqlCeTransaction transaction) : this(commandText, connection) { Transaction = transaction; }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new SqlCeConnection Connection { get => connection; set => connection = value; }
        protected override DbConnection DbConnection { get => connection; set => connection = (SqlCeConnection)value; }
        /// <summary>
        /// The assigned transaction is stored, but Run never uses it. Each statement runs on the
        /// connection's SQLite connection, in whatever transaction that connection has open.
        /// </summary>
        public new SqlCeTransaction Transaction { get; set; }
        protected override DbTransaction DbTransaction { get => Transaction; set => Transaction = (SqlCeTransaction)value; }
        public new SqlCeParameterCollection Parameters => parameters;
        protected override DbParameterCollection DbParameterCollection => parameters;

        public override void Cancel() { }
        public override void Prepare() { }
        public new SqlCeParameter CreateParameter() => new SqlCeParameter();
        protected override DbParameter CreateDbParameter() => CreateParameter();

        // TableDirect names a table: all its columns in CREATE TABLE order.
        string Sql => CommandType == CommandType.TableDirect ? "SELECT * FROM [" + CommandText + "]" : CommandText;

        TSqlResult Run()
        {
            if (connection == null || connection.Inner == null) throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
            var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            // Only the name and value are passed on. SqlDbType, DbType, Size and Direction are
            // ignored, so no conversion to the declared type takes place as it does in SQL Server
            // Compact.
            foreach (SqlCeParameter p in parameters) values[p.ParameterName.TrimStart('@')] = p.Value;
            try
            {
                return TSqlEngine.Execute(connection.Inner, Sql, values);
            }
            catch (SqliteException ex) { throw new SqlCeException(ex.Message, ex); }
            catch (TSqlException ex) { throw new SqlCeException(ex.Message, ex); }
        }

        public override int ExecuteNonQuery() => Run().RowsAffected;

        public override object ExecuteScalar()
        {
            TSqlResult result = Run();
            if (result.ResultSets.Count == 0 || result.ResultSets[0].Rows.Count == 0) return null;
            return result.ResultSets[0].Rows[0][0];
        }

        public new SqlCeDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);
        /// <summary>
        /// The command behavior, such as CloseConnection, is ignored, and every result is read in
        /// full before the reader is returned.
        /// </summary>
        public new SqlCeDataReader ExecuteReader(CommandBehavior behavior) => new SqlCeDataReader(Run());
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader(behavior);

        /// <summary>
        /// The options are ignored. Insert then works on any result set, whereas SQL Server Compact
        /// requires Updatable for changes.
        /// </summary>
        public SqlCeResultSet ExecuteResultSet(ResultSetOptions options)
        {
            string table = CommandType == CommandType.TableDirect ? CommandText : TSqlEngine.SourceTable(CommandText);
            return new SqlCeResultSet(Run(), connection, table);
        }
    }

    public class SqlCeParameter : DbParameter
    {
        public SqlCeParameter() { }
        public SqlCeParameter(string name, object value) { ParameterName = name; Value = value; }
        public SqlCeParameter(string name, SqlDbType type) { ParameterName = name; SqlDbType = type; }
        public SqlCeParameter(string name, SqlDbType type, int size) : this(name, type) { Size = size; }

        public SqlDbType SqlDbType { get; set; }
        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }
        public override int Size { get; set; }
        public override void ResetDbType() { }
    }

    public class SqlCeParameterCollection : DbParameterCollection
    {
        readonly List<SqlCeParameter> list = new List<SqlCeParameter>();

        public SqlCeParameter Add(SqlCeParameter p) { list.Add(p); return p; }
        public SqlCeParameter Add(string name, object value) => Add(new SqlCeParameter(name, value));
        public SqlCeParameter Add(string name, SqlDbType type) => Add(new SqlCeParameter(name, type));
        public SqlCeParameter Add(string name, SqlDbType type, int size) => Add(new SqlCeParameter(name, type, size));
        public SqlCeParameter AddWithValue(string name, object value) => Add(new SqlCeParameter(name, value));

        public new SqlCeParameter this[int index] { get => list[index]; set => list[index] = value; }
        public new SqlCeParameter this[string name] { get => list[IndexOf(name)]; set => list[IndexOf(name)] = value; }

        public override int Add(object value) { list.Add((SqlCeParameter)value); return list.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() => list.Clear();
        public override bool Contains(object value) => list.Contains((SqlCeParameter)value);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((ICollection)list).CopyTo(array, index);
        public override int Count => list.Count;
        public override IEnumerator GetEnumerator() => list.GetEnumerator();
        public override int IndexOf(object value) => list.IndexOf((SqlCeParameter)value);
        public override int IndexOf(string parameterName) => list.FindIndex(p => string.Equals(p.ParameterName.TrimStart('@'), parameterName.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
        public override void Insert(int index, object value) => list.Insert(index, (SqlCeParameter)value);
        public override bool IsFixedSize => false;
        public override bool IsReadOnly => false;
        public override bool IsSynchronized => false;
        public override void Remove(object value) => list.Remove((SqlCeParameter)value);
        public override void RemoveAt(int index) => list.RemoveAt(index);
        public override void RemoveAt(string parameterName) => list.RemoveAt(IndexOf(parameterName));
        public override object SyncRoot => list;
        protected override DbParameter GetParameter(int index) => list[index];
        protected override DbParameter GetParameter(string parameterName) => this[parameterName];
        protected override void SetParameter(int index, DbParameter value) => list[index] = (SqlCeParameter)value;
        protected override void SetParameter(string parameterName, DbParameter value) => this[parameterName] = (SqlCeParameter)value;
    }

    /// <summary>Reads the result sets of one command, all fetched when the command ran.</summary>
    public class SqlCeDataReader : DbDataReader
    {
        readonly TSqlResult result;
        int setIndex;
        int rowIndex = -1;
        bool closed;

        internal SqlCeDataReader(TSqlResult result) { this.result = result; }

        TSqlResultSet Set => setIndex < result.ResultSets.Count ? result.ResultSets[setIndex] : TSqlResultSet.Empty;
        object[] Row => Set.Rows[rowIndex];

        public override bool Read() => ++rowIndex < Set.Rows.Count;
        public override bool NextResult() { setIndex++; rowIndex = -1; return setIndex < result.ResultSets.Count; }
        /// <summary>
        /// Closing only sets a flag, so Read and the getters keep working afterwards. ADO.NET
        /// readers throw once closed.
        /// </summary>
        public override void Close() => closed = true;
        public override bool IsClosed => closed;
        public override int Depth => 0;
        public override int FieldCount => Set.Names.Length;
        public override bool HasRows => Set.Rows.Count > 0;
        public override int RecordsAffected => result.RowsAffected;
        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));
        public override string GetName(int ordinal) => Set.Names[ordinal];
        public override Type GetFieldType(int ordinal) => Set.Types[ordinal];
        public override string GetDataTypeName(int ordinal) => Set.Types[ordinal].Name;

        public override int GetOrdinal(string name)
        {
            int i = Array.FindIndex(Set.Names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            if (i < 0) throw new IndexOutOfRangeException(name);
            return i;
        }

        public override object GetValue(int ordinal) => Row[ordinal] ?? DBNull.Value;
        public override bool IsDBNull(int ordinal) => Row[ordinal] == null;

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }

        public override bool GetBoolean(int ordinal) => (bool)GetValue(ordinal);
        public override byte GetByte(int ordinal) => (byte)GetValue(ordinal);
        public override char GetChar(int ordinal) => GetString(ordinal)[0];
        public override DateTime GetDateTime(int ordinal) => (DateTime)GetValue(ordinal);
        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal));
        public override double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal));
        public override float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal));
        public override Guid GetGuid(int ordinal) => (Guid)GetValue(ordinal);
        public override short GetInt16(int ordinal) => (short)GetValue(ordinal);
        public override int GetInt32(int ordinal) => (int)GetValue(ordinal);
        public override long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal));
        public override string GetString(int ordinal) => (string)GetValue(ordinal);

        /// <summary>
        /// Chunked reads of bytes and characters throw here, while the public reader supports them.
        /// </summary>
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => throw new NotSupportedException();
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => throw new NotSupportedException();

        public SqlString GetSqlString(int ordinal) => IsDBNull(ordinal) ? SqlString.Null : new SqlString(GetString(ordinal));
        public SqlBoolean GetSqlBoolean(int ordinal) => IsDBNull(ordinal) ? SqlBoolean.Null : new SqlBoolean(GetBoolean(ordinal));
        public SqlDateTime GetSqlDateTime(int ordinal) => IsDBNull(ordinal) ? SqlDateTime.Null : new SqlDateTime(GetDateTime(ordinal));
        public SqlInt16 GetSqlInt16(int ordinal) => IsDBNull(ordinal) ? SqlInt16.Null : new SqlInt16(GetInt16(ordinal));
        public SqlInt32 GetSqlInt32(int ordinal) => IsDBNull(ordinal) ? SqlInt32.Null : new SqlInt32(GetInt32(ordinal));
        public SqlByte GetSqlByte(int ordinal) => IsDBNull(ordinal) ? SqlByte.Null : new SqlByte(GetByte(ordinal));

        public override IEnumerator GetEnumerator() => new DbEnumerator(this);

        public override DataTable GetSchemaTable()
        {
            var table = new DataTable("SchemaTable");
            table.Columns.Add("ColumnName", typeof(string));
            table.Columns.Add("ColumnOrdinal", typeof(int));
            table.Columns.Add("ColumnSize", typeof(int));
            table.Columns.Add("DataType", typeof(Type));
            table.Columns.Add("AllowDBNull", typeof(bool));
            table.Columns.Add("IsKey", typeof(bool));
            table.Columns.Add("IsUnique", typeof(bool));
            table.Columns.Add("IsAutoIncrement", typeof(bool));
            table.Columns.Add("IsReadOnly", typeof(bool));
            table.Columns.Add("BaseTableName", typeof(string));
            table.Columns.Add("BaseColumnName", typeof(string));
            // Column size is always -1. Every column is reported as nullable, not a key, not
            // unique, not auto-increment and not read-only, instead of the table's real schema.
            for (int i = 0; i < FieldCount; i++)
                table.Rows.Add(GetName(i), i, -1, GetFieldType(i), true, false, false, false, false, Set.Table, GetName(i));
            return table;
        }
    }

    /// <summary>A reader that can also insert rows into its source table, by ordinal.</summary>
    public class SqlCeResultSet : SqlCeDataReader
    {
        readonly SqlCeConnection connection;
        readonly string table;
        readonly string[] columns;

        internal SqlCeResultSet(TSqlResult result, SqlCeConnection connection, string table) : base(result)
        {
            this.connection = connection;
            this.table = table;
            columns = result.ResultSets.Count > 0 ? result.ResultSets[0].Names : new string[0];
        }

        public SqlCeUpdatableRecord CreateRecord() => new SqlCeUpdatableRecord(columns.Length);

        public void Insert(SqlCeUpdatableRecord record)
        {
            var names = new List<string>();
            var values = new Dictionary<string, object>();
            for (int i = 0; i < columns.Length; i++)
            {
                if (!record.IsSet[i]) continue;
                names.Add(columns[i]);
                values["p" + i] = record.Values[i];
            }
            string sql = "INSERT INTO [" + table + "] (" + string.Join(", ", names.ConvertAll(n => "[" + n + "]")) + ") VALUES ("
                + string.Join(", ", new List<string>(values.Keys).ConvertAll(k => "@" + k)) + ")";
            try
            {
                TSqlEngine.Execute(connection.Inner, sql, values);
            }
            catch (SqliteException ex) { throw new SqlCeException(ex.Message, ex); }
            catch (TSqlException ex) { throw new SqlCeException(ex.Message, ex); }
        }
    }

    public class SqlCeUpdatableRecord
    {
        internal readonly object[] Values;
        internal readonly bool[] IsSet;

        internal SqlCeUpdatableRecord(int count) { Values = new object[count]; IsSet = new bool[count]; }

        public int FieldCount => Values.Length;

        public void SetValue(int ordinal, object value)
        {
            Values[ordinal] = value;
            IsSet[ordinal] = true;
        }
    }

    public class SqlCeDataAdapter : DbDataAdapter
    {
        public SqlCeDataAdapter() { }
        public SqlCeDataAdapter(SqlCeCommand selectCommand) { SelectCommand = selectCommand; }
        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection connection) { SelectCommand = new SqlCeCommand(selectCommandText, connection); }

        public new SqlCeCommand SelectCommand { get => (SqlCeCommand)base.SelectCommand; set => base.SelectCommand = value; }
    }
}
