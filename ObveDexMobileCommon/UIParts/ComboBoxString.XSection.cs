namespace ObveDex.Mobile.UIParts
{
    /// <summary>A text box of a point that can be locked.</summary>
    public partial class ComboBoxString
    {
        private bool m_ReadOnly;

        /// <summary>The job point whose name the box holds; 0 for none.</summary>
        public int CoordID { get; set; }

        /// <summary>Whether the text is only shown: the box then takes no input.</summary>
        public bool ReadOnly
        {
            get { return m_ReadOnly; }
            set
            {
                m_ReadOnly = value;
                Enabled = !value;
            }
        }
    }
}
