using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.App
{
    /// <summary>The road of the current job: its job information, vertical alignment and the validity of its horizontal alignment.</summary>
    public partial class DataCenter
    {
        private DBConnection m_RoadConnection;
        private JobInfo m_JobInfo;
        private DbVertical m_Vertical;
        private List<DbPVIPnt> m_PVIPntList;

        /// <summary>The road information of the job; null when the job is not a road job (or none is selected).</summary>
        public JobInfo JobInfo
        {
            get
            {
                ReadRoad();
                return m_JobInfo;
            }
        }

        /// <summary>The job's vertical alignment; its VerticalID is 0 when the job has none.</summary>
        public DbVertical Vertical
        {
            get
            {
                ReadRoad();
                return m_Vertical;
            }
        }

        /// <summary>The PVI points of the job's vertical alignment, in the order of their cumulative distance.</summary>
        public List<DbPVIPnt> PVIPntList
        {
            get
            {
                ReadRoad();
                return m_PVIPntList;
            }
        }

        /// <summary>The kind of design cross-sections the road job uses.</summary>
        public XSectType XSectType
        {
            get { return (JobInfo != null) ? JobInfo.XSectType : XSectType.Plan; }
        }

        /// <summary>Whether the job's horizontal alignment can be calculated (RoadAlignment.Create makes one of its elements).</summary>
        public bool AlignmentValid
        {
            get { return Calculation.RoadCalc.GetAlignment(this) != null; }
        }

        /// <summary>Reads the road of the job once for the job open.</summary>
        private void ReadRoad()
        {
            if (m_RoadConnection == DBConnection && m_Vertical != null) return;
            m_RoadConnection = DBConnection;
            m_JobInfo = null;
            m_Vertical = new DbVertical();
            m_PVIPntList = new List<DbPVIPnt>();
            if (DBConnection == null) return;

            using (SqlCeCommand command = DBConnection.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(DBConnection, command);
                command.CommandText = "SELECT StructureType, XSectType FROM JobInfo ORDER BY JobInfoID";
                using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        m_JobInfo = new JobInfo { StructureType = (StructureType)(int)reader["StructureType"], XSectType = (XSectType)(int)reader["XSectType"] };
                    }
                }
            }
            using (SqlCeCommand command = DBConnection.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(DBConnection, command);
                command.CommandText = "SELECT VerticalID FROM Vertical ORDER BY VerticalID";
                using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        m_Vertical = new DbVertical { VerticalID = (int)reader["VerticalID"] };
                    }
                }
            }
            if (m_Vertical.VerticalID == 0) return;
            using (SqlCeCommand command = DBConnection.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(DBConnection, command);
                command.CommandText = "SELECT CumulativeDist, Elevation, VCL FROM PVIPnt WHERE VerticalID = @VerticalID ORDER BY CumulativeDist";
                command.Parameters.Add(new SqlCeParameter("@VerticalID", SqlDbType.Int));
                SqlTool.SetObject(command, "@VerticalID", m_Vertical.VerticalID);
                using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        m_PVIPntList.Add(new DbPVIPnt
                        {
                            CumulativeDist = (double)reader["CumulativeDist"],
                            Elevation = (double)reader["Elevation"],
                            VCL = (double)reader["VCL"],
                        });
                    }
                }
            }
        }
    }
}
