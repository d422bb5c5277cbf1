using System;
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

    /// <summary>The bitmaps the pages show.</summary>
    public enum BitMapType
    {
        MSR_HandS,
    }

    /// <summary>
    /// Icons and bitmaps of the program. No art is shipped: each icon and bitmap is a blank placeholder
    /// made here. The menu icons have their own IconType, nested here.
    /// </summary>
    public static class AppResources
    {
        /// <summary>The icons of the menu entries.</summary>
        public enum IconType
        {
            MenuAnglDist,
        }

        private static readonly Dictionary<Enum, Icon> s_Icons = new Dictionary<Enum, Icon>();
        private static readonly Dictionary<BitMapType, Bitmap> s_BitMaps = new Dictionary<BitMapType, Bitmap>();

        /// <summary>An icon of the pages.</summary>
        public static Icon LoadIcon(ObveDex.Mobile.UIParts.IconType type)
        {
            return LoadBlankIcon(type);
        }

        /// <summary>A menu entry's icon.</summary>
        public static Icon LoadIcon(IconType type)
        {
            return LoadBlankIcon(type);
        }

        /// <summary>A picture of the pages (64 x 64).</summary>
        public static Bitmap LoadBitMap(BitMapType type)
        {
            Bitmap bitmap;
            if (!s_BitMaps.TryGetValue(type, out bitmap))
            {
                bitmap = new Bitmap(64, 64);
                s_BitMaps[type] = bitmap;
            }
            return bitmap;
        }

        private static Icon LoadBlankIcon(Enum type)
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
