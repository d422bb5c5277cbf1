using System.Data;
using System.Data.SqlServerCe;
using ObveDex.Mobile.App;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;

namespace CoordinateControlEx
{
    /// <summary>
    /// Records a measured point in the job: the point under its name, and its observation. A measured
    /// point is a side shot (SS): the job tells it from the points typed in (UDF).
    /// </summary>
    public class CoordinateControlEx
    {
        private readonly DataCenter m_DataCenter;

        public CoordinateControlEx(DataCenter dataCenter)
        {
            m_DataCenter = dataCenter;
        }

        /// <summary>The name the last point was recorded under.</summary>
        public string RecordedPointName { get; private set; }

        /// <summary>The CoordID the last point was recorded under; 0 before any record.</summary>
        public int RecordedCoordID { get; private set; }

        public void Record(string pointName, Coordinate coordinate, TSRawData raw)
        {
            DBConnection connection = m_DataCenter.DBConnection;
            int coordID;
            connection.BeginTransaction();
            try
            {
                coordID = CoordinateControl.InsertCoordinate(connection, pointName, coordinate, DbPointType.SS);
                using (SqlCeCommand command = connection.SqlConnection.CreateCommand())
                {
                    SqlTool.SetTransaction(connection, command);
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
            m_DataCenter.CoordinateControlList.Refresh();
            RecordedPointName = pointName;
            RecordedCoordID = coordID;
        }
    }
}
