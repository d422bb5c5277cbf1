using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// A named point. A point read from the job keeps its CoordID there; any other point has CoordID 0.
    /// </summary>
    public partial class SurveyCoordinate
    {
        /// <summary>An empty point: no name, no coordinate.</summary>
        public SurveyCoordinate()
            : this(new Coordinate())
        {
        }

        public SurveyCoordinate(Coordinate coordinate)
        {
            PointName = string.Empty;
            Coordinate = coordinate;
        }

        /// <summary>A copy of the point, with its CoordID.</summary>
        public SurveyCoordinate(SurveyCoordinate source)
        {
            CoordID = source.CoordID;
            PointName = source.PointName;
            Coordinate = source.Coordinate;
        }

        /// <summary>The point's ID in the job; 0 when it is not a point of the job.</summary>
        public int CoordID { get; internal set; }

        public string PointName { get; set; }

        public Coordinate Coordinate { get; set; }

        /// <summary>Makes the point empty: no name, no coordinate, not a point of the job.</summary>
        public void Empty()
        {
            CoordID = 0;
            PointName = string.Empty;
            Coordinate = new Coordinate();
        }

        /// <summary>Whether the point has a position in plan (both N and E).</summary>
        public bool IsExist2D()
        {
            return Coordinate.N.HasValue && Coordinate.E.HasValue;
        }

        /// <summary>Whether the point has a position in 3D (N, E and Z).</summary>
        public bool IsExist3D()
        {
            return IsExist2D() && Coordinate.Z.HasValue;
        }
    }
}
