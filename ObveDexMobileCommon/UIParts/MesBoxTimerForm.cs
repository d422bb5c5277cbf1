namespace ObveDex.Mobile.UIParts
{
    /// <summary>Short notices that close themselves, as MesBoxTimerFormEx shows them.</summary>
    public static class MesBoxTimerForm
    {
        /// <summary>Says "Recorded." for about a second.</summary>
        public static void ShowRecordedMessage()
        {
            MesBoxTimerFormEx.ShowRecordedMessage();
        }
    }
}
