namespace ObveDex.Mobile.Common
{
    using ObveDex.Mobile.App;
    using System.Windows.Forms;
    using ObveDex.Mobile.StationSetup;
    using ObveDex.Mobile.UIParts;

    /// <summary>
    /// The program's station setup, shared by the modules: it sets up the instrument's station in the
    /// program's job through the station setup page.
    /// </summary>
    public partial class StationSetup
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
        /// Whether a station is set up for a survey in the dimension (in 3D the station needs a height);
        /// when not, the user is told so and false is returned.
        /// </summary>
        public bool CheckStationSetup(Dimention dimention)
        {
            Station station = (DataCenter != null) ? DataCenter.CurrentStation : null;
            if (station == null || !station.SetupDone)
            {
                MesBox.Show("The station is not set up. Set up the station first.", MessageBoxIcon.Warning);
                return false;
            }
            if (dimention == Dimention.DimentionD3 && !station.InstrumentCoordinate.Z.HasValue)
            {
                MesBox.Show("The station has no height: a 3D survey needs one.", MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>Runs the station setup page; true when a station was set up.</summary>
        public bool StationSetupModule()
        {
            return CheckStationSetupModule();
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
