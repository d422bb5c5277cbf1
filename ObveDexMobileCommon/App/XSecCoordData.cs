using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>What the cross-section survey by coordinates works on: the job, the station setup and its list page.</summary>
    public class XSecCoordData
    {
        public DataCenter DataCenter { get; set; }

        public Common.StationSetup StationSetup { get; set; }

        /// <summary>The list page the measuring page goes back to.</summary>
        public BaseFormPageManage PageForm { get; set; }
    }

    /// <summary>The settings of the cross-section measuring: the start of the names of the points measured.</summary>
    public class XSecCoordMeasurePrmIO
    {
        private const string RegKey = @"App\XSecCoordMeasure";
        private const string RegAddString = "AddString";

        public XSecCoordMeasurePrmIO()
        {
            AddString = string.Empty;
        }

        /// <summary>The start of the names of the points measured (the number follows).</summary>
        public string AddString { get; set; }

        public void Read()
        {
            AddString = Common.RegistryMgr.GetString(RegKey, RegAddString, string.Empty);
        }

        public void Write()
        {
            Common.RegistryMgr.SetString(RegKey, RegAddString, AddString ?? string.Empty);
        }
    }
}
