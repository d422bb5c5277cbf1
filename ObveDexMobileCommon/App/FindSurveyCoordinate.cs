using System;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.App
{
    /// <summary>Finds the job's point a point drawn in the CAD view stands for.</summary>
    public class FindSurveyCoordinate
    {
        /// <summary>How far apart (in N and in E, metres) a drawn point and a job point may lie and still match.</summary>
        private const double Tolerance = 0.0005;

        private readonly DataCenter m_DataCenter;

        public FindSurveyCoordinate(DataCenter dataCenter)
        {
            m_DataCenter = dataCenter;
        }

        /// <summary>
        /// The job's point whose CoordID is the drawn point's DataHandle, or else the first job point at the
        /// drawn point's location; null when none matches.
        /// </summary>
        public SurveyCoordinate Find(CadPointEntity point)
        {
            if (point == null || m_DataCenter.CoordinateControlList == null) return null;
            DbCoordBase found = null;
            if (point.DataHandle > 0)
            {
                found = m_DataCenter.CoordinateControlList.GetAll().Find(c => c.CoordID == point.DataHandle);
            }
            if (found == null)
            {
                found = m_DataCenter.CoordinateControlList.GetAll().Find(c => IsAt(c, point));
            }
            return (found == null) ? null : CoordinateControl.ConvertToSurveyCoordinate(found);
        }

        private static bool IsAt(DbCoordBase coord, CadPointEntity point)
        {
            if (!coord.CoordValue.N.HasValue || !coord.CoordValue.E.HasValue) return false;
            double dN = (double)coord.CoordValue.N - (double)point.Location.N;
            double dE = (double)coord.CoordValue.E - (double)point.Location.E;
            return Math.Abs(dN) <= Tolerance && Math.Abs(dE) <= Tolerance;
        }
    }
}
