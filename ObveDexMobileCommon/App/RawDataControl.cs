/*
 * Stores and reads a job's total-station observations in the TSRawData table. Both methods join
 * the connection's current transaction through SqlTool.SetTransaction, which lets XMeasureControl
 * store an observation and its point as one unit. A missing (NaN) angle, distance, target height
 * or prism constant is stored as 0, so it reads back as 0, not NaN. Time is stored as
 * invariant-culture text in one fixed format, and reading parses it back with the same format.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Globalization;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.App
{
    /// <summary>The observations of the cross-section survey of a job (its TSRawData table).</summary>
    public class RawDataControl
    {
        /// <summary>
        /// Writing and reading share this format, so a stored time parses back exactly, to the
        /// second.
        /// </summary>
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        private readonly DataCenter m_DataCenter;

        public RawDataControl(DataCenter dataCenter)
        {
            m_DataCenter = dataCenter;
        }

        /// <summary>Stores an observation (in the current transaction); it gets its TSRawID.</summary>
        public void AddToDB(TSRawData raw)
        {
            DBConnection connection = m_DataCenter.DBConnection;
            using (SqlCeCommand command = connection.SqlConnection.CreateCommand())
            {
                // The command joins the current transaction, so a rollback by the caller also
                // removes this row.
                SqlTool.SetTransaction(connection, command);
                command.CommandText = "INSERT INTO TSRawData (StationID, CoordID, HA, VA, SD, TargetHeight, MeasureTime, Temperature, Pressure, PrismConstant) "
                    + "VALUES (@StationID, @CoordID, @HA, @VA, @SD, @TargetHeight, @MeasureTime, @Temperature, @Pressure, @PrismConstant)";
                command.Parameters.Add(new SqlCeParameter("@StationID", SqlDbType.Int));
                command.Parameters.Add(new SqlCeParameter("@CoordID", SqlDbType.Int));
                foreach (string name in new[] { "@HA", "@VA", "@SD", "@TargetHeight", "@Temperature", "@Pressure", "@PrismConstant" })
                {
                    command.Parameters.Add(new SqlCeParameter(name, SqlDbType.Float));
                }
                command.Parameters.Add(new SqlCeParameter("@MeasureTime", SqlDbType.NVarChar, 32));
                SqlTool.SetObject(command, "@StationID", raw.StationID);
                SqlTool.SetObject(command, "@CoordID", raw.CoordID);
                // HA, VA, SD, TargetHeight and PrismConstant pass through Value, so NaN is stored
                // as 0. Temperature and Pressure are stored as they are.
                SqlTool.SetObject(command, "@HA", Value((double)raw.HA));
                SqlTool.SetObject(command, "@VA", Value((double)raw.VA));
                SqlTool.SetObject(command, "@SD", Value((double)raw.SlopeDistance));
                SqlTool.SetObject(command, "@TargetHeight", Value((double)raw.TargetHeight));
                SqlTool.SetObject(command, "@MeasureTime", raw.MeasureTime.ToString(TimeFormat, CultureInfo.InvariantCulture));
                SqlTool.SetObject(command, "@Temperature", (double)raw.Temperature);
                SqlTool.SetObject(command, "@Pressure", (double)raw.Pressure);
                SqlTool.SetObject(command, "@PrismConstant", Value((double)raw.PrismConstant));
                SqlCeCommandTool.ExecuteNonQuery(command);
            }
            // The identity is read straight after the insert, so it refers to this row.
            raw.TSRawID = DBEngine.GetLastIndentity(connection);
        }

        /// <summary>The stored observation of that TSRawID; an empty one when there is none.</summary>
        public TSRawData SearchDB(int tsRawID)
        {
            // When no row matches, a fresh TSRawData is returned, and its TSRawID is left as it
            // was when constructed.
            TSRawData raw = new TSRawData();
            DBConnection connection = m_DataCenter.DBConnection;
            using (SqlCeCommand command = connection.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(connection, command);
                command.CommandText = "SELECT * FROM TSRawData WHERE TSRawID = @TSRawID";
                command.Parameters.Add(new SqlCeParameter("@TSRawID", SqlDbType.Int));
                SqlTool.SetObject(command, "@TSRawID", tsRawID);
                using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        DateTime time;
                        // The parse result is ignored. When the text is null or does not match the
                        // format, time stays DateTime.MinValue.
                        DateTime.TryParseExact(reader["MeasureTime"] as string ?? string.Empty, TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
                        // Columns are cast straight to double, so a NULL stored value throws here
                        // rather than becoming NaN.
                        raw.SetData((double)reader["HA"], (double)reader["VA"], (double)reader["SD"], (double)reader["TargetHeight"], time,
                            (Temperature)(double)reader["Temperature"], (Pressure)(double)reader["Pressure"], (double)reader["PrismConstant"]);
                        raw.TSRawID = (int)reader["TSRawID"];
                        raw.StationID = (int)reader["StationID"];
                        raw.CoordID = (int)reader["CoordID"];
                    }
                }
            }
            return raw;
        }

        /// <summary>A value to store; no value is stored as 0.</summary>
        private static double Value(double value)
        {
            // NaN becomes 0 and every other value, for example 12.3, is stored unchanged.
            return double.IsNaN(value) ? 0 : value;
        }
    }
}
