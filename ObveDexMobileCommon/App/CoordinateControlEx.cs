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
                coordID = CoordinateControl.InsertMeasuredPoint(connection, pointName, coordinate, raw);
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
