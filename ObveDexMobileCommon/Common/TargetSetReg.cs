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
            if (height.HasValue) RegistryDistance.SetValue(Key, CurrentName, height);
        }

        /// <summary>The current target height; 0 when none was kept.</summary>
        public static Distance ReadCurrent()
        {
            return RegistryDistance.GetValue(Key, CurrentName, 0);
        }
    }
}
