namespace ObveDex.Mobile.UIParts
{
    /// <summary>A stakeout page that only records.</summary>
    public partial class StakeoutMeasureForm
    {
        private bool m_IsButtonTypeOnlyRecord;

        /// <summary>Whether a measurement can only be recorded ("Rec"): the "OK" that takes it without recording is not offered.</summary>
        public bool IsButtonTypeOnlyRecord
        {
            get { return m_IsButtonTypeOnlyRecord; }
            set
            {
                m_IsButtonTypeOnlyRecord = value;
                if (value) Controls.Remove(button_Accept);
                else if (!Controls.Contains(button_Accept))
                {
                    Controls.Add(button_Accept);
                    button_Accept.BringToFront();
                }
            }
        }
    }
}
