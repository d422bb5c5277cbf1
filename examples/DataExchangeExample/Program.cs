/*
 * Runs one of three file-exchange modes, chosen from the arguments, and returns 0 on success or 2
 * for unrecognised arguments. The cloud mode uses one FileManager against two remote devices in
 * turn. It signs in to the cloud project, reports the connection, then lists, syncs and lists the
 * local folder against that project. After that it signs in to the TCC file space and does the
 * same against its folder "site".
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GARTEBEX.DataExchange;
using GARTEBEX.DataExchange.Devices;
using GARTEBEX.DataExchange.Models;
using GARTEBEX.DataExchange.NetworkMonitoring;
using GARTEBEX.DataExchange.Utilities;

namespace ObveDex.Examples
{
    /// <summary>
    /// Usage: DataExchangeExample --cloud LOCAL_FOLDER PROJECT FILE_SPACE (signs in, syncs LOCAL_FOLDER with
    /// the cloud project and then with the TCC file space's folder "site", at the addresses of the
    /// OBVEDEX_*_URL settings) | --serial FOLDER (exchanges files between FOLDER and a peer over a
    /// pseudo-terminal pair) | --serial-peer DEVICE FOLDER (the peer end).
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            // Each mode needs an exact argument count as well as its flag, so "--serial" with an
            // extra argument falls through to the usage message.
            if (args.Length == 3 && args[0] == "--serial-peer") return SerialExchange.RunPeer(args[1], args[2]);
            if (args.Length == 2 && args[0] == "--serial")
            {
                SerialExchange.Run(args[1]);
                return 0;
            }
            if (args.Length == 4 && args[0] == "--cloud")
            {
                Cloud(args[1], args[2], args[3]);
                return 0;
            }
            Console.Error.WriteLine("usage: DataExchangeExample --cloud LOCAL_FOLDER PROJECT FILE_SPACE | --serial FOLDER | --serial-peer DEVICE FOLDER");
            return 2;
        }

        private static void Cloud(string localFolder, string project, string fileSpace)
        {
            // CreateControl gives the form a window handle before MainThreadInvoker receives it;
            // the form is never shown.
            Form main = new Form();
            main.CreateControl();
            MainThreadInvoker.CreateInstance(main);
            LocalDevice local = new LocalDevice(localFolder);
            FileManager manager = new FileManager();

            LoginContext.Instance.LoginConnect("surveyor", "secret", project);
            Console.WriteLine("Signed in to the cloud project " + project);
            using (ConnectionMonitor monitor = new ConnectionMonitor())
            {
                // The monitor is resumed and refreshed before its status is read, and it is
                // disposed once the status is printed.
                monitor.Resume();
                monitor.RefreshAndWait();
                Console.WriteLine("Connection: " + monitor.ConnectionStatus);
            }
            // The cast throws InvalidCastException unless the current login context is a
            // ConnectLoginContext.
            IDevice cloud = new ConnectDevice(((LoginContext.ConnectLoginContext)LoginContext.Instance.CurrentLoginContext).CurrentProject.Identifier);
            Print(manager.GetSyncList(local, cloud, null));
            // Sync below runs with IndividualPrompt, and conflicts handed to this handler get
            // ReplaceLocalFile with doForAllFiles set to true.
            manager.ConflictHandler = delegate(List<SyncFileInfo> conflicts, SyncFileInfo current, IDevice host, IDevice remote, out bool doForAllFiles)
            {
                Console.WriteLine("  conflict " + current.RelativePath + ": the cloud's copy replaces the local one");
                doForAllFiles = true;
                return FileManager.ConflictResolution.ReplaceLocalFile;
            };
            manager.Sync(local, cloud, null, FileManager.ConflictResolution.IndividualPrompt);
            Console.WriteLine("After the sync:");
            Print(manager.GetSyncList(local, cloud, null));

            LoginContext.Instance.LoginTCC("surveyor", "secret", fileSpace);
            Console.WriteLine("Signed in to the TCC file space " + fileSpace);
            IDevice tcc = new TCCDevice("site");
            // This listing is both printed and passed to Syncfiles, so the sync acts on the
            // entries shown.
            List<SyncFileInfo> list = manager.GetSyncList(local, tcc, null);
            Print(list);
            List<SyncFileInfo> left;
            Console.WriteLine("Sync (local copies win): " + manager.Syncfiles(local, tcc, list, FileManager.ConflictResolution.ReplaceRemoteFile, out left));
            Print(manager.GetSyncList(local, tcc, null));
        }

        private static void Print(List<SyncFileInfo> list)
        {
            // A null list is printed as a failed listing rather than treated as an empty one.
            if (list == null)
            {
                Console.WriteLine("  the listing failed");
                return;
            }
            foreach (SyncFileInfo file in list)
            {
                // The action is left-aligned in a 10-character column, so the paths line up.
                Console.WriteLine("  {0,-10} {1} ({2} bytes)", file.Action, file.RelativePath, file.Size);
            }
        }
    }
}
