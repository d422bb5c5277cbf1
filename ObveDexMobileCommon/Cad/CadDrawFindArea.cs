using System;
using ObveDex.Mobile.App;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.Cad
{
    /// <summary>Finds the window round a set of points: the points are added, FindDrawArea gives its corners.</summary>
    public class CadDrawFindArea
    {
        private double m_MinN = double.MaxValue, m_MinE = double.MaxValue;
        private double m_MaxN = double.MinValue, m_MaxE = double.MinValue;

        /// <summary>The lower left corner (smallest N and E) found.</summary>
        public Coordinate CoordStart { get; private set; }

        /// <summary>The upper right corner (largest N and E) found.</summary>
        public Coordinate CoordEnd { get; private set; }

        /// <summary>Adds a point; one without N or E is left out.</summary>
        public void AddList(SurveyCoordinate coordinate)
        {
            if (coordinate == null || !coordinate.IsExist2D()) return;
            double n = (double)coordinate.Coordinate.N, e = (double)coordinate.Coordinate.E;
            m_MinN = Math.Min(m_MinN, n);
            m_MinE = Math.Min(m_MinE, e);
            m_MaxN = Math.Max(m_MaxN, n);
            m_MaxE = Math.Max(m_MaxE, e);
        }

        /// <summary>Sets CoordStart and CoordEnd to the corners round the points added (empty without one).</summary>
        public void FindDrawArea()
        {
            if (m_MinN > m_MaxN)
            {
                CoordStart = new Coordinate();
                CoordEnd = new Coordinate();
                return;
            }
            CoordStart = new Coordinate(m_MinN, m_MinE);
            CoordEnd = new Coordinate(m_MaxN, m_MaxE);
        }
    }
}
