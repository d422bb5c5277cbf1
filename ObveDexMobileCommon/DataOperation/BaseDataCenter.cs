using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.DataOperation
{
    /// <summary>What every data center holds: the station in use.</summary>
    public class BaseDataCenter
    {
        public BaseDataCenter()
        {
            CurrentStation = new Station();
        }

        /// <summary>The station set up last in the job.</summary>
        public Station CurrentStation { get; private set; }
    }
}
