using System;

namespace ObveDex.Mobile.Common.Calculation
{
    /// <summary>A direction and distances: a mathematical direction (counter-clockwise from east), a horizontal and a vertical distance.</summary>
    public class AngleDist
    {
        public AngleDist()
        {
            HaVal = Angle.DataEmpty;
            HdVal = Distance.DataEmpty;
            VdVal = Distance.DataEmpty;
        }

        public Angle HaVal { get; set; }

        public Distance HdVal { get; set; }

        public Distance VdVal { get; set; }
    }

    /// <summary>The point at a direction and distance.</summary>
    public static partial class BasicCalc2D
    {
        /// <summary>
        /// The point reached from a point by going the horizontal distance in the (mathematical) direction
        /// and the vertical distance up (no height when the point or the vertical distance has none).
        /// </summary>
        public static Status GetCoordFromAngDist(Coordinate from, AngleDist angleDist, ref Coordinate result)
        {
            if (!from.N.HasValue || !from.E.HasValue) return Status.InvalidCoordinate;
            if (!angleDist.HaVal.HasValue || !angleDist.HdVal.HasValue) return Status.InvalidParameter;
            double direction = (double)angleDist.HaVal, distance = (double)angleDist.HdVal;
            result = new Coordinate((double)from.N + distance * Math.Sin(direction), (double)from.E + distance * Math.Cos(direction), from.Z + angleDist.VdVal);
            return Status.Normal;
        }
    }
}
