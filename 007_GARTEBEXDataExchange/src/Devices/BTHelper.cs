/*
 * Lists the local contents of a sync root as SyncFileInfo records. GetLocalJobLists reports each
 * immediate subdirectory as a local directory entry, and GetLocalFiles hands file listing to
 * LocalDevice. Both return an empty list when the root path is null or empty.
 */
namespace GARTEBEX.DataExchange.Devices
{
    using System.IO;
    using System.Collections.Generic;
    using GARTEBEX.DataExchange.Models;
    using System.Linq;

    public class BTHelper
    {
        public static List<SyncFileInfo> GetLocalJobLists(string rootPath)
        {
            List<SyncFileInfo> folders = new List<SyncFileInfo>();

            // A path that does not exist also gives an empty list. Only top-level folders are
            // read, not nested ones.
            if (!string.IsNullOrEmpty(rootPath) && Directory.Exists(rootPath))
            {
                DirectoryInfo ri = new DirectoryInfo(rootPath);
                DirectoryInfo[] dis = ri.GetDirectories();
                SyncFileInfo item;

                foreach (DirectoryInfo di in dis)
                {
                    item = new SyncFileInfo();
                    item.FileName = di.Name;
                    item.ModifiedOnLocal = di.LastWriteTime;
                    item.IsDirectory = true;
                    item.IsRemoteFile = false;

                    folders.Add(item);
                }
            }

            return folders;
        }

        public static List<SyncFileInfo> GetLocalFiles(string rootPath)
        {
            List<SyncFileInfo> files = new List<SyncFileInfo>();

            if (string.IsNullOrEmpty(rootPath))
            {
                return files;
            }

            LocalDevice td = new LocalDevice(rootPath);
            // Unlike GetLocalJobLists, no Directory.Exists check is made before handing the path
            // to LocalDevice.
            files = td.GetFiles().ToList();

            return files;
        }

    }
}
