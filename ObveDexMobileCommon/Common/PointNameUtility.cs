using System;
using System.Globalization;

namespace ObveDex.Mobile.Common
{
    /// <summary>Point names.</summary>
    public static class PointNameUtility
    {
        /// <summary>
        /// The next name: the number at the end goes up by one, keeping its leading zeros
        /// (P9 → P10, A009 → A010); a name without one gets 1 appended.
        /// </summary>
        public static string IncrementPointName(string name)
        {
            int start = name.Length;
            while (start > 0 && char.IsDigit(name[start - 1])) start--;
            if (start == name.Length) return name + "1";
            string digits = name.Substring(start);
            string next = (decimal.Parse(digits, CultureInfo.InvariantCulture) + 1).ToString(CultureInfo.InvariantCulture);
            return name.Substring(0, start) + next.PadLeft(digits.Length, '0');
        }

        /// <summary>The first name after the name (each the increment of the one before) that is not taken.</summary>
        public static string NextFreePointName(string name, Predicate<string> taken)
        {
            string next = IncrementPointName(name ?? string.Empty);
            while (taken(next)) next = IncrementPointName(next);
            return next;
        }
    }
}
