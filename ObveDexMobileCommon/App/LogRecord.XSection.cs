using System.Globalization;

namespace ObveDex.Mobile.App
{
    /// <summary>Log records of the cross-section survey.</summary>
    public partial class LogRecord
    {
        /// <summary>A pole taken from a cross-section point: its width (across) and height.</summary>
        public void LogOutXMeasurePole(double width, double height)
        {
            m_Writer.Write("XMeasurePole", string.Format(CultureInfo.InvariantCulture, "ST {0} | W {1:F4} H {2:F4}", Format(m_Station.InstrumentCoordinate), width, height));
        }
    }
}
