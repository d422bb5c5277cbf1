namespace ObveDex.Mobile.Common.CommandLine
{
    /// <summary>What a program is started with.</summary>
    public static class CommandLineArgs
    {
        /// <summary>The job database file named first on the command line, or null when none is.</summary>
        public static string GetJobFile(string[] args)
        {
            return (args.Length > 0) ? args[0] : null;
        }
    }
}
