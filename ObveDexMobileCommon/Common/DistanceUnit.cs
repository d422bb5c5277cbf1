namespace ObveDex.Mobile.Common
{
    /// <summary>The unit distances are shown in.</summary>
    public enum DistanceUnit
    {
        Meter,
    }
}
