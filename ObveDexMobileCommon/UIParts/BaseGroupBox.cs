using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>A framed group of a page's controls (such as radio buttons), its caption in the frame.</summary>
    public class BaseGroupBox : GroupBox
    {
        /// <summary>The caption in the frame.</summary>
        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
