namespace ObveDex.Mobile.App
{
    /// <summary>
    /// A pole (tape offset) from a point measured on a road cross-section: one link of the point's chain of
    /// poles, Width across (right positive) and Height up from the end of the link before (the first from
    /// the point).
    /// </summary>
    public class XRadialMeasurePole
    {
        public int XRadialMeasurePoleID { get; set; }

        /// <summary>The measured point the chain starts at.</summary>
        public int XRadialMeasurePntID { get; set; }

        /// <summary>The place of the pole in its chain, from 1 at the point.</summary>
        public int PoleNo { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}
