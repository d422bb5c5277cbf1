using System.Globalization;

namespace ObveDex.Mobile.Common
{
    /// <summary>
    /// Distance settings, kept with the program's settings (RegistryMgr) as text in metres; no value is
    /// kept as an empty text.
    /// </summary>
    public static class RegistryDistance
    {
        /// <summary>A distance setting, or the default when it was never written (or is no number).</summary>
        public static Distance GetValue(string subKey, string name, Distance defaultValue)
        {
            string text = RegistryMgr.GetString(subKey, name, null);
            if (text == null) return defaultValue;
            if (text.Length == 0) return Distance.DataEmpty;
            double metres;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out metres) ? metres : defaultValue;
        }

        /// <summary>Writes a distance setting, creating its key when new.</summary>
        public static void SetValue(string subKey, string name, Distance value)
        {
            RegistryMgr.SetString(subKey, name, value.HasValue ? ((double)value).ToString("R", CultureInfo.InvariantCulture) : string.Empty);
        }
    }
}
