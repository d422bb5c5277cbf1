namespace ObveDex.Mobile.Common
{
    /// <summary>
    /// The stakeout settings, kept with the program's settings: the tolerance, how far in plan a measured
    /// point may lie from its target and still count as staked out.
    /// </summary>
    public class StakeoutPrmIO
    {
        private const string RegKey = "Settings\\Stakeout";
        private const string RegTolerance = "Tolerance";

        /// <summary>The tolerance when none was ever set: 10 mm.</summary>
        private const double DefaultTolerance = 0.010;

        public StakeoutPrmIO()
        {
            Tolerance = DefaultTolerance;
        }

        /// <summary>How far in plan a measured point may lie from its target and still count as staked out.</summary>
        public Distance Tolerance { get; set; }

        public void Read()
        {
            Tolerance = RegistryDistance.GetValue(RegKey, RegTolerance, DefaultTolerance);
        }

        public void Write()
        {
            RegistryDistance.SetValue(RegKey, RegTolerance, Tolerance);
        }
    }
}
