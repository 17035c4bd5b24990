// Stand-in for SQL Server Compact (System.Data.SqlServerCe), written from this project's callers
// (041_NGBackupConnectorFile: NGBackupBaseFile, NGBackupSourceFile, NGBackupDestinationFile): only
// the members they use, handing the real work on to SQLite (Microsoft.Data.Sqlite). The database
// file named by "Data Source" is an SQLite file; SQL text is passed on as written, with @name
// parameters. Values come back as SQL Server Compact gives them: integers as Int32 (Int64 only
// from a bigint column), NULL as DBNull.
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeException : DbException
    {
        public SqlCeException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    internal static class SqliteCalls
    {
        public static void Run(Action action)
        {
            Run(() => { action(); return 0; });
        }

        // Failures of SQLite reach the callers as SqlCeException.
        public static T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (SqliteException x)
            {
                throw new SqlCeException(x.Message, x);
            }
        }
    }

    /// <summary>
    /// Reads the SQL Server Compact connection string: Data Source, Mode and Max Database Size
    /// (in megabytes) are honoured; other keys (LCID) have no SQLite counterpart and are ignored.
    /// </summary>
    internal class SqlCeConnectionString
    {
        public string DataSource;
        public string Mode;
        public int MaxDatabaseSize;

        public SqlCeConnectionString(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object value;
            DataSource = builder.TryGetValue("Data Source", out value) ? Convert.ToString(value) : "";
            Mode = builder.TryGetValue("Mode", out value) ? Convert.ToString(value).Trim() : "Read Write";
            MaxDatabaseSize = builder.TryGetValue("Max Database Size", out value) ? Convert.ToInt32(value) : 0;
        }

        public string ToSqlite(SqliteOpenMode openMode)
        {
            // No pooling: Close must really release the file, which the backup deletes and creates anew.
            return new SqliteConnectionStringBuilder { DataSource = DataSource, Mode = openMode, Pooling = false }.ToString();
        }
    }

    public class SqlCeEngine : IDisposable
    {
        private readonly SqlCeConnectionString connectionString;

        public SqlCeEngine(string connectionString)
        {
            this.connectionString = new SqlCeConnectionString(connectionString);
        }

        /// <summary>
        /// Creates an empty database file; like SQL Server Compact it refuses to overwrite one.
        /// </summary>
        public void CreateDatabase()
        {
            if (File.Exists(connectionString.DataSource))
                throw new SqlCeException("The database file already exists: " + connectionString.DataSource, null);
            SqliteCalls.Run(() =>
            {
                using (var connection = new SqliteConnection(connectionString.ToSqlite(SqliteOpenMode.ReadWriteCreate)))
                {
                    connection.Open();
                    // Writes the file header, so the file exists as a database from now on.
                    using (var command = new SqliteCommand("PRAGMA user_version = 1", connection))
                        command.ExecuteNonQuery();
                }
            });
        }

        public void Dispose()
        {
        }
    }

    public class SqlCeConnection : IDisposable
    {
        private readonly SqlCeConnectionString connectionString;

        internal SqliteConnection Connection { get; private set; }

        public SqlCeConnection(string connectionString)
        {
            this.connectionString = new SqlCeConnectionString(connectionString);
        }

        /// <summary>
        /// Opens an existing database only (a missing file is an error, as in SQL Server Compact).
        /// </summary>
        public void Open()
        {
            if (!File.Exists(connectionString.DataSource))
                throw new SqlCeException("The database file cannot be found: " + connectionString.DataSource, null);
            bool readOnly = string.Equals(connectionString.Mode, "Read Only", StringComparison.OrdinalIgnoreCase);
            SqliteCalls.Run(() =>
            {
                Connection = new SqliteConnection(connectionString.ToSqlite(readOnly ? SqliteOpenMode.ReadOnly : SqliteOpenMode.ReadWrite));
                Connection.Open();
                if (string.Equals(connectionString.Mode, "Exclusive", StringComparison.OrdinalIgnoreCase))
                    Pragma("PRAGMA locking_mode = EXCLUSIVE");
                if (connectionString.MaxDatabaseSize > 0)
                {
                    long pageSize = (long)Pragma("PRAGMA page_size");
                    Pragma("PRAGMA max_page_count = " + (connectionString.MaxDatabaseSize * 1048576L / pageSize));
                }
            });
        }

        private object Pragma(string text)
        {
            using (var command = new SqliteCommand(text, Connection))
                return command.ExecuteScalar();
        }

        public void Close()
        {
            if (Connection != null)
            {
                Connection.Close();
                Connection = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class SqlCeParameter
    {
        public string ParameterName { get; set; }
        public SqlDbType SqlDbType { get; set; }
        public int Size { get; set; }
        public object Value { get; set; }
    }

    public class SqlCeParameterCollection
    {
        private readonly List<SqlCeParameter> parameters = new List<SqlCeParameter>();

        public SqlCeParameter this[string parameterName]
        {
            get
            {
                foreach (var parameter in parameters)
                    if (string.Equals(parameter.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase))
                        return parameter;
                throw new IndexOutOfRangeException("No parameter named " + parameterName);
            }
        }

        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            var parameter = new SqlCeParameter { ParameterName = parameterName, Value = value };
            parameters.Add(parameter);
            return parameter;
        }

        public SqlCeParameter Add(string parameterName, SqlDbType type)
        {
            return Add(parameterName, type, 0);
        }

        public SqlCeParameter Add(string parameterName, SqlDbType type, int size)
        {
            var parameter = new SqlCeParameter { ParameterName = parameterName, SqlDbType = type, Size = size };
            parameters.Add(parameter);
            return parameter;
        }

        internal IEnumerable<SqlCeParameter> Items { get { return parameters; } }
    }

    public class SqlCeCommand : IDisposable
    {
        private readonly string commandText;
        private readonly SqlCeConnection connection;

        public SqlCeParameterCollection Parameters { get; private set; }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            this.commandText = commandText;
            this.connection = connection;
            Parameters = new SqlCeParameterCollection();
        }

        /// <summary>
        /// A name without prefix binds to @name in the SQL text (Microsoft.Data.Sqlite tries @, $ and :).
        /// </summary>
        private SqliteCommand Build()
        {
            if (connection == null || connection.Connection == null)
                throw new InvalidOperationException("The connection is not open.");
            var command = new SqliteCommand(commandText, connection.Connection);
            foreach (var parameter in Parameters.Items)
                command.Parameters.AddWithValue(parameter.ParameterName, parameter.Value);
            return command;
        }

        public int ExecuteNonQuery()
        {
            return SqliteCalls.Run(() =>
            {
                using (var command = Build())
                    return command.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// The first column of the first row; null when there is no row, DBNull for a NULL value.
        /// </summary>
        public object ExecuteScalar()
        {
            return SqliteCalls.Run(() =>
            {
                using (var command = Build())
                using (var reader = command.ExecuteReader())
                {
                    return reader.Read() ? SqlCeDataReader.ValueOf(reader, 0) : null;
                }
            });
        }

        public SqlCeDataReader ExecuteReader()
        {
            return SqliteCalls.Run(() => new SqlCeDataReader(Build().ExecuteReader()));
        }

        public void Dispose()
        {
        }
    }

    public class SqlCeDataReader : IDisposable
    {
        private readonly SqliteDataReader reader;

        internal SqlCeDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public bool Read()
        {
            return SqliteCalls.Run(() => reader.Read());
        }

        public object this[string name]
        {
            get { return ValueOf(reader, reader.GetOrdinal(name)); }
        }

        /// <summary>
        /// SQLite hands every integer out as Int64; SQL Server Compact gives Int32 for int columns
        /// and for COUNT/MAX over them, Int64 only for bigint.
        /// </summary>
        internal static object ValueOf(SqliteDataReader reader, int ordinal)
        {
            object value = reader.GetValue(ordinal);
            if (value is long && !string.Equals(reader.GetDataTypeName(ordinal), "bigint", StringComparison.OrdinalIgnoreCase))
                return Convert.ToInt32(value);
            return value;
        }

        public void Close()
        {
            reader.Close();
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
