using System;

namespace ObveDex.Mobile.Common
{
    /// <summary>
    /// What an observation carries besides its angles and distance: the target height, the station it
    /// was made from, the job point it hit (when it hit one), when it was made and the air and prism
    /// values the instrument used.
    /// </summary>
    public partial class TSRawData
    {
        private Distance m_TargetHeight = 0;
        private Distance m_PrismConstant = 0;

        /// <summary>The observation's ID in the job; 0 while it is not stored.</summary>
        public int TSRawID { get; set; }

        /// <summary>The job point the observation hit; 0 for none.</summary>
        public int CoordID { get; set; }

        /// <summary>The station the observation was made from; 0 while it is not stored.</summary>
        public int StationID { get; set; }

        /// <summary>The height of the target above the point hit (0 when not given).</summary>
        public Distance TargetHeight
        {
            get { return m_TargetHeight; }
            set { m_TargetHeight = value; }
        }

        /// <summary>When the observation was made.</summary>
        public DateTime MeasureTime { get; set; }

        public Temperature Temperature { get; set; }

        public Pressure Pressure { get; set; }

        /// <summary>The prism constant the distance was measured with.</summary>
        public Distance PrismConstant
        {
            get { return m_PrismConstant; }
            set { m_PrismConstant = value; }
        }

        /// <summary>Sets the whole observation: angles, slope distance, target height, time, air and prism values.</summary>
        public void SetData(Angle ha, Angle va, Distance slopeDistance, Distance targetHeight, DateTime measureTime, Temperature temperature, Pressure pressure, Distance prismConstant)
        {
            HA = ha;
            VA = va;
            SlopeDistance = slopeDistance;
            TargetHeight = targetHeight;
            MeasureTime = measureTime;
            Temperature = temperature;
            Pressure = pressure;
            PrismConstant = prismConstant;
        }

        /// <summary>Copies what Copy does not: the values of this file.</summary>
        partial void CopyExtra(TSRawData source)
        {
            TSRawID = source.TSRawID;
            CoordID = source.CoordID;
            StationID = source.StationID;
            TargetHeight = source.TargetHeight;
            MeasureTime = source.MeasureTime;
            Temperature = source.Temperature;
            Pressure = source.Pressure;
            PrismConstant = source.PrismConstant;
        }
    }
}
