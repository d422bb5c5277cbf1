using System;

namespace ObveDex.Mobile.Common
{
    /// <summary>Angles in radians.</summary>
    public struct Angle
    {
        /// <summary>The same direction within [0, 2π).</summary>
        public static double Normalization(double radians)
        {
            double full = 2 * Math.PI;
            radians %= full;
            return (radians < 0) ? radians + full : radians;
        }
    }
}
