namespace ObveDex.Mobile.Cad
{
    /// <summary>Lines of the road cross-section pages.</summary>
    public partial class CadDraw
    {
        /// <summary>The colour index of a line of a colour, for a colour the pages draw with only here (light green: 3), else -1.</summary>
        internal static int GetRoadColorNumber(CadDrawColor color)
        {
            return (color == CadDrawColor.LightGreen) ? 3 : -1;
        }

        /// <summary>Removes a line.</summary>
        public void DeleteLine(CadLineEntity line)
        {
            m_CadControl.RemoveEntity(line);
        }

        /// <summary>Draws a line of a colour and line style, light green included, from one point to another.</summary>
        public CadLineEntity DrawRoadLine(Common.Coordinate start, Common.Coordinate end, CadDrawColor color, CadEntity.LineStyle style)
        {
            CadLineEntity line = DrawLine(start, end, color, style);
            int number = GetRoadColorNumber(color);
            if (number >= 0) line.ColorNumber = number;
            return line;
        }
    }
}
