/*
 * Database access for a job's cross-section survey: sections (XMeasurePnts), their points
 * (XMeasurePnt) and the tape offsets taken from points (XMeasureTapeOffset). Every statement is
 * built by Command on the data center's connection, with parameters passed as alternating name and
 * value. Each insert reads the new identity straight afterwards and writes it back into the
 * object, so callers can chain on the IDs. Adding a point first stores its observation through
 * RawDataControl, and both inserts share one transaction. As a result, the point and its
 * observation are stored together or not at all.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DataOperation;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// Reads and writes the sections of the job's cross-section survey, their points with their
    /// observations, and the poles taken from the points (tables of JobXSection.sql).
    /// </summary>
    public class XMeasureControl
    {
        private readonly DataCenter m_DataCenter;

        /// <summary>The survey of the data center's job.</summary>
        public XMeasureControl(BaseDataCenter dataCenter)
        {
            // The constructor accepts a BaseDataCenter but casts it to DataCenter, so passing any
            // other subtype throws an InvalidCastException.
            m_DataCenter = (DataCenter)dataCenter;
        }

        /// <summary>The job's sections, in the order made.</summary>
        public List<XMeasurePnts> GetXMeasurePntsListFromDB()
        {
            List<XMeasurePnts> list = new List<XMeasurePnts>();
            // Rows are sorted by ascending XMeasurePntsID.
            using (SqlCeCommand command = Command("SELECT * FROM XMeasurePnts ORDER BY XMeasurePntsID"))
            using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
            {
                while (reader.Read()) list.Add(ReadPnts(reader));
            }
            return list;
        }

        /// <summary>The section of that ID as stored; null when there is none.</summary>
        public XMeasurePnts SearchDBXMeasurePnts(int xMeasurePntsID)
        {
            using (SqlCeCommand command = Command("SELECT * FROM XMeasurePnts WHERE XMeasurePntsID = @ID", "@ID", xMeasurePntsID))
            using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
            {
                // At most the first matching row is read.
                return reader.Read() ? ReadPnts(reader) : null;
            }
        }

        /// <summary>Stores a new section; it gets its XMeasurePntsID.</summary>
        public void AddToDB(XMeasurePnts pnts)
        {
            // XMeasurePntsID is not in the column list, because the database assigns it.
            using (SqlCeCommand command = Command("INSERT INTO XMeasurePnts (Name, HeightType, HeightCenter, HeightInput, HeightRef, HeightBuff, Width, WidthBuff, WidthInput, EccentricDist, WidthType) "
                + "VALUES (@Name, @HeightType, @HeightCenter, @HeightInput, @HeightRef, @HeightBuff, @Width, @WidthBuff, @WidthInput, @EccentricDist, @WidthType)", PntsParameters(pnts)))
            {
                SqlCeCommandTool.ExecuteNonQuery(command);
            }
            // The identity is read straight after the insert, before any other statement runs on
            // the connection, so it belongs to this row.
            pnts.XMeasurePntsID = DBEngine.GetLastIndentity(m_DataCenter.DBConnection);
        }

        /// <summary>Writes a section's heights, widths and name to its row.</summary>
        public void UpdateToDB(XMeasurePnts pnts)
        {
            // The section's name and value pairs are reused, and the @ID pair is appended so the
            // list keeps its name, value alternation.
            List<object> parameters = new List<object>(PntsParameters(pnts));
            parameters.Add("@ID");
            parameters.Add(pnts.XMeasurePntsID);
            using (SqlCeCommand command = Command("UPDATE XMeasurePnts SET Name = @Name, HeightType = @HeightType, HeightCenter = @HeightCenter, HeightInput = @HeightInput, "
                + "HeightRef = @HeightRef, HeightBuff = @HeightBuff, Width = @Width, WidthBuff = @WidthBuff, WidthInput = @WidthInput, EccentricDist = @EccentricDist, "
                + "WidthType = @WidthType WHERE XMeasurePntsID = @ID", parameters.ToArray()))
            {
                SqlCeCommandTool.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Stores a point of a section with its observation (made from the station); the observation gets
        /// its TSRawID, the point its XMeasurePntID.
        /// </summary>
        public void AddToDB(Station station, XMeasurePnt pnt, TSRawData tsRawData)
        {
            DBConnection connection = m_DataCenter.DBConnection;
            // The observation insert and the point insert share this transaction.
            connection.BeginTransaction();
            try
            {
                // A StationID of 0 means the observation has no station yet, so it takes the
                // set-up's. An observation that already has a StationID keeps it.
                if (tsRawData.StationID == 0) tsRawData.StationID = station.StationID;
                // RawDataControl joins the current transaction, so the rollback below also removes
                // this observation row.
                new RawDataControl(m_DataCenter).AddToDB(tsRawData);
                // The point must carry the observation's new ID before it is inserted.
                pnt.TSRawID = tsRawData.TSRawID;
                using (SqlCeCommand command = Command("INSERT INTO XMeasurePnt (XMeasurePntsID, ParentID, TSRawID, BackSight, StakeLen, PointType, TPNumber, NoSortFlag, LeftSide, MsrState) "
                    + "VALUES (@PntsID, @ParentID, @TSRawID, @BackSight, @StakeLen, @PointType, @TPNumber, @NoSortFlag, @LeftSide, @MsrState)",
                    "@PntsID", pnt.XMeasurePntsID, "@ParentID", pnt.ParentID, "@TSRawID", pnt.TSRawID, "@BackSight", pnt.BackSight,
                    "@StakeLen", SqlTool.ToObject(pnt.StakeLen), "@PointType", pnt.PointType, "@TPNumber", pnt.TPNumber, "@NoSortFlag", pnt.NoSortFlag,
                    "@LeftSide", pnt.LeftSide, "@MsrState", pnt.MsrState))
                {
                    SqlCeCommandTool.ExecuteNonQuery(command);
                }
                // The point's identity is read before the commit, while this insert is still the
                // last one on the connection.
                pnt.XMeasurePntID = DBEngine.GetLastIndentity(connection);
                connection.CommitTransaction();
            }
            catch
            {
                // The rollback removes both rows, but the IDs already written into tsRawData (and
                // pnt, if it got that far) stay on the objects. The rethrow lets the caller see
                // the failure.
                connection.RollBackTransaction();
                throw;
            }
        }

        /// <summary>Deletes a point of a section with its poles.</summary>
        public void DeleteXMeasurePnt(XMeasurePnt pnt)
        {
            // This statement deletes only the XMeasurePnt row. The observation row in TSRawData is
            // not touched here.
            using (SqlCeCommand command = Command("DELETE FROM XMeasurePnt WHERE XMeasurePntID = @ID", "@ID", pnt.XMeasurePntID))
            {
                SqlCeCommandTool.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// The points of the section measured from a set-up standing on the parent point (null: the
        /// section's first set-up, with its bench marks), in the order stored.
        /// </summary>
        public List<XMeasurePnt> SearchDbByParentID(int xMeasurePntsID, int? parentID)
        {
            // The instance overload only forwards to the static one with this control's data
            // center.
            return SearchDbByParentID(m_DataCenter, xMeasurePntsID, parentID);
        }

        /// <summary>As SearchDbByParentID(int, int?), for the data center's job.</summary>
        public static List<XMeasurePnt> SearchDbByParentID(DataCenter dataCenter, int xMeasurePntsID, int? parentID)
        {
            XMeasureControl control = new XMeasureControl(dataCenter);
            // A null parent needs IS NULL, because in SQL the test ParentID = NULL matches no row.
            return parentID.HasValue
                ? control.ReadPnt("XMeasurePntsID = @PntsID AND ParentID = @ParentID", "@PntsID", xMeasurePntsID, "@ParentID", parentID.Value)
                : control.ReadPnt("XMeasurePntsID = @PntsID AND ParentID IS NULL", "@PntsID", xMeasurePntsID);
        }

        /// <summary>The points of the section of that kind (XMeasurePointType), in the order stored.</summary>
        public List<XMeasurePnt> SearchDbByNameAndType(int xMeasurePntsID, int pointType)
        {
            // The point type is compared as an int, so callers cast the XMeasurePointType value.
            return ReadPnt("XMeasurePntsID = @PntsID AND PointType = @PointType", "@PntsID", xMeasurePntsID, "@PointType", pointType);
        }

        /// <summary>All points of the section, in the order stored.</summary>
        public List<XMeasurePnt> SearchDbByPntsID(int xMeasurePntsID)
        {
            return ReadPnt("XMeasurePntsID = @PntsID", "@PntsID", xMeasurePntsID);
        }

        /// <summary>The point of that ID; null when there is none.</summary>
        public XMeasurePnt SearchDBXMeasurePnt(int xMeasurePntID)
        {
            List<XMeasurePnt> list = ReadPnt("XMeasurePntID = @ID", "@ID", xMeasurePntID);
            // The first match is returned, or null when the search finds nothing.
            return (list.Count > 0) ? list[0] : null;
        }

        /// <summary>The poles taken from a point, in order.</summary>
        public List<XMeasureTapeOffset> GetXMeasureTapeOffsetListFromDB(int xMeasurePntID)
        {
            List<XMeasureTapeOffset> list = new List<XMeasureTapeOffset>();
            // Offsets come back sorted by their own ID, and AddToDB inserts them in list order.
            using (SqlCeCommand command = Command("SELECT * FROM XMeasureTapeOffset WHERE XMeasurePntID = @ID ORDER BY XMeasureTapeOffsetID", "@ID", xMeasurePntID))
            using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    // XMeasureTapeOffsetID is not copied onto the object, only the point ID and
                    // the two offsets.
                    list.Add(new XMeasureTapeOffset
                    {
                        XMeasurePntID = (int)reader["XMeasurePntID"],
                        OffsetW = (double)reader["OffsetW"],
                        OffsetH = (double)reader["OffsetH"],
                    });
                }
            }
            return list;
        }

        /// <summary>Stores poles, in order, after those their points have.</summary>
        public void AddToDB(List<XMeasureTapeOffset> offsets)
        {
            DBConnection connection = m_DataCenter.DBConnection;
            // All offsets are stored or none are: one failed insert rolls back the whole list.
            connection.BeginTransaction();
            try
            {
                foreach (XMeasureTapeOffset offset in offsets)
                {
                    using (SqlCeCommand command = Command("INSERT INTO XMeasureTapeOffset (XMeasurePntID, OffsetW, OffsetH) VALUES (@ID, @OffsetW, @OffsetH)",
                        "@ID", offset.XMeasurePntID, "@OffsetW", offset.OffsetW, "@OffsetH", offset.OffsetH))
                    {
                        SqlCeCommandTool.ExecuteNonQuery(command);
                    }
                }
                connection.CommitTransaction();
            }
            catch
            {
                connection.RollBackTransaction();
                throw;
            }
        }

        /// <summary>The instrument height of a stored station (0 when there is none).</summary>
        public Distance GetInstrumentHeight(int stationID)
        {
            using (SqlCeCommand command = Command("SELECT InstrumentHeight FROM Station WHERE StationID = @ID", "@ID", stationID))
            {
                // This command runs through ExecuteScalar directly, not through SqlCeCommandTool.
                object value = command.ExecuteScalar();
                return (value == null || value is DBNull) ? (Distance)0 : (Distance)Convert.ToDouble(value);
            }
        }

        /// <summary>
        /// Every point search goes through here, so a column added to XMeasurePnt needs its read
        /// below and its parameter in AddToDB.
        /// </summary>
        private List<XMeasurePnt> ReadPnt(string where, params object[] parameters)
        {
            List<XMeasurePnt> list = new List<XMeasurePnt>();
            using (SqlCeCommand command = Command(SqlTool.AddSearchCondition("SELECT * FROM XMeasurePnt", where, "XMeasurePntID"), parameters))
            using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    list.Add(new XMeasurePnt
                    {
                        XMeasurePntID = (int)reader["XMeasurePntID"],
                        XMeasurePntsID = (int)reader["XMeasurePntsID"],
                        ParentID = (reader["ParentID"] is DBNull) ? (int?)null : (int)reader["ParentID"],
                        TSRawID = (int)reader["TSRawID"],
                        BackSight = (bool)reader["BackSight"],
                        StakeLen = SqlTool.ToDistance(reader["StakeLen"]),
                        PointType = (int)reader["PointType"],
                        TPNumber = (int)reader["TPNumber"],
                        NoSortFlag = (bool)reader["NoSortFlag"],
                        LeftSide = (int)reader["LeftSide"],
                        MsrState = (int)reader["MsrState"],
                    });
                }
            }
            return list;
        }

        /// <summary>
        /// The reader must already be on a row. The callers check that reader.Read() returned true
        /// before calling.
        /// </summary>
        private static XMeasurePnts ReadPnts(SqlCeDataReader reader)
        {
            return new XMeasurePnts
            {
                XMeasurePntsID = (int)reader["XMeasurePntsID"],
                Name = (string)reader["Name"],
                HeightType = (int)reader["HeightType"],
                HeightCenter = SqlTool.ToDistance(reader["HeightCenter"]),
                HeightInput = SqlTool.ToDistance(reader["HeightInput"]),
                HeightRef = SqlTool.ToDistance(reader["HeightRef"]),
                HeightBuff = SqlTool.ToDistance(reader["HeightBuff"]),
                Width = SqlTool.ToDistance(reader["Width"]),
                WidthBuff = SqlTool.ToDistance(reader["WidthBuff"]),
                WidthInput = SqlTool.ToDistance(reader["WidthInput"]),
                EccentricDist = SqlTool.ToDistance(reader["EccentricDist"]),
                WidthType = (int)reader["WidthType"],
            };
        }

        /// <summary>
        /// Shared by the INSERT and the UPDATE so their parameter names stay the same. A null Name
        /// is stored as an empty string.
        /// </summary>
        private static object[] PntsParameters(XMeasurePnts pnts)
        {
            return new object[]
            {
                "@Name", pnts.Name ?? string.Empty, "@HeightType", pnts.HeightType, "@HeightCenter", SqlTool.ToObject(pnts.HeightCenter),
                "@HeightInput", SqlTool.ToObject(pnts.HeightInput), "@HeightRef", SqlTool.ToObject(pnts.HeightRef), "@HeightBuff", SqlTool.ToObject(pnts.HeightBuff),
                "@Width", SqlTool.ToObject(pnts.Width), "@WidthBuff", SqlTool.ToObject(pnts.WidthBuff), "@WidthInput", SqlTool.ToObject(pnts.WidthInput),
                "@EccentricDist", SqlTool.ToObject(pnts.EccentricDist), "@WidthType", pnts.WidthType,
            };
        }

        /// <summary>A command on the job (in its transaction) with parameters given as name, value pairs.</summary>
        private SqlCeCommand Command(string sql, params object[] parameters)
        {
            // The parameters alternate name and value, so their count must be even and each name
            // must appear in the SQL.
            return SqlTool.CreateCommand(m_DataCenter.DBConnection, sql, parameters);
        }
    }
}
