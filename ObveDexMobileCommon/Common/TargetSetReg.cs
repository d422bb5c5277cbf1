namespace ObveDex.Mobile.Common
{
    /// <summary>The current target height (the height of the prism or pole above the point), kept with the program's settings.</summary>
    public static class TargetSetReg
    {
        private const string Key = "TargetSet";
        private const string CurrentName = "Current";

        /// <summary>Keeps the height as the current target height; no value is not kept.</summary>
        public static void WriteCurrent(Distance height)
        {
            if (!height.HasValue) return;
            RegistryMgr.SetString(Key, CurrentName, height.ToString("R"));
        }

        /// <summary>The current target height; 0 when none was kept.</summary>
        public static Distance ReadCurrent()
        {
            double value;
            string text = RegistryMgr.GetString(Key, CurrentName, null);
            if (text != null && double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return 0;
        }
    }
}
