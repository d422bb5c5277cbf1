// Replacement of SQL Server CE (System.Data.SqlServerCe) on SQLite: a command hands its SQL text to
// SQLite unchanged, except for two SQL Server CE forms SQLite lacks:
// - INFORMATION_SCHEMA.TABLES becomes a subquery over sqlite_master with the columns TABLE_NAME and
//   TABLE_TYPE ('TABLE' for each table of the database);
// - @@IDENTITY becomes last_insert_rowid(), the row id of the last insert on the connection.
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// An SQL statement to run on a <see cref="SqlCeConnection"/>, with @Name parameters.
    /// </summary>
    public class SqlCeCommand : IDisposable
    {
        private const string InformationSchemaTables =
            "(SELECT name AS TABLE_NAME, 'TABLE' AS TABLE_TYPE FROM sqlite_master"
            + " WHERE type = 'table' AND substr(name, 1, 7) <> 'sqlite_')";

        private static readonly Regex InformationSchemaTablesPattern =
            new Regex(@"\bINFORMATION_SCHEMA\.TABLES\b", RegexOptions.IgnoreCase);

        private static readonly Regex IdentityPattern =
            new Regex(@"@@IDENTITY\b", RegexOptions.IgnoreCase);

        private readonly SqlCeConnection connection_;

        internal SqlCeCommand(SqlCeConnection connection)
        {
            connection_ = connection;
            Parameters = new SqlCeParameterCollection();
        }

        /// <summary>The SQL text.</summary>
        public string CommandText { get; set; }

        /// <summary>The @Name parameters of the SQL text.</summary>
        public SqlCeParameterCollection Parameters { get; private set; }

        /// <summary>
        /// The transaction the command belongs to. SQLite runs every statement of the connection
        /// inside the connection's open transaction, so nothing more is done with it.
        /// </summary>
        public SqlCeTransaction Transaction { get; set; }

        /// <summary>
        /// Does nothing: SQLite prepares the statement each time it runs.
        /// </summary>
        public void Prepare()
        {
        }

        /// <summary>
        /// Runs the statement(s) and returns the number of rows changed.
        /// </summary>
        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = CreateSqliteCommand())
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs the query and returns the first column of the first row, or null when there is no row.
        /// </summary>
        public object ExecuteScalar()
        {
            using (SqlCeDataReader reader = ExecuteReader())
            {
                return reader.Read() ? reader.GetValue(0) : null;
            }
        }

        /// <summary>
        /// Runs the query and returns a reader over its rows. Several readers may be open at once
        /// on one connection.
        /// </summary>
        public SqlCeDataReader ExecuteReader()
        {
            SqliteCommand command = CreateSqliteCommand();
            try
            {
                return new SqlCeDataReader(command, command.ExecuteReader());
            }
            catch
            {
                command.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Does nothing: each run uses its own SQLite command, freed when the run ends.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// The SQLite command for one run: the SQL text in SQLite's form and the parameter values.
        /// </summary>
        private SqliteCommand CreateSqliteCommand()
        {
            string sql = InformationSchemaTablesPattern.Replace(CommandText, InformationSchemaTables);
            sql = IdentityPattern.Replace(sql, "last_insert_rowid()");

            SqliteCommand command = connection_.Inner.CreateCommand();
            command.CommandText = sql;
            foreach (SqlCeParameter p in Parameters.Items)
            {
                command.Parameters.Add(new SqliteParameter(p.ParameterName, p.SqliteValue));
            }
            return command;
        }
    }
}
