namespace ObveDex.Mobile.Common
{
    /// <summary>The program's station setup, shared by the modules.</summary>
    public class StationSetup
    {
    }
}
