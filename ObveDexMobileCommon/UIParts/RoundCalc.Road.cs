using System;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>Comparisons of distances at the millimetre.</summary>
    public static partial class RoundCalc
    {
        /// <summary>The difference a - b rounded to the millimetre; empty when either is.</summary>
        public static Distance Subtract(Distance a, Distance b)
        {
            if (!a.HasValue || !b.HasValue) return Distance.DataEmpty;
            return Math.Round((double)a - (double)b, Decimals);
        }

        /// <summary>-1, 0 or 1 as a is less than, equal to or greater than b once rounded to the millimetre; an empty distance comes before any value.</summary>
        public static int Compare(Distance a, Distance b)
        {
            if (!a.HasValue || !b.HasValue) return a.HasValue.CompareTo(b.HasValue);
            return Math.Round((double)a, Decimals).CompareTo(Math.Round((double)b, Decimals));
        }
    }
}
