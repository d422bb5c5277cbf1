using ObveDex.Mobile.Calculation;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// What the road cross-section survey works on: the job and station setup, the span of the road
    /// (BP to EP), the centre stake chosen with its road position and design cross-section, and the
    /// pages the survey's pages go back to.
    /// </summary>
    internal class XSecRoadData
    {
        public DataCenter DataCenter { get; set; }

        public Common.StationSetup StationSetup { get; set; }

        /// <summary>The centre point at the start of the span searched.</summary>
        public SurveyCoordinate CoordBP { get; set; }

        /// <summary>The centre point at the end of the span searched.</summary>
        public SurveyCoordinate CoordEP { get; set; }

        public Distance CumulativeBP { get; set; }

        public Distance CumulativeEP { get; set; }

        /// <summary>The road position of the centre stake chosen; null before one is.</summary>
        public RoadPositionInfo RoadPosition { get; set; }

        /// <summary>The design cross-section at the centre stake (without points when the job has none there).</summary>
        public XSection XSection { get; set; }

        /// <summary>The name of the centre stake chosen, without the trailing "+".</summary>
        public string CenterName { get; set; }

        /// <summary>Whether a design cross-section is there at the centre stake.</summary>
        public bool IsExsitXSection
        {
            get { return XSection != null && XSection.ComposedPoints.Count > 0; }
        }

        /// <summary>The page the stakeout goes back to after recording: the results list.</summary>
        public BaseFormPageManage PageForm { get; set; }

        /// <summary>The results list of the survey, which shows each point recorded.</summary>
        public BaseXSecRoadListForm XSecRoadListForm { get; set; }

        /// <summary>What the measuring page works on: the job and station setup.</summary>
        public XSecBaseMsrData XSecBaseMsrData
        {
            get { return new XSecBaseMsrData { DataCenter = DataCenter }; }
        }
    }
}
