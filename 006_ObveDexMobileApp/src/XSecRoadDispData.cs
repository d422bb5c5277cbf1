using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// A row of the road cross-section's list: a point measured on the section (XRadialMeasurePnt) or one
    /// of the poles chained to it (XRadialMeasurePole), with its name, distance across (right positive)
    /// and height, and where it lies (XSecCoordinate: for a point, the job's point). The poles of a chain
    /// going left are listed before their point, outermost first (IsReverse); those going right after it.
    /// </summary>
    internal class XSecRoadDispData
    {
        /// <summary>The point of the row; null on a pole row.</summary>
        public XRadialMeasurePnt XRadialMeasurePnt { get; set; }

        /// <summary>The pole of the row; null on a point row.</summary>
        public XRadialMeasurePole XRadialMeasurePole { get; set; }

        /// <summary>Whether the chain of poles of the row's point goes left (listed before the point).</summary>
        public bool IsReverse { get; set; }

        /// <summary>Where the row lies: the job's point (with its CoordID) for a point, the end of the pole (CoordID 0) for a pole.</summary>
        public SurveyCoordinate XSecCoordinate { get; set; }

        public string Name { get; set; }

        /// <summary>The distance across from the centre line (right positive).</summary>
        public Distance CLLength { get; set; }

        public Distance Height { get; set; }
    }
}
