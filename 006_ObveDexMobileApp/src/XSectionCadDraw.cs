using System.Collections.Generic;
using System.Globalization;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// Draws a section in a CAD view on the layer SurveyXSection.LayerName: E across the section (right
    /// positive, from the start point), N the ground height (an elevation when the section's heights are
    /// known, else from the start point's ground). The points are joined across in order, the centre is
    /// marked CL and the turning points TP n; the poles taken from a point run on from it. The last point
    /// measured is where new poles start (PrevPointID, CoordPrevPoint).
    /// </summary>
    public class XSectionCadDraw
    {
        private readonly DataCenter m_DataCenter;
        private readonly XMeasurePnts m_Pnts;

        public XSectionCadDraw(DataCenter dataCenter, XMeasurePnts pnts)
        {
            m_DataCenter = dataCenter;
            m_Pnts = pnts;
            CoordPrevPoint = new SurveyCoordinate();
        }

        /// <summary>The last point measured on the section (0: none).</summary>
        public int PrevPointID { get; private set; }

        /// <summary>Where the last point measured was drawn.</summary>
        public SurveyCoordinate CoordPrevPoint { get; private set; }

        /// <summary>Draws the section and gives its points as drawn, across in order.</summary>
        public List<XSecMapData> DrawXSection(CadControl cadControl)
        {
            CadDraw cadDraw = new CadDraw(cadControl);
            cadDraw.DeleteLayer(SurveyXSection.LayerName);
            cadDraw.CreateLayer(SurveyXSection.LayerName, true);

            XMeasureCalc calc = new XMeasureCalc(m_DataCenter);
            XMeasureControl control = new XMeasureControl(m_DataCenter);
            Distance start = calc.GetStartHeight(m_Pnts);
            double baseHeight = start.HasValue ? (double)start : 0;

            List<XMeasureCalc.SolvedPoint> points = new List<XMeasureCalc.SolvedPoint>();
            XMeasureCalc.SolvedPoint last = null;
            foreach (XMeasureCalc.SolvedPoint point in calc.Solve(m_Pnts))
            {
                if (!point.Solved) continue;
                bool isStart = point.Pnt.BackSight && !point.Pnt.ParentID.HasValue;
                if (point.Pnt.BackSight && !isStart) continue;
                points.Add(point);
                if (!point.Pnt.BackSight || last == null) last = point;
            }

            List<XSecMapData> result = new List<XSecMapData>();
            Dictionary<XMeasureCalc.SolvedPoint, string> names = Names(points);
            points.Sort(delegate(XMeasureCalc.SolvedPoint a, XMeasureCalc.SolvedPoint b)
            {
                int order = a.X.CompareTo(b.X);
                return (order != 0) ? order : a.Pnt.XMeasurePntID.CompareTo(b.Pnt.XMeasurePntID);
            });
            Coordinate previous = new Coordinate();
            foreach (XMeasureCalc.SolvedPoint point in points)
            {
                Coordinate at = new Coordinate(baseHeight + point.H, point.X, Distance.DataEmpty);
                cadDraw.DrawPoint(names[point], new SurveyCoordinate(at));
                if (previous.N.HasValue) cadDraw.DrawLine(previous, at, CadDraw.CadDrawColor.CommonLine);
                previous = at;
                DrawPoles(cadDraw, control.GetXMeasureTapeOffsetListFromDB(point.Pnt.XMeasurePntID), at);
                result.Add(new XSecMapData { TPNumber = point.Pnt.TPNumber });
                if (point == last)
                {
                    PrevPointID = point.Pnt.XMeasurePntID;
                    CoordPrevPoint = new SurveyCoordinate(at);
                }
            }
            cadControl.Invalidate();
            return result;
        }

        /// <summary>The poles from a point: each line runs on from the end of the one before.</summary>
        private static void DrawPoles(CadDraw cadDraw, List<XMeasureTapeOffset> offsets, Coordinate from)
        {
            foreach (XMeasureTapeOffset offset in offsets)
            {
                Coordinate to = new Coordinate(from.N + offset.OffsetH, from.E + offset.OffsetW, Distance.DataEmpty);
                cadDraw.DrawLine(from, to, CadDraw.CadDrawColor.Blue);
                from = to;
            }
        }

        /// <summary>The labels: CL for the centre, TP n for a turning point, the running number of the others in the order measured.</summary>
        private static Dictionary<XMeasureCalc.SolvedPoint, string> Names(List<XMeasureCalc.SolvedPoint> points)
        {
            Dictionary<XMeasureCalc.SolvedPoint, string> names = new Dictionary<XMeasureCalc.SolvedPoint, string>();
            int number = 0;
            foreach (XMeasureCalc.SolvedPoint point in points)
            {
                XMeasurePnt pnt = point.Pnt;
                if (pnt.TPNumber == XMeasureCalc.Center || (pnt.BackSight && pnt.PointType == (int)XMeasurePointType.CenterSide))
                {
                    names[point] = "CL";
                }
                else if (pnt.PointType == (int)XMeasurePointType.TurningPoint)
                {
                    names[point] = "TP" + (pnt.TPNumber + 1).ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    names[point] = pnt.BackSight ? "S" : (++number).ToString(CultureInfo.InvariantCulture);
                }
            }
            return names;
        }
    }
}
