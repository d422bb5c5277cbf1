using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// The two drawings of a road cross-section page: the road in plan (the alignment, the section line
    /// through the centre stake, the design and measured points) and the cross-section (N the height, E
    /// the distance across: the design section, the measured points and their poles). One is shown at a
    /// time (IsMapXSec: the cross-section). It also reads the section's measured points and poles
    /// (GetXSecData), the rows of the pages' lists.
    /// </summary>
    internal class XSecRoadDrawTool
    {
        private const string LayerSection = "XSecRoad:Section";
        private const string LayerDesign = "XSecRoad:Design";
        private const string LayerMeasure = "XSecRoad:Measure";
        private const string LayerTarget = "XSecRoad:Target";
        private const string LayerSelect = "XSecRoad:Select";

        /// <summary>Half the length of the section line drawn in plan at least (metres).</summary>
        private const double MinHalfWidth = 5;

        private readonly XSecRoadData m_Data;
        private readonly RoadCadControl m_RoadCadControl;
        private readonly Panel m_RoadPanel;
        private readonly XSectionCadControl m_XSecCadControl;
        private readonly Panel m_XSecPanel;
        private readonly CadDraw m_CadDrawRoad;
        private readonly Dictionary<CadEntity, int> m_EntityRows = new Dictionary<CadEntity, int>();
        private readonly List<XSecRoadDispData> m_ListData = new List<XSecRoadDispData>();
        private bool m_IsMapXSec;
        private Coordinate[] m_ViewPortRoad;
        private Coordinate[] m_ViewPortXSec;
        private CadIconEntity m_TargetIcon;

        public XSecRoadDrawTool(XSecRoadData data, RoadCadControl roadCadControl, Panel roadPanel, XSectionCadControl xSecCadControl, Panel xSecPanel)
        {
            m_Data = data;
            m_RoadCadControl = roadCadControl;
            m_RoadPanel = roadPanel;
            m_XSecCadControl = xSecCadControl;
            m_XSecPanel = xSecPanel;
            roadCadControl.DataCenter = data.DataCenter;
            xSecCadControl.DataCenter = data.DataCenter;
            m_CadDrawRoad = new CadDraw(roadCadControl);
            CadDrawXSec = new CadDraw(xSecCadControl);
            IsMapXSec = true;
        }

        /// <summary>Whether the cross-section is shown (else the road in plan).</summary>
        public bool IsMapXSec
        {
            get { return m_IsMapXSec; }
            set
            {
                m_IsMapXSec = value;
                m_XSecPanel.Visible = value;
                m_RoadPanel.Visible = !value;
            }
        }

        /// <summary>The drawing of the cross-section.</summary>
        public CadDraw CadDrawXSec { get; private set; }

        /// <summary>The rows of the section: its measured points from left to right, each with its poles (read by GetXSecData).</summary>
        public List<XSecRoadDispData> ListData
        {
            get { return m_ListData; }
        }

        /// <summary>Reads the points measured on the section of the centre stake, and their poles, into ListData.</summary>
        public void GetXSecData()
        {
            m_ListData.Clear();
            RoadPositionInfoView position = Position;
            if (position == null || m_Data.DataCenter == null) return;

            // The section a point is recorded under (found as the measuring page finds it).
            XRadialMeasurePnts section = XSecRoadMeasureForm.FindXRadialMeasurePnts(m_Data.DataCenter, position.CumulativeDist);
            if (section == null) return;

            List<KeyValuePair<XRadialMeasurePnt, SurveyCoordinate>> points = XRadialMeasureControl.GetXRadialMeasurePntListFromDB(m_Data.DataCenter)
                .FindAll(p => p.Key.XRadialMeasurePntsID == section.XRadialMeasurePntsID);
            points.Sort((a, b) => a.Key.CLLength.CompareTo(b.Key.CLLength));
            foreach (KeyValuePair<XRadialMeasurePnt, SurveyCoordinate> point in points)
            {
                List<XRadialMeasurePole> poles = XRadialMeasureControl.GetXRadialMeasurePoleListFromDB(m_Data.DataCenter, point.Key.XRadialMeasurePntID);
                bool reverse = poles.Count > 0 && poles[0].Width < 0;
                XSecRoadDispData pointRow = new XSecRoadDispData
                {
                    XRadialMeasurePnt = point.Key,
                    IsReverse = reverse,
                    XSecCoordinate = point.Value,
                    Name = point.Value.PointName,
                    CLLength = point.Key.CLLength,
                    Height = point.Key.Height,
                };
                List<XSecRoadDispData> poleRows = new List<XSecRoadDispData>();
                double cl = point.Key.CLLength, height = point.Key.Height;
                foreach (XRadialMeasurePole pole in poles)
                {
                    cl += pole.Width;
                    height += pole.Height;
                    poleRows.Add(new XSecRoadDispData
                    {
                        XRadialMeasurePole = pole,
                        IsReverse = reverse,
                        XSecCoordinate = new SurveyCoordinate(position.At(cl, height)) { PointName = point.Value.PointName + "-" + pole.PoleNo },
                        Name = point.Value.PointName + "-" + pole.PoleNo,
                        CLLength = cl,
                        Height = height,
                    });
                }
                if (reverse)
                {
                    poleRows.Reverse();
                    m_ListData.AddRange(poleRows);
                    m_ListData.Add(pointRow);
                }
                else
                {
                    m_ListData.Add(pointRow);
                    m_ListData.AddRange(poleRows);
                }
            }
        }

        /// <summary>Draws the road in plan and the cross-section of the centre stake, with the rows of ListData.</summary>
        public void DrawMap()
        {
            m_EntityRows.Clear();
            m_RoadCadControl.DrawAlignment(m_Data.DataCenter);
            m_RoadCadControl.DrawStation(m_Data.DataCenter);
            m_CadDrawRoad.DeleteLayer(LayerSection);
            m_CadDrawRoad.CreateLayer(LayerSection);
            CadDrawXSec.DeleteLayer(LayerDesign);
            CadDrawXSec.DeleteLayer(LayerMeasure);
            CadDrawXSec.DeleteLayer(LayerSelect);
            m_TargetIcon = null;
            m_CadDrawRoad.DeleteLayer(LayerTarget);

            RoadPositionInfoView position = Position;
            if (position != null)
            {
                DrawSectionInPlan(position);
                DrawDesignSection();
                DrawRows(position);
            }
            CadDrawXSec.CreateLayer(LayerSelect);
            m_CadDrawRoad.CreateLayer(LayerSelect);
        }

        /// <summary>The row an entity drawn stands for; -1 for none.</summary>
        public int FindRow(CadEntity entity)
        {
            int row;
            return (entity != null && m_EntityRows.TryGetValue(entity, out row)) ? row : -1;
        }

        /// <summary>Marks the row chosen on both drawings, in place of the mark before (none for an index off the rows).</summary>
        public void DrawSelectRow(int index)
        {
            CadDrawXSec.DeleteLayer(LayerSelect);
            CadDrawXSec.CreateLayer(LayerSelect);
            m_CadDrawRoad.DeleteLayer(LayerSelect);
            m_CadDrawRoad.CreateLayer(LayerSelect);
            if (index < 0 || index >= m_ListData.Count) return;
            XSecRoadDispData row = m_ListData[index];
            CadDrawXSec.DrawIcon(IconType.Select, new Coordinate(row.Height, row.CLLength));
            if (row.XSecCoordinate != null && row.XSecCoordinate.IsExist2D()) m_CadDrawRoad.DrawIcon(IconType.Select, row.XSecCoordinate.Coordinate);
        }

        /// <summary>Keeps the part of each drawing shown now, for ZoomWindowByViewPort.</summary>
        public void SetViewPortFromZoomWindow()
        {
            m_ViewPortRoad = m_RoadCadControl.GetCurrentViewport();
            m_ViewPortXSec = m_XSecCadControl.GetCurrentViewport();
        }

        /// <summary>Shows the part of each drawing kept by SetViewPortFromZoomWindow; without one, the section (ZoomSection).</summary>
        public void ZoomWindowByViewPort()
        {
            if (m_ViewPortRoad == null || m_ViewPortXSec == null)
            {
                ZoomSection();
                return;
            }
            m_RoadCadControl.ZoomWindow(m_ViewPortRoad);
            m_XSecCadControl.ZoomWindow(m_ViewPortXSec);
        }

        /// <summary>Shows the whole cross-section, and the road round the section line in plan; the part kept is forgotten.</summary>
        public void ZoomSection()
        {
            m_ViewPortRoad = null;
            m_ViewPortXSec = null;
            m_XSecCadControl.ZoomExtent();
            RoadPositionInfoView position = Position;
            if (position == null)
            {
                m_RoadCadControl.ZoomExtent();
                return;
            }
            List<SurveyCoordinate> points = new List<SurveyCoordinate>();
            double half = HalfWidth;
            points.Add(new SurveyCoordinate(position.At(-half, 0)));
            points.Add(new SurveyCoordinate(position.At(half, 0)));
            points.Add(new SurveyCoordinate(position.Along(-half)));
            points.Add(new SurveyCoordinate(position.Along(half)));
            foreach (XSecRoadDispData row in m_ListData) points.Add(row.XSecCoordinate);
            m_CadDrawRoad.ZoomWindow(points);
        }

        /// <summary>Marks the point to stake out on the road in plan, in place of the mark before (none for a point without N or E).</summary>
        public void DrawPointIconRoad(Coordinate coord)
        {
            if (m_TargetIcon != null) m_CadDrawRoad.DeleteIcon(m_TargetIcon);
            m_TargetIcon = null;
            m_CadDrawRoad.CreateLayer(LayerTarget);
            if (coord.N.HasValue && coord.E.HasValue) m_TargetIcon = m_CadDrawRoad.DrawIcon(IconType.Stakeout_Point, coord);
            m_CadDrawRoad.CreateLayer(LayerSelect);
        }

        /// <summary>The section line through the centre stake, the centre and the design points, and the measured points in plan.</summary>
        private void DrawSectionInPlan(RoadPositionInfoView position)
        {
            double half = HalfWidth;
            m_CadDrawRoad.DrawLine(position.At(-half, 0), position.At(half, 0), CadDraw.CadDrawColor.Blue, CadEntity.LineStyle.DASHED);
            m_CadDrawRoad.DrawPoint(m_Data.CenterName ?? string.Empty, new SurveyCoordinate(position.Center));
            if (m_Data.IsExsitXSection)
            {
                foreach (ComposedPoint point in m_Data.XSection.ComposedPoints)
                {
                    if (point.LocationType == LocationType.Center) continue;
                    m_CadDrawRoad.DrawPoint(point.Code, new SurveyCoordinate(position.At(point.CLLength, point.Height)));
                }
            }
        }

        /// <summary>The design cross-section: its outline and its points named by their codes.</summary>
        private void DrawDesignSection()
        {
            CadDrawXSec.CreateLayer(LayerDesign);
            if (!m_Data.IsExsitXSection) return;
            List<ComposedPoint> points = new List<ComposedPoint>(m_Data.XSection.ComposedPoints);
            points.Sort((a, b) => a.CLLength.CompareTo(b.CLLength));
            for (int i = 0; i < points.Count; i++)
            {
                Coordinate at = new Coordinate(points[i].Height, points[i].CLLength);
                if (i > 0) CadDrawXSec.DrawLine(new Coordinate(points[i - 1].Height, points[i - 1].CLLength), at, CadDraw.CadDrawColor.CommonLine);
                CadDrawXSec.DrawPoint(points[i].Code, new SurveyCoordinate(at));
            }
        }

        /// <summary>The measured points and their poles, on the cross-section and in plan.</summary>
        private void DrawRows(RoadPositionInfoView position)
        {
            CadDrawXSec.CreateLayer(LayerMeasure);
            for (int i = 0; i < m_ListData.Count; i++)
            {
                XSecRoadDispData row = m_ListData[i];
                Coordinate at = new Coordinate(row.Height, row.CLLength);
                if (row.XRadialMeasurePole == null)
                {
                    CadPointEntity point = CadDrawXSec.DrawPoint(row.Name, new SurveyCoordinate(at));
                    m_EntityRows[point] = i;
                    if (row.XSecCoordinate.IsExist2D())
                    {
                        m_EntityRows[m_CadDrawRoad.DrawPoint(row.Name, new SurveyCoordinate(row.XSecCoordinate.Coordinate))] = i;
                    }
                    continue;
                }
                // A pole is drawn from the end of the link before it (the point for the first).
                int before = row.IsReverse ? i + 1 : i - 1;
                if (before < 0 || before >= m_ListData.Count) continue;
                XSecRoadDispData from = m_ListData[before];
                m_EntityRows[CadDrawXSec.DrawLine(new Coordinate(from.Height, from.CLLength), at, CadDraw.CadDrawColor.Blue)] = i;
                m_EntityRows[CadDrawXSec.DrawPoint(string.Empty, new SurveyCoordinate(at))] = i;
                m_EntityRows[m_CadDrawRoad.DrawLine(from.XSecCoordinate, row.XSecCoordinate, CadDraw.CadDrawColor.Blue)] = i;
            }
        }

        /// <summary>Half the length of the section line: past the farthest design or measured point.</summary>
        private double HalfWidth
        {
            get
            {
                double half = MinHalfWidth;
                if (m_Data.IsExsitXSection)
                {
                    foreach (ComposedPoint point in m_Data.XSection.ComposedPoints) half = Math.Max(half, Math.Abs(point.CLLength) + 2);
                }
                foreach (XSecRoadDispData row in m_ListData)
                {
                    if (row.CLLength.HasValue) half = Math.Max(half, Math.Abs((double)row.CLLength) + 2);
                }
                return half;
            }
        }

        /// <summary>The centre stake's position; null before one is chosen.</summary>
        private RoadPositionInfoView Position
        {
            get
            {
                Calculation.RoadPositionInfo info = m_Data.RoadPosition;
                if (info == null || !info.CenterCoord.N.HasValue || !info.CenterCoord.E.HasValue || !info.TangentLineAngle.HasValue) return null;
                return new RoadPositionInfoView(info);
            }
        }

        /// <summary>Points near the centre stake: across the section and along the road.</summary>
        private sealed class RoadPositionInfoView
        {
            private readonly double m_N;
            private readonly double m_E;
            private readonly double m_Azimuth;

            public RoadPositionInfoView(Calculation.RoadPositionInfo info)
            {
                m_N = (double)info.CenterCoord.N;
                m_E = (double)info.CenterCoord.E;
                m_Azimuth = (double)info.TangentLineAngle;
                CumulativeDist = info.CumulativeDist;
                Center = info.CenterCoord;
            }

            public Distance CumulativeDist { get; private set; }

            public Coordinate Center { get; private set; }

            /// <summary>The point at a distance across the section (right positive), at a height.</summary>
            public Coordinate At(Distance clLength, Distance height)
            {
                double cl = clLength.HasValue ? (double)clLength : 0;
                return new Coordinate(m_N - cl * Math.Sin(m_Azimuth), m_E + cl * Math.Cos(m_Azimuth), height);
            }

            /// <summary>The point at a distance along the tangent from the centre.</summary>
            public Coordinate Along(double distance)
            {
                return new Coordinate(m_N + distance * Math.Cos(m_Azimuth), m_E + distance * Math.Sin(m_Azimuth));
            }
        }
    }
}
