using ObveDex.Mobile.App;

namespace ObveDex.Mobile.Common
{
    /// <summary>What a stakeout module works on: the job, the station setup and the target.</summary>
    public class BaseStakeoutData
    {
        public DataCenter DataCenter { get; set; }

        public StationSetup StationSetup { get; set; }

        /// <summary>The station in use: the job's current station while the module runs.</summary>
        public Station Station { get; private set; }

        public SurveyCoordinate TargetCoordinate { get; set; }

        public void InitStation()
        {
            Station = DataCenter.CurrentStation;
        }

        public void ClearStation()
        {
            Station = null;
        }
    }
}
