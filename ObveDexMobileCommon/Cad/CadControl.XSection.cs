using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.Cad
{
    /// <summary>Zooming to a window given by two corners.</summary>
    public partial class CadControl
    {
        /// <summary>Zooms to the window with these two corners (see ZoomWindow(Coordinate[])).</summary>
        public void ZoomWindow(Coordinate start, Coordinate end)
        {
            ZoomWindow(new Coordinate[] { start, end });
        }
    }
}
