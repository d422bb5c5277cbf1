namespace ObveDex.Mobile.Common
{
    /// <summary>
    /// Where a program keeps its settings: the registry root key and the program's own name under it.
    /// </summary>
    public static class RegistryMgr
    {
        public static string RegistryRoot { get; set; }

        public static string ApplicationName { get; set; }
    }
}
