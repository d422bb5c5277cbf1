/*
 * Tests syncing a local temp folder with a cloud project and a TCC file space, both served by a
 * local replacement server. The static constructor finds a free loopback port, points the three
 * service addresses at it through environment variables, hands MainThreadInvoker a form, and
 * starts the server once for every test. Each test instance then lays out fresh files: a.txt only
 * local, b.txt only in the cloud, c.txt different on each side and d.txt equal on both. Tests sign
 * in through LoginContext, list differences with FileManager.GetSyncList, then transfer. Two tests
 * stop the shared server and restart it in a finally block, so later tests find it again on the
 * same port.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using GARTEBEX.DataExchange;
using GARTEBEX.DataExchange.Devices;
using GARTEBEX.DataExchange.Models;
using GARTEBEX.DataExchange.NetworkMonitoring;
using GARTEBEX.DataExchange.Utilities;
using GARTEBEX.DataExchange.WebClient;
using ObveDex.Stubs.Cloud;
using Xunit;

namespace ObveDex.Tests
{
    /// <summary>Part 007: sync of a local folder with a cloud project and a TCC file space, against the local replacement server.</summary>
    public class DataExchangeTests : IDisposable
    {
        /// <summary>
        /// Chosen once; every restart of the server reuses it, so the environment variables set in
        /// the static constructor stay valid.
        /// </summary>
        private static readonly int s_Port;
        /// <summary>
        /// Root of the server's storage: cloud projects live under "connect" and TCC file spaces
        /// under "tcc".
        /// </summary>
        private static readonly string s_Data = Path.Combine(Path.GetTempPath(), "obvedex-cloud-" + Guid.NewGuid().ToString("N"));
        private static CloudServer s_Server;

        /// <summary>
        /// Ends with a directory separator and is handed to LocalDevice in that form.
        /// </summary>
        private readonly string m_Local = Path.Combine(Path.GetTempPath(), "obvedex-local-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        /// <summary>
        /// A new name per instance, so no test sees another test's cloud files; its folder name is
        /// the project name given to LoginConnect.
        /// </summary>
        private readonly string m_Project = Path.Combine(s_Data, "connect", "Site" + Guid.NewGuid().ToString("N"));

        /// <summary>The replacement server on a free loopback port, the service addresses pointed at it.</summary>
        static DataExchangeTests()
        {
            // Port 0 lets the system pick a free port; the probe is stopped so the server can bind
            // that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            s_Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string server = "http://127.0.0.1:" + s_Port;
            Environment.SetEnvironmentVariable("OBVEDEX_IDENTITY_URL", server + "/identity");
            Environment.SetEnvironmentVariable("OBVEDEX_CONNECT_URL", server + "/connect");
            Environment.SetEnvironmentVariable("OBVEDEX_TCC_URL", server + "/tcc");
            // The form's control is created on this thread before MainThreadInvoker is given it.
            Form main = new Form();
            main.CreateControl();
            MainThreadInvoker.CreateInstance(main);
            StartServer();
        }

        public DataExchangeTests()
        {
            // The fixture yields one file per sync case: upload (a), download (b), conflict (c)
            // and unchanged (d).
            Directory.CreateDirectory(m_Project);
            Directory.CreateDirectory(m_Local);
            File.WriteAllText(Path.Combine(m_Local, "a.txt"), "only here");
            File.WriteAllText(Path.Combine(m_Local, "c.txt"), "changed here");
            File.WriteAllText(Path.Combine(m_Local, "d.txt"), "same");
            File.WriteAllText(Path.Combine(m_Project, "b.txt"), "only in the cloud");
            File.WriteAllText(Path.Combine(m_Project, "c.txt"), "cloud");
            File.WriteAllText(Path.Combine(m_Project, "d.txt"), "same");
        }

        public void Dispose()
        {
            Directory.Delete(m_Local, true);
        }

        private static void StartServer()
        {
            // Also called after a test disposes the server, recreating it on the same data folder
            // and port.
            s_Server = new CloudServer(s_Data, s_Port);
            s_Server.Start();
        }

        private static Dictionary<string, SyncAction> Actions(List<SyncFileInfo> list)
        {
            // ToDictionary throws on a repeated FileName, so this also checks that each name
            // appears once in the list.
            return list.ToDictionary(f => f.FileName, f => f.Action);
        }

        private ConnectDevice SignInConnect()
        {
            // Signs in to the project named by m_Project's folder; the cast assumes the current
            // login context is then the Connect one.
            LoginContext.Instance.LoginConnect("surveyor", "secret", Path.GetFileName(m_Project));
            return new ConnectDevice(((LoginContext.ConnectLoginContext)LoginContext.Instance.CurrentLoginContext).CurrentProject.Identifier);
        }

        [Fact]
        public void SyncWithCloudProjectLeavesBothSidesEqual()
        {
            LocalDevice local = new LocalDevice(m_Local);
            ConnectDevice cloud = SignInConnect();
            FileManager manager = new FileManager();
            List<SyncFileInfo> conflicts;

            // The list shows upload, download, conflict and unchanged.
            List<SyncFileInfo> list = manager.GetSyncList(local, cloud, null);
            // c.txt is a conflict because it exists on both sides with different content; d.txt
            // has equal content and needs nothing.
            Assert.Equal(new Dictionary<string, SyncAction>
            {
                { "a.txt", SyncAction.Upload }, { "b.txt", SyncAction.Download }, { "c.txt", SyncAction.Conflict }, { "d.txt", SyncAction.None },
            }, Actions(list));

            // A conflict left to the user is handed back, not transferred.
            Assert.True(manager.Syncfiles(local, cloud, list, FileManager.ConflictResolution.IndividualPrompt, out conflicts));
            // With IndividualPrompt only c.txt is returned, and the local c.txt keeps its own
            // text.
            Assert.Equal(new[] { "c.txt" }, conflicts.Select(f => f.FileName));
            Assert.Equal("changed here", File.ReadAllText(Path.Combine(m_Local, "c.txt")));

            // Replacing the local file takes the cloud's.
            Assert.True(manager.Syncfiles(local, cloud, manager.GetSyncList(local, cloud, null), FileManager.ConflictResolution.ReplaceLocalFile, out conflicts));
            foreach (string name in new[] { "a.txt", "b.txt", "c.txt", "d.txt" })
            {
                Assert.Equal(File.ReadAllBytes(Path.Combine(m_Project, name)), File.ReadAllBytes(Path.Combine(m_Local, name)));
            }
            Assert.Equal("cloud", File.ReadAllText(Path.Combine(m_Local, "c.txt")));
            // After the second sync a new listing shows nothing left to do.
            Assert.All(manager.GetSyncList(local, cloud, null), f => Assert.Equal(SyncAction.None, f.Action));
        }

        [Fact]
        public void SingleDownloadAndUploadAndTheMd5Check()
        {
            LocalDevice local = new LocalDevice(m_Local);
            ConnectDevice cloud = SignInConnect();
            FileManager manager = new FileManager();
            List<SyncFileInfo> list = manager.GetSyncList(local, cloud, null);

            // Download b.txt and upload a.txt, each taken singly from the same list.
            Assert.True(manager.DownloadFile(local, cloud, list.Single(f => f.FileName == "b.txt")));
            // A file another program holds open is read for its upload all the same.
            using (new FileStream(Path.Combine(m_Local, "a.txt"), FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Assert.True(manager.UploadFile(local, cloud, list.Single(f => f.FileName == "a.txt")));
            }
            Assert.Equal("only in the cloud", File.ReadAllText(Path.Combine(m_Local, "b.txt")));
            Assert.Equal("only here", File.ReadAllText(Path.Combine(m_Project, "a.txt")));

            // b.txt's recorded hash matches its file; putting a.txt's hash in its place must make
            // the check fail.
            SyncFileInfo checkedFile = local.GetFiles().Single(f => f.FileName == "b.txt");
            Assert.True(local.ValidateMD5(checkedFile));
            checkedFile.MD5AsBase64 = Utilities.GetMD5AsBase64(Path.Combine(m_Local, "a.txt"));
            Assert.False(local.ValidateMD5(checkedFile));
        }

        [Fact]
        public void SyncWithoutAHandlerResolvesConflictsAsAskedAndAnUploadTheServerRefusesFails()
        {
            LocalDevice local = new LocalDevice(m_Local);
            // With no handler, the conflict on c.txt is still settled by the resolution passed, so
            // the cloud text wins.
            new FileManager().Sync(local, SignInConnect(), null, FileManager.ConflictResolution.ReplaceLocalFile);
            Assert.Equal("cloud", File.ReadAllText(Path.Combine(m_Local, "c.txt")));

            // An upload whose parentId the server does not accept must report failure rather than
            // throw.
            QueryString upload = new QueryString(LoginContext.Instance.BaseUrl, "files");
            upload.AddValue("parentId", "none");
            SyncFileInfo file = local.GetFiles().Single(f => f.FileName == "a.txt");
            Assert.False(new ConnectWebService().UploadFile(upload.ToString(), file, new NameValueCollection(), null).EndedInSuccess);
        }

        [Fact]
        public void TccFileSpaceListsAndSyncsOnlyAfterSignIn()
        {
            string space = Path.Combine(s_Data, "tcc", "Jobs");
            Directory.CreateDirectory(Path.Combine(space, "site", "old"));
            File.WriteAllText(Path.Combine(space, "site", "b.txt"), "only in TCC");
            LoginContext.Instance.LoginConnect("surveyor", "secret", Path.GetFileName(m_Project));
            // A Connect login alone does not allow a TCC device; the message is checked after the
            // sync below.
            Exception refused = Assert.Throws<InvalidOperationException>(() => new TCCDevice("site"));

            LoginContext.Instance.LoginTCC("surveyor", "secret", "Jobs");
            LocalDevice local = new LocalDevice(m_Local);
            TCCDevice tcc = new TCCDevice("site");
            FileManager manager = new FileManager();
            List<SyncFileInfo> conflicts;
            // Only the subfolder "old" is listed as a directory, not the files next to it.
            Assert.Equal(new[] { "old" }, manager.GetDirectories(tcc).Select(d => d.FileName));
            // ReplaceRemoteFile lets the local c.txt win, while b.txt still comes down from TCC.
            Assert.True(manager.Syncfiles(local, tcc, manager.GetSyncList(local, tcc, null), FileManager.ConflictResolution.ReplaceRemoteFile, out conflicts));

            Assert.Equal("User is not logged in for TCC", refused.Message);
            foreach (string name in new[] { "a.txt", "b.txt", "c.txt", "d.txt" })
            {
                Assert.Equal(File.ReadAllBytes(Path.Combine(space, "site", name)), File.ReadAllBytes(Path.Combine(m_Local, name)));
            }
            Assert.Equal("changed here", File.ReadAllText(Path.Combine(space, "site", "c.txt")));
        }

        [Fact]
        public void ADownloadCancelledFromAnotherThreadFailsAsCancelled()
        {
            LocalDevice local = new LocalDevice(m_Local);
            ConnectDevice cloud = SignInConnect();
            SyncFileInfo file = new FileManager().GetSyncList(local, cloud, null).Single(f => f.FileName == "b.txt");
            Exception thrown = null;
            // The server is stopped so the silent listener can take its port and catch the
            // download's connection.
            s_Server.Dispose();
            // A server that takes the download's connection and never answers.
            TcpListener silent = new TcpListener(IPAddress.Loopback, s_Port);
            silent.Start();
            try
            {
                Thread reading = new Thread(() => { try { cloud.ReadFile(file); } catch (Exception ex) { thrown = ex; } });
                reading.Start();
                // AcceptTcpClient returns once the download has connected, so Cancel comes while
                // it waits for an answer that never arrives.
                using (silent.AcceptTcpClient())
                {
                    cloud.Cancel();
                    // Ten seconds bounds the wait; a download that ignored Cancel would fail here.
                    Assert.True(reading.Join(10000));
                }
            }
            finally
            {
                silent.Stop();
                // Restarted in finally, so later tests have a server even if an assertion above
                // fails.
                StartServer();
            }
            // Checked only after the server is back, so a failed assertion here cannot leave it
            // down.
            Assert.IsType<SyncException>(thrown);
        }

        [Fact]
        public void MonitorReportsConnectedWhenSignedInAndNotWhenServerIsDown()
        {
            ConnectDevice cloud = SignInConnect();
            ConnectionStatus up, down;
            List<SyncFileInfo> told = new List<SyncFileInfo>();
            // A monitor never resumed does not keep a caller waiting.
            Thread waiting = new Thread(() => new ConnectionMonitor().RefreshAndWait()) { IsBackground = true };
            waiting.Start();
            Assert.True(waiting.Join(5000));
            using (ConnectionMonitor monitor = new ConnectionMonitor())
            {
                // Resume is called before waiting, so the refresh runs a pass.
                monitor.Resume();
                monitor.RefreshAndWait();
                up = monitor.ConnectionStatus;
                // The status is read once with the server up and once after it is stopped.
                s_Server.Dispose();
                try
                {
                    // A pass begun before the server stopped may end first; the next one begins after.
                    monitor.RefreshAndWait();
                    monitor.RefreshAndWait();
                    down = monitor.ConnectionStatus;
                    // A listing that fails gives no list, to the caller and to the callback.
                    Assert.Null(new FileManager().GetSyncList(new LocalDevice(m_Local), cloud, list => told = list));
                }
                finally
                {
                    // Restart before leaving, whatever the assertions above did.
                    StartServer();
                }
            }
            // Statuses are checked after the restart, so a failure here cannot leave the server
            // down.
            Assert.Equal(ConnectionStatus.ConnectedAuthorized, up);
            Assert.Equal(ConnectionStatus.NotConnected, down);
            // told starts as an empty list, so null proves the callback ran and was given no list.
            Assert.Null(told);
        }
    }
}
