using System;
using System.Globalization;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
    /// <summary>Puts survey records into the log: what was staked out, from which station, and how far off.</summary>
    public class LogRecord
    {
        private readonly LogWriter m_Writer;
        private readonly Station m_Station;

        public LogRecord(LogWriter writer, Station station)
        {
            m_Writer = writer;
            m_Station = station;
        }

        /// <summary>An angle/distance stakeout: target, observation, measured point and their differences.</summary>
        public void LogChildStkAngldstn(SurveyCoordinate stakeout, TSRawData raw, SurveyCoordinate measured)
        {
            LogChildStk("StkAngldstn", stakeout, raw, measured);
        }

        /// <summary>A coordinate stakeout: the design point, observation, measured point and their differences.</summary>
        public void LogChildStkCoord(SurveyCoordinate design, TSRawData raw, SurveyCoordinate measured)
        {
            LogChildStk("StkCoord", design, raw, measured);
        }

        private void LogChildStk(string kind, SurveyCoordinate stakeout, TSRawData raw, SurveyCoordinate measured)
        {
            Coordinate t = stakeout.Coordinate, m = measured.Coordinate;
            m_Writer.Write(kind, string.Format(CultureInfo.InvariantCulture,
                "ST {0} | SO {1} {2} | HA {3:F4} VA {4:F4} SD {5} | PT {6} {7} | dN {8} dE {9} dZ {10}",
                Format(m_Station.InstrumentCoordinate), stakeout.PointName, Format(t),
                Degrees(raw.HA), Degrees(raw.VA), raw.SlopeDistance.ToString("M4"),
                measured.PointName, Format(m),
                (m.N - t.N).ToString("M4"), (m.E - t.E).ToString("M4"), (m.Z - t.Z).ToString("M4")));
        }

        private static string Format(Coordinate c)
        {
            return c.N.ToString("M4") + "," + c.E.ToString("M4") + "," + c.Z.ToString("M4");
        }

        private static double Degrees(Angle angle)
        {
            return (double)angle * 180 / Math.PI;
        }
    }
}
