using System.Collections.Generic;
using Microsoft.Win32;

namespace ObveDex.Mobile.Common
{
    /// <summary>
    /// Where a program keeps its settings: the registry root key and the program's own name under it
    /// (HKEY_CURRENT_USER\RegistryRoot\ApplicationName\...). A sub key may be written with \ or /.
    /// </summary>
    public static class RegistryMgr
    {
        public static string RegistryRoot { get; set; }

        public static string ApplicationName { get; set; }

        /// <summary>The current job's name, under which job-dependent settings are kept.</summary>
        public static string JobName { get; set; }

        /// <summary>A number setting (a boxed int, to be cast), or the default when it was never written.</summary>
        public static object GetValue(string subKey, string name, int defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Path(subKey)))
            {
                object value = (key == null) ? null : key.GetValue(name);
                return value ?? defaultValue;
            }
        }

        /// <summary>Writes a number setting, creating its key when new.</summary>
        public static void SetValue(string subKey, string name, int value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Path(subKey)))
            {
                key.SetValue(name, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>A text setting, or the default when it was never written.</summary>
        public static string GetString(string subKey, string name, string defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Path(subKey)))
            {
                object value = (key == null) ? null : key.GetValue(name);
                return (value == null) ? defaultValue : value.ToString();
            }
        }

        /// <summary>Writes a text setting, creating its key when new.</summary>
        public static void SetString(string subKey, string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Path(subKey)))
            {
                key.SetValue(name, value, RegistryValueKind.String);
            }
        }

        /// <summary>The full key path; parts not set are left out.</summary>
        private static string Path(string subKey)
        {
            List<string> parts = new List<string>();
            foreach (string part in new[] { RegistryRoot, ApplicationName, subKey })
            {
                if (!string.IsNullOrEmpty(part)) parts.Add(part.Replace('/', '\\'));
            }
            return string.Join("\\", parts.ToArray());
        }
    }
}
