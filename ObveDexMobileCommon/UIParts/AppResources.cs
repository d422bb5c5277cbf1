using System.Collections.Generic;
using System.Drawing;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>The icons the pages show.</summary>
    public enum IconType
    {
        TSIcon_Lupe,
        TSIcon_Flexible,
        TSIcon_Fixed,
        LaserPointer_Off,
        LaserPointer_On,
        Battery_0,
        Battery_20,
        Battery_40,
        Battery_60,
        Battery_80,
        Battery_100,
        BatteryEx_0,
        BatteryEx_20,
        BatteryEx_40,
        BatteryEx_60,
        BatteryEx_80,
        BatteryEx_100,
        ReadingWhite,
    }

    /// <summary>
    /// Icons and bitmaps of the program. No art is shipped: each icon is a blank placeholder made here.
    /// </summary>
    public static class AppResources
    {
        private static readonly Dictionary<IconType, Icon> s_Icons = new Dictionary<IconType, Icon>();

        public static Icon LoadIcon(IconType type)
        {
            Icon icon;
            if (!s_Icons.TryGetValue(type, out icon))
            {
                using (Bitmap blank = new Bitmap(16, 16))
                {
                    icon = Icon.FromHandle(blank.GetHicon());
                }
                s_Icons[type] = icon;
            }
            return icon;
        }
    }
}
