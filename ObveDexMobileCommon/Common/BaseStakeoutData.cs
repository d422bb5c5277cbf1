namespace ObveDex.Mobile.Common
{
    using ObveDex.Mobile.App;
    using ObveDex.Mobile.StationSetup;

    /// <summary>
    /// What a stakeout module works on: the job, the station setup and the target, and the measurement the
    /// stakeout page took last.
    /// </summary>
    public partial class BaseStakeoutData
    {
        public DataCenter DataCenter { get; set; }

        public StationSetup StationSetup { get; set; }

        /// <summary>The station in use: the job's current station (also for a module that does not take it in).</summary>
        public Station Station
        {
            get { return (DataCenter != null) ? DataCenter.CurrentStation : null; }
        }

        public SurveyCoordinate TargetCoordinate { get; set; }

        /// <summary>Whether the stakeout page has taken a measurement the module has not yet used.</summary>
        public bool MeasureOK { get; set; }

        /// <summary>The measurement the stakeout page took last.</summary>
        public TSRawData TSRawData { get; set; }

        /// <summary>Takes in the job's station; Station always is the job's current one, so nothing is kept.</summary>
        public void InitStation()
        {
        }

        /// <summary>Lets the station go; nothing is kept (see InitStation).</summary>
        public void ClearStation()
        {
        }

        /// <summary>
        /// Whether a station is set up; when none is, runs the station setup page and tells whether a
        /// station was set up there.
        /// </summary>
        public bool CheckStationSetup()
        {
            return DataCenter.CurrentStation.SetupDone || StationSetupModule();
        }

        /// <summary>Whether a measurement may go on: a station is set up, when none is after the station setup page.</summary>
        public bool CheckStationSetupDone()
        {
            return CheckStationSetup();
        }

        /// <summary>Runs the station setup page; true when a station was set up (the job's current station changed).</summary>
        public bool StationSetupModule()
        {
            return StationSetupForm.Execute(DataCenter);
        }
    }
}
