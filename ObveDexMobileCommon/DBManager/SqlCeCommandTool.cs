using System.Data.SqlServerCe;

namespace ObveDex.Mobile.DBManager
{
    /// <summary>
    /// Runs commands.
    /// </summary>
    public static class SqlCeCommandTool
    {
        /// <summary>
        /// Runs the query and returns a reader over its rows.
        /// </summary>
        public static SqlCeDataReader ExecuteReader(SqlCeCommand command)
        {
            return command.ExecuteReader();
        }

        /// <summary>
        /// Runs the statement and returns the number of rows changed.
        /// </summary>
        public static int ExecuteNonQuery(SqlCeCommand command)
        {
            return command.ExecuteNonQuery();
        }
    }
}
