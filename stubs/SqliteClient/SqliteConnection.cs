// Stands in for Mono.Data.SqliteClient (Mono's SQLite client), handing on to Microsoft.Data.Sqlite.
using System.Data;
using Microsoft.Data.Sqlite;

namespace Mono.Data.SqliteClient
{
    // Open on an open connection already passes in Microsoft.Data.Sqlite.
    public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection, IDbConnection
    {
        // "URI=file:<path>" becomes "Data Source=<path>".
        public SqliteConnection(string connectionString)
            : base("Data Source=" + connectionString.Substring(connectionString.IndexOf("file:") + 5))
        {
        }

        IDbCommand IDbConnection.CreateCommand()
        {
            return new SqliteCommand(this);
        }
    }

    // Each Execute runs on a fresh inner command, so a reader stays open while the same command writes.
    public class SqliteCommand : Microsoft.Data.Sqlite.SqliteCommand, IDbCommand
    {
        string text;

        internal SqliteCommand(SqliteConnection connection)
        {
            Connection = connection;
        }

        string IDbCommand.CommandText
        {
            get { return text; }
            set { text = value; }
        }

        Microsoft.Data.Sqlite.SqliteCommand Inner()
        {
            var inner = new Microsoft.Data.Sqlite.SqliteCommand(text, Connection);
            foreach (SqliteParameter p in Parameters) inner.Parameters.AddWithValue(p.ParameterName, p.Value);
            return inner;
        }

        int IDbCommand.ExecuteNonQuery()
        {
            using (var inner = Inner()) return inner.ExecuteNonQuery();
        }

        object IDbCommand.ExecuteScalar()
        {
            using (var inner = Inner()) return inner.ExecuteScalar();
        }

        IDataReader IDbCommand.ExecuteReader()
        {
            return Inner().ExecuteReader();
        }
    }
}
