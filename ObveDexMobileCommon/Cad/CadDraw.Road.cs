namespace ObveDex.Mobile.Cad
{
    /// <summary>Lines of the road cross-section pages.</summary>
    public partial class CadDraw
    {
        /// <summary>Removes a line.</summary>
        public void DeleteLine(CadLineEntity line)
        {
            m_CadControl.RemoveEntity(line);
        }
    }
}
