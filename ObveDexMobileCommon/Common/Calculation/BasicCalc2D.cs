using System;

namespace ObveDex.Mobile.Common.Calculation
{
    /// <summary>
    /// Plane calculations. Directions here are mathematical angles: counter-clockwise from east,
    /// whereas the instrument's horizontal angles (HA) turn clockwise from north.
    /// </summary>
    public static class BasicCalc2D
    {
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
    }
}
