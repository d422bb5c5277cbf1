using ObveDex.Mobile.App;

namespace ObveDex.Mobile.Common
{
    /// <summary>One point to stake out: its target, the point measured for it and the observation.</summary>
    public class BaseStakeoutInfo
    {
        public BaseStakeoutInfo(SurveyCoordinate stakeout)
        {
            StakeoutCoordinate = stakeout;
            MeasureCoordinate = new SurveyCoordinate(new Coordinate());
            TsRawData = new TSRawData();
        }

        public SurveyCoordinate StakeoutCoordinate { get; private set; }

        public SurveyCoordinate MeasureCoordinate { get; private set; }

        public TSRawData TsRawData { get; set; }

        /// <summary>Whether the measured point has been recorded.</summary>
        public bool Record { get; set; }
    }
}
