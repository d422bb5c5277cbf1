namespace ObveDex.Mobile.Common
{
    using ObveDex.Mobile.App;
    using ObveDex.Mobile.StationSetup;

    /// <summary>
    /// The program's station setup, shared by the modules: it sets up the instrument's station in the
    /// program's job through the station setup page.
    /// </summary>
    public class StationSetup
    {
        /// <summary>The program's data, whose job and current station a setup changes (AppInstanceData sets it).</summary>
        public DataCenter DataCenter { get; set; }

        /// <summary>Whether the station's coordinates have been checked in this run of a module (a module clears it on entry).</summary>
        public bool CoordCheckDone { get; set; }

        /// <summary>The station in use: the job's current station.</summary>
        public Station Station
        {
            get { return DataCenter.CurrentStation; }
        }

        /// <summary>
        /// Whether a station is set up; when none is, runs the station setup page and tells whether a
        /// station was set up there.
        /// </summary>
        public bool CheckStationSetup()
        {
            return DataCenter != null && (DataCenter.CurrentStation.SetupDone || StationSetupForm.Execute(DataCenter));
        }

        /// <summary>
        /// The station setup of the CAD view's TS button: runs the station setup page, whether a station is
        /// set up or not; true when a station was set up.
        /// </summary>
        public bool CheckStationSetupModule()
        {
            return DataCenter != null && StationSetupForm.Execute(DataCenter);
        }
    }
}
