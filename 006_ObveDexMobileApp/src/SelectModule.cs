using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.DBManager;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>The point chosen on a cross-section drawing: its selection mark, and the lines drawn to it.</summary>
    internal class SelectModule
    {
        private CadIconEntity m_SelectIcon;
        private CadDraw m_SelectDraw;

        /// <summary>The design cross-section the points are chosen on.</summary>
        public XSection XSection { private get; set; }

        /// <summary>Marks the point at a height and distance across on a cross-section drawing, in place of the mark before.</summary>
        public void DrawSelectIcon(CadDraw cadDraw, Distance height, Distance clLength)
        {
            if (m_SelectIcon != null && m_SelectDraw != null) m_SelectDraw.DeleteIcon(m_SelectIcon);
            m_SelectIcon = null;
            m_SelectDraw = cadDraw;
            if (!height.HasValue || !clLength.HasValue) return;
            m_SelectIcon = cadDraw.DrawIcon(IconType.Select, new Coordinate(height, clLength));
        }

        /// <summary>Draws a line of a colour and line style from one point of a drawing to another.</summary>
        public CadLineEntity DrawLine(CadDraw cadDraw, Coordinate start, Coordinate end, CadDraw.CadDrawColor color, CadEntity.LineStyle style)
        {
            return cadDraw.DrawLine(start, end, color, style);
        }
    }
}
