using System.Drawing;
using System.Windows.Forms;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// A CAD view of a cross-section: E is the distance across the section (right positive) and N the
    /// height. With LabelXSectionVisible it marks the left and right side in its lower corners.
    /// </summary>
    public class XSectionCadControl : RoadCadControl
    {
        private bool m_LabelXSectionVisible = true;

        /// <summary>Whether the left and right side of the section are marked.</summary>
        public bool LabelXSectionVisible
        {
            get { return m_LabelXSectionVisible; }
            set
            {
                m_LabelXSectionVisible = value;
                Invalidate();
            }
        }

        /// <summary>The margin, in pixels, left round what is drawn when the view is zoomed to it.</summary>
        public void SetExtentMargin(int pixels)
        {
            MarginPixels = pixels;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!m_LabelXSectionVisible) return;
            SizeF size = e.Graphics.MeasureString("R", Font);
            float y = ClientSize.Height - size.Height - 2;
            e.Graphics.DrawString("L", Font, Brushes.DimGray, 2, y);
            e.Graphics.DrawString("R", Font, Brushes.DimGray, ClientSize.Width - size.Width - 2, y);
        }
    }
}
