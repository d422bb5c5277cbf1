using System.Data;
using System.Data.SqlServerCe;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.App
{
    /// <summary>The points of a job.</summary>
    public partial class CoordinateControl
    {
        /// <summary>What a recorded point was staked out by.</summary>
        public enum StakeoutType
        {
            PlatformStakeout,
            Coord,
            Offset,
        }

        /// <summary>A point of the job as a SurveyCoordinate, with its CoordID, name and coordinate.</summary>
        public static SurveyCoordinate ConvertToSurveyCoordinate(DbCoordBase dbCoord)
        {
            SurveyCoordinate coordinate = new SurveyCoordinate(dbCoord.CoordValue);
            coordinate.PointName = dbCoord.PointName;
            coordinate.CoordID = dbCoord.CoordID;
            return coordinate;
        }

        /// <summary>
        /// Stores a point typed in by the user in the job, with its Type (0: a user-defined point, UDF); the point gets
        /// its CoordID, and the job's point lists are read again.
        /// </summary>
        public static void AddToDB_Coordinate(DataCenter dataCenter, SurveyCoordinate coordinate)
        {
            coordinate.CoordID = InsertCoordinate(dataCenter.DBConnection, coordinate.PointName, coordinate.Coordinate, coordinate.Type);
            dataCenter.CoordinateControlList.Refresh();
        }

        /// <summary>Inserts a point into the job's Coordinate table (in the current transaction) and gives its CoordID.</summary>
        internal static int InsertCoordinate(DBConnection connection, string pointName, Coordinate coordinate, int pointType)
        {
            using (SqlCeCommand command = connection.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(connection, command);
                command.CommandText = "INSERT INTO Coordinate (PointName, N, E, Z, PointType) VALUES (@PointName, @N, @E, @Z, @PointType)";
                command.Parameters.Add(new SqlCeParameter("@PointName", SqlDbType.NVarChar, 32));
                command.Parameters.Add(new SqlCeParameter("@N", SqlDbType.Float));
                command.Parameters.Add(new SqlCeParameter("@E", SqlDbType.Float));
                command.Parameters.Add(new SqlCeParameter("@Z", SqlDbType.Float));
                command.Parameters.Add(new SqlCeParameter("@PointType", SqlDbType.Int));
                SqlTool.SetObject(command, "@PointName", pointName);
                SqlTool.SetObject(command, "@N", SqlTool.ToObject(coordinate.N));
                SqlTool.SetObject(command, "@E", SqlTool.ToObject(coordinate.E));
                SqlTool.SetObject(command, "@Z", SqlTool.ToObject(coordinate.Z));
                SqlTool.SetObject(command, "@PointType", pointType);
                SqlCeCommandTool.ExecuteNonQuery(command);
            }
            return DBEngine.GetLastIndentity(connection);
        }

        /// <summary>Inserts a measured point as a job point (a side shot) with its observation (in the current transaction) and gives its CoordID.</summary>
        internal static int InsertMeasuredPoint(DBConnection connection, string pointName, Coordinate coordinate, TSRawData raw)
        {
            int coordID = InsertCoordinate(connection, pointName, coordinate, DbPointType.SS);
            using (SqlCeCommand command = SqlTool.CreateCommand(connection, "INSERT INTO RawData (CoordID, HA, VA, SD) VALUES (@CoordID, @HA, @VA, @SD)",
                "@CoordID", coordID, "@HA", (double)raw.HA, "@VA", (double)raw.VA, "@SD", (double)raw.SlopeDistance))
            {
                SqlCeCommandTool.ExecuteNonQuery(command);
            }
            return coordID;
        }
    }
}
