using System.ComponentModel;

namespace ObveDex.Mobile.Communications
{
    /// <summary>Commands on the instrument's horizontal angle.</summary>
    public class HAControl : Component
    {
        private readonly TSControl m_TSControl;

        public HAControl(IContainer container)
        {
            if (container != null) container.Add(this);
            m_TSControl = new TSControl(null);
        }

        /// <summary>Makes the instrument's current horizontal angle read 0; false when the instrument cannot be reached.</summary>
        public bool SetHA0()
        {
            if (!CommPortTool.AutoConnect(m_TSControl)) return false;
            m_TSControl.SetHAngle(0);
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) m_TSControl.Dispose();
            base.Dispose(disposing);
        }
    }
}
