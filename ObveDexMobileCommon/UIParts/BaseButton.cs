using System.Drawing;
using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>A page button with an icon beside or above its text.</summary>
    public class BaseButton : Button
    {
        private Icon m_Icon;
        private ImagePosition m_ImagePosition;

        public ButtonType ButtonType { get; set; }

        public Icon Icon
        {
            get { return m_Icon; }
            set
            {
                m_Icon = value;
                Image = (value == null) ? null : value.ToBitmap();
            }
        }

        /// <summary>A second, smaller icon.</summary>
        public Icon IconSub { get; set; }

        /// <summary>The icon shown while the button is disabled.</summary>
        public Icon Icon_Disable { get; set; }

        public ImagePosition ImagePosition
        {
            get { return m_ImagePosition; }
            set
            {
                m_ImagePosition = value;
                TextImageRelation = (value == ImagePosition.Top) ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
            }
        }
    }

    /// <summary>A page's button as the page offers it: its text and state, and the button control itself.</summary>
    public class BaseButtonLap
    {
        public BaseButtonLap(BaseButton control)
        {
            Control = control;
        }

        public BaseButton Control { get; private set; }

        public string Text
        {
            get { return Control.Text; }
            set { Control.Text = value; }
        }

        public bool Enabled
        {
            get { return Control.Enabled; }
            set { Control.Enabled = value; }
        }
    }
}
