using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.Cad
{
    /// <summary>
    /// A CAD view: keeps layers and entities and draws them, north up and east to the right, on a
    /// white background. It shows the extent of what is drawn until it is zoomed to a window
    /// (ZoomWindow, the zoom buttons or a drag, which pans); ZoomExtent goes back to the extent.
    /// A click in Select mode raises SelectEntity with the entities under it.
    /// </summary>
    public partial class CadControl : Control
    {
        /// <summary>What a click on the view does.</summary>
        public enum OpeMode
        {
            /// <summary>A click selects the entities under it (SelectEntity); a drag pans.</summary>
            Select,

            /// <summary>Only looking: a drag pans, a click does nothing.</summary>
            View,

            /// <summary>As View.</summary>
            Map = View,

            /// <summary>As View.</summary>
            Pan = View,
        }

        /// <summary>Handles SelectEntity.</summary>
        public delegate void SelectEntityHandler(object sender, SelectEntityEventArgs e);

        /// <summary>The entities under a click.</summary>
        public class SelectEntityEventArgs : EventArgs
        {
            public SelectEntityEventArgs(IList<CadEntity> entities)
            {
                EntityList = new ReadOnlyCollection<CadEntity>(entities);
            }

            /// <summary>The entities under the click, nearest first; empty when there is none.</summary>
            public ReadOnlyCollection<CadEntity> EntityList { get; private set; }
        }

        /// <summary>Gap between the drawing and the edge of the control, in pixels.</summary>
        protected int MarginPixels = 10;

        /// <summary>Half the size of a point's mark, in pixels.</summary>
        private const int PointMarkPixels = 3;

        /// <summary>Height of a capital letter as a part of the font's em size.</summary>
        private const double CapHeightRatio = 0.72;

        /// <summary>Largest step of a drawn arc, in radians.</summary>
        private const double ArcStep = Math.PI / 90;

        /// <summary>How near a click must be to a point or a line to hit it, in pixels.</summary>
        private const int HitPixels = 8;

        /// <summary>How far the mouse moves before a press becomes a drag (a pan), in pixels.</summary>
        private const int DragPixels = 4;

        /// <summary>Size of an icon entity without an icon, in pixels.</summary>
        private const int IconPixels = 16;

        /// <summary>The smallest width or height of a zoom window, in drawing units.</summary>
        private const double MinWindowSize = 0.01;

        /// <summary>How much one zoom in or out changes the scale.</summary>
        private const double ZoomFactor = 2;

        /// <summary>Colours of the AutoCAD colour indexes 0..9 (7 is black on the white background).</summary>
        private static readonly Color[] s_IndexColors =
        {
            Color.Black,
            Color.FromArgb(255, 0, 0),
            Color.FromArgb(255, 255, 0),
            Color.FromArgb(0, 255, 0),
            Color.FromArgb(0, 255, 255),
            Color.FromArgb(0, 0, 255),
            Color.FromArgb(255, 0, 255),
            Color.Black,
            Color.FromArgb(128, 128, 128),
            Color.FromArgb(192, 192, 192),
        };

        private readonly List<CadLayer> m_Layers = new List<CadLayer>();
        private readonly List<CadEntity> m_Entities = new List<CadEntity>();

        /// <summary>Pixels per drawing unit.</summary>
        private double m_Scale = 1;

        /// <summary>The drawing point shown at the middle of the control.</summary>
        private double m_CenterE;
        private double m_CenterN;

        /// <summary>The window the view is zoomed to; null while it shows the extent.</summary>
        private Window m_Window;

        private OpeMode m_OperationMode = OpeMode.View;
        private BorderStyle m_BorderStyle = BorderStyle.None;

        /// <summary>The pressed left button: where, and the view then.</summary>
        private bool m_MouseDown;
        private bool m_Dragging;
        private Point m_DownPoint;
        private Window m_DownWindow;
        private double m_DownScale;

        public CadControl()
        {
            BackColor = Color.White;
            ForeColor = Color.Black;
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        /// <summary>Raised by a click in Select mode, with the entities under it.</summary>
        public event SelectEntityHandler SelectEntity;

        /// <summary>The border round the view (none at first).</summary>
        public BorderStyle BorderStyle
        {
            get { return m_BorderStyle; }
            set
            {
                if (m_BorderStyle == value) return;
                m_BorderStyle = value;
                if (IsHandleCreated) RecreateHandle();
            }
        }

        /// <summary>What a click does (View, only panning, at first).</summary>
        public OpeMode OperationMode
        {
            get { return m_OperationMode; }
            set
            {
                m_OperationMode = value;
                m_MouseDown = false;
                m_Dragging = false;
            }
        }

        /// <summary>The layers in the order they were added.</summary>
        public ReadOnlyCollection<CadLayer> Layers
        {
            get { return m_Layers.AsReadOnly(); }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                const int WS_BORDER = 0x00800000;
                const int WS_EX_CLIENTEDGE = 0x00000200;
                CreateParams cp = base.CreateParams;
                if (m_BorderStyle == BorderStyle.FixedSingle) cp.Style |= WS_BORDER;
                else if (m_BorderStyle == BorderStyle.Fixed3D) cp.ExStyle |= WS_EX_CLIENTEDGE;
                return cp;
            }
        }

        /// <summary>Adds a layer; false, and nothing added, when a layer of that name exists.</summary>
        public virtual bool AddLayer(CadLayer layer)
        {
            if (FindLayer(layer.Name) != null) return false;
            m_Layers.Add(layer);
            Invalidate();
            return true;
        }

        /// <summary>Replaces the layer of the same name; false when there is none.</summary>
        public virtual bool EditLayer(CadLayer layer)
        {
            int index = m_Layers.FindIndex(l => l.Name == layer.Name);
            if (index < 0) return false;
            m_Layers[index] = layer;
            Invalidate();
            return true;
        }

        /// <summary>Adds an entity, drawn after those added before it.</summary>
        public virtual void AddEntity(CadEntity entity)
        {
            m_Entities.Add(entity);
            Invalidate();
        }

        /// <summary>Removes an entity (a polyline with its vertices); false when it is not in the view.</summary>
        public virtual bool RemoveEntity(CadEntity entity)
        {
            int index = m_Entities.IndexOf(entity);
            if (index < 0) return false;
            int count = 1;
            if (entity is CadPolylineEntity)
            {
                while (index + count < m_Entities.Count && m_Entities[index + count] is CadVertexEntity) count++;
            }
            m_Entities.RemoveRange(index, count);
            Invalidate();
            return true;
        }

        /// <summary>Removes a layer and the entities on it; false when there is no layer of that name.</summary>
        public virtual bool RemoveLayer(string name)
        {
            CadLayer layer = FindLayer(name);
            if (layer == null) return false;
            m_Layers.Remove(layer);
            m_Entities.RemoveAll(e => e.Layer == name);
            Invalidate();
            return true;
        }

        /// <summary>
        /// The part of the drawing shown inside the margin: [0] the corner of least N and E, [1] the
        /// corner of greatest N and E (Z empty). A new array each time.
        /// </summary>
        public Coordinate[] GetCurrentViewport()
        {
            UpdateView();
            Window view = GetView();
            return new Coordinate[]
            {
                new Coordinate(view.MinN, view.MinE, Distance.DataEmpty),
                new Coordinate(view.MaxN, view.MaxE, Distance.DataEmpty),
            };
        }

        /// <summary>
        /// Zooms to the window round the given points (the two corners of GetCurrentViewport, say),
        /// which stays put while entities are added or removed. Points without N or E are left out;
        /// a single point is centred at the present scale. Nothing changes without a point.
        /// </summary>
        public void ZoomWindow(Coordinate[] corners)
        {
            if (corners == null) return;
            double minE = double.MaxValue, minN = double.MaxValue;
            double maxE = double.MinValue, maxN = double.MinValue;
            foreach (Coordinate c in corners)
            {
                if (!c.N.HasValue || !c.E.HasValue) continue;
                minE = Math.Min(minE, (double)c.E);
                minN = Math.Min(minN, (double)c.N);
                maxE = Math.Max(maxE, (double)c.E);
                maxN = Math.Max(maxN, (double)c.N);
            }
            if (minE > maxE) return;

            Window window = new Window(minE, minN, maxE, maxN);
            if (window.Width <= 0 && window.Height <= 0)
            {
                UpdateView();
                Window view = GetView();
                window = Window.Around(window.CenterE, window.CenterN, view.Width, view.Height);
            }
            SetWindow(window);
        }

        /// <summary>Shows the extent of what is drawn again, following it as entities come and go.</summary>
        public void ZoomExtent()
        {
            m_Window = null;
            Invalidate();
        }

        /// <summary>Doubles the scale about the middle of the view.</summary>
        public void ZoomIn()
        {
            ZoomBy(1 / ZoomFactor);
        }

        /// <summary>Halves the scale about the middle of the view.</summary>
        public void ZoomOut()
        {
            ZoomBy(ZoomFactor);
        }

        /// <summary>Raises SelectEntity.</summary>
        protected virtual void OnSelectEntity(SelectEntityEventArgs e)
        {
            SelectEntityHandler handler = SelectEntity;
            if (handler != null) handler(this, e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left) return;
            UpdateView();
            m_MouseDown = true;
            m_Dragging = false;
            m_DownPoint = e.Location;
            m_DownWindow = GetView();
            m_DownScale = m_Scale;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!m_MouseDown) return;
            int dx = e.X - m_DownPoint.X;
            int dy = e.Y - m_DownPoint.Y;
            if (!m_Dragging && Math.Abs(dx) <= DragPixels && Math.Abs(dy) <= DragPixels) return;
            m_Dragging = true;
            SetWindow(m_DownWindow.Offset(-dx / m_DownScale, dy / m_DownScale));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left || !m_MouseDown) return;
            m_MouseDown = false;
            if (m_Dragging)
            {
                m_Dragging = false;
                return;
            }
            if (m_OperationMode == OpeMode.Select)
            {
                OnSelectEntity(new SelectEntityEventArgs(FindEntities(e.Location)));
            }
        }

        /// <summary>The layer of that name, or null.</summary>
        protected CadLayer FindLayer(string name)
        {
            return m_Layers.Find(l => l.Name == name);
        }

        /// <summary>The screen point of a drawing point (E, N).</summary>
        protected PointF ToScreen(double e, double n)
        {
            Size size = ClientSize;
            return new PointF((float)(size.Width / 2.0 + (e - m_CenterE) * m_Scale),
                (float)(size.Height / 2.0 - (n - m_CenterN) * m_Scale));
        }

        /// <summary>Sets the view so that the rectangle of drawing units fits inside the margin.</summary>
        protected virtual void FitView(double minE, double minN, double maxE, double maxN)
        {
            Size size = ClientSize;
            double width = Math.Max(1, size.Width - 2 * MarginPixels);
            double height = Math.Max(1, size.Height - 2 * MarginPixels);
            double scaleE = (maxE > minE) ? width / (maxE - minE) : double.PositiveInfinity;
            double scaleN = (maxN > minN) ? height / (maxN - minN) : double.PositiveInfinity;
            m_Scale = Math.Min(scaleE, scaleN);
            if (double.IsInfinity(m_Scale)) m_Scale = 1;
            m_CenterE = (minE + maxE) / 2;
            m_CenterN = (minN + maxN) / 2;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            List<Figure> figures = CollectFigures(g);
            UpdateView(figures);
            if (figures.Count == 0) return;

            g.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (Figure f in figures)
            {
                DrawFigure(g, f);
            }
        }

        /// <summary>Sets the scale and centre for the present size: to the zoom window, or to the extent.</summary>
        private void UpdateView()
        {
            if (m_Window != null)
            {
                UpdateView(null);
                return;
            }
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                UpdateView(CollectFigures(g));
            }
        }

        /// <summary>
        /// Sets the scale and centre for the present size: to the zoom window, or to the extent of the
        /// figures; with neither the view stays as it was.
        /// </summary>
        private void UpdateView(List<Figure> figures)
        {
            if (m_Window != null)
            {
                FitView(m_Window.MinE, m_Window.MinN, m_Window.MaxE, m_Window.MaxN);
                return;
            }
            if (figures == null || figures.Count == 0) return;

            double minE = double.MaxValue, minN = double.MaxValue;
            double maxE = double.MinValue, maxN = double.MinValue;
            foreach (Figure f in figures)
            {
                foreach (WorldPoint p in f.Extent)
                {
                    minE = Math.Min(minE, p.E);
                    minN = Math.Min(minN, p.N);
                    maxE = Math.Max(maxE, p.E);
                    maxN = Math.Max(maxN, p.N);
                }
            }
            FitView(minE, minN, maxE, maxN);
        }

        /// <summary>The drawing units shown inside the margin by the present scale and centre.</summary>
        private Window GetView()
        {
            Size size = ClientSize;
            double width = Math.Max(1, size.Width - 2 * MarginPixels) / m_Scale;
            double height = Math.Max(1, size.Height - 2 * MarginPixels) / m_Scale;
            return Window.Around(m_CenterE, m_CenterN, width, height);
        }

        /// <summary>Zooms to a window, made at least MinWindowSize wide and high.</summary>
        private void SetWindow(Window window)
        {
            m_Window = Window.Around(window.CenterE, window.CenterN,
                Math.Max(MinWindowSize, window.Width), Math.Max(MinWindowSize, window.Height));
            Invalidate();
        }

        /// <summary>Zooms to the present view made factor times as wide and high.</summary>
        private void ZoomBy(double factor)
        {
            UpdateView();
            Window view = GetView();
            SetWindow(Window.Around(view.CenterE, view.CenterN, view.Width * factor, view.Height * factor));
        }

        /// <summary>
        /// The entities drawn under a pixel, nearest first (the one drawn last first among equals):
        /// points and lines within HitPixels, icons within their outline.
        /// </summary>
        private List<CadEntity> FindEntities(Point pixel)
        {
            List<Figure> figures;
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                figures = CollectFigures(g);
            }
            UpdateView(figures);

            List<KeyValuePair<double, CadEntity>> hits = new List<KeyValuePair<double, CadEntity>>();
            for (int i = figures.Count - 1; i >= 0; i--)
            {
                double d = GetPixelDistance(figures[i], pixel);
                if (!double.IsNaN(d)) hits.Add(new KeyValuePair<double, CadEntity>(d, figures[i].Entity));
            }
            return hits.OrderBy(h => h.Key).Select(h => h.Value).ToList();
        }

        /// <summary>How far a pixel is from a figure, in pixels; NaN when it does not hit the figure.</summary>
        private double GetPixelDistance(Figure figure, Point pixel)
        {
            PointF p = ToScreen(figure.Points[0].E, figure.Points[0].N);
            double d;
            switch (figure.Kind)
            {
                case FigureKind.Point:
                    d = Distance2D(p, pixel);
                    return (d <= HitPixels) ? d : double.NaN;
                case FigureKind.Icon:
                    {
                        RectangleF outline = GetIconOutline((CadIconEntity)figure.Entity, p);
                        outline.Inflate(1, 1);
                        return outline.Contains(pixel) ? Distance2D(p, pixel) : double.NaN;
                    }
                case FigureKind.Circle:
                    d = Math.Abs(Distance2D(p, pixel) - figure.Radius * m_Scale);
                    return (d <= HitPixels) ? d : double.NaN;
                case FigureKind.Path:
                    d = double.MaxValue;
                    for (int i = 1; i < figure.Points.Count; i++)
                    {
                        PointF q = ToScreen(figure.Points[i].E, figure.Points[i].N);
                        d = Math.Min(d, SegmentDistance(p, q, pixel));
                        p = q;
                    }
                    return (d <= HitPixels) ? d : double.NaN;
                default:
                    return double.NaN;
            }
        }

        private static double Distance2D(PointF a, Point b)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>How far a pixel is from the segment a to b.</summary>
        private static double SegmentDistance(PointF a, PointF b, Point pixel)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            double length2 = dx * dx + dy * dy;
            double t = (length2 > 0) ? ((pixel.X - a.X) * dx + (pixel.Y - a.Y) * dy) / length2 : 0;
            t = Math.Max(0, Math.Min(1, t));
            return Distance2D(new PointF((float)(a.X + t * dx), (float)(a.Y + t * dy)), pixel);
        }

        /// <summary>The square round an icon centred on a screen point.</summary>
        private static RectangleF GetIconOutline(CadIconEntity icon, PointF center)
        {
            Size size = (icon.Icon != null) ? icon.Icon.Size : new Size(IconPixels, IconPixels);
            float half = Math.Max(size.Width, size.Height) / 2f + Math.Max(0, icon.Margin);
            return new RectangleF(center.X - half, center.Y - half, 2 * half, 2 * half);
        }

        /// <summary>What is to be drawn of the entities on shown layers, in drawing units.</summary>
        private List<Figure> CollectFigures(Graphics g)
        {
            List<Figure> figures = new List<Figure>();
            for (int i = 0; i < m_Entities.Count; i++)
            {
                CadEntity entity = m_Entities[i];
                List<CadVertexEntity> vertices = new List<CadVertexEntity>();
                if (entity is CadPolylineEntity)
                {
                    while (i + 1 < m_Entities.Count && m_Entities[i + 1] is CadVertexEntity)
                    {
                        i++;
                        vertices.Add((CadVertexEntity)m_Entities[i]);
                    }
                }

                CadLayer layer = FindLayer(entity.Layer);
                if (layer != null && !layer.Visible) continue;

                Figure figure = new Figure();
                figure.Entity = entity;
                figure.Color = GetColor(entity.ColorNumber, layer);
                if (entity is CadPointEntity)
                {
                    figure.Kind = FigureKind.Point;
                    if (!AddPoint(figure.Points, ((CadPointEntity)entity).Point)) continue;
                    figure.Extent.Add(figure.Points[0]);
                }
                else if (entity is CadIconEntity)
                {
                    figure.Kind = FigureKind.Icon;
                    if (!AddPoint(figure.Points, ((CadIconEntity)entity).Location)) continue;
                    figure.Extent.Add(figure.Points[0]);
                }
                else if (entity is CadCircleEntity)
                {
                    CadCircleEntity circle = (CadCircleEntity)entity;
                    figure.Kind = FigureKind.Circle;
                    figure.Style = GetLineStyle(circle.LineStyle, layer);
                    figure.Radius = circle.Radius;
                    if (!(circle.Radius > 0) || !AddPoint(figure.Points, circle.Center)) continue;
                    WorldPoint c = figure.Points[0];
                    figure.Extent.Add(new WorldPoint(c.E - circle.Radius, c.N - circle.Radius));
                    figure.Extent.Add(new WorldPoint(c.E + circle.Radius, c.N + circle.Radius));
                }
                else if (entity is CadLineEntity)
                {
                    CadLineEntity line = (CadLineEntity)entity;
                    figure.Kind = FigureKind.Path;
                    figure.Style = GetLineStyle(line.LineStyle, layer);
                    if (!AddPoint(figure.Points, line.P1) || !AddPoint(figure.Points, line.P2)) continue;
                    figure.Points = MakePath(figure.Points, new double[] { line.Bulge });
                    figure.Extent = figure.Points;
                }
                else if (entity is CadPolylineEntity)
                {
                    figure.Kind = FigureKind.Path;
                    figure.Style = GetLineStyle(((CadPolylineEntity)entity).LineStyle, layer);
                    List<double> bulges = new List<double>();
                    foreach (CadVertexEntity v in vertices)
                    {
                        if (AddPoint(figure.Points, v.Point)) bulges.Add(v.Bulge);
                    }
                    if (figure.Points.Count < 2) continue;
                    figure.Points = MakePath(figure.Points, bulges);
                    figure.Extent = figure.Points;
                }
                else if (entity is CadTextEntity)
                {
                    CadTextEntity text = (CadTextEntity)entity;
                    figure.Kind = FigureKind.Text;
                    if (string.IsNullOrEmpty(text.Text) || !(text.Height > 0)) continue;
                    if (!AddPoint(figure.Points, text.BasePoint)) continue;
                    LayoutText(g, text, figure);
                }
                else
                {
                    continue;
                }
                figures.Add(figure);
            }
            return figures;
        }

        /// <summary>Adds the E, N of a coordinate to the list; false when either is empty.</summary>
        private static bool AddPoint(List<WorldPoint> points, Coordinate p)
        {
            if (!p.N.HasValue || !p.E.HasValue) return false;
            points.Add(new WorldPoint((double)p.E, (double)p.N));
            return true;
        }

        /// <summary>
        /// The points of a line through the given points, each segment bent into an arc by the bulge
        /// of its first point (positive turns clockwise as drawn).
        /// </summary>
        private static List<WorldPoint> MakePath(List<WorldPoint> points, IList<double> bulges)
        {
            List<WorldPoint> path = new List<WorldPoint>();
            path.Add(points[0]);
            for (int i = 1; i < points.Count; i++)
            {
                WorldPoint a = points[i - 1];
                WorldPoint b = points[i];
                double ccw = -bulges[i - 1];
                if (ccw != 0 && !double.IsNaN(ccw) && (a.E != b.E || a.N != b.N))
                {
                    // The centre lies on the left of a to b (for a counter-clockwise arc) at
                    // chord * (1 - bulge^2) / (4 bulge) from the middle of the chord.
                    double de = b.E - a.E;
                    double dn = b.N - a.N;
                    double f = (1 - ccw * ccw) / (4 * ccw);
                    double ce = (a.E + b.E) / 2 - dn * f;
                    double cn = (a.N + b.N) / 2 + de * f;
                    double radius = Math.Sqrt((a.E - ce) * (a.E - ce) + (a.N - cn) * (a.N - cn));
                    double start = Math.Atan2(a.N - cn, a.E - ce);
                    double sweep = 4 * Math.Atan(ccw);
                    int steps = Math.Max(2, (int)Math.Ceiling(Math.Abs(sweep) / ArcStep));
                    for (int s = 1; s < steps; s++)
                    {
                        double t = start + sweep * s / steps;
                        path.Add(new WorldPoint(ce + radius * Math.Cos(t), cn + radius * Math.Sin(t)));
                    }
                }
                path.Add(b);
            }
            return path;
        }

        /// <summary>
        /// Sets the text's font size, offset from the base point and extent, in drawing units.
        /// Height is the height of a capital letter.
        /// </summary>
        private static void LayoutText(Graphics g, CadTextEntity text, Figure figure)
        {
            FontFamily family = FontFamily.GenericSansSerif;
            double em = text.Height / CapHeightRatio;
            double descent = em * family.GetCellDescent(FontStyle.Regular) / family.GetEmHeight(FontStyle.Regular);
            double width;
            using (Font font = new Font(family, 100, FontStyle.Regular, GraphicsUnit.Pixel))
            {
                width = g.MeasureString(text.Text, font, PointF.Empty, StringFormat.GenericTypographic).Width * em / 100;
            }

            int anchor = (int)text.Anchor;
            double left = (anchor % 3 == 0) ? 0 : (anchor % 3 == 1) ? -width / 2 : -width;
            double raise;
            switch (anchor / 3)
            {
                case 0: raise = text.Height; break;
                case 1: raise = text.Height / 2; break;
                case 2: raise = 0; break;
                default: raise = -descent; break;
            }

            figure.EmSize = em;
            figure.TextLeft = left;
            figure.TextRaise = raise;

            // The corners of the text's box, turned about the base point.
            WorldPoint p = figure.Points[0];
            double cos = Math.Cos(text.Rotation);
            double sin = Math.Sin(text.Rotation);
            foreach (double x in new[] { left, left + width })
            {
                foreach (double y in new[] { -descent - raise, text.Height - raise })
                {
                    figure.Extent.Add(new WorldPoint(p.E + x * cos - y * sin, p.N + x * sin + y * cos));
                }
            }
        }

        private void DrawFigure(Graphics g, Figure figure)
        {
            using (Pen pen = new Pen(figure.Color))
            {
                SetDashPattern(pen, figure.Style);
                if (figure.Entity is CadLineEntity) pen.Width = Math.Max(1, ((CadLineEntity)figure.Entity).LineWidth);
                switch (figure.Kind)
                {
                    case FigureKind.Path:
                        {
                            PointF[] points = new PointF[figure.Points.Count];
                            for (int i = 0; i < points.Length; i++)
                            {
                                points[i] = ToScreen(figure.Points[i].E, figure.Points[i].N);
                            }
                            g.DrawLines(pen, points);
                        }
                        break;
                    case FigureKind.Circle:
                        {
                            PointF c = ToScreen(figure.Points[0].E, figure.Points[0].N);
                            float r = (float)(figure.Radius * m_Scale);
                            g.DrawEllipse(pen, c.X - r, c.Y - r, 2 * r, 2 * r);
                        }
                        break;
                    case FigureKind.Point:
                        DrawPoint(g, pen, figure);
                        break;
                    case FigureKind.Icon:
                        DrawIcon(g, pen, figure);
                        break;
                    case FigureKind.Text:
                        DrawText(g, figure);
                        break;
                }
            }
        }

        private void DrawPoint(Graphics g, Pen pen, Figure figure)
        {
            PointF p = ToScreen(figure.Points[0].E, figure.Points[0].N);
            g.DrawLine(pen, p.X - PointMarkPixels, p.Y - PointMarkPixels, p.X + PointMarkPixels, p.Y + PointMarkPixels);
            g.DrawLine(pen, p.X - PointMarkPixels, p.Y + PointMarkPixels, p.X + PointMarkPixels, p.Y - PointMarkPixels);
            string name = ((CadPointEntity)figure.Entity).Name;
            if (string.IsNullOrEmpty(name)) return;
            using (Brush brush = new SolidBrush(figure.Color))
            {
                // Beside the mark, clear of an icon's outline round the point.
                g.DrawString(name, Font, brush, p.X + IconPixels / 2 + CadIconEntity.DefaultMargin + 2, p.Y - Font.GetHeight(g));
            }
        }

        /// <summary>Draws an icon centred on its location, and its outline.</summary>
        private void DrawIcon(Graphics g, Pen pen, Figure figure)
        {
            CadIconEntity icon = (CadIconEntity)figure.Entity;
            PointF p = ToScreen(figure.Points[0].E, figure.Points[0].N);
            RectangleF outline = GetIconOutline(icon, p);
            if (!outline.IntersectsWith(ClientRectangle)) return;
            if (icon.Icon != null)
            {
                Size size = icon.Icon.Size;
                g.DrawIcon(icon.Icon, new Rectangle((int)Math.Round(p.X - size.Width / 2f), (int)Math.Round(p.Y - size.Height / 2f), size.Width, size.Height));
            }
            pen.Width = 2;
            g.DrawRectangle(pen, outline.X, outline.Y, outline.Width, outline.Height);
        }

        private void DrawText(Graphics g, Figure figure)
        {
            CadTextEntity text = (CadTextEntity)figure.Entity;
            float emPixels = (float)(figure.EmSize * m_Scale);
            if (emPixels < 1 || emPixels > 10000) return;

            FontFamily family = FontFamily.GenericSansSerif;
            float ascent = emPixels * family.GetCellAscent(FontStyle.Regular) / family.GetEmHeight(FontStyle.Regular);
            PointF p = ToScreen(figure.Points[0].E, figure.Points[0].N);
            GraphicsState state = g.Save();
            try
            {
                g.TranslateTransform(p.X, p.Y);
                g.RotateTransform((float)(-text.Rotation * 180 / Math.PI));
                using (Font font = new Font(family, emPixels, FontStyle.Regular, GraphicsUnit.Pixel))
                using (Brush brush = new SolidBrush(figure.Color))
                {
                    // The baseline lies TextRaise below the base point; the string is placed by its top.
                    float x = (float)(figure.TextLeft * m_Scale);
                    float y = (float)(figure.TextRaise * m_Scale) - ascent;
                    g.DrawString(text.Text, font, brush, x, y, StringFormat.GenericTypographic);
                }
            }
            finally
            {
                g.Restore(state);
            }
        }

        /// <summary>The colour of an AutoCAD colour index; 0 takes the layer's (7 without a layer).</summary>
        private static Color GetColor(int colorNumber, CadLayer layer)
        {
            if (colorNumber == 0)
            {
                colorNumber = (layer == null) ? 7 : layer.ColorCode;
            }
            return (colorNumber >= 0 && colorNumber < s_IndexColors.Length) ? s_IndexColors[colorNumber] : Color.Gray;
        }

        /// <summary>The line style to draw: BYLAYER takes the layer's (SOLID without a layer).</summary>
        private static CadEntity.LineStyle GetLineStyle(CadEntity.LineStyle style, CadLayer layer)
        {
            if (style == CadEntity.LineStyle.BYLAYER && layer != null) style = layer.LineStyle;
            return (style == CadEntity.LineStyle.BYLAYER) ? CadEntity.LineStyle.SOLID : style;
        }

        /// <summary>Dashes of the line styles, in pixels.</summary>
        private static void SetDashPattern(Pen pen, CadEntity.LineStyle style)
        {
            float[] pattern;
            switch (style)
            {
                case CadEntity.LineStyle.BORDER: pattern = new float[] { 12, 3, 12, 3, 2, 3 }; break;
                case CadEntity.LineStyle.CENTER: pattern = new float[] { 18, 3, 4, 3 }; break;
                case CadEntity.LineStyle.DASHDOT: pattern = new float[] { 10, 3, 2, 3 }; break;
                case CadEntity.LineStyle.DASHED: pattern = new float[] { 8, 4 }; break;
                case CadEntity.LineStyle.DIVIDE: pattern = new float[] { 12, 3, 2, 3, 2, 3 }; break;
                case CadEntity.LineStyle.DOT: pattern = new float[] { 2, 3 }; break;
                case CadEntity.LineStyle.HIDDEN: pattern = new float[] { 5, 3 }; break;
                case CadEntity.LineStyle.PHANTOM: pattern = new float[] { 18, 3, 4, 3, 4, 3 }; break;
                default: return;
            }
            pen.DashPattern = pattern;
        }

        /// <summary>A point in drawing units.</summary>
        private struct WorldPoint
        {
            public WorldPoint(double e, double n)
            {
                E = e;
                N = n;
            }

            public double E;
            public double N;
        }

        private enum FigureKind
        {
            Path,
            Circle,
            Point,
            Text,
            Icon,
        }

        /// <summary>A rectangle of drawing units.</summary>
        private class Window
        {
            public Window(double minE, double minN, double maxE, double maxN)
            {
                MinE = minE;
                MinN = minN;
                MaxE = maxE;
                MaxN = maxN;
            }

            public double MinE { get; private set; }

            public double MinN { get; private set; }

            public double MaxE { get; private set; }

            public double MaxN { get; private set; }

            public double Width
            {
                get { return MaxE - MinE; }
            }

            public double Height
            {
                get { return MaxN - MinN; }
            }

            public double CenterE
            {
                get { return (MinE + MaxE) / 2; }
            }

            public double CenterN
            {
                get { return (MinN + MaxN) / 2; }
            }

            /// <summary>The window of that size centred on a point.</summary>
            public static Window Around(double e, double n, double width, double height)
            {
                return new Window(e - width / 2, n - height / 2, e + width / 2, n + height / 2);
            }

            /// <summary>The window moved by dE, dN.</summary>
            public Window Offset(double dE, double dN)
            {
                return new Window(MinE + dE, MinN + dN, MaxE + dE, MaxN + dN);
            }
        }

        /// <summary>One entity (a polyline with its vertices) ready to draw.</summary>
        private class Figure
        {
            public FigureKind Kind;
            public CadEntity Entity;
            public Color Color;
            public CadEntity.LineStyle Style;

            /// <summary>The path of a line or polyline; the centre, position or base point of the others.</summary>
            public List<WorldPoint> Points = new List<WorldPoint>();

            /// <summary>Points whose bounding box holds the figure.</summary>
            public List<WorldPoint> Extent = new List<WorldPoint>();

            public double Radius;
            public double EmSize;
            public double TextLeft;
            public double TextRaise;
        }
    }
}
