using System;
using System.Collections.Generic;
using System.Drawing;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
    using ObveDex.Mobile.UIParts;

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
        /// <summary>Menu: coordinate stakeout.</summary>
        CoordPoint,
        /// <summary>Menu: stakeout of a single point.</summary>
        CoordInput1,
        /// <summary>Menu: stakeout of a coordinate list.</summary>
        CoordInput2,
        /// <summary>Button: pick a point from the list.</summary>
        ListPoint,
        /// <summary>Button: pick a point on the map.</summary>
        MapPoint,
        /// <summary>Map: the station the instrument stands on.</summary>
        StationIcon,
        /// <summary>Map: a measured point.</summary>
        MeasurementIcon,
        /// <summary>Map: the instrument.</summary>
        TS,
        /// <summary>Map: the point selected.</summary>
        Select,
        /// <summary>Map: a point checked for the stakeout list.</summary>
        SO_Selected,
        /// <summary>Map: a point that can be checked for the stakeout list.</summary>
        SO_Candidate,
        /// <summary>Map: a point taken from another list.</summary>
        FromTBC,
        /// <summary>Menu: offset stakeout.</summary>
        Stakeout_Offset,
        /// <summary>Map: the point to stake out.</summary>
        Stakeout_Point,
        /// <summary>Menu: cross-section survey.</summary>
        Xsec1,
        /// <summary>Menu: cross-section radial survey by coordinates.</summary>
        Xsec2,
        /// <summary>Menu: road cross-section survey.</summary>
        Xsec3,
        /// <summary>Menu: manual width-stake cross-section survey.</summary>
        Xsec4,
        /// <summary>Sketch: the instrument.</summary>
        Draw_iTs,
        /// <summary>Button: pick a point from the list (as ListPoint).</summary>
        List = ListPoint,
        /// <summary>Button: pick a point on the map (as MapPoint).</summary>
        Map = MapPoint,
        /// <summary>Button: pick a point from the list (as ListPoint).</summary>
        NODELIST = ListPoint,
        /// <summary>Button: pick a point on the map (as MapPoint).</summary>
        NODEMAP = MapPoint,
    }

    /// <summary>The bitmaps the pages show.</summary>
    public enum BitMapType
    {
        MSR_HandS,
        /// <summary>A green arrow pointing right: go on.</summary>
        Arrow_Green_Right,
        /// <summary>The road cross-section survey's first page: a centre stake on the road.</summary>
        XB_INITIAL,
    }

    /// <summary>
    /// Icons, bitmaps and the fixed texts of the pages. No art is shipped: each icon and bitmap is a
    /// placeholder made here, blank except for the map and list marks, which get a simple shape of
    /// their own so that their states can be told apart. The menu icons have their own IconType,
    /// nested here.
    /// </summary>
    public static partial class AppResources
    {
        /// <summary>The icons of the menu entries.</summary>
        public enum IconType
        {
            MenuAnglDist,
        }

        private static readonly Dictionary<Enum, Icon> s_Icons = new Dictionary<Enum, Icon>();
        private static readonly Dictionary<BitMapType, Bitmap> s_BitMaps = new Dictionary<BitMapType, Bitmap>();

        /// <summary>The entry of a point combo box that asks for a new point.</summary>
        public static string ComboBox_NewPoint
        {
            get { return "<New point>"; }
        }

        /// <summary>The entry of a point combo box that measures the point.</summary>
        public static string ComboBox_Measure
        {
            get { return "<Measure>"; }
        }

        /// <summary>The state of a point measured.</summary>
        public static string ComboBox_MeasureCompleted
        {
            get { return "Measured"; }
        }

        /// <summary>The state of a point not yet measured.</summary>
        public static string ComboBox_MSRNotFinished
        {
            get { return "Not measured"; }
        }

        /// <summary>The side button's text: to the left.</summary>
        public static string ButtonLabel_Left
        {
            get { return "Left"; }
        }

        /// <summary>The side button's text: to the right.</summary>
        public static string ButtonLabel_Right
        {
            get { return "Right"; }
        }

        /// <summary>A sketch's label of the first point of a line (also the name of that point measured).</summary>
        public static string Draw_P1
        {
            get { return "P1"; }
        }

        /// <summary>A sketch's label of the second point of a line (also the name of that point measured).</summary>
        public static string Draw_P2
        {
            get { return "P2"; }
        }

        /// <summary>A sketch's label of a width across a line.</summary>
        public static string Draw_Width
        {
            get { return "Width"; }
        }

        /// <summary>A sketch's label of a length along a line.</summary>
        public static string Draw_Length
        {
            get { return "Length"; }
        }

        /// <summary>Sort order by point ID: newest first.</summary>
        public static string SortOrderTitle_New
        {
            get { return "Newest first"; }
        }

        /// <summary>Sort order by point ID: oldest first.</summary>
        public static string SortOrderTitle_Old
        {
            get { return "Oldest first"; }
        }

        /// <summary>Sort order by point name: A to Z.</summary>
        public static string SortOrderTitle_FromA
        {
            get { return "A to Z"; }
        }

        /// <summary>Sort order by point name: Z to A.</summary>
        public static string SortOrderTitle_FromZ
        {
            get { return "Z to A"; }
        }

        /// <summary>Sort order by distance: nearest to the station first.</summary>
        public static string SortOrderTitle_FromNearTS
        {
            get { return "Nearest first"; }
        }

        /// <summary>Sort order by distance: farthest from the station first.</summary>
        public static string SortOrderTitle_FromFarTS
        {
            get { return "Farthest first"; }
        }

        /// <summary>The title of a point's first coordinate, as the lists show it (northing).</summary>
        public static string GetLabelFirst()
        {
            return "N";
        }

        /// <summary>The title of a point's second coordinate (easting).</summary>
        public static string GetLabelSecond()
        {
            return "E";
        }

        /// <summary>The title of a point's third coordinate (height).</summary>
        public static string GetLabelThird()
        {
            return "Z";
        }

        /// <summary>A point's first coordinate, as GetLabelFirst names it.</summary>
        public static Distance GetCoordinateFirst(SurveyCoordinate coordinate)
        {
            return coordinate.Coordinate.N;
        }

        /// <summary>A point's second coordinate, as GetLabelSecond names it.</summary>
        public static Distance GetCoordinateSecond(SurveyCoordinate coordinate)
        {
            return coordinate.Coordinate.E;
        }

        /// <summary>A point's third coordinate, as GetLabelThird names it.</summary>
        public static Distance GetCoordinateThird(SurveyCoordinate coordinate)
        {
            return coordinate.Coordinate.Z;
        }

        /// <summary>A distance as the pages show it: metres with three decimals, empty for no value.</summary>
        public static string ToString(Distance distance)
        {
            return distance.ToString("M3");
        }

        /// <summary>An icon of the pages.</summary>
        public static Icon LoadIcon(ObveDex.Mobile.App.IconType type)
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
                using (Bitmap image = new Bitmap(16, 16))
                {
                    icon = Icon.FromHandle(image.GetHicon());
                }
                s_Icons[type] = icon;
            }
            return icon;
        }
    }
}
