// Replacement of SQL Server CE (System.Data.SqlServerCe) on SQLite: the connection to one database
// file, opened through Mono.Data.Sqlite.
using System;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A connection to one database file. SQLite creates the file on Open when it does not exist.
    /// </summary>
    public class SqlCeConnection : IDisposable
    {
        /// <summary>
        /// Creates a connection; nothing is opened yet.
        /// </summary>
        /// <param name="connectionString">"Data Source=&lt;path of the database file&gt;".</param>
        public SqlCeConnection(string connectionString)
        {
            Inner = new SqliteConnection(connectionString);
        }

        /// <summary>The SQLite connection the SQL is handed to.</summary>
        internal SqliteConnection Inner { get; private set; }

        /// <summary>
        /// Opens the database file, with its foreign keys enforced as SQL Server CE does.
        /// </summary>
        public void Open()
        {
            Inner.Open();
            using (SqliteCommand command = Inner.CreateCommand())
            {
                command.CommandText = "PRAGMA foreign_keys = ON";
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Creates a command on this connection.
        /// </summary>
        public SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(this);
        }

        /// <summary>
        /// Begins a transaction. SQLite has one transaction per connection: every statement run on
        /// the connection until Commit or Rollback belongs to it.
        /// </summary>
        public SqlCeTransaction BeginTransaction()
        {
            return new SqlCeTransaction(Inner.BeginTransaction());
        }

        /// <summary>
        /// Closes the database file.
        /// </summary>
        public void Dispose()
        {
            Inner.Dispose();
        }
    }
}
