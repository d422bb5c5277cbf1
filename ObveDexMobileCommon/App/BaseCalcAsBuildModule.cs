using System.Windows.Forms;
using ObveDex.Mobile.Calculation;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// The span of the road the as-built calculations search: from BP (its start point and cumulative
    /// distance) to EP.
    /// </summary>
    public class BaseCalcAsBuildModule
    {
        private readonly DataCenter m_DataCenter;

        public BaseCalcAsBuildModule(DataCenter dataCenter)
        {
            m_DataCenter = dataCenter;
            CumulativeBP = Distance.DataEmpty;
            CumulativeEP = Distance.DataEmpty;
        }

        /// <summary>The centre point at the start of the span, named by its centre stake.</summary>
        public SurveyCoordinate CoordBP { get; private set; }

        /// <summary>The centre point at the end of the span, named by its centre stake.</summary>
        public SurveyCoordinate CoordEP { get; private set; }

        public Distance CumulativeBP { get; private set; }

        public Distance CumulativeEP { get; private set; }

        /// <summary>Takes the whole road: BP and EP of the job's alignment; when the job has no valid alignment, the user is told so and false is returned.</summary>
        public bool FindDefaultBPEP()
        {
            RoadAlignment alignment = (m_DataCenter != null) ? RoadCalc.GetAlignment(m_DataCenter) : null;
            if (alignment == null)
            {
                MesBox.Show("The job's road has no alignment to work on (BP to EP).", MessageBoxIcon.Warning);
                return false;
            }
            RoadPosition bp = RoadCalc.CreatePosition(m_DataCenter, alignment, alignment.Start, 0, RoadCalc.GetStakeName(m_DataCenter, alignment, alignment.Start), false);
            RoadPosition ep = RoadCalc.CreatePosition(m_DataCenter, alignment, alignment.End, 0, RoadCalc.GetStakeName(m_DataCenter, alignment, alignment.End), false);
            if (bp == null || ep == null) return false;
            CoordBP = new SurveyCoordinate(bp.CenterCoord) { PointName = bp.Name };
            CoordEP = new SurveyCoordinate(ep.CenterCoord) { PointName = ep.Name };
            CumulativeBP = bp.CumulativeDist;
            CumulativeEP = ep.CumulativeDist;
            return true;
        }
    }
}
