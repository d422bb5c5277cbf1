using System.Drawing;
using System.Windows.Forms;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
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
        public AppInstanceData(DataCenter dataCenter, StationSetup stationSetup)
        {
            DataCenter = dataCenter;
            StationSetup = stationSetup;
        }

        public DataCenter DataCenter { get; private set; }

        public StationSetup StationSetup { get; private set; }
    }

    /// <summary>Identifiers of the main menu's entries.</summary>
    public enum MyMenuDefine
    {
        AngleDistOffsetSO,
    }
}
