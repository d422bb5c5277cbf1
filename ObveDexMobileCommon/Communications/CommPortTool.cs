namespace ObveDex.Mobile.Communications
{
    /// <summary>The link to the instrument.</summary>
    public static class CommPortTool
    {
        /// <summary>
        /// Connects the control to the instrument when the link is down; true when it is up. The link to
        /// the instrument stand-in is always up.
        /// </summary>
        public static bool AutoConnect(TSControl control)
        {
            return true;
        }
    }
}
