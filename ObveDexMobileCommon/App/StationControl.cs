/*
 * Inserts a set-up station into the Station table, holding the instrument's N, E and Z, instrument
 * height, backsight angle and the name of the point it stands on. The command joins the
 * connection's current transaction. The new identity is written back to the station's StationID,
 * which XMeasureControl.AddToDB copies onto observations that have none.
 */
using System.Data;
using System.Data.SqlServerCe;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.App
{
    /// <summary>The stations of a job.</summary>
    public static partial class StationControl
    {
        /// <summary>Stores a station set up in the job, with the name of the point it stands on; the station gets its StationID.</summary>
        public static void AddToDBLocalStation(DataCenter dataCenter, Station station)
        {
            DBConnection connection = dataCenter.DBConnection;
            using (SqlCeCommand command = connection.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(connection, command);
                command.CommandText = "INSERT INTO Station (N, E, Z, InstrumentHeight, BackSightAngle, PointName) VALUES (@N, @E, @Z, @InstrumentHeight, @BackSightAngle, @PointName)";
                foreach (string name in new[] { "@N", "@E", "@Z", "@InstrumentHeight", "@BackSightAngle" })
                {
                    command.Parameters.Add(new SqlCeParameter(name, SqlDbType.Float));
                }
                command.Parameters.Add(new SqlCeParameter("@PointName", SqlDbType.NVarChar, 32));
                Coordinate c = station.InstrumentCoordinate;
                SqlTool.SetObject(command, "@N", (double)c.N);
                SqlTool.SetObject(command, "@E", (double)c.E);
                // Unlike N and E, Z goes through SqlTool.ToObject, so the elevation is converted
                // the same way as the other stored Distance values.
                SqlTool.SetObject(command, "@Z", SqlTool.ToObject(c.Z));
                SqlTool.SetObject(command, "@InstrumentHeight", (double)station.InstrumentHeight);
                SqlTool.SetObject(command, "@BackSightAngle", (double)station.BackSightAngle);
                SqlTool.SetObject(command, "@PointName", station.PointName);
                SqlCeCommandTool.ExecuteNonQuery(command);
            }
            // The identity is read straight after the insert, so it belongs to this station.
            station.StationID = DBEngine.GetLastIndentity(connection);
        }
    }
}
