using ObveDex.Mobile.App;

namespace ObveDex.Mobile.Common
{
    /// <summary>
    /// One point to stake out: its target, the point measured for it and the observation. The point is
    /// staked out (finished) once it has an observation: TsRawData is null while it is not measured.
    /// </summary>
    public class BaseStakeoutInfo
    {
        public BaseStakeoutInfo(SurveyCoordinate stakeout)
        {
            StakeoutCoordinate = stakeout;
            MeasureCoordinate = new SurveyCoordinate(new Coordinate());
        }

        public SurveyCoordinate StakeoutCoordinate { get; private set; }

        public SurveyCoordinate MeasureCoordinate { get; private set; }

        /// <summary>The observation of the measured point; null while the point is not measured.</summary>
        public TSRawData TsRawData { get; set; }

        /// <summary>Whether the measured point has been recorded.</summary>
        public bool Record { get; set; }

        /// <summary>Whether the point has been measured (it has an observation).</summary>
        public bool IsStakeoutFinished()
        {
            return TsRawData != null;
        }
    }
}
