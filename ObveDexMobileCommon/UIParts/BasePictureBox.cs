/*
 * A PictureBox driven by an Icon: setting Icon keeps the icon and shows its bitmap as the Image,
 * and setting null clears the shown image as well.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>A picture box that shows an icon.</summary>
    public class BasePictureBox : PictureBox
    {
        private Icon m_Icon;

        public Icon Icon
        {
            get { return m_Icon; }
            set
            {
                m_Icon = value;
                Image = (value == null) ? null : value.ToBitmap();
            }
        }
    }
}
