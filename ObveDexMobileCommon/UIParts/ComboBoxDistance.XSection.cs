using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>A distance box that can be locked, and the height stacks kept per kind of box.</summary>
    public partial class ComboBoxDistance
    {
        private bool m_ReadOnly;

        /// <summary>Whether the value is only shown: the box then takes no input.</summary>
        public bool ReadOnly
        {
            get { return m_ReadOnly; }
            set
            {
                m_ReadOnly = value;
                Enabled = !value;
            }
        }

        /// <summary>Fills the list from the height stack kept for boxes of this Type (see ReadStack).</summary>
        public void ReadStack_Height(Distance defaultValue)
        {
            ReadStack("Height\\" + Type.ToString(), defaultValue);
        }

        /// <summary>Shows the newest value of the stack (nothing when the stack is empty).</summary>
        public void SelectFirstStackItem()
        {
            if (Items.Count > 0) SelectedIndex = 0;
        }
    }
}
