using System.Drawing;
using System.Drawing.Drawing2D;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>Coloured, dotted and arrowed lines, icons and labels placed below a position.</summary>
    public partial class DrawDraw
    {
        /// <summary>Length of an arrow head's sides.</summary>
        private const int ArrowHead = 5;

        /// <summary>Size an icon is drawn at.</summary>
        private const int IconSize = 16;

        public void DrawLine(Point start, Point end, Color color)
        {
            using (Pen pen = new Pen(color))
            {
                m_Graphics.DrawLine(pen, start.X + OffsetX, start.Y + OffsetY, end.X + OffsetX, end.Y + OffsetY);
            }
        }

        /// <summary>A dotted line.</summary>
        public void DrawLineDot(Point start, Point end)
        {
            using (Pen pen = new Pen(Color.Black))
            {
                pen.DashStyle = DashStyle.Dot;
                m_Graphics.DrawLine(pen, start.X + OffsetX, start.Y + OffsetY, end.X + OffsetX, end.Y + OffsetY);
            }
        }

        /// <summary>A line with an arrow head at its end.</summary>
        public void DrawLineArrow(Point start, Point end)
        {
            DrawLineArrow(start.X, start.Y, end.X, end.Y);
        }

        public void DrawLineArrow(int x1, int y1, int x2, int y2)
        {
            using (Pen pen = new Pen(Color.Black))
            {
                pen.CustomEndCap = new AdjustableArrowCap(ArrowHead / 2f + 1, ArrowHead / 2f + 1);
                m_Graphics.DrawLine(pen, x1 + OffsetX, y1 + OffsetY, x2 + OffsetX, y2 + OffsetY);
            }
        }

        /// <summary>An icon centred on the position.</summary>
        public void DrawIcon(Point point, Icon icon)
        {
            DrawIcon(point.X, point.Y, icon);
        }

        public void DrawIcon(int x, int y, Icon icon)
        {
            if (icon == null) return;
            m_Graphics.DrawIcon(icon, new Rectangle(x + OffsetX - IconSize / 2, y + OffsetY - IconSize / 2, IconSize, IconSize));
        }

        public void DrawString(Point point, string text, TextPosition position)
        {
            DrawString(point.X, point.Y, text, position);
        }

        /// <summary>A label placed below the position as the TextPosition says.</summary>
        private void DrawStringAt(int x, int y, string text, TextPosition position)
        {
            SizeF size = m_Graphics.MeasureString(text ?? string.Empty, m_Font);
            float left = x + OffsetX;
            if (position == TextPosition.LeftBottom) left -= size.Width;
            else if (position == TextPosition.Down) left -= size.Width / 2;
            m_Graphics.DrawString(text, m_Font, Brushes.Black, left, y + OffsetY);
        }

        /// <summary>A point marked by a red dot.</summary>
        private void DrawRedPoint(Point point)
        {
            m_Graphics.FillEllipse(Brushes.Red, point.X + OffsetX - PointRadius - 1, point.Y + OffsetY - PointRadius - 1, 2 * PointRadius + 3, 2 * PointRadius + 3);
        }
    }
}
