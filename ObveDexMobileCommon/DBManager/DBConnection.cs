using System;
using System.Data.SqlServerCe;

namespace ObveDex.Mobile.DBManager
{
    /// <summary>
    /// The open database of a job (one database file), with its current transaction.
    /// </summary>
    public class DBConnection : IDisposable
    {
        /// <summary>
        /// Opens the database file of a job; the file is created when it does not exist.
        /// </summary>
        /// <param name="path">Path of the database file.</param>
        public DBConnection(string path)
        {
            SqlConnection = new SqlCeConnection("Data Source=" + path);
            SqlConnection.Open();
        }

        /// <summary>The connection to the database file.</summary>
        public SqlCeConnection SqlConnection { get; private set; }

        /// <summary>The current transaction; null when none.</summary>
        public SqlCeTransaction Transaction { get; private set; }

        /// <summary>
        /// Begins a transaction; it stays current until committed or rolled back.
        /// </summary>
        public void BeginTransaction()
        {
            Transaction = SqlConnection.BeginTransaction();
        }

        /// <summary>
        /// Commits the current transaction, if any.
        /// </summary>
        public void CommitTransaction()
        {
            if (Transaction != null)
            {
                SqlCeTransaction transaction = Transaction;
                Transaction = null;
                transaction.Commit();
            }
        }

        /// <summary>
        /// Rolls back the current transaction, if any.
        /// </summary>
        public void RollBackTransaction()
        {
            if (Transaction != null)
            {
                SqlCeTransaction transaction = Transaction;
                Transaction = null;
                transaction.Rollback();
            }
        }

        /// <summary>
        /// Rolls back a transaction left open and closes the database file.
        /// </summary>
        public void Dispose()
        {
            RollBackTransaction();
            SqlConnection.Dispose();
        }
    }
}
