// Stand-in for SQL Server Compact 4 (System.Data.SqlServerCe): the connection, command and transaction
// that Helpers/DbAdapter.cs uses, over a SQLite file (GUIDs kept as text, as the web server's data layer keeps them).
// The given SQL runs as it is, with two things SQL Server Compact does itself: "SELECT @@IDENTITY" becomes
// SQLite's last_insert_rowid(), and the bit literals 'True'/'False' become 1/0 (as SQL CE converts them).
using System.Data.SQLite;
using System.Text.RegularExpressions;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : IDisposable
    {
        internal readonly SQLiteConnection Inner;

        public SqlCeConnection(string connectionString)
        {
            var builder = new SQLiteConnectionStringBuilder(connectionString) { BinaryGUID = false };
            var dataDirectory = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
            builder.DataSource = builder.DataSource.Replace("|DataDirectory|", dataDirectory.TrimEnd('/', '\\') + "/").Replace('\\', IO.Path.DirectorySeparatorChar);
            Inner = new SQLiteConnection(builder.ConnectionString);
        }

        public void Open() => Inner.Open();
        public void Close() => Inner.Close();
        public SqlCeCommand CreateCommand() => new SqlCeCommand { Connection = this };
        public SqlCeTransaction BeginTransaction() => new SqlCeTransaction(Inner.BeginTransaction());
        public void Dispose() => Inner.Dispose();
    }

    public class SqlCeTransaction : IDisposable
    {
        internal readonly SQLiteTransaction Inner;
        internal SqlCeTransaction(SQLiteTransaction inner) { Inner = inner; }
        public void Commit() => Inner.Commit();
        public void Rollback() => Inner.Rollback();
        public void Dispose() => Inner.Dispose();
    }

    public class SqlCeCommand : IDisposable
    {
        private readonly SQLiteCommand _inner = new SQLiteCommand();
        private SqlCeConnection _connection;
        private SqlCeTransaction _transaction;

        public SqlCeCommand() { Parameters = new SqlCeParameterCollection(_inner.Parameters); }

        public string CommandText { get; set; }
        public SqlCeParameterCollection Parameters { get; }
        public SqlCeConnection Connection { get => _connection; set { _connection = value; _inner.Connection = value?.Inner; } }
        public SqlCeTransaction Transaction { get => _transaction; set { _transaction = value; _inner.Transaction = value?.Inner; } }

        private static readonly Regex BitLiteral = new Regex("'(?i:true|false)'");
        private SQLiteDataReader _reader;

        // SQL Server Compact lets a command run again while its last reader is open; SQLite does not, so that reader is closed.
        private SQLiteCommand Prepared()
        {
            _reader?.Close();
            _inner.CommandText = CommandText.Trim().Equals("SELECT @@IDENTITY", StringComparison.OrdinalIgnoreCase) ? "SELECT last_insert_rowid()"
                : BitLiteral.Replace(CommandText, m => m.Value.Equals("'true'", StringComparison.OrdinalIgnoreCase) ? "1" : "0");
            return _inner;
        }

        public SQLiteDataReader ExecuteReader() => _reader = Prepared().ExecuteReader();
        public int ExecuteNonQuery() => Prepared().ExecuteNonQuery();
        public object ExecuteScalar() => Prepared().ExecuteScalar();
        public void Dispose() { _reader?.Close(); _inner.Dispose(); }
    }

    public class SqlCeParameterCollection
    {
        private readonly SQLiteParameterCollection _inner;
        internal SqlCeParameterCollection(SQLiteParameterCollection inner) { _inner = inner; }

        public SQLiteParameter this[string name] => _inner[name];

        public SQLiteParameter Add(string name, SqlDbType type)
        {
            var parameter = new SQLiteParameter(name, type == SqlDbType.DateTime ? DbType.DateTime : type == SqlDbType.Int ? DbType.Int32 : DbType.String);
            _inner.Add(parameter);
            return parameter;
        }
    }
}
