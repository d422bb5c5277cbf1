using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.App
{
    /// <summary>Looking points up by name and type, and changing a point's coordinate.</summary>
    public partial class CoordinateControl
    {
        private readonly DataCenter m_DataCenter;

        /// <summary>The points of the data center's job.</summary>
        public CoordinateControl(DataCenter dataCenter)
        {
            m_DataCenter = dataCenter;
        }

        /// <summary>The job's points of that name and point type, in the order stored, each with its type.</summary>
        public List<SurveyCoordinate> SearchCoordinateByNameAndType(string pointName, int pointType)
        {
            List<SurveyCoordinate> list = new List<SurveyCoordinate>();
            DBConnection connection = m_DataCenter.DBConnection;
            using (SqlCeCommand command = connection.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(connection, command);
                command.CommandText = "SELECT CoordID, PointName, N, E, Z, PointType FROM Coordinate WHERE PointName = @PointName AND PointType = @PointType ORDER BY CoordID";
                command.Parameters.Add(new SqlCeParameter("@PointName", SqlDbType.NVarChar, 32));
                command.Parameters.Add(new SqlCeParameter("@PointType", SqlDbType.Int));
                SqlTool.SetObject(command, "@PointName", pointName ?? string.Empty);
                SqlTool.SetObject(command, "@PointType", pointType);
                using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        SurveyCoordinate coordinate = new SurveyCoordinate(SqlTool.ToDistance(reader["N"]), SqlTool.ToDistance(reader["E"]), SqlTool.ToDistance(reader["Z"]), (int)reader["PointType"], (string)reader["PointName"], null);
                        coordinate.CoordID = (int)reader["CoordID"];
                        list.Add(coordinate);
                    }
                }
            }
            return list;
        }

        /// <summary>The kind of a point type: its lowest kind bit (EM 4, Mid 16, CP 1, BM 2, ...), 0 for a user-defined point.</summary>
        public static int ConvertPointType(int pointType)
        {
            return pointType & -pointType;
        }

        /// <summary>Changes the name and coordinate of a job point (by its CoordID).</summary>
        public static void UpdateToDB_Coordinate(DataCenter dataCenter, SurveyCoordinate coordinate)
        {
            UpdateCoordinate(dataCenter, coordinate);
        }

        /// <summary>Changes only the coordinate of an element point of an alignment.</summary>
        public static void UpdateToDB_OnlyCoordinate_ElementPnt(DataCenter dataCenter, SurveyCoordinate coordinate)
        {
            UpdateCoordinate(dataCenter, coordinate);
        }

        /// <summary>Changes only the coordinate of an intermediate point of an alignment.</summary>
        public static void UpdateToDB_OnlyCoordinate_IntermediatePnt(DataCenter dataCenter, SurveyCoordinate coordinate)
        {
            UpdateCoordinate(dataCenter, coordinate);
        }

        /// <summary>Changes only the coordinate of a control point.</summary>
        public static void UpdateToDB_OnlyCoordinate_ControlPoint(DataCenter dataCenter, SurveyCoordinate coordinate)
        {
            UpdateCoordinate(dataCenter, coordinate);
        }

        /// <summary>Changes only the coordinate of a bench mark.</summary>
        public static void UpdateToDB_OnlyCoordinate_BenchMark(DataCenter dataCenter, SurveyCoordinate coordinate)
        {
            UpdateCoordinate(dataCenter, coordinate);
        }

        /// <summary>Writes the point's N, E and Z (and its name, when given) to its row; the job's lists are read again.</summary>
        private static void UpdateCoordinate(DataCenter dataCenter, SurveyCoordinate coordinate)
        {
            if (coordinate.CoordID == 0) throw new DCException("The point is not a point of the job.");
            DBConnection connection = dataCenter.DBConnection;
            using (SqlCeCommand command = connection.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(connection, command);
                command.CommandText = "UPDATE Coordinate SET PointName = COALESCE(@PointName, PointName), N = @N, E = @E, Z = @Z WHERE CoordID = @CoordID";
                command.Parameters.Add(new SqlCeParameter("@PointName", SqlDbType.NVarChar, 32));
                command.Parameters.Add(new SqlCeParameter("@N", SqlDbType.Float));
                command.Parameters.Add(new SqlCeParameter("@E", SqlDbType.Float));
                command.Parameters.Add(new SqlCeParameter("@Z", SqlDbType.Float));
                command.Parameters.Add(new SqlCeParameter("@CoordID", SqlDbType.Int));
                SqlTool.SetObject(command, "@PointName", string.IsNullOrEmpty(coordinate.PointName) ? null : coordinate.PointName);
                SqlTool.SetObject(command, "@N", SqlTool.ToObject(coordinate.Coordinate.N));
                SqlTool.SetObject(command, "@E", SqlTool.ToObject(coordinate.Coordinate.E));
                SqlTool.SetObject(command, "@Z", SqlTool.ToObject(coordinate.Coordinate.Z));
                SqlTool.SetObject(command, "@CoordID", coordinate.CoordID);
                SqlCeCommandTool.ExecuteNonQuery(command);
            }
            dataCenter.CoordinateControlList.Refresh();
        }
    }
}
