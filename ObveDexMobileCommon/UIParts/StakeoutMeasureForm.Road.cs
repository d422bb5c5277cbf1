namespace ObveDex.Mobile.UIParts
{
    /// <summary>A stakeout page that only records, and one whose module gives no station.</summary>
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

        /// <summary>A page whose module gave no station (neither set nor taken into its data) works from the job's current station.</summary>
        internal override void OnDisplaying()
        {
            base.OnDisplaying();
            if (m_Station == null && m_Data != null && m_Data.Station == null && m_Data.DataCenter != null)
            {
                m_Station = m_Data.DataCenter.CurrentStation;
            }
        }
    }
}
