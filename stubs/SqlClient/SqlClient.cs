/*
 * Stand-in for SQL Server and its client library (SQL Server cannot run here), with only the
 * members the parts call, handing on to Microsoft.Data.Sqlite. The connection string's Database
 * (or Initial Catalog) names the file <Database>.db in the working directory, attached as schema
 * dbo so the parts' SQL runs unchanged. Column values come
 * back typed by the declared column type as SQL Server hands them.
 */
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Microsoft.Data.SqlClient
{
    public class SqlConnectionStringBuilder : DbConnectionStringBuilder
    {
        public string DataSource { set => this["Data Source"] = value; }
        public string InitialCatalog { set => this["Initial Catalog"] = value; }
        public bool IntegratedSecurity { set => this["Integrated Security"] = value; }
        public bool TrustServerCertificate { set => this["TrustServerCertificate"] = value; }
    }

    public class SqlConnection : IDisposable
    {
        readonly string database;
        internal readonly SqliteConnection Inner = new("Data Source=:memory:");

        public SqlConnection(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            database = (string)(builder.TryGetValue("Database", out object? name) ? name : builder["Initial Catalog"]);
        }

        public void Open()
        {
            Inner.Open();
            using var attach = new SqliteCommand("attach database @file as dbo", Inner);
            attach.Parameters.AddWithValue("@file", database + ".db");
            attach.ExecuteNonQuery();
        }

        public void Close() => Inner.Close();

        public void Dispose() => Close();
    }

    public class SqlCommand : IDisposable
    {
        readonly SqliteCommand inner;

        public SqlCommand(string commandText, SqlConnection connection) =>
            inner = new SqliteCommand(commandText, connection.Inner);

        public SqliteParameterCollection Parameters => inner.Parameters;

        public SqlDataReader ExecuteReader() => new(inner.ExecuteReader());

        public int ExecuteNonQuery() => inner.ExecuteNonQuery();

        public void Dispose() => inner.Dispose();
    }

    public class SqlDataReader
    {
        readonly SqliteDataReader inner;

        internal SqlDataReader(SqliteDataReader inner) => this.inner = inner;

        public bool Read() => inner.Read();

        public object this[string name]
        {
            get
            {
                int i = inner.GetOrdinal(name);
                if (inner.IsDBNull(i)) return DBNull.Value;
                return inner.GetDataTypeName(i).ToLowerInvariant() switch
                {
                    "int" => inner.GetInt32(i),
                    "tinyint" => inner.GetByte(i),
                    "bit" => inner.GetBoolean(i),
                    "time" => inner.GetTimeSpan(i),
                    "datetime" => inner.GetDateTime(i),
                    _ => inner.GetValue(i)
                };
            }
        }

        public void Close() => inner.Close();
    }
}
