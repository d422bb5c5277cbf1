namespace ObveDex.Mobile.Common
{
    /// <summary>One observation of the instrument: horizontal and vertical (zenith) angle, slope distance.</summary>
    public class TSRawData
    {
        public TSRawData()
        {
            HA = Angle.DataEmpty;
            VA = Angle.DataEmpty;
            SlopeDistance = Distance.DataEmpty;
        }

        public TSRawData(TSRawData source)
        {
            HA = source.HA;
            VA = source.VA;
            SlopeDistance = source.SlopeDistance;
        }

        public Angle HA { get; set; }

        public Angle VA { get; set; }

        public Distance SlopeDistance { get; set; }
    }
}
