using System;
using System.Drawing;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>
    /// The surface a page draws its explanatory sketch on (OnPaintDraw): lines, points, brackets and
    /// labels at pixel positions, each shifted by OffsetX and OffsetY.
    /// </summary>
    public partial class DrawDraw
    {
        /// <summary>Radius of a point's dot.</summary>
        private const int PointRadius = 2;

        /// <summary>Length of the arrow that marks a point.</summary>
        private const int ArrowLength = 10;

        private readonly Graphics m_Graphics;
        private readonly Font m_Font = new Font("Tahoma", 7F, FontStyle.Regular);

        /// <summary>Where a label stands from its position.</summary>
        public enum TextPosition
        {
            /// <summary>Above and to the right of the position.</summary>
            TopRight,
            /// <summary>Below the position, starting at it.</summary>
            UnderLeft,
            /// <summary>To the right of and below the position, starting at it.</summary>
            RightBottom,
            /// <summary>To the left of and below the position, ending at it.</summary>
            LeftBottom,
            /// <summary>Below the position, centred on it.</summary>
            Down,
        }

        /// <summary>How a point or a bracket is marked.</summary>
        public enum PointType
        {
            /// <summary>A bracket on the side to the left of the way from its second end back to its first.</summary>
            LeftTop,

            /// <summary>A point marked by an arrow pointing down at it.</summary>
            Arrow,
            /// <summary>A point marked by a red dot.</summary>
            Red,
        }

        public DrawDraw(Graphics graphics)
        {
            m_Graphics = graphics;
        }

        public int OffsetX { get; set; }

        public int OffsetY { get; set; }

        /// <summary>A label whose upper left corner is at the position.</summary>
        public void DrawString(int x, int y, string text)
        {
            m_Graphics.DrawString(text, m_Font, Brushes.Black, x + OffsetX, y + OffsetY);
        }

        public void DrawString(int x, int y, string text, TextPosition position)
        {
            if (position != TextPosition.TopRight) { DrawStringAt(x, y, text, position); return; }
            SizeF size = m_Graphics.MeasureString(text, m_Font);
            m_Graphics.DrawString(text, m_Font, Brushes.Black, x + OffsetX, y + OffsetY - size.Height);
        }

        public void DrawLine(Point start, Point end)
        {
            DrawLine(start.X, start.Y, end.X, end.Y);
        }

        public void DrawLine(int x1, int y1, int x2, int y2)
        {
            m_Graphics.DrawLine(Pens.Black, x1 + OffsetX, y1 + OffsetY, x2 + OffsetX, y2 + OffsetY);
        }

        /// <summary>A point: a dot.</summary>
        public void DrawPoint(Point point)
        {
            m_Graphics.FillEllipse(Brushes.Black, point.X + OffsetX - PointRadius, point.Y + OffsetY - PointRadius, 2 * PointRadius + 1, 2 * PointRadius + 1);
        }

        public void DrawPoint(Point point, PointType type)
        {
            if (type == PointType.Red) { DrawRedPoint(point); return; }
            if (type != PointType.Arrow)
            {
                DrawPoint(point);
                return;
            }
            int x = point.X + OffsetX, y = point.Y + OffsetY;
            m_Graphics.DrawLine(Pens.Red, x, y - ArrowLength, x, y);
            m_Graphics.FillPolygon(Brushes.Red, new[] { new Point(x - 3, y - 4), new Point(x + 3, y - 4), new Point(x, y) });
        }

        /// <summary>
        /// A bracket spanning the way from one point to another, standing size pixels off it: ticks from
        /// both ends out to a line parallel to the way.
        /// </summary>
        public void DrawParenthesis(Point start, Point end, int size, PointType type)
        {
            double dx = end.X - start.X, dy = end.Y - start.Y, length = Math.Sqrt(dx * dx + dy * dy);
            if (length == 0) return;
            int ox = (int)Math.Round(-dy * size / length), oy = (int)Math.Round(dx * size / length);
            Point startOut = new Point(start.X + ox, start.Y + oy), endOut = new Point(end.X + ox, end.Y + oy);
            DrawLine(start, startOut);
            DrawLine(startOut, endOut);
            DrawLine(endOut, end);
        }
    }
}
