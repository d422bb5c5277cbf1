using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
    /// <summary>A cross-section of the job: at a cumulative distance along the road, with its name.</summary>
    public partial class XRadialMeasurePnts
    {
        public XRadialMeasurePnts()
        {
            CumulativeDist = Distance.DataEmpty;
        }

        public int XRadialMeasurePntsID { get; set; }

        public Distance CumulativeDist { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// A point measured on a cross-section (or by coordinates, on none): its distance across, its height,
    /// and the job point it was stored as (CoordID).
    /// </summary>
    public partial class XRadialMeasurePnt
    {
        public int XRadialMeasurePntID { get; set; }

        /// <summary>The section the point belongs to; 0 for a point measured by coordinates.</summary>
        public int XRadialMeasurePntsID { get; set; }

        /// <summary>The job point the measured point was stored as.</summary>
        public int CoordID { get; set; }

        /// <summary>The distance across: from the centre line (right positive), or from the station for a point by coordinates.</summary>
        public double CLLength { get; set; }

        public double Height { get; set; }

        /// <summary>Whether poles are attached to the point.</summary>
        public bool PoleExist { get; set; }
    }
}
