// Replacement of SQL Server CE (System.Data.SqlServerCe) on SQLite: a transaction, which is the
// SQLite transaction of the connection.
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A transaction begun by <see cref="SqlCeConnection.BeginTransaction"/>.
    /// </summary>
    public class SqlCeTransaction
    {
        private readonly SqliteTransaction inner_;

        internal SqlCeTransaction(SqliteTransaction inner)
        {
            inner_ = inner;
        }

        /// <summary>
        /// Makes the changes of the transaction permanent.
        /// </summary>
        public void Commit()
        {
            inner_.Commit();
        }

        /// <summary>
        /// Undoes the changes of the transaction.
        /// </summary>
        public void Rollback()
        {
            inner_.Rollback();
        }
    }
}
