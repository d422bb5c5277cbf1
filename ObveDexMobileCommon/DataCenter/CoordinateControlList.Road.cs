/*
 * Adds the job's road data to the coordinate list: the horizontal alignment elements, read once
 * from the GmElement table and cached, and the job points that belong to a road cross-section.
 * Those points are found by taking the CoordIDs of section points that have a section and keeping
 * the matching coordinates among the list's cached points.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.DataCenter
{
    /// <summary>The road lists of the job: the elements of its horizontal alignment and the points of its road cross-sections.</summary>
    public partial class CoordinateControlList
    {
        private List<DbGmElement> m_ListGM;

        /// <summary>The elements of the job's horizontal alignment, in the order of their cumulative distance (read once).</summary>
        public List<DbGmElement> ListGM
        {
            get
            {
                // The first call reads the table; later calls return the cached list for as long
                // as m_ListGM stays set.
                if (m_ListGM == null) m_ListGM = ReadListGM();
                return m_ListGM;
            }
        }

        /// <summary>The points measured on the job's road cross-sections, in the order of CoordID (read on each call).</summary>
        public List<DbCoordinate> ListXSecRoad
        {
            get
            {
                HashSet<int> ids = new HashSet<int>();
                using (SqlCeCommand command = m_Connection.SqlConnection.CreateCommand())
                {
                    SqlTool.SetTransaction(m_Connection, command);
                    // Section points stored with a section ID of 0 hold NULL here and are left
                    // out.
                    command.CommandText = "SELECT CoordID FROM XRadialMeasurePnt WHERE XRadialMeasurePntsID IS NOT NULL";
                    using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
                    {
                        while (reader.Read()) ids.Add((int)reader["CoordID"]);
                    }
                }
                List<DbCoordinate> list = new List<DbCoordinate>();
                // Filtering the cached points keeps their order. A CoordID with no matching
                // DbCoordinate adds nothing, and the hash set makes each lookup constant time.
                foreach (DbCoordBase point in m_All)
                {
                    DbCoordinate coordinate = point as DbCoordinate;
                    if (coordinate != null && ids.Contains(coordinate.CoordID)) list.Add(coordinate);
                }
                return list;
            }
        }

        private List<DbGmElement> ReadListGM()
        {
            List<DbGmElement> list = new List<DbGmElement>();
            using (SqlCeCommand command = m_Connection.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(m_Connection, command);
                // Elements with equal cumulative distance are ordered by their ID, so the order is
                // the same on every read.
                command.CommandText = "SELECT * FROM GmElement ORDER BY CumulativeDist, GmElementID";
                using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        list.Add(new DbGmElement
                        {
                            ElementType = (GmElementType)(int)reader["ElementType"],
                            StartCoordID = (int)reader["StartCoordID"],
                            Azimuth = (double)reader["Azimuth"],
                            Length = (double)reader["Length"],
                            Radius = SqlTool.ToDistance(reader["Radius"]),
                            CumulativeDist = (double)reader["CumulativeDist"],
                        });
                    }
                }
            }
            return list;
        }
    }
}
