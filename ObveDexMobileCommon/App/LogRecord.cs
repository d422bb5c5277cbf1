using System;
using System.Globalization;
using System.Text;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
    /// <summary>The kinds of header records.</summary>
    public enum TagNo
    {
        StakeoutOffset,
        MsrXSection,
        MsrCoord,
    }

    /// <summary>The attributes a header record holds.</summary>
    public enum AtrNo
    {
        /// <summary>How the coordinates were got.</summary>
        ComputeLicense,
        Length,
        Width,
        BsPntZ,
        CumulativeDist,
        CenterName,
    }

    /// <summary>
    /// Puts survey records into the log: what was staked out, from which station, and how far off. A
    /// header record (the values a series of records shares) is made between LogStart and LogEnd.
    /// </summary>
    public partial class LogRecord
    {
        private readonly LogWriter m_Writer;
        private readonly Station m_Station;
        private TagNo m_Tag;
        private StringBuilder m_Header;

        public LogRecord(LogWriter writer, Station station)
        {
            m_Writer = writer;
            m_Station = station;
        }

        /// <summary>Begins a header record of a kind.</summary>
        public void LogStart(TagNo tag)
        {
            m_Tag = tag;
            m_Header = new StringBuilder("ST " + Format(m_Station.InstrumentCoordinate));
        }

        public void LogOutAtrb(AtrNo attribute, int value)
        {
            LogOutValue(attribute, value);
        }

        /// <summary>The first point of a line; with its height or without.</summary>
        public void LogOutCoordP1(SurveyCoordinate coord, bool withHeight)
        {
            LogOutCoord("P1", coord, withHeight);
        }

        /// <summary>The second point of a line; with its height or without.</summary>
        public void LogOutCoordP2(SurveyCoordinate coord, bool withHeight)
        {
            LogOutCoord("P2", coord, withHeight);
        }

        public void LogOutValue<T>(AtrNo attribute, T value)
        {
            object boxed = value;
            string text = (boxed is Distance) ? ((Distance)boxed).ToString("M4") : Convert.ToString(value, CultureInfo.InvariantCulture);
            m_Header.Append(" | ").Append(attribute).Append(' ').Append(text);
        }

        /// <summary>The azimuth (degrees clockwise from north) from one point to another.</summary>
        public void LogOutAzFrom2Pt(SurveyCoordinate from, SurveyCoordinate to)
        {
            m_Header.Append(" | AZ ").Append(from.Coordinate.CalcAzimuth(to.Coordinate).ToDegrees());
        }

        /// <summary>Writes the header record begun by LogStart.</summary>
        public void LogEnd()
        {
            m_Writer.Write(m_Tag.ToString(), m_Header.ToString());
            m_Header = null;
        }

        /// <summary>
        /// An offset stakeout: the point, observation, measured point and their differences, the
        /// reference point of the offset (P2 or P1) and the measured height above it.
        /// </summary>
        public void LogChildStkOffset(SurveyCoordinate stakeout, TSRawData raw, SurveyCoordinate measured, bool fromP2, Distance heightFromReference)
        {
            LogChildStk("StkOffset", stakeout, raw, measured, " | REF " + (fromP2 ? "P2" : "P1") + " dZ " + heightFromReference.ToString("M4"));
        }

        /// <summary>An angle/distance stakeout: target, observation, measured point and their differences.</summary>
        public void LogChildStkAngldstn(SurveyCoordinate stakeout, TSRawData raw, SurveyCoordinate measured)
        {
            LogChildStk("StkAngldstn", stakeout, raw, measured, string.Empty);
        }

        /// <summary>A coordinate stakeout: the design point, observation, measured point and their differences.</summary>
        public void LogChildStkCoord(SurveyCoordinate design, TSRawData raw, SurveyCoordinate measured)
        {
            LogChildStk("StkCoord", design, raw, measured, string.Empty);
        }

        private void LogOutCoord(string label, SurveyCoordinate coord, bool withHeight)
        {
            Coordinate c = coord.Coordinate;
            m_Header.Append(" | ").Append(label).Append(' ').Append(coord.PointName).Append(' ')
                .Append(withHeight ? Format(c) : c.N.ToString("M4") + "," + c.E.ToString("M4"));
        }

        private void LogChildStk(string kind, SurveyCoordinate stakeout, TSRawData raw, SurveyCoordinate measured, string more)
        {
            Coordinate t = stakeout.Coordinate, m = measured.Coordinate;
            m_Writer.Write(kind, string.Format(CultureInfo.InvariantCulture,
                "ST {0} | SO {1} {2} | HA {3} VA {4} SD {5} | PT {6} {7} | dN {8} dE {9} dZ {10}",
                Format(m_Station.InstrumentCoordinate), stakeout.PointName, Format(t),
                raw.HA.ToDegrees(), raw.VA.ToDegrees(), raw.SlopeDistance.ToString("M4"),
                measured.PointName, Format(m),
                (m.N - t.N).ToString("M4"), (m.E - t.E).ToString("M4"), (m.Z - t.Z).ToString("M4")) + more);
        }

        private static string Format(Coordinate c)
        {
            return c.N.ToString("M4") + "," + c.E.ToString("M4") + "," + c.Z.ToString("M4");
        }
    }
}
