using Microsoft.Win32;

namespace ObveDex.Mobile.Common
{
    /// <summary>
    /// Where a program keeps its settings: the registry root key and the program's own name under it
    /// (HKEY_CURRENT_USER\RegistryRoot\ApplicationName\...).
    /// </summary>
    public static class RegistryMgr
    {
        public static string RegistryRoot { get; set; }

        public static string ApplicationName { get; set; }

        /// <summary>The current job's name, under which job-dependent settings are kept.</summary>
        public static string JobName { get; set; }

        /// <summary>A setting, or the default when it was never written.</summary>
        public static int GetValue(string subKey, string name, int defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Path(subKey)))
            {
                object value = (key == null) ? null : key.GetValue(name);
                return (value == null) ? defaultValue : (int)value;
            }
        }

        private static string Path(string subKey)
        {
            return RegistryRoot + "\\" + ApplicationName + "\\" + subKey;
        }
    }
}
