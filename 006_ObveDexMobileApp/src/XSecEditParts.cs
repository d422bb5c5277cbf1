using System.Collections.Generic;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
    /// <summary>The points of a section as the pages edit and continue them, and keeping its centre height.</summary>
    public class XSecEditParts
    {
        private readonly DataCenter m_DataCenter;
        private readonly XMeasureControl m_Control;

        public XSecEditParts(DataCenter dataCenter)
        {
            m_DataCenter = dataCenter;
            m_Control = new XMeasureControl(dataCenter);
        }

        /// <summary>The points measured forward on the section (no backsights, no bench marks), the last measured first.</summary>
        public List<XMeasurePnt> ReadXMeasurePnt(XMeasurePnts pnts)
        {
            List<XMeasurePnt> list = m_Control.SearchDbByPntsID(pnts.XMeasurePntsID).FindAll(IsFirst);
            list.Reverse();
            return list;
        }

        /// <summary>
        /// Works the centre height out again and stores it with the section, after a centre point was
        /// measured (or the points edited: then a height no longer backed by the points is dropped first).
        /// </summary>
        public void UpdateToDB_HeightCenter(XMeasurePnts pnts, bool edited)
        {
            XMeasureCalc calc = new XMeasureCalc(m_DataCenter);
            if (edited && pnts.HeightType != 0)
            {
                pnts.HeightCenter = Distance.DataEmpty;
                m_Control.UpdateToDB(pnts);
            }
            pnts.HeightCenter = calc.GetHeightCenter(pnts);
            m_Control.UpdateToDB(pnts);
        }

        /// <summary>Whether the point is one measured forward on the section (not a backsight or a bench mark).</summary>
        public static bool IsFirst(XMeasurePnt pnt)
        {
            return !pnt.BackSight && pnt.PointType != (int)XMeasurePointType.BM;
        }
    }
}
