using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
    /// <summary>A point's code, note, type and source, and comparing points.</summary>
    public partial class SurveyCoordinate
    {
        /// <summary>Where a point came from.</summary>
        public enum DataSourceT
        {
            /// <summary>Typed in by the user.</summary>
            MANUAL,
        }

        /// <summary>A point at N, E, Z, with no name.</summary>
        public SurveyCoordinate(Distance n, Distance e, Distance z)
            : this(new Coordinate(n, e, z))
        {
        }

        /// <summary>A point at N, E, Z with its point type (the job's PointType code), name and code.</summary>
        public SurveyCoordinate(Distance n, Distance e, Distance z, int type, string pointName, string pointCode)
            : this(new Coordinate(n, e, z))
        {
            Type = type;
            PointName = pointName ?? string.Empty;
            PointCode = pointCode;
        }

        /// <summary>The point's code.</summary>
        public string PointCode { get; set; }

        /// <summary>A note on the point.</summary>
        public string Note { get; set; }

        /// <summary>The point's type in the job (PointType); 0 is a user-defined point.</summary>
        public int Type { get; set; }

        /// <summary>Where the point came from.</summary>
        public DataSourceT DataSource { get; set; }

        /// <summary>Whether another point has the same name and the same N, E and Z.</summary>
        public bool Equals(SurveyCoordinate other)
        {
            if (other == null) return false;
            return PointName == other.PointName
                && Coordinate.N == other.Coordinate.N
                && Coordinate.E == other.Coordinate.E
                && Coordinate.Z == other.Coordinate.Z;
        }
    }
}
