using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
    /// <summary>What the cross-section pages measure with: the message of a measuring page, and the air and prism values.</summary>
    internal static class BaseMeasure
    {
        private const string Key = "MeasurePrm";

        /// <summary>The measuring page's message for the point to sight.</summary>
        public static string MeasureMessage(string point)
        {
            return string.IsNullOrEmpty(point) ? "Sight the point and press MSR." : "Sight " + point + " and press MSR.";
        }

        /// <summary>The temperature (°C), air pressure (hPa) and prism constant (m) set for measuring.</summary>
        public static void ReadTempPressPrm(ref Temperature temperature, ref Pressure pressure, ref Distance prismConstant)
        {
            temperature = (Temperature)(int)RegistryMgr.GetValue(Key, "Temperature", 15);
            pressure = (Pressure)(int)RegistryMgr.GetValue(Key, "Pressure", 1013);
            prismConstant = (int)RegistryMgr.GetValue(Key, "PrismConstant", 0) / 1000.0;
        }
    }
}
