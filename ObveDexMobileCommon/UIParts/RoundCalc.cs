using System;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>Comparisons of survey values at the resolution the pages show them (millimetres).</summary>
    public static partial class RoundCalc
    {
        /// <summary>Decimals of a metre kept.</summary>
        private const int Decimals = 3;

        /// <summary>
        /// Whether two points lie at the same plan position: N and E equal once rounded to the
        /// millimetre (an empty value equals only an empty one).
        /// </summary>
        public static bool Equals2D(Coordinate a, Coordinate b)
        {
            return Equals(a.N, b.N) && Equals(a.E, b.E);
        }

        /// <summary>The difference a - b of each of N, E and Z (empty where either is).</summary>
        public static Coordinate Subtract(Coordinate a, Coordinate b)
        {
            return new Coordinate(a.N - b.N, a.E - b.E, a.Z - b.Z);
        }

        private static bool Equals(Distance a, Distance b)
        {
            if (a == Distance.DataEmpty || b == Distance.DataEmpty) return a == b;
            return Math.Round((double)a, Decimals) == Math.Round((double)b, Decimals);
        }
    }
}
