// Replacement of SQL Server CE (System.Data.SqlServerCe) on SQLite: a reader over the rows of a query,
// giving the values the types SQL Server CE gives them: int as Int32, float as Double, bit as Boolean,
// nvarchar as String, NULL as DBNull.
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// The rows of a query, one at a time.
    /// </summary>
    public class SqlCeDataReader : IDisposable
    {
        private readonly SqliteCommand command_;
        private readonly SqliteDataReader reader_;

        internal SqlCeDataReader(SqliteCommand command, SqliteDataReader reader)
        {
            command_ = command;
            reader_ = reader;
        }

        /// <summary>
        /// The value of a column of the current row.
        /// </summary>
        /// <param name="column">Name of the column.</param>
        public object this[string column]
        {
            get { return GetValue(reader_.GetOrdinal(column)); }
        }

        /// <summary>
        /// Moves to the next row; false when there is none.
        /// </summary>
        public bool Read()
        {
            return reader_.Read();
        }

        /// <summary>
        /// Closes the reader.
        /// </summary>
        public void Dispose()
        {
            reader_.Dispose();
            command_.Dispose();
        }

        /// <summary>
        /// The value of column i of the current row. SQLite keeps integers as 64-bit values: they
        /// come back as Int32 when they fit (SQL Server CE's int, INTEGER PRIMARY KEY, COUNT(*)),
        /// unless the column is declared bigint; a column declared bit comes back as Boolean.
        /// </summary>
        internal object GetValue(int i)
        {
            object value = reader_.GetValue(i);
            if (value == DBNull.Value)
            {
                return value;
            }

            string declared = reader_.GetDataTypeName(i) ?? string.Empty;
            if (declared.StartsWith("bit", StringComparison.OrdinalIgnoreCase))
            {
                return Convert.ToBoolean(value);
            }
            if (value is long && !declared.StartsWith("bigint", StringComparison.OrdinalIgnoreCase))
            {
                long n = (long)value;
                if (n >= int.MinValue && n <= int.MaxValue)
                {
                    return (int)n;
                }
            }
            return value;
        }
    }
}
