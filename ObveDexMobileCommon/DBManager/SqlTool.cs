using System;
using System.Data.SqlServerCe;

namespace ObveDex.Mobile.DBManager
{
    /// <summary>
    /// Helpers for building commands.
    /// </summary>
    public static class SqlTool
    {
        /// <summary>
        /// Attaches the connection's current transaction to the command, when there is one.
        /// </summary>
        public static void SetTransaction(DBConnection dbConnection, SqlCeCommand command)
        {
            if (dbConnection.Transaction != null)
            {
                command.Transaction = dbConnection.Transaction;
            }
        }

        /// <summary>
        /// Appends " WHERE " + where and " ORDER BY " + orderBy to the SQL text, each when given.
        /// </summary>
        public static string AddSearchCondition(string sql, string where, string orderBy)
        {
            if (!string.IsNullOrEmpty(where))
            {
                sql += " WHERE " + where;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                sql += " ORDER BY " + orderBy;
            }
            return sql;
        }

        /// <summary>
        /// Sets the value of a parameter of the command; null becomes DBNull.Value.
        /// </summary>
        public static void SetObject(SqlCeCommand command, string paramName, object value)
        {
            command.Parameters[paramName].Value = value ?? DBNull.Value;
        }
    }
}
