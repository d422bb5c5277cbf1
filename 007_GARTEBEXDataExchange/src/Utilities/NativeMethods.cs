using System;
using System.IO;

namespace GARTEBEX.DataExchange.Utilities
{
    /// <summary>File times and free disk space, done with managed calls.</summary>
    internal static class NativeMethods
    {
        /// <summary>Sets a file's creation and write times; int.MaxValue when done, 0 when the file cannot be changed.</summary>
        public static int SetFileTimes(string path, DateTime creationTime, DateTime writeTime)
        {
            try
            {
                File.SetCreationTime(path, creationTime);
                File.SetLastWriteTime(path, writeTime);
                return int.MaxValue;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>The free space of the drive of a folder for the user, its size and its free space; false when it cannot be told.</summary>
        public static bool GetDiskFreeSpaceEx(string directory, out ulong freeBytesAvailable, out ulong totalBytes, out ulong totalFreeBytes)
        {
            freeBytesAvailable = totalBytes = totalFreeBytes = 0;
            try
            {
                DriveInfo drive = new DriveInfo(Path.GetFullPath(directory));
                freeBytesAvailable = (ulong)drive.AvailableFreeSpace;
                totalBytes = (ulong)drive.TotalSize;
                totalFreeBytes = (ulong)drive.TotalFreeSpace;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
