/*
 * Stores and reads back the job's cross-sections and the points measured on them through the job's
 * SQL Server CE connection. A section is inserted on its own and takes its new identity. A
 * measured point is inserted in one transaction, first as a job coordinate with its observation
 * and then as a section point, after which the data center's coordinate list is refreshed. Reads
 * rebuild the objects in identity order, and a section ID of 0 in memory stands for NULL in the
 * table. Deleting removes the job coordinate by CoordID and refreshes the list again.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.App
{
    /// <summary>Reads and writes the job's cross-sections and the points measured on them.</summary>
    public static partial class XRadialMeasureControl
    {
        /// <summary>Stores a section; it gets its XRadialMeasurePntsID.</summary>
        public static void AddToDBXRadialMeasurePnts(DataCenter dataCenter, XRadialMeasurePnts pnts)
        {
            DBConnection connection = dataCenter.DBConnection;
            using (SqlCeCommand command = connection.SqlConnection.CreateCommand())
            {
                // Ties the command to the connection's transaction before it runs; the identity
                // read below must come from this same connection.
                SqlTool.SetTransaction(connection, command);
                command.CommandText = "INSERT INTO XRadialMeasurePnts (CumulativeDist, Name) VALUES (@CumulativeDist, @Name)";
                command.Parameters.Add(new SqlCeParameter("@CumulativeDist", SqlDbType.Float));
                // The name column takes at most 32 characters as declared here.
                command.Parameters.Add(new SqlCeParameter("@Name", SqlDbType.NVarChar, 32));
                SqlTool.SetObject(command, "@CumulativeDist", SqlTool.ToObject(pnts.CumulativeDist));
                SqlTool.SetObject(command, "@Name", pnts.Name);
                SqlCeCommandTool.ExecuteNonQuery(command);
            }
            // The identity is read after this insert and before any other insert on the
            // connection, so it is the one this insert produced.
            pnts.XRadialMeasurePntsID = DBEngine.GetLastIndentity(connection);
        }

        /// <summary>The job's sections, in the order stored.</summary>
        public static List<XRadialMeasurePnts> GetXRadialMeasurePntsListFromDB(DataCenter dataCenter)
        {
            List<XRadialMeasurePnts> list = new List<XRadialMeasurePnts>();
            using (SqlCeCommand command = dataCenter.DBConnection.SqlConnection.CreateCommand())
            {
                // Ordering by identity gives insertion order, e.g. sections stored as 1, 2, 3 come
                // back as 1, 2, 3 whatever their cumulative distances.
                command.CommandText = "SELECT * FROM XRadialMeasurePnts ORDER BY XRadialMeasurePntsID";
                using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // CumulativeDist is read through SqlTool.ToDistance, just as the insert
                        // wrote it through SqlTool.ToObject, so the two conversions must stay
                        // paired.
                        list.Add(new XRadialMeasurePnts
                        {
                            XRadialMeasurePntsID = (int)reader["XRadialMeasurePntsID"],
                            CumulativeDist = SqlTool.ToDistance(reader["CumulativeDist"]),
                            Name = reader["Name"] as string,
                        });
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Stores a measured point: the point as a job point (a side shot) with its observation, then the
        /// section point; the coordinate gets its CoordID, the point its IDs. The station is the one the
        /// point was measured from (its observation is relative to it).
        /// </summary>
        public static void AddToDBXRadialMeasurePnt(DataCenter dataCenter, Station station, XRadialMeasurePnt pnt, SurveyCoordinate coordinate, TSRawData raw)
        {
            DBConnection connection = dataCenter.DBConnection;
            // Both inserts share one transaction. If either throws, the rollback also removes the
            // coordinate and its observation, and the exception is passed on.
            connection.BeginTransaction();
            try
            {
                // CoordinateControl.InsertMeasuredPoint stores the coordinate with the raw
                // observation and returns its CoordID, which the section point below refers to.
                coordinate.CoordID = CoordinateControl.InsertMeasuredPoint(connection, coordinate.PointName, coordinate.Coordinate, raw);
                // A section ID of 0 means the point belongs to no section and is stored as NULL.
                // The reader turns NULL back into 0, and CoordinateControlList.ListXSecRoad counts
                // only rows with a non-NULL section as road cross-section points.
                Execute(connection, "INSERT INTO XRadialMeasurePnt (XRadialMeasurePntsID, CoordID, CLLength, Height, PoleExist) VALUES (@PntsID, @CoordID, @CLLength, @Height, @PoleExist)",
                    "@PntsID", (pnt.XRadialMeasurePntsID == 0) ? null : (object)pnt.XRadialMeasurePntsID, "@CoordID", coordinate.CoordID,
                    "@CLLength", pnt.CLLength, "@Height", pnt.Height, "@PoleExist", pnt.PoleExist);
                pnt.XRadialMeasurePntID = DBEngine.GetLastIndentity(connection);
                pnt.CoordID = coordinate.CoordID;
                connection.CommitTransaction();
            }
            catch
            {
                connection.RollBackTransaction();
                throw;
            }
            // The refresh runs only after a commit, so the cached job points then include the new
            // one; after a rollback it is skipped.
            dataCenter.CoordinateControlList.Refresh();
        }

        /// <summary>The job's measured points, in the order measured, each with the job point it was stored as.</summary>
        public static List<KeyValuePair<XRadialMeasurePnt, SurveyCoordinate>> GetXRadialMeasurePntListFromDB(DataCenter dataCenter)
        {
            List<KeyValuePair<XRadialMeasurePnt, SurveyCoordinate>> list = new List<KeyValuePair<XRadialMeasurePnt, SurveyCoordinate>>();
            using (SqlCeCommand command = dataCenter.DBConnection.SqlConnection.CreateCommand())
            {
                // The inner join returns only measured points whose coordinate row still exists;
                // N, E and Z come from that coordinate row.
                command.CommandText = "SELECT p.*, c.PointName, c.N, c.E, c.Z FROM XRadialMeasurePnt p JOIN Coordinate c ON c.CoordID = p.CoordID ORDER BY p.XRadialMeasurePntID";
                using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        XRadialMeasurePnt pnt = new XRadialMeasurePnt
                        {
                            XRadialMeasurePntID = (int)reader["XRadialMeasurePntID"],
                            XRadialMeasurePntsID = (reader["XRadialMeasurePntsID"] is System.DBNull) ? 0 : (int)reader["XRadialMeasurePntsID"],
                            CoordID = (int)reader["CoordID"],
                            CLLength = (double)reader["CLLength"],
                            Height = (double)reader["Height"],
                            PoleExist = (bool)reader["PoleExist"],
                        };
                        SurveyCoordinate coordinate = new SurveyCoordinate(new Coordinate(SqlTool.ToDistance(reader["N"]), SqlTool.ToDistance(reader["E"]), SqlTool.ToDistance(reader["Z"])));
                        coordinate.PointName = (string)reader["PointName"];
                        // The coordinate carries the same CoordID as its section point, and that
                        // CoordID is also the key GetRawDataFromDB looks up.
                        coordinate.CoordID = pnt.CoordID;
                        list.Add(new KeyValuePair<XRadialMeasurePnt, SurveyCoordinate>(pnt, coordinate));
                    }
                }
            }
            return list;
        }

        /// <summary>The observation a point was measured with; null when it has none.</summary>
        public static TSRawData GetRawDataFromDB(DataCenter dataCenter, int coordID)
        {
            using (SqlCeCommand command = dataCenter.DBConnection.SqlConnection.CreateCommand())
            {
                command.CommandText = "SELECT HA, VA, SD FROM RawData WHERE CoordID = @CoordID";
                command.Parameters.Add(new SqlCeParameter("@CoordID", SqlDbType.Int));
                SqlTool.SetObject(command, "@CoordID", coordID);
                using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
                {
                    // Only the first matching row is read; no row gives null.
                    if (!reader.Read()) return null;
                    return new TSRawData { HA = (double)reader["HA"], VA = (double)reader["VA"], SlopeDistance = (double)reader["SD"] };
                }
            }
        }

        /// <summary>Deletes a measured point: its job point, with its observation and section point.</summary>
        public static void DeleteXRadialMeasurePnt(DataCenter dataCenter, XRadialMeasurePnt pnt)
        {
            // The point is deleted by its CoordID in the Coordinate table, and the refresh then
            // drops it from the cached job points.
            Execute(dataCenter.DBConnection, "DELETE FROM Coordinate WHERE CoordID = @CoordID", "@CoordID", pnt.CoordID);
            dataCenter.CoordinateControlList.Refresh();
        }

        /// <summary>Runs a statement with parameters given as name, value pairs (in the connection's transaction).</summary>
        private static void Execute(DBConnection connection, string sql, params object[] parameters)
        {
            // SqlTool.CreateCommand receives the names and values in turn, each name followed by
            // its value, e.g. "@CoordID", 7 for one parameter.
            using (SqlCeCommand command = SqlTool.CreateCommand(connection, sql, parameters))
            {
                SqlCeCommandTool.ExecuteNonQuery(command);
            }
        }
    }
}
