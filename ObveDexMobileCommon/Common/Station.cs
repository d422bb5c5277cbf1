using System;

namespace ObveDex.Mobile.Common
{
    /// <summary>
    /// The instrument's station: where it stands (on which point of the job, when it stands on one), its
    /// height and the HA it reads towards the backsight. Until it is set up it stands at 0,0,0 with HA
    /// read as azimuth.
    /// </summary>
    public partial class Station
    {
        public Station()
        {
            ClearSetup();
        }

        /// <summary>Whether the station has been set up (its coordinate given).</summary>
        public bool SetupDone { get; private set; }

        /// <summary>Whether the station has never been set up.</summary>
        public bool IsPureNotSetupDone
        {
            get { return !SetupDone; }
        }

        public Coordinate InstrumentCoordinate { get; private set; }

        public Distance InstrumentHeight { get; private set; }

        public Angle BackSightAngle { get; private set; }

        /// <summary>The name of the job's point the instrument stands on; null when it stands on none.</summary>
        public string PointName { get; private set; }

        public void SetInstrumentCoordinate(Coordinate coordinate)
        {
            InstrumentCoordinate = coordinate;
            SetupDone = true;
        }

        public void SetInstrumentHeight(Distance height)
        {
            InstrumentHeight = height;
        }

        public void SetBackSightAngle(Angle angle)
        {
            BackSightAngle = angle;
        }

        public void SetPointName(string pointName)
        {
            PointName = pointName;
        }

        /// <summary>Back to a station that is not set up.</summary>
        public void ClearSetup()
        {
            SetupDone = false;
            StationID = 0;
            InstrumentCoordinate = new Coordinate(0, 0, 0);
            InstrumentHeight = 0;
            BackSightAngle = 0;
            PointName = null;
        }

        public void Copy(Station source)
        {
            SetupDone = source.SetupDone;
            StationID = source.StationID;
            InstrumentCoordinate = source.InstrumentCoordinate;
            InstrumentHeight = source.InstrumentHeight;
            BackSightAngle = source.BackSightAngle;
            PointName = source.PointName;
        }

        /// <summary>The point an observation hits: HA as azimuth, VA from the zenith, height above the station mark, less the target height.</summary>
        public Coordinate GetTargetCoordinate(TSRawData raw)
        {
            double sd = (double)raw.SlopeDistance, ha = (double)raw.HA, va = (double)raw.VA;
            double hd = sd * Math.Sin(va);
            Coordinate origin = InstrumentCoordinate;
            return new Coordinate((double)origin.N + hd * Math.Cos(ha), (double)origin.E + hd * Math.Sin(ha), origin.Z + InstrumentHeight + sd * Math.Cos(va) - raw.TargetHeight);
        }
    }
}
