namespace ObveDex.Mobile.Cad
{
    /// <summary>Drawing on a plain CAD view (such as a cross-section view).</summary>
    public partial class CadDraw
    {
        public CadDraw(CadControl cadControl)
        {
            m_CadControl = cadControl;
        }
    }
}
