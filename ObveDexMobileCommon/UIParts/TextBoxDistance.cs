using System.ComponentModel;
using System.Windows.Forms;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>A text box showing a distance in metres with three decimals (empty for no value).</summary>
    public class TextBoxDistance : TextBox
    {
        private Distance m_Data = Distance.DataEmpty;

        public TextBoxDistance(IContainer container)
        {
            if (container != null) container.Add(this);
        }

        /// <summary>The distance shown.</summary>
        public Distance Data
        {
            get { return m_Data; }
            set
            {
                m_Data = value;
                Text = value.ToString("M3");
            }
        }
    }
}
