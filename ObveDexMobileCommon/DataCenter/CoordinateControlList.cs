using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.DataCenter
{
    /// <summary>
    /// The points of the open job, read from its Coordinate table and kept in one list per point type
    /// (DbPointType), each in the order of CoordID. A point of a type without a list of its own goes
    /// with the user-defined points. Refresh reads the table again; the framework calls it whenever
    /// it adds a point to the job.
    /// </summary>
    public partial class CoordinateControlList
    {
        private readonly DBConnection m_Connection;
        private readonly List<DbCoordBase> m_All = new List<DbCoordBase>();

        /// <summary>The points of the job open on the connection.</summary>
        public CoordinateControlList(DBConnection connection)
        {
            m_Connection = connection;
            ListCC = new List<DbCoordinate>();
            ListSS = new List<DbCoordinate>();
            ListUDF = new List<DbCoordinate>();
            ListBM = new List<DbBenchMark>();
            ListCP = new List<DbControlPoint>();
            ListEM = new List<DbElementPnt>();
            ListMid = new List<DbIntermediatePnt>();
            ListIP = new List<DbPI>();
            Refresh();
        }

        /// <summary>Calculated coordinates (CC).</summary>
        public List<DbCoordinate> ListCC { get; private set; }

        /// <summary>Side shots (SS): points measured and recorded.</summary>
        public List<DbCoordinate> ListSS { get; private set; }

        /// <summary>User-defined points (UDF), and points of a type without a list of its own.</summary>
        public List<DbCoordinate> ListUDF { get; private set; }

        /// <summary>Bench marks (BM).</summary>
        public List<DbBenchMark> ListBM { get; private set; }

        /// <summary>Control points (CP).</summary>
        public List<DbControlPoint> ListCP { get; private set; }

        /// <summary>Element points (EM).</summary>
        public List<DbElementPnt> ListEM { get; private set; }

        /// <summary>Intermediate points (Mid).</summary>
        public List<DbIntermediatePnt> ListMid { get; private set; }

        /// <summary>Intersection points (IP).</summary>
        public List<DbPI> ListIP { get; private set; }

        /// <summary>Every point of the job, of all types, in the order of CoordID.</summary>
        public List<DbCoordBase> GetAll()
        {
            return new List<DbCoordBase>(m_All);
        }

        /// <summary>Reads the job's points again.</summary>
        public void Refresh()
        {
            m_All.Clear();
            ListCC.Clear();
            ListSS.Clear();
            ListUDF.Clear();
            ListBM.Clear();
            ListCP.Clear();
            ListEM.Clear();
            ListMid.Clear();
            ListIP.Clear();
            using (SqlCeCommand command = m_Connection.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(m_Connection, command);
                command.CommandText = "SELECT CoordID, PointName, N, E, Z, PointType FROM Coordinate ORDER BY CoordID";
                using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        Coordinate value = new Coordinate(SqlTool.ToDistance(reader["N"]), SqlTool.ToDistance(reader["E"]), SqlTool.ToDistance(reader["Z"]));
                        Add((int)reader["CoordID"], (int)reader["PointType"], (string)reader["PointName"], value);
                    }
                }
            }
        }

        private void Add(int coordID, int pointType, string pointName, Coordinate value)
        {
            DbCoordBase point;
            switch (pointType)
            {
                case DbPointType.CC:
                    point = Added(ListCC, new DbCoordinate(coordID, pointType, pointName, value));
                    break;
                case DbPointType.SS:
                    point = Added(ListSS, new DbCoordinate(coordID, pointType, pointName, value));
                    break;
                case DbPointType.BM:
                    point = Added(ListBM, new DbBenchMark(coordID, pointName, value));
                    break;
                case DbPointType.CP:
                    point = Added(ListCP, new DbControlPoint(coordID, pointName, value));
                    break;
                case DbPointType.EM:
                    point = Added(ListEM, new DbElementPnt(coordID, pointName, value));
                    break;
                case DbPointType.Mid:
                    point = Added(ListMid, new DbIntermediatePnt(coordID, pointName, value));
                    break;
                case DbPointType.IP:
                    point = Added(ListIP, new DbPI(coordID, pointName, value));
                    break;
                default:
                    point = Added(ListUDF, new DbCoordinate(coordID, pointType, pointName, value));
                    break;
            }
            m_All.Add(point);
        }

        private static T Added<T>(List<T> list, T point)
        {
            list.Add(point);
            return point;
        }
    }
}
