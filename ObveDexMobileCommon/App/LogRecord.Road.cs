using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
    /// <summary>Points in the log records of the road cross-section survey.</summary>
    public partial class LogRecord
    {
        /// <summary>A named point of the record being made, with its height.</summary>
        public void LogOutCoord(string name, Coordinate coord)
        {
            m_Header.Append(" | PT ").Append(name).Append(' ').Append(Format(coord));
        }
    }
}
