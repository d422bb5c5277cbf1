/*
 * Adds one LogRecord row per call, holding the local time as text, a kind and a message. The
 * command joins the connection's current transaction, so the row is committed or rolled back with
 * it.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Globalization;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.App
{
    /// <summary>Writes the survey log of a job: one row per record, with its time and kind.</summary>
    public class LogWriter
    {
        private readonly DBConnection m_Connection;

        public LogWriter(DBConnection connection)
        {
            m_Connection = connection;
        }

        public void Write(string kind, string text)
        {
            using (SqlCeCommand command = m_Connection.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(m_Connection, command);
                command.CommandText = "INSERT INTO LogRecord (LogTime, Kind, [Text]) VALUES (@LogTime, @Kind, @Text)";
                // The columns are sized at 32, 32 and 1000 characters.
                command.Parameters.Add(new SqlCeParameter("@LogTime", SqlDbType.NVarChar, 32));
                command.Parameters.Add(new SqlCeParameter("@Kind", SqlDbType.NVarChar, 32));
                command.Parameters.Add(new SqlCeParameter("@Text", SqlDbType.NVarChar, 1000));
                // The invariant culture keeps the time's digits and separators the same whatever
                // the device's culture.
                SqlTool.SetObject(command, "@LogTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                SqlTool.SetObject(command, "@Kind", kind);
                SqlTool.SetObject(command, "@Text", text);
                SqlCeCommandTool.ExecuteNonQuery(command);
            }
        }
    }
}
