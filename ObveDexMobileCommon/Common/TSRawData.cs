namespace ObveDex.Mobile.Common
{
    /// <summary>One observation of the instrument: horizontal and vertical (zenith) angle, slope distance.</summary>
    public partial class TSRawData
    {
        public TSRawData()
        {
            HA = Angle.DataEmpty;
            VA = Angle.DataEmpty;
            SlopeDistance = Distance.DataEmpty;
        }

        public TSRawData(TSRawData source)
        {
            Copy(source);
        }

        public Angle HA { get; set; }

        public Angle VA { get; set; }

        public Distance SlopeDistance { get; set; }

        /// <summary>Takes the values of another observation.</summary>
        public void Copy(TSRawData source)
        {
            HA = source.HA;
            VA = source.VA;
            SlopeDistance = source.SlopeDistance;
            CopyExtra(source);
        }

        partial void CopyExtra(TSRawData source);

        /// <summary>Back to no observation.</summary>
        public void Empty()
        {
            Copy(new TSRawData());
        }
    }
}
