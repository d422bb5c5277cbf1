namespace ObveDex.Mobile.App
{
    /// <summary>The points of a job.</summary>
    public class CoordinateControl
    {
        /// <summary>What a recorded point was staked out by.</summary>
        public enum StakeoutType
        {
            PlatformStakeout,
        }
    }
}
