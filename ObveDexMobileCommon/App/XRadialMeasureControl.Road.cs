/*
 * Reads, adds, updates and deletes the poles hung on measured points in the job's database, and
 * keeps each point's PoleExist in step with its poles. Adding reads the point's chain to number
 * the new pole after the last one, inserts it, takes its new ID and then recomputes PoleExist.
 * Deleting recomputes PoleExist the same way, while updating leaves it alone.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.App
{
    /// <summary>The poles of the points measured on road cross-sections.</summary>
    public static partial class XRadialMeasureControl
    {
        /// <summary>The poles of a measured point, in the order of their chain.</summary>
        public static List<XRadialMeasurePole> GetXRadialMeasurePoleListFromDB(DataCenter dataCenter, int xRadialMeasurePntID)
        {
            List<XRadialMeasurePole> list = new List<XRadialMeasurePole>();
            using (SqlCeCommand command = dataCenter.DBConnection.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(dataCenter.DBConnection, command);
                // ORDER BY PoleNo gives the chain in order, so the last item holds the highest
                // PoleNo, which AddToDBXRadialMeasurePole relies on.
                command.CommandText = "SELECT * FROM XRadialMeasurePole WHERE XRadialMeasurePntID = @PntID ORDER BY PoleNo";
                command.Parameters.Add(new SqlCeParameter("@PntID", SqlDbType.Int));
                SqlTool.SetObject(command, "@PntID", xRadialMeasurePntID);
                using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        list.Add(new XRadialMeasurePole
                        {
                            XRadialMeasurePoleID = (int)reader["XRadialMeasurePoleID"],
                            XRadialMeasurePntID = (int)reader["XRadialMeasurePntID"],
                            PoleNo = (int)reader["PoleNo"],
                            Width = (double)reader["Width"],
                            Height = (double)reader["Height"],
                        });
                    }
                }
            }
            return list;
        }

        /// <summary>Adds a pole at the end of its point's chain (it gets its ID and PoleNo); the point then has poles.</summary>
        public static void AddToDBXRadialMeasurePole(DataCenter dataCenter, XRadialMeasurePole pole)
        {
            List<XRadialMeasurePole> chain = GetXRadialMeasurePoleListFromDB(dataCenter, pole.XRadialMeasurePntID);
            // An empty chain gives 1. Numbers are never renumbered, so after deleting pole 2 of 1,
            // 2, 3 the chain is 1, 3 and a new pole gets 4, still at the end.
            pole.PoleNo = (chain.Count == 0) ? 1 : chain[chain.Count - 1].PoleNo + 1;
            DBConnection connection = dataCenter.DBConnection;
            Execute(connection, "INSERT INTO XRadialMeasurePole (XRadialMeasurePntID, PoleNo, Width, Height) VALUES (@PntID, @PoleNo, @Width, @Height)",
                "@PntID", pole.XRadialMeasurePntID, "@PoleNo", pole.PoleNo, "@Width", pole.Width, "@Height", pole.Height);
            // The identity is read right after the insert on the same connection, so no other
            // insert may come between them.
            pole.XRadialMeasurePoleID = DBEngine.GetLastIndentity(connection);
            // PoleExist is recomputed from the pole table, not simply set to true, so it matches
            // the stored rows.
            SetPoleExist(connection, pole.XRadialMeasurePntID);
        }

        /// <summary>Stores the width and height of a pole.</summary>
        public static void UpdateToDBXRadialMeasurePole(DataCenter dataCenter, XRadialMeasurePole pole)
        {
            // Only Width and Height change; the pole keeps its PoleNo and its point.
            Execute(dataCenter.DBConnection, "UPDATE XRadialMeasurePole SET Width = @Width, Height = @Height WHERE XRadialMeasurePoleID = @PoleID",
                "@Width", pole.Width, "@Height", pole.Height, "@PoleID", pole.XRadialMeasurePoleID);
        }

        /// <summary>Deletes a pole from its chain; a point left without poles has none.</summary>
        public static void DeleteXRadialMeasurePole(DataCenter dataCenter, XRadialMeasurePole pole)
        {
            Execute(dataCenter.DBConnection, "DELETE FROM XRadialMeasurePole WHERE XRadialMeasurePoleID = @PoleID", "@PoleID", pole.XRadialMeasurePoleID);
            // The remaining poles keep their numbers; deleting the last pole of a point makes
            // PoleExist false.
            SetPoleExist(dataCenter.DBConnection, pole.XRadialMeasurePntID);
        }

        /// <summary>Sets a point's PoleExist from whether it has poles.</summary>
        private static void SetPoleExist(DBConnection connection, int xRadialMeasurePntID)
        {
            // One parameter serves both uses of @PntID: the EXISTS test and the row to update.
            Execute(connection, "UPDATE XRadialMeasurePnt SET PoleExist = EXISTS (SELECT 1 FROM XRadialMeasurePole WHERE XRadialMeasurePntID = @PntID) WHERE XRadialMeasurePntID = @PntID",
                "@PntID", xRadialMeasurePntID);
        }
    }
}
