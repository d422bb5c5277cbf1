using System;

namespace ObveDex.Mobile.Common.Calculation
{
    /// <summary>
    /// Plane calculations. Directions here are mathematical angles: counter-clockwise from east,
    /// whereas the instrument's horizontal angles (HA) turn clockwise from north.
    /// </summary>
    public static partial class BasicCalc2D
    {
        /// <summary>The outcome of a calculation.</summary>
        public enum Status
        {
            Succeeded,

            /// <summary>The two points that give the direction lie at the same plan position.</summary>
            SameCoordinate,

            /// <summary>A length, width or height has no value.</summary>
            InvalidParameter,

            /// <summary>A point lacks a value the calculation needs.</summary>
            InvalidCoordinate,

            /// <summary>As Succeeded.</summary>
            Normal = Succeeded,
        }

        /// <summary>Turns an HA into a mathematical direction, or a mathematical direction into an HA.</summary>
        public static Angle TurnHAngle(Angle angle)
        {
            return ((Angle)(Math.PI / 2) - angle).Normalization();
        }

        /// <summary>
        /// The point reached from the origin by going length along the direction and width to its
        /// right, and height up.
        /// </summary>
        public static void GetCoordFromOffset(Coordinate origin, Angle direction, Distance length, Distance width, Distance height, ref Coordinate result)
        {
            double cos = Math.Cos((double)direction), sin = Math.Sin((double)direction);
            double l = (double)length, w = (double)width;
            result = new Coordinate((double)origin.N + l * sin - w * cos, (double)origin.E + l * cos + w * sin, origin.Z + height);
        }

        /// <summary>
        /// The point reached from refPoint by going length towards dirPoint and width to the right of that
        /// line (negative: to the left). Its height, when height has a value, is height above the line from
        /// refPoint to dirPoint at that length (the line's heights taken from the two points); otherwise it
        /// has no height.
        /// </summary>
        public static Status GetCoordFromOffset(Coordinate refPoint, Coordinate dirPoint, Distance length, Distance width, Distance height, out Coordinate result)
        {
            result = new Coordinate();
            if (!refPoint.N.HasValue || !refPoint.E.HasValue || !dirPoint.N.HasValue || !dirPoint.E.HasValue) return Status.InvalidCoordinate;
            if (!length.HasValue || !width.HasValue) return Status.InvalidParameter;
            double lineLength = (double)refPoint.CalcHorizontalDistance(dirPoint);
            if (Math.Round(lineLength, 3) == 0) return Status.SameCoordinate;

            Distance z = Distance.DataEmpty;
            if (height.HasValue)
            {
                if (!refPoint.Z.HasValue || !dirPoint.Z.HasValue) return Status.InvalidCoordinate;
                z = refPoint.Z + (dirPoint.Z - refPoint.Z) * ((double)length / lineLength) + height;
            }
            Angle direction = Math.Atan2((double)dirPoint.N - (double)refPoint.N, (double)dirPoint.E - (double)refPoint.E);
            GetCoordFromOffset(new Coordinate(refPoint.N, refPoint.E, z), direction, length, width, 0, ref result);
            return Status.Succeeded;
        }
    }
}
