using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// The CAD view of the job: besides what the pages draw, it draws the job's points (DrawCoordinate)
    /// on a layer of its own, and can show a north arrow (ShowAzimuth). Its layers are named "@Road:" and the
    /// LayerType; the right-click menu shows or hides them when the page adds their items.
    /// </summary>
    public partial class RoadCadControl : CadControl
    {
        /// <summary>The layers the control draws on; None for any other layer.</summary>
        public enum LayerType
        {
            None,
            Coordinate,
            XSection,
            Station,
            Alignment,
        }

        /// <summary>The start of the names of the control's own layers.</summary>
        private const string LayerPrefix = "@Road:";

        /// <summary>Colour index of the job's points (dark grey).</summary>
        private const int CoordinateColor = 8;

        /// <summary>Size of the north arrow, in pixels.</summary>
        private const int ArrowPixels = 24;

        private MenuItem m_MenuCoordinate;
        private MenuItem m_MenuXSection;
        private bool m_ShowAzimuth;

        public RoadCadControl()
        {
            DistanceUnit = DistanceUnit.Meter;
        }

        /// <summary>The job whose data the control draws; the Draw methods take it as well.</summary>
        public DataCenter DataCenter { get; set; }

        /// <summary>The unit distances are given in.</summary>
        public DistanceUnit DistanceUnit { get; set; }

        /// <summary>Whether a north arrow is drawn in the bottom right corner.</summary>
        public bool ShowAzimuth
        {
            get { return m_ShowAzimuth; }
            set
            {
                m_ShowAzimuth = value;
                Invalidate();
            }
        }

        /// <summary>The type of a layer by its name; None for a layer the control does not draw on.</summary>
        public static LayerType GetLayerTypeFromString(string layerName)
        {
            if (layerName != null && layerName.StartsWith(LayerPrefix, StringComparison.Ordinal))
            {
                foreach (LayerType type in Enum.GetValues(typeof(LayerType)))
                {
                    if (type != LayerType.None && layerName == GetLayerName(type)) return type;
                }
            }
            return LayerType.None;
        }

        /// <summary>The name of one of the control's layers.</summary>
        public static string GetLayerName(LayerType type)
        {
            return LayerPrefix + type;
        }

        /// <summary>Adds (true) or removes (false) the right-click menu item that shows or hides the cross-sections.</summary>
        public void AddUserMenuItems_XSection(bool add)
        {
            m_MenuXSection = SetMenuItem(m_MenuXSection, add, "Cross-sections", LayerType.XSection);
        }

        /// <summary>Adds (true) or removes (false) the right-click menu item that shows or hides the job's points.</summary>
        public void AddUserMenuItems_Coordinate(bool add)
        {
            m_MenuCoordinate = SetMenuItem(m_MenuCoordinate, add, "Points", LayerType.Coordinate);
        }

        /// <summary>
        /// Draws the points of the job that have N and E, each with its name and tagged with its CoordID
        /// (DataHandle), in place of those drawn before; nothing without a job.
        /// </summary>
        public void DrawCoordinate(DataCenter dataCenter)
        {
            string layerName = GetLayerName(LayerType.Coordinate);
            bool visible = IsLayerVisible(layerName);
            RemoveLayer(layerName);
            AddLayer(new CadLayer(layerName, CoordinateColor, CadLayer.DefaultLineStyle, visible));
            if (dataCenter == null || dataCenter.CoordinateControlList == null) return;

            var lists = dataCenter.CoordinateControlList;
            foreach (IEnumerable<DbCoordBase> list in new IEnumerable<DbCoordBase>[]
                { lists.ListCC, lists.ListSS, lists.ListUDF, lists.ListBM, lists.ListCP, lists.ListEM, lists.ListMid, lists.ListIP })
            {
                foreach (DbCoordBase dbCoord in list)
                {
                    SurveyCoordinate coord = CoordinateControl.ConvertToSurveyCoordinate(dbCoord);
                    if (!coord.IsExist2D()) continue;
                    CadPointEntity point = new CadPointEntity(coord.Coordinate, coord.PointName);
                    point.Layer = layerName;
                    point.DataHandle = coord.CoordID;
                    AddEntity(point);
                }
            }
        }

        /// <summary>Makes the cross-section layer anew, shown or hidden as it was; nothing is drawn on it.</summary>
        public void DrawXSectionAll(DataCenter dataCenter)
        {
            string layerName = GetLayerName(LayerType.XSection);
            bool visible = IsLayerVisible(layerName);
            RemoveLayer(layerName);
            AddLayer(new CadLayer(layerName, CoordinateColor, CadLayer.DefaultLineStyle, visible));
        }

        /// <summary>Removes the station drawn on the control's station layer.</summary>
        public void UnDrawStation()
        {
            RemoveLayer(GetLayerName(LayerType.Station));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_ShowAzimuth) DrawNorthArrow(e.Graphics);
        }

        /// <summary>
        /// An arrow pointing north (up) with an N, in the bottom right corner (the top corners are left
        /// to the buttons the pages put on the map).
        /// </summary>
        private void DrawNorthArrow(Graphics g)
        {
            float x = ClientSize.Width - ArrowPixels;
            float top = ClientSize.Height - ArrowPixels * 1.5f;
            PointF[] arrow =
            {
                new PointF(x, top),
                new PointF(x + ArrowPixels / 4f, top + ArrowPixels),
                new PointF(x, top + ArrowPixels * 0.75f),
                new PointF(x - ArrowPixels / 4f, top + ArrowPixels),
            };
            using (Brush brush = new SolidBrush(Color.DimGray))
            {
                g.FillPolygon(brush, arrow);
                SizeF size = g.MeasureString("N", Font);
                g.DrawString("N", Font, brush, x - size.Width / 2, top - size.Height);
            }
        }

        /// <summary>Whether a layer is shown; true for a layer not made yet.</summary>
        private bool IsLayerVisible(string layerName)
        {
            CadLayer layer = FindLayer(layerName);
            return (layer == null) || layer.Visible;
        }

        /// <summary>Adds or removes a right-click menu item that shows or hides one of the control's layers.</summary>
        private MenuItem SetMenuItem(MenuItem item, bool add, string text, LayerType type)
        {
            if (!add)
            {
                if (item != null && ContextMenu != null) ContextMenu.MenuItems.Remove(item);
                return null;
            }
            if (item != null) return item;

            if (ContextMenu == null) ContextMenu = new ContextMenu();
            item = new MenuItem(text);
            string layerName = GetLayerName(type);
            ContextMenu.Popup += delegate { item.Checked = IsLayerVisible(layerName); };
            item.Click += delegate
            {
                CadLayer layer = FindLayer(layerName);
                if (layer != null)
                {
                    EditLayer(new CadLayer(layer.Name, layer.ColorCode, layer.LineStyle, !layer.Visible));
                }
            };
            ContextMenu.MenuItems.Add(item);
            return item;
        }
    }
}
