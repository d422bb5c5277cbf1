using System;
using System.Collections.Generic;
using System.Drawing;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.Cad
{
    using ObveDex.Mobile.App;

    /// <summary>How the CAD view is zoomed after a page draws its data.</summary>
    public enum ZoomType
    {
        /// <summary>Left as it is.</summary>
        None,

        /// <summary>To the viewport the page keeps.</summary>
        ViewPort,

        /// <summary>To a window round the page's points.</summary>
        Window,
    }

    /// <summary>
    /// Draws a page's data on a CAD view: points, icons, lines and circles on named layers. What is drawn
    /// goes on the current layer, the one created last (layer "0" before any).
    /// </summary>
    public partial class CadDraw
    {
        /// <summary>The colour index of layers made here, and of their points (black).</summary>
        private const int LayerColor = 7;

        /// <summary>The colour index of a line drawn without a colour (red).</summary>
        private const int LineColor = 1;

        /// <summary>Gap between a selection icon and its outline, so that it rings the icon under it.</summary>
        private const int SelectMargin = 6;

        /// <summary>Outline colours (AutoCAD colour indexes) of the icons, by IconType name; others black.</summary>
        private static readonly Dictionary<string, int> s_IconColors = new Dictionary<string, int>
        {
            { "TS", 5 },
            { "StationIcon", 5 },
            { "SO_Selected", 1 },
            { "SO_Candidate", 8 },
            { "Select", 3 },
            { "FromTBC", 3 },
            { "MeasurementIcon", 6 },
        };

        /// <summary>The icon types whose icon marks a selection, drawn round the icon under it.</summary>
        private static readonly string[] s_SelectIcons = { "Select", "FromTBC" };

        /// <summary>The IconType of each icon AppResources gives, to tell the icons apart.</summary>
        private static Dictionary<Icon, IconType> s_IconTypes;

        private readonly CadControl m_CadControl;
        private string m_CurrentLayer = "0";

        /// <summary>The colours a page draws with.</summary>
        public enum CadDrawColor
        {
            /// <summary>Blue.</summary>
            Blue,

            /// <summary>The circle round the station of the coordinate list (magenta).</summary>
            CoordList_Circle,

            /// <summary>A line marking what is being worked out (red).</summary>
            RedCrayon,

            /// <summary>A line drawn for reference (black).</summary>
            CommonLine,

            /// <summary>A line of a road cross-section to stake out (light green).</summary>
            LightGreen,
        }

        public CadDraw(CadControl cadControl)
        {
            m_CadControl = cadControl;
        }

        /// <summary>The view drawn on.</summary>
        public CadControl CadControl
        {
            get { return m_CadControl; }
        }

        /// <summary>Removes a layer and what is drawn on it; nothing when there is none.</summary>
        public void DeleteLayer(string name)
        {
            m_CadControl.RemoveLayer(name);
            if (m_CurrentLayer == name) m_CurrentLayer = "0";
        }

        /// <summary>Creates a shown layer (or takes the one of that name) and makes it the current layer.</summary>
        public void CreateLayer(string name)
        {
            CreateLayer(name, true);
        }

        /// <summary>Creates a layer, shown or hidden (or takes the one of that name) and makes it the current layer.</summary>
        public void CreateLayer(string name, bool visible)
        {
            if (!m_CadControl.AddLayer(new CadLayer(name, LayerColor, CadLayer.DefaultLineStyle, visible)))
            {
                VisibleLayer(name, visible);
            }
            m_CurrentLayer = name;
        }

        /// <summary>Shows or hides a layer; nothing when there is none.</summary>
        public void VisibleLayer(string name, bool visible)
        {
            foreach (CadLayer layer in m_CadControl.Layers)
            {
                if (layer.Name == name)
                {
                    if (layer.Visible != visible)
                    {
                        m_CadControl.EditLayer(new CadLayer(name, layer.ColorCode, layer.LineStyle, visible));
                    }
                    return;
                }
            }
        }

        /// <summary>Draws a point with a label of its own (not tied to a point of the job).</summary>
        public CadPointEntity DrawPoint(string label, SurveyCoordinate coord)
        {
            return Add(new CadPointEntity(coord.Coordinate, label));
        }

        /// <summary>Draws a point with its name, tagged with its CoordID (DataHandle).</summary>
        public CadPointEntity DrawPoint(SurveyCoordinate coord)
        {
            CadPointEntity point = Add(new CadPointEntity(coord.Coordinate, coord.PointName));
            point.DataHandle = coord.CoordID;
            return point;
        }

        /// <summary>Draws an icon on a point, tagged with its CoordID (DataHandle).</summary>
        public CadIconEntity DrawIcon(IconType type, SurveyCoordinate coord)
        {
            CadIconEntity icon = DrawIcon(type, coord.Coordinate);
            icon.DataHandle = coord.CoordID;
            return icon;
        }

        /// <summary>Draws an icon at a coordinate.</summary>
        public CadIconEntity DrawIcon(IconType type, Coordinate coord)
        {
            return DrawIcon(AppResources.LoadIcon(type), coord);
        }

        /// <summary>Draws an icon (one of AppResources) at a coordinate.</summary>
        public CadIconEntity DrawIcon(Icon icon, Coordinate coord)
        {
            CadIconEntity entity = new CadIconEntity(icon);
            entity.Location = coord;
            SetIconStyle(entity);
            return Add(entity);
        }

        /// <summary>Removes an icon.</summary>
        public void DeleteIcon(CadIconEntity icon)
        {
            m_CadControl.RemoveEntity(icon);
        }

        /// <summary>Shows the changes made to an icon drawn before (its Icon or Location).</summary>
        public void EditEntity(CadIconEntity icon)
        {
            SetIconStyle(icon);
            m_CadControl.Invalidate();
        }

        /// <summary>Draws a red dashed line from one point to another.</summary>
        public CadLineEntity DrawLine(SurveyCoordinate start, SurveyCoordinate end)
        {
            CadLineEntity line = new CadLineEntity(start.Coordinate, end.Coordinate);
            line.ColorNumber = LineColor;
            line.LineStyle = CadEntity.LineStyle.DASHED;
            return Add(line);
        }

        /// <summary>Draws a solid line of a colour from one point to another.</summary>
        public CadLineEntity DrawLine(SurveyCoordinate start, SurveyCoordinate end, CadDrawColor color)
        {
            CadLineEntity line = new CadLineEntity(start.Coordinate, end.Coordinate);
            line.ColorNumber = GetColorNumber(color);
            return Add(line);
        }

        /// <summary>Draws a line of a colour and line style from one point to another.</summary>
        public CadLineEntity DrawLine(Coordinate start, Coordinate end, CadDrawColor color, CadEntity.LineStyle style)
        {
            CadLineEntity line = new CadLineEntity(start, end);
            line.ColorNumber = GetColorNumber(color);
            line.LineStyle = style;
            return Add(line);
        }

        /// <summary>Draws a solid line of a colour from one point to another.</summary>
        public CadLineEntity DrawLine(Coordinate start, Coordinate end, CadDrawColor color)
        {
            return DrawLine(start, end, color, CadEntity.LineStyle.SOLID);
        }

        /// <summary>Shows the changes made to a line drawn before (its ends).</summary>
        public void EditEntity(CadLineEntity line)
        {
            m_CadControl.Invalidate();
        }

        /// <summary>Draws a solid circle of a colour; nothing (null) when the radius is empty or not positive.</summary>
        public CadCircleEntity DrawCircle(Coordinate center, Distance radius, CadDrawColor color)
        {
            return DrawCircle(center, radius, color, CadEntity.LineStyle.SOLID);
        }

        /// <summary>Draws a circle of a colour and line style; nothing (null) when the radius is empty or not positive.</summary>
        public CadCircleEntity DrawCircle(Coordinate center, Distance radius, CadDrawColor color, CadEntity.LineStyle style)
        {
            if (!radius.HasValue || !((double)radius > 0)) return null;
            CadCircleEntity circle = new CadCircleEntity(center, (double)radius);
            circle.ColorNumber = GetColorNumber(color);
            circle.LineStyle = style;
            return Add(circle);
        }

        /// <summary>
        /// Zooms the view to a window round the points (those with N and E), with a tenth of its size
        /// to spare on each side; nothing when there is no such point.
        /// </summary>
        public void ZoomWindow(List<SurveyCoordinate> coordinates)
        {
            double minE = double.MaxValue, minN = double.MaxValue;
            double maxE = double.MinValue, maxN = double.MinValue;
            foreach (SurveyCoordinate coord in coordinates)
            {
                if (coord == null || !coord.IsExist2D()) continue;
                minE = Math.Min(minE, (double)coord.Coordinate.E);
                minN = Math.Min(minN, (double)coord.Coordinate.N);
                maxE = Math.Max(maxE, (double)coord.Coordinate.E);
                maxN = Math.Max(maxN, (double)coord.Coordinate.N);
            }
            if (minE > maxE) return;

            double spare = Math.Max(maxE - minE, maxN - minN) / 10;
            m_CadControl.ZoomWindow(new Coordinate[]
            {
                new Coordinate(minN - spare, minE - spare, Distance.DataEmpty),
                new Coordinate(maxN + spare, maxE + spare, Distance.DataEmpty),
            });
        }

        /// <summary>Zooms the view to the window round the points (see CadControl.ZoomWindow).</summary>
        public void ZoomWindow(Coordinate[] corners)
        {
            m_CadControl.ZoomWindow(corners);
        }

        /// <summary>Adds an entity on the current layer.</summary>
        private T Add<T>(T entity) where T : CadEntity
        {
            entity.Layer = m_CurrentLayer;
            m_CadControl.AddEntity(entity);
            return entity;
        }

        private static int GetColorNumber(CadDrawColor color)
        {
            switch (color)
            {
                case CadDrawColor.Blue: return 5;
                case CadDrawColor.CoordList_Circle: return 6;
                case CadDrawColor.RedCrayon: return LineColor;
                case CadDrawColor.LightGreen: return 3;
                default: return LayerColor;
            }
        }

        /// <summary>Sets an icon entity's outline colour and margin by the type of its icon.</summary>
        private static void SetIconStyle(CadIconEntity entity)
        {
            string name = GetIconTypeName(entity.Icon);
            int color;
            entity.ColorNumber = (name != null && s_IconColors.TryGetValue(name, out color)) ? color : LayerColor;
            entity.Margin = (Array.IndexOf(s_SelectIcons, name) >= 0) ? SelectMargin : CadIconEntity.DefaultMargin;
        }

        /// <summary>The name of the IconType whose icon AppResources gives as this one; null for another icon.</summary>
        private static string GetIconTypeName(Icon icon)
        {
            if (icon == null) return null;
            if (s_IconTypes == null)
            {
                Dictionary<Icon, IconType> types = new Dictionary<Icon, IconType>();
                foreach (IconType type in Enum.GetValues(typeof(IconType)))
                {
                    Icon loaded = AppResources.LoadIcon(type);
                    if (loaded != null && !types.ContainsKey(loaded)) types.Add(loaded, type);
                }
                s_IconTypes = types;
            }
            IconType found;
            return s_IconTypes.TryGetValue(icon, out found) ? found.ToString() : null;
        }
    }
}
