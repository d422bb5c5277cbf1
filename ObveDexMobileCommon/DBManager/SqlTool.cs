using System;
using System.Data.SqlServerCe;
using ObveDex.Mobile.Common;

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
        /// A command on the connection (in its current transaction) with parameters given as name, value
        /// pairs; a null value becomes DBNull.Value.
        /// </summary>
        public static SqlCeCommand CreateCommand(DBConnection dbConnection, string sql, params object[] parameters)
        {
            SqlCeCommand command = dbConnection.SqlConnection.CreateCommand();
            SetTransaction(dbConnection, command);
            command.CommandText = sql;
            for (int i = 0; i < parameters.Length; i += 2)
            {
                command.Parameters.Add(new SqlCeParameter((string)parameters[i], System.Data.SqlDbType.Variant));
                SetObject(command, (string)parameters[i], parameters[i + 1]);
            }
            return command;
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

        /// <summary>
        /// A distance read from a column: a number of metres, or no value for NULL.
        /// </summary>
        public static Distance ToDistance(object value)
        {
            return (value is DBNull) ? Distance.DataEmpty : (double)value;
        }

        /// <summary>The value of a distance for a parameter; no value is NULL.</summary>
        public static object ToObject(Distance distance)
        {
            return distance.HasValue ? (object)(double)distance : null;
        }
    }
}
