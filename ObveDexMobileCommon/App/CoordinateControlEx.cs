using System.Data;
using System.Data.SqlServerCe;
using ObveDex.Mobile.App;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;

namespace CoordinateControlEx
{
    /// <summary>Records a measured point in the job: the point under its name, and its observation.</summary>
    public class CoordinateControlEx
    {
        private readonly DataCenter m_DataCenter;

        public CoordinateControlEx(DataCenter dataCenter)
        {
            m_DataCenter = dataCenter;
        }

        /// <summary>The name the last point was recorded under.</summary>
        public string RecordedPointName { get; private set; }

        public void Record(string pointName, Coordinate coordinate, TSRawData raw)
        {
            DBConnection connection = m_DataCenter.DBConnection;
            connection.BeginTransaction();
            try
            {
                using (SqlCeCommand command = connection.SqlConnection.CreateCommand())
                {
                    SqlTool.SetTransaction(connection, command);
                    command.CommandText = "INSERT INTO Coordinate (PointName, N, E, Z) VALUES (@PointName, @N, @E, @Z)";
                    command.Parameters.Add(new SqlCeParameter("@PointName", SqlDbType.NVarChar, 32));
                    command.Parameters.Add(new SqlCeParameter("@N", SqlDbType.Float));
                    command.Parameters.Add(new SqlCeParameter("@E", SqlDbType.Float));
                    command.Parameters.Add(new SqlCeParameter("@Z", SqlDbType.Float));
                    SqlTool.SetObject(command, "@PointName", pointName);
                    SqlTool.SetObject(command, "@N", (double)coordinate.N);
                    SqlTool.SetObject(command, "@E", (double)coordinate.E);
                    SqlTool.SetObject(command, "@Z", coordinate.Z.HasValue ? (object)(double)coordinate.Z : null);
                    SqlCeCommandTool.ExecuteNonQuery(command);

                    int coordID = DBEngine.GetLastIndentity(connection);
                    command.Parameters.Clear();
                    command.CommandText = "INSERT INTO RawData (CoordID, HA, VA, SD) VALUES (@CoordID, @HA, @VA, @SD)";
                    command.Parameters.Add(new SqlCeParameter("@CoordID", SqlDbType.Int));
                    command.Parameters.Add(new SqlCeParameter("@HA", SqlDbType.Float));
                    command.Parameters.Add(new SqlCeParameter("@VA", SqlDbType.Float));
                    command.Parameters.Add(new SqlCeParameter("@SD", SqlDbType.Float));
                    SqlTool.SetObject(command, "@CoordID", coordID);
                    SqlTool.SetObject(command, "@HA", (double)raw.HA);
                    SqlTool.SetObject(command, "@VA", (double)raw.VA);
                    SqlTool.SetObject(command, "@SD", (double)raw.SlopeDistance);
                    SqlCeCommandTool.ExecuteNonQuery(command);
                }
                connection.CommitTransaction();
            }
            catch
            {
                connection.RollBackTransaction();
                throw;
            }
            RecordedPointName = pointName;
        }
    }
}
