using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;

namespace ObveDex.Mobile.DBManager
{
    /// <summary>
    /// Tables of the job database, and the identity of the last insert.
    /// </summary>
    public static class DBEngine
    {
        /// <summary>The nine tables of the background drawings.</summary>
        private static readonly string[] BackGroundImageTables =
        {
            "BgiManager", "BgiLayer", "BgiEntity",
            "BgiEntityPoint", "BgiEntityCircle", "BgiEntityLine", "BgiEntityText",
            "BgiEntityPolyline", "BgiPolylineVertex",
        };

        /// <summary>
        /// Creates the tables of the background drawings (BackGroundImage.sql, shipped in this
        /// assembly); tables that already exist are kept as they are.
        /// </summary>
        public static void AddBackGroundImageTables(DBConnection conDB)
        {
            RunScript(conDB, "BackGroundImage.sql");
        }

        /// <summary>
        /// Creates the tables of a job (Job.sql, shipped in this assembly); tables that already exist
        /// are kept as they are.
        /// </summary>
        public static void AddJobTables(DBConnection conDB)
        {
            RunScript(conDB, "Job.sql");
            RunScript(conDB, "JobRoad.sql");
            RunScript(conDB, "JobXSection.sql");
        }

        private static void RunScript(DBConnection conDB, string name)
        {
            string sql;
            using (Stream stream = typeof(DBEngine).Assembly.GetManifestResourceStream(typeof(DBEngine), name))
            using (StreamReader reader = new StreamReader(stream))
            {
                sql = reader.ReadToEnd();
            }

            using (SqlCeCommand command = conDB.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(conDB, command);
                command.CommandText = sql;
                SqlCeCommandTool.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Deletes all rows of the tables of the background drawings that exist.
        /// </summary>
        public static void TruncateBackGroundImageTables(DBConnection conDB)
        {
            foreach (string table in BackGroundImageTables)
            {
                if (TableExists(conDB, table))
                {
                    using (SqlCeCommand command = conDB.SqlConnection.CreateCommand())
                    {
                        SqlTool.SetTransaction(conDB, command);
                        command.CommandText = "DELETE FROM " + table;
                        SqlCeCommandTool.ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// The identity given by the last insert on the connection (within the current transaction);
        /// 0 when there was none.
        /// </summary>
        public static int GetLastIndentity(DBConnection conDB)
        {
            using (SqlCeCommand command = conDB.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(conDB, command);
                command.CommandText = "SELECT @@IDENTITY";
                object identity = command.ExecuteScalar();
                return (identity == null || identity == DBNull.Value) ? 0 : Convert.ToInt32(identity);
            }
        }

        /// <summary>
        /// Whether the database has a table of that name.
        /// </summary>
        private static bool TableExists(DBConnection conDB, string table)
        {
            using (SqlCeCommand command = conDB.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(conDB, command);
                command.CommandText = "SELECT 1 WHERE EXISTS(SELECT * FROM INFORMATION_SCHEMA.TABLES "
                    + "WHERE TABLE_NAME = @TableName AND TABLE_TYPE = 'TABLE')";
                command.Parameters.Add(new SqlCeParameter("@TableName", SqlDbType.NVarChar, 128));
                SqlTool.SetObject(command, "@TableName", table);
                return command.ExecuteScalar() != null;
            }
        }
    }
}
