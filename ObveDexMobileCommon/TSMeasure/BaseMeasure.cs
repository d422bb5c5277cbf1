using ObveDex.Mobile.Common;
using ObveDex.Mobile.Communications;

namespace ObveDex.Mobile.TSMeasure
{
    /// <summary>Measurements with the instrument.</summary>
    public static partial class BaseMeasure
    {
        /// <summary>The observation of the instrument's last distance measurement: HA, VA and slope distance.</summary>
        public static TSRawData GetTSRawData(TSControl tsControl)
        {
            TSControl.TMeasureDistData data = tsControl.MeasureDistData;
            TSRawData raw = new TSRawData();
            raw.HA = data.HA;
            raw.VA = data.VA;
            raw.SlopeDistance = data.SD;
            return raw;
        }
    }
}
