using System.Collections.Generic;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.DBManager
{
    /// <summary>What a road job is built for (the code kept in its JobInfo).</summary>
    public enum StructureType
    {
        /// <summary>A road.</summary>
        ROAD = 0,

        /// <summary>A river to the JCSS 3 rules: left and right are named as seen downstream.</summary>
        RIVER_JCSS3 = 1,

        /// <summary>A river to the JCSS 5 rules: left and right are named as seen downstream.</summary>
        RIVER_JCSS5 = 2,
    }

    /// <summary>The kind of the design cross-sections a road job uses (the code kept in its JobInfo and sections).</summary>
    public enum XSectType
    {
        /// <summary>The planned sections.</summary>
        Plan = 0,
    }

    /// <summary>Where a point of a design cross-section lies.</summary>
    public enum LocationType
    {
        /// <summary>Any point of the section other than the centre.</summary>
        Normal = 0,

        /// <summary>The point on the centre line.</summary>
        Center = 1,
    }

    /// <summary>The information of a road job (its JobInfo row).</summary>
    public class JobInfo
    {
        public StructureType StructureType { get; set; }

        public XSectType XSectType { get; set; }
    }

    /// <summary>The kinds of the elements of a horizontal alignment.</summary>
    public enum GmElementType
    {
        /// <summary>A straight line.</summary>
        Line = 0,

        /// <summary>A circular arc.</summary>
        Arc = 1,
    }

    /// <summary>
    /// An element of the job's horizontal alignment (a GmElement row): a straight line or a circular arc,
    /// from the element point it starts at, in its direction there, over its length.
    /// </summary>
    public class DbGmElement
    {
        public GmElementType ElementType { get; set; }

        /// <summary>The CoordID of the element point (EM) the element starts at.</summary>
        public int StartCoordID { get; set; }

        /// <summary>The direction at the start: azimuth, clockwise from north.</summary>
        public Angle Azimuth { get; set; }

        public Distance Length { get; set; }

        /// <summary>The radius of an arc: positive turning right, negative turning left.</summary>
        public Distance Radius { get; set; }

        /// <summary>The cumulative distance along the road at the element's start.</summary>
        public Distance CumulativeDist { get; set; }
    }

    /// <summary>The job's vertical alignment; VerticalID 0 when the job has none.</summary>
    public class DbVertical
    {
        public int VerticalID { get; set; }
    }

    /// <summary>A PVI point of the vertical alignment: its cumulative distance and elevation, and the length of the vertical curve round it.</summary>
    public class DbPVIPnt
    {
        public Distance CumulativeDist { get; set; }

        public Distance Elevation { get; set; }

        /// <summary>The length of the (parabolic) vertical curve centred on the point; 0 for none.</summary>
        public Distance VCL { get; set; }
    }

    /// <summary>A cross-section of the road: its name, cumulative distance and points from left to right.</summary>
    public class XSection
    {
        public XSection()
        {
            Name = string.Empty;
            CumulativeDist = Distance.DataEmpty;
            ComposedPoints = new List<ComposedPoint>();
        }

        public string Name { get; set; }

        public Distance CumulativeDist { get; set; }

        public List<ComposedPoint> ComposedPoints { get; private set; }
    }

    /// <summary>A point of a cross-section: its distance across from the centre line (right positive), its elevation and code.</summary>
    public class ComposedPoint
    {
        public ComposedPoint()
        {
            Code = string.Empty;
        }

        public double CLLength { get; set; }

        public double Height { get; set; }

        public LocationType LocationType { get; set; }

        public string Code { get; set; }
    }
}
