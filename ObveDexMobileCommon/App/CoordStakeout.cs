using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// One point of the job's coordinate stakeout list (a row of its CoordSOInfo table): the point, and
    /// whether it has been measured and recorded.
    /// </summary>
    public class CoordSOInfo
    {
        /// <summary>A copy of the row.</summary>
        public CoordSOInfo(CoordSOInfo source)
        {
            SOInfoID = source.SOInfoID;
            CoordID = source.CoordID;
            Measured = source.Measured;
            Recorded = source.Recorded;
            SO_ID = source.SO_ID;
        }

        internal CoordSOInfo(int soInfoID, int coordID, bool measured, bool recorded, int soID)
        {
            SOInfoID = soInfoID;
            CoordID = coordID;
            Measured = measured;
            Recorded = recorded;
            SO_ID = soID;
        }

        /// <summary>The row's ID in the list.</summary>
        public int SOInfoID { get; private set; }

        /// <summary>The point's ID in the job.</summary>
        public int CoordID { get; private set; }

        /// <summary>Whether the point has been measured.</summary>
        public bool Measured { get; set; }

        /// <summary>Whether the point's result has been recorded: it has an SO_ID, as stored by CoordStakeout.EditSOInfo.</summary>
        public bool Recorded { get; internal set; }

        /// <summary>The ID the record form gave the point's recorded result; 0 while it is not recorded.</summary>
        public int SO_ID { get; set; }
    }

    /// <summary>The job's coordinate stakeout list: the points chosen for stakeout, kept with the job.</summary>
    public class CoordStakeout
    {
        private readonly DataCenter m_DataCenter;

        public CoordStakeout(DataCenter dataCenter)
        {
            m_DataCenter = dataCenter;
        }

        /// <summary>
        /// The rows of the list in the order they were made; empty when there is no list, null when no job
        /// is selected.
        /// </summary>
        public List<CoordSOInfo> GetCoordSOInfoList()
        {
            DBConnection connection = m_DataCenter.DBConnection;
            if (connection == null) return null;
            List<CoordSOInfo> list = new List<CoordSOInfo>();
            using (SqlCeCommand command = connection.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(connection, command);
                command.CommandText = "SELECT SOInfoID, CoordID, Measured, Recorded, SO_ID FROM CoordSOInfo ORDER BY SOInfoID";
                using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        list.Add(new CoordSOInfo((int)reader["SOInfoID"], (int)reader["CoordID"], (bool)reader["Measured"], (bool)reader["Recorded"], (int)reader["SO_ID"]));
                    }
                }
            }
            return list;
        }

        /// <summary>Adds the job's point to the list, not measured.</summary>
        public void CreateSOInfo(int coordID)
        {
            DBConnection connection = m_DataCenter.DBConnection;
            using (SqlCeCommand command = connection.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(connection, command);
                command.CommandText = "INSERT INTO CoordSOInfo (CoordID) VALUES (@CoordID)";
                command.Parameters.Add(new SqlCeParameter("@CoordID", SqlDbType.Int));
                SqlTool.SetObject(command, "@CoordID", coordID);
                SqlCeCommandTool.ExecuteNonQuery(command);
            }
        }

        /// <summary>Adds the job's point to the list, not measured.</summary>
        public void CreateSOInfo(DbCoordBase dbCoord)
        {
            CreateSOInfo(dbCoord.CoordID);
        }

        /// <summary>Takes the row out of the list.</summary>
        public void DeleteSOInfo(CoordSOInfo info)
        {
            DBConnection connection = m_DataCenter.DBConnection;
            using (SqlCeCommand command = connection.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(connection, command);
                command.CommandText = "DELETE FROM CoordSOInfo WHERE SOInfoID = @SOInfoID";
                command.Parameters.Add(new SqlCeParameter("@SOInfoID", SqlDbType.Int));
                SqlTool.SetObject(command, "@SOInfoID", info.SOInfoID);
                SqlCeCommandTool.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Stores the row's Measured and SO_ID. The point counts as recorded once the record form has given
        /// it an SO_ID (the list page sets SO_ID only when the point is recorded), so Recorded is set from
        /// SO_ID and stored with them.
        /// </summary>
        public void EditSOInfo(CoordSOInfo info)
        {
            info.Recorded = info.SO_ID != 0;
            DBConnection connection = m_DataCenter.DBConnection;
            using (SqlCeCommand command = connection.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(connection, command);
                command.CommandText = "UPDATE CoordSOInfo SET Measured = @Measured, Recorded = @Recorded, SO_ID = @SO_ID WHERE SOInfoID = @SOInfoID";
                command.Parameters.Add(new SqlCeParameter("@Measured", SqlDbType.Bit));
                command.Parameters.Add(new SqlCeParameter("@Recorded", SqlDbType.Bit));
                command.Parameters.Add(new SqlCeParameter("@SO_ID", SqlDbType.Int));
                command.Parameters.Add(new SqlCeParameter("@SOInfoID", SqlDbType.Int));
                SqlTool.SetObject(command, "@Measured", info.Measured);
                SqlTool.SetObject(command, "@Recorded", info.Recorded);
                SqlTool.SetObject(command, "@SO_ID", info.SO_ID);
                SqlTool.SetObject(command, "@SOInfoID", info.SOInfoID);
                SqlCeCommandTool.ExecuteNonQuery(command);
            }
        }
    }
}
