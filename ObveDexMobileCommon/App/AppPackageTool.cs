using System;
using System.IO;

namespace ObveDex.Mobile.App
{
    /// <summary>Tells which optional packages of the program are installed.</summary>
    public static class AppPackageTool
    {
        /// <summary>The assembly the Road package installs beside the program.</summary>
        private const string RoadPackageFile = "ObveDex.Mobile.Road.dll";

        /// <summary>Whether the Road package (road data and the road cross-section surveys) is installed.</summary>
        public static bool CheckPackageRoad()
        {
            return File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RoadPackageFile));
        }
    }
}
