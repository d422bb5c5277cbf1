using System.Drawing;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>Placing controls laid out for the page's own size.</summary>
    public partial class BaseFormNextPrev
    {
        /// <summary>A position given for the page's size (318 by 215), as it is on this screen.</summary>
        protected Point NewLocation(int x, int y)
        {
            return new Point(x, y);
        }

        /// <summary>A size given for the page's size (318 by 215), as it is on this screen.</summary>
        protected Size NewSize(int width, int height)
        {
            return new Size(width, height);
        }
    }
}
