using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
    /// <summary>How the points of a section are measured: one shot, or one after another on the page.</summary>
    internal enum MeasureWay
    {
        Single,
        Continue,
    }

    /// <summary>Which part of the cross-section survey runs (only the main one here).</summary>
    internal enum XSectionManageType
    {
        Main,
    }

    /// <summary>The kinds of points of a section (XMeasurePnt.PointType).</summary>
    public enum XMeasurePointType
    {
        /// <summary>The centre of the section, as a start point.</summary>
        CenterSide = 1,
        /// <summary>A width stake, as a start point.</summary>
        Width = 2,
        /// <summary>A bench mark.</summary>
        BM = 4,
        /// <summary>A point measured on the section.</summary>
        Msr = 8,
        /// <summary>A turning point (or a centre point measured on the section).</summary>
        TurningPoint = 16,
    }

    /// <summary>
    /// A cross-section of the job: its name, how its heights are referred (HeightType: 0 from its centre,
    /// or XMeasureCalc.WidthCenter, WidthWidth, BMWidth) and the heights and widths known or typed in.
    /// Heights are elevations in metres; a width is the distance across from the centre.
    /// </summary>
    public class XMeasurePnts
    {
        public XMeasurePnts()
        {
            Name = string.Empty;
            HeightCenter = Distance.DataEmpty;
            HeightInput = Distance.DataEmpty;
            HeightRef = Distance.DataEmpty;
            HeightBuff = Distance.DataEmpty;
            Width = Distance.DataEmpty;
            WidthBuff = Distance.DataEmpty;
            WidthInput = Distance.DataEmpty;
            EccentricDist = Distance.DataEmpty;
        }

        /// <summary>The section's ID in the job; 0 while it is not stored.</summary>
        public int XMeasurePntsID { get; set; }

        /// <summary>The section's name (such as its station along the road).</summary>
        public string Name { get; set; }

        /// <summary>How the heights are referred: 0 from the centre, else XMeasureCalc.WidthCenter, WidthWidth or BMWidth.</summary>
        public int HeightType { get; set; }

        /// <summary>The ground height at the centre.</summary>
        public Distance HeightCenter { get; set; }

        /// <summary>The height of the reference point (the stake top or bench mark) given.</summary>
        public Distance HeightInput { get; set; }

        /// <summary>The ground height at the start point, worked out from the centre.</summary>
        public Distance HeightRef { get; set; }

        /// <summary>The centre height typed in by hand.</summary>
        public Distance HeightBuff { get; set; }

        /// <summary>The start point's distance across from the centre, worked out.</summary>
        public Distance Width { get; set; }

        /// <summary>A width kept aside.</summary>
        public Distance WidthBuff { get; set; }

        /// <summary>The width-stake distance typed in.</summary>
        public Distance WidthInput { get; set; }

        /// <summary>The eccentric distance of the reference point from the centre.</summary>
        public Distance EccentricDist { get; set; }

        /// <summary>How the width is given.</summary>
        public int WidthType { get; set; }
    }

    /// <summary>
    /// A point of a section: the backsight of a set-up (BackSight; ParentID the point the set-up stands
    /// on, null for the section's start), a bench mark or a point measured forward, with its observation
    /// (TSRawID), stake length, kind (PointType), turning point number (TPNumber: -1 none,
    /// XMeasureCalc.Center for the centre), side (LeftSide, an XMeasureCalc.RightLeft code; -1 none) and
    /// whether the instrument stood on the section (MsrState 0) or elsewhere (1).
    /// </summary>
    public class XMeasurePnt
    {
        public XMeasurePnt()
        {
            StakeLen = Distance.DataEmpty;
            TPNumber = -1;
            LeftSide = -1;
        }

        public int XMeasurePntID { get; set; }

        public int XMeasurePntsID { get; set; }

        public int? ParentID { get; set; }

        public int TSRawID { get; set; }

        public bool BackSight { get; set; }

        /// <summary>The length of the stake above the ground (empty: none).</summary>
        public Distance StakeLen { get; set; }

        public int PointType { get; set; }

        public int TPNumber { get; set; }

        /// <summary>Whether the point keeps the order it was measured in rather than being sorted across.</summary>
        public bool NoSortFlag { get; set; }

        public int LeftSide { get; set; }

        public int MsrState { get; set; }
    }

    /// <summary>A pole taken from a point: OffsetW across and OffsetH up from the end of the pole before.</summary>
    public class XMeasureTapeOffset
    {
        /// <summary>The point the pole is taken from.</summary>
        public int XMeasurePntID { get; set; }

        public double OffsetW { get; set; }

        public double OffsetH { get; set; }
    }

    /// <summary>Where one point lies from another on a section: Length across, Height up.</summary>
    public class XMsrResult
    {
        public XMsrResult()
        {
            Length = Distance.DataEmpty;
            Height = Distance.DataEmpty;
        }

        public Distance Length { get; set; }

        public Distance Height { get; set; }
    }

    /// <summary>A point drawn in the section view: its TP number.</summary>
    public class XSecMapData
    {
        public int TPNumber { get; set; }
    }
}
