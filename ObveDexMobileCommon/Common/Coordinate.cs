using System;

namespace ObveDex.Mobile.Common
{
    /// <summary>A point: northing, easting and height, each a Distance that may be empty.</summary>
    public partial struct Coordinate
    {
        public Coordinate(Distance n, Distance e, Distance z)
            : this()
        {
            N = n;
            E = e;
            Z = z;
        }

        /// <summary>A point in plan: no height.</summary>
        public Coordinate(Distance n, Distance e)
            : this(n, e, Distance.DataEmpty)
        {
        }

        public Distance N { get; set; }

        public Distance E { get; set; }

        public Distance Z { get; set; }

        /// <summary>The distance in plan (N, E) to another point; empty when either lacks N or E.</summary>
        public Distance CalcHorizontalDistance(Coordinate other)
        {
            if (!N.HasValue || !E.HasValue || !other.N.HasValue || !other.E.HasValue) return Distance.DataEmpty;
            double dN = (double)other.N - (double)N, dE = (double)other.E - (double)E;
            return Math.Sqrt(dN * dN + dE * dE);
        }

        /// <summary>The direction in plan to another point: clockwise from north, within [0, 2π).</summary>
        public Angle CalcAzimuth(Coordinate other)
        {
            return Angle.Normalization(Math.Atan2((double)other.E - (double)E, (double)other.N - (double)N));
        }
    }
}
