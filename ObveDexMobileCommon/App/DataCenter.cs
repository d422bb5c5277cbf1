using System;
using System.Data.SqlServerCe;
using System.IO;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DataCenter;
using ObveDex.Mobile.DataOperation;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// The program's data: the current job (one database file) with its points, the station in use and
    /// the survey log.
    /// </summary>
    public partial class DataCenter : BaseDataCenter, IDisposable
    {
        /// <summary>The current job's database; null while no job is selected.</summary>
        public DBConnection DBConnection { get; private set; }

        /// <summary>The current job's name: its file name without extension.</summary>
        public string JobName { get; private set; }

        public LogWriter LogWriter { get; private set; }

        /// <summary>The points of the current job, by point type; null while no job is selected.</summary>
        public CoordinateControlList CoordinateControlList { get; private set; }

        /// <summary>Opens a job database file as the current job, creating it and its tables when new.</summary>
        public void OpenJob(string path)
        {
            DBConnection = new DBConnection(path);
            DBEngine.AddJobTables(DBConnection);
            JobName = Path.GetFileNameWithoutExtension(path);
            RegistryMgr.JobName = JobName;
            LogWriter = new LogWriter(DBConnection);
            CoordinateControlList = new CoordinateControlList(DBConnection);
            using (SqlCeCommand command = DBConnection.SqlConnection.CreateCommand())
            {
                command.CommandText = "SELECT Station.* FROM StationSetup JOIN Station ON Station.StationID = StationSetup.StationID";
                using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        CurrentStation.StationID = (int)reader["StationID"];
                        CurrentStation.SetInstrumentCoordinate(new Coordinate((double)reader["N"], (double)reader["E"], (reader["Z"] is DBNull) ? Distance.DataEmpty : (double)reader["Z"]));
                        CurrentStation.SetInstrumentHeight((double)reader["InstrumentHeight"]);
                        CurrentStation.SetBackSightAngle((double)reader["BackSightAngle"]);
                        CurrentStation.SetPointName((reader["PointName"] is DBNull) ? null : (string)reader["PointName"]);
                    }
                }
            }
        }

        /// <summary>Closes the job, keeping in it the station setup (none where the setup was cleared).</summary>
        public void Dispose()
        {
            if (DBConnection == null) return;
            using (SqlCeCommand command = SqlTool.CreateCommand(DBConnection, "DELETE FROM StationSetup"))
            {
                SqlCeCommandTool.ExecuteNonQuery(command);
            }
            if (CurrentStation.SetupDone && CurrentStation.StationID != 0)
            {
                using (SqlCeCommand command = SqlTool.CreateCommand(DBConnection, "INSERT INTO StationSetup (StationID) VALUES (@StationID)", "@StationID", CurrentStation.StationID))
                {
                    SqlCeCommandTool.ExecuteNonQuery(command);
                }
            }
            DBConnection.Dispose();
        }
    }
}
