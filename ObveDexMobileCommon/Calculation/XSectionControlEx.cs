using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.Calculation
{
    using ObveDex.Mobile.App;

    /// <summary>The design cross-sections of the job's road (its XSect and XSectPnt tables).</summary>
    public static class XSectionControlEx
    {
        /// <summary>Cumulative distances closer than this (metres) are the same.</summary>
        private const double Tolerance = 0.0005;

        /// <summary>
        /// Fills a cross-section with the job's design section of a kind at a cumulative distance: the
        /// section given there, or between two sections with the same point codes the section interpolated
        /// along the road (named as the one before). False, with the section left without points, when
        /// there is neither.
        /// </summary>
        public static bool CalcXSection(DataCenter dataCenter, Distance cumulativeDist, XSection xSection, XSectType type)
        {
            xSection.Name = string.Empty;
            xSection.CumulativeDist = cumulativeDist;
            xSection.ComposedPoints.Clear();
            if (dataCenter == null || dataCenter.DBConnection == null || !cumulativeDist.HasValue) return false;

            double cumulative = (double)cumulativeDist;
            XSection before = null, after = null;
            foreach (XSection section in ReadSections(dataCenter.DBConnection, type))
            {
                double at = (double)section.CumulativeDist;
                if (Math.Abs(at - cumulative) < Tolerance)
                {
                    Copy(section, xSection, 0, section);
                    return true;
                }
                if (at < cumulative) before = section;
                else if (after == null) after = section;
            }
            if (before == null || after == null || !SameCodes(before, after)) return false;

            double ratio = (cumulative - (double)before.CumulativeDist) / ((double)after.CumulativeDist - (double)before.CumulativeDist);
            Copy(before, xSection, ratio, after);
            xSection.CumulativeDist = cumulativeDist;
            return true;
        }

        /// <summary>The elevation of a cross-section at a distance across (between its points); empty outside them.</summary>
        public static Distance GetHeight(XSection xSection, Distance clLength)
        {
            if (xSection == null || !clLength.HasValue) return Distance.DataEmpty;
            List<ComposedPoint> points = new List<ComposedPoint>(xSection.ComposedPoints);
            points.Sort((a, b) => a.CLLength.CompareTo(b.CLLength));
            double x = (double)clLength;
            for (int i = 0; i + 1 < points.Count; i++)
            {
                ComposedPoint a = points[i], b = points[i + 1];
                if (x < a.CLLength - 1e-9 || x > b.CLLength + 1e-9) continue;
                if (b.CLLength - a.CLLength < 1e-9) return a.Height;
                return a.Height + (b.Height - a.Height) * (x - a.CLLength) / (b.CLLength - a.CLLength);
            }
            if (points.Count == 1 && Math.Abs(points[0].CLLength - x) < 1e-9) return points[0].Height;
            return Distance.DataEmpty;
        }

        /// <summary>Copies the points of a section into another, each moved the ratio of the way to the same point of a second section.</summary>
        private static void Copy(XSection from, XSection to, double ratio, XSection towards)
        {
            to.Name = from.Name;
            to.CumulativeDist = from.CumulativeDist;
            for (int i = 0; i < from.ComposedPoints.Count; i++)
            {
                ComposedPoint a = from.ComposedPoints[i], b = towards.ComposedPoints[i];
                to.ComposedPoints.Add(new ComposedPoint
                {
                    Code = a.Code,
                    LocationType = a.LocationType,
                    CLLength = a.CLLength + (b.CLLength - a.CLLength) * ratio,
                    Height = a.Height + (b.Height - a.Height) * ratio,
                });
            }
        }

        private static bool SameCodes(XSection a, XSection b)
        {
            if (a.ComposedPoints.Count != b.ComposedPoints.Count) return false;
            for (int i = 0; i < a.ComposedPoints.Count; i++)
            {
                if (a.ComposedPoints[i].Code != b.ComposedPoints[i].Code) return false;
            }
            return true;
        }

        /// <summary>The job's design sections of a kind, in the order of their cumulative distance, each with its points from left to right.</summary>
        private static List<XSection> ReadSections(DBConnection connection, XSectType type)
        {
            List<XSection> sections = new List<XSection>();
            Dictionary<int, XSection> byID = new Dictionary<int, XSection>();
            using (SqlCeCommand command = connection.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(connection, command);
                command.CommandText = "SELECT XSectID, CumulativeDist, Name FROM XSect WHERE XSectType = @XSectType ORDER BY CumulativeDist";
                command.Parameters.Add(new SqlCeParameter("@XSectType", SqlDbType.Int));
                SqlTool.SetObject(command, "@XSectType", (int)type);
                using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        XSection section = new XSection { Name = (reader["Name"] as string) ?? string.Empty, CumulativeDist = (double)reader["CumulativeDist"] };
                        sections.Add(section);
                        byID.Add((int)reader["XSectID"], section);
                    }
                }
            }
            using (SqlCeCommand command = connection.SqlConnection.CreateCommand())
            {
                SqlTool.SetTransaction(connection, command);
                command.CommandText = "SELECT XSectID, Code, CLLength, Height, LocationType FROM XSectPnt ORDER BY XSectID, CLLength";
                using (SqlCeDataReader reader = SqlCeCommandTool.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        XSection section;
                        if (!byID.TryGetValue((int)reader["XSectID"], out section)) continue;
                        section.ComposedPoints.Add(new ComposedPoint
                        {
                            Code = (reader["Code"] as string) ?? string.Empty,
                            CLLength = (double)reader["CLLength"],
                            Height = (double)reader["Height"],
                            LocationType = (LocationType)(int)reader["LocationType"],
                        });
                    }
                }
            }
            return sections;
        }
    }
}
