using System.Drawing;
using System.Windows.Forms;

namespace ObveDex.Mobile.App
{
    using ObveDex.Mobile.Common;

    /// <summary>A module of the menu program: the menu items it offers.</summary>
    public class RootModule
    {
        public AppMenuItem[] AppMenu { get; set; }
    }

    /// <summary>One entry of the main menu: what it shows, and what choosing it runs.</summary>
    public class AppMenuItem
    {
        /// <summary>Runs the entry; the sender is the program's AppInstanceData.</summary>
        public delegate DialogResult ExecFunction(object sender);

        public Icon LargeIcon { get; set; }

        public string Title { get; set; }

        /// <summary>The entry's identifier.</summary>
        public string MenuItemString { get; set; }

        public ExecFunction ExecFunc { get; set; }

        /// <summary>Entries shown under this one.</summary>
        public AppMenuItem[] ChildMenu { get; set; }

        public string HelpContents { get; set; }
    }

    /// <summary>What the menu program hands to each module it runs.</summary>
    public class AppInstanceData
    {
        /// <summary>The program's data and station setup; the station setup works on that data.</summary>
        public AppInstanceData(DataCenter dataCenter, StationSetup stationSetup)
        {
            DataCenter = dataCenter;
            StationSetup = stationSetup;
            stationSetup.DataCenter = dataCenter;
        }

        public DataCenter DataCenter { get; private set; }

        public StationSetup StationSetup { get; private set; }
    }

    /// <summary>Identifiers of the main menu's entries.</summary>
    public enum MyMenuDefine
    {
        AngleDistOffsetSO,
        MENU_STAKEOUT_COORD,
        MENU_STAKEOUT_COORD_POINT,
        MENU_STAKEOUT_COORD_LIST,
        MainIndex92,
        MenuItem_Survey_3DA,
        MenuItem_Survey_4aSk,
        MenuItem_Survey_4aRd,
        MenuItem_Survey_4aWH,
    }
}
