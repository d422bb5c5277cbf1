/*
 * Runs a serial file exchange between two processes of this program over a pair of
 * pseudo-terminals linked by socat. Run prepares a temporary work area and seeds both folders with
 * a coordinate file. It then starts socat and, through StartPeer, a peer process, and opens its
 * own end. It lists, sends and receives over that end and compares each transferred file byte for
 * byte. Both ends point OBVEDEX_SERIAL_COM5 at their device before opening COM5, and both work
 * from their own folder. Run's finally stops the peer by closing its input, kills socat and
 * deletes the work area.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using GARTEBEX.DataExchange.Devices;
using GARTEBEX.DataExchange.Models;
using ObveDex.Mobile.Communications;

namespace ObveDex.Examples
{
    /// <summary>
    /// The serial (Bluetooth) file exchange between two ends of a pair of linked pseudo-terminals made by
    /// socat, each end running BTCommon on its port COM5. Paths on the link are relative: each end works
    /// in its own folder.
    /// </summary>
    internal static class SerialExchange
    {
        /// <summary>
        /// A relative job folder, created under both ends' folders.
        /// </summary>
        private const string Job = "Jobs/Job1";

        /// <summary>
        /// The peer end: serves the requests that arrive on the device file from the folder until its
        /// standard input closes.
        /// </summary>
        public static int RunPeer(string portDevice, string folder)
        {
            // Set before the port is opened under the name COM5.
            Environment.SetEnvironmentVariable("OBVEDEX_SERIAL_COM5", portDevice);
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
            // PSH events are not printed; ACK prints done, and any other type prints its name.
            BTCommon._ReceiveEvent += delegate(object sender, ReceiveEventArgs e)
            {
                if (e.Type == BTCommand.Type.ACK) Console.WriteLine("peer: done");
                else if (e.Type != BTCommand.Type.PSH) Console.WriteLine("peer: {0} request", e.Type);
            };
            // PortOpen takes the port by ref, so the instance closed later is the one PortOpen
            // leaves in port.
            BaseSerialPort port = BTCommon.GetInstance();
            try
            {
                BTCommon.PortOpen(ref port, "COM5");
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("peer: cannot open {0}: {1}", portDevice, e.Message);
                return 1;
            }
            Console.WriteLine("peer: serving {0} on {1}", folder, portDevice);
            // The loop only waits: ReadLine returns null once standard input closes, which Run
            // does in its finally.
            while (Console.ReadLine() != null)
            {
            }
            BTCommon.PortClose(port);
            Console.WriteLine("peer: port closed");
            return 0;
        }

        /// <summary>
        /// The host end: links two pseudo-terminals with socat, starts the peer on one of them serving a
        /// folder of its own, and from the folder lists the peer's jobs and job files, sends a file to
        /// the peer and receives one from it.
        /// </summary>
        public static void Run(string folder)
        {
            // Made absolute before the current directory changes.
            folder = Path.GetFullPath(folder);
            // A fresh folder per run holds the peer's folder and both pseudo-terminal links.
            string work = Path.Combine(Path.GetTempPath(), "obvedex-serial-" + Guid.NewGuid().ToString("N"));
            string peerFolder = Path.Combine(work, "peer");
            string ptyA = Path.Combine(work, "ptyA"), ptyB = Path.Combine(work, "ptyB");
            Directory.CreateDirectory(Path.Combine(peerFolder, Job));
            Directory.CreateDirectory(Path.Combine(folder, Job));
            // The peer starts with 30 stakeout points and the host with 20 survey points; each
            // file then crosses the link in the other direction.
            File.WriteAllText(Path.Combine(peerFolder, Job, "stakeout.csv"), Points("S", 30));
            File.WriteAllText(Path.Combine(folder, Job, "survey.csv"), Points("P", 20));

            // Two raw, echo-free pseudo-terminals, each reachable through a link path in the work
            // area.
            Process socat = Process.Start(new ProcessStartInfo("socat",
                string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", ptyA, ptyB)) { UseShellExecute = false });
            Process peer = null;
            // Saved so the finally can restore it.
            string cwd = Environment.CurrentDirectory;
            try
            {
                // Waits up to 50 × 100 ms = 5 s for both links to exist; the run goes on even if
                // they never appear.
                for (int i = 0; i < 50 && !(File.Exists(ptyA) && File.Exists(ptyB)); i++) Thread.Sleep(100);
                Console.WriteLine("socat linked {0} and {1}", ptyA, ptyB);
                // The peer opens ptyB and is serving before the host opens ptyA.
                peer = StartPeer(ptyB, peerFolder);

                Environment.SetEnvironmentVariable("OBVEDEX_SERIAL_COM5", ptyA);
                // From here on, the relative paths below resolve against folder.
                Environment.CurrentDirectory = folder;
                BaseSerialPort port = BTCommon.GetInstance();
                BTCommon.PortOpen(ref port, "COM5");
                try
                {
                    Print("GetDirectory Jobs", BTCommon.GetDirectory(port, "Jobs", 10));
                    Print("GetFiles " + Job, BTCommon.GetFiles(port, Job, 10));

                    string sent = Job + "/survey.csv";
                    SyncFileInfo info = new SyncFileInfo();
                    info.RelativePath = sent;
                    // Size and write time are read from the host's own copy through the relative
                    // path.
                    info.Size = new FileInfo(sent).Length;
                    info.ModifiedOnLocal = File.GetLastWriteTime(sent);
                    bool ok = BTCommon.SendFile(port, info, 10, false);
                    Console.WriteLine("SendFile {0} ({1} bytes): {2}, {3}", sent, info.Size, ok ? "ok" : "failed",
                        Same(sent, Path.Combine(peerFolder, sent)) ? "the peer's copy is identical" : "the peer's copy differs");

                    string received = Job + "/stakeout.csv";
                    // The received file lands at the same relative path under folder and is
                    // compared with the peer's original.
                    ok = BTCommon.ReceiveFile(port, received, 10);
                    Console.WriteLine("ReceiveFile {0}: {1}, {2}", received, ok ? "ok" : "failed",
                        Same(received, Path.Combine(peerFolder, received)) ? "identical to the peer's" : "differs from the peer's");
                }
                finally
                {
                    BTCommon.PortClose(port);
                }
            }
            finally
            {
                // Restored first, so the cleanup below runs from the caller's directory.
                Environment.CurrentDirectory = cwd;
                if (peer != null)
                {
                    // Closing standard input ends the peer's wait loop; the peer then has 5 s to
                    // close its port before it is killed.
                    peer.StandardInput.Close();
                    if (!peer.WaitForExit(5000)) peer.Kill();
                }
                // socat is killed and waited on before the work area holding the links is deleted.
                socat.Kill();
                socat.WaitForExit();
                Directory.Delete(work, true);
                Console.WriteLine("peer and socat stopped");
            }
        }

        /// <summary>Starts this program as the peer and waits until it serves; its output is printed here.</summary>
        private static Process StartPeer(string device, string folder)
        {
            // Under Mono, the assembly is started through mono with its path as the first
            // argument; otherwise the assembly is run directly.
            string exe = Assembly.GetEntryAssembly().Location;
            string args = string.Format("--serial-peer \"{0}\" \"{1}\"", device, folder);
            bool mono = Type.GetType("Mono.Runtime") != null;
            ProcessStartInfo start = new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\" " + args : args);
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            // Set by the output handler when the peer prints its serving line, which the peer does
            // only after its port has opened.
            ManualResetEvent serving = new ManualResetEvent(false);
            Process peer = new Process { StartInfo = start };
            peer.OutputDataReceived += delegate(object sender, DataReceivedEventArgs e)
            {
                // A null line marks the end of the peer's output.
                if (e.Data == null) return;
                Console.WriteLine("  " + e.Data);
                if (e.Data.StartsWith("peer: serving")) serving.Set();
            };
            peer.Start();
            // Asynchronous reading starts before the wait, so the serving line can arrive while
            // this thread blocks.
            peer.BeginOutputReadLine();
            // Waits up to 20 s; a timeout throws into Run's finally.
            if (!serving.WaitOne(20000)) throw new TimeoutException("The peer did not start.");
            return peer;
        }

        private static void Print(string step, System.Collections.Generic.List<SyncFileInfo> list)
        {
            // A null list is printed as failed and ends the listing.
            Console.WriteLine("{0}: {1}", step, list == null ? "failed" : list.Count + " entries");
            if (list == null) return;
            foreach (SyncFileInfo item in list)
            {
                Console.WriteLine("  {0}  {1}  {2:yyyy-MM-dd HH:mm:ss}", item.RelativePath,
                    item.IsDirectory ? "folder" : item.Size + " bytes", item.ModifiedOnRemote);
            }
        }

        private static bool Same(string a, string b)
        {
            // False when either file is missing; otherwise the full contents are compared byte for
            // byte.
            return File.Exists(a) && File.Exists(b) && File.ReadAllBytes(a).SequenceEqual(File.ReadAllBytes(b));
        }

        /// <summary>A coordinate list of n points: name, northing, easting, height.</summary>
        private static string Points(string prefix, int n)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 1; i <= n; i++)
            {
                // InvariantCulture keeps the decimal point, and each line ends with a newline; for
                // example, prefix S with i = 1 gives S1,1012.500,1992.750,50.125.
                text.AppendFormat(CultureInfo.InvariantCulture, "{0}{1},{2:0.000},{3:0.000},{4:0.000}\n", prefix, i, 1000 + 12.5 * i, 2000 - 7.25 * i, 50 + 0.125 * i);
            }
            return text.ToString();
        }
    }
}
