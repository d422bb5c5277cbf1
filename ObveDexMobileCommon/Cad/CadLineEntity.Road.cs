namespace ObveDex.Mobile.Cad
{
    /// <summary>The width a line is drawn with.</summary>
    public partial class CadLineEntity
    {
        private int m_LineWidth = 1;

        /// <summary>The width of the line, in pixels (1 at first).</summary>
        public int LineWidth
        {
            get { return m_LineWidth; }
            set { m_LineWidth = value; }
        }
    }
}
