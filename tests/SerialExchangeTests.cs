/*
 * Tests the serial file exchange in two ways. The first links two pseudo-terminals with socat,
 * starts the example program under mono as a peer serving its own folder on one end, and drives
 * BTCommon on the other end to list folders, send a file and receive files, then compares bytes
 * and times on disk. The second stays in-process and checks that each command line BTCommand
 * builds parses back to its type and fields, and that AnalyzeCommand answers listing and receive
 * requests against a real folder. Each test works in its own temporary folder, which is removed on
 * dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using GARTEBEX.DataExchange.Devices;
using GARTEBEX.DataExchange.Models;
using ObveDex.Mobile.Communications;
using Xunit;

namespace ObveDex.Tests
{
    /// <summary>
    /// Part 007: the serial (Bluetooth) file exchange. BTCommon runs on one end of a socat pseudo-terminal
    /// pair here and, in the example program's peer mode, on the other; each end works in its own folder.
    /// </summary>
    public class SerialExchangeTests : IDisposable
    {
        /// <summary>
        /// Per-test root; the host folder, the peer folder and both pty links are all placed under
        /// it.
        /// </summary>
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "obvedex-serial-" + Guid.NewGuid().ToString("N"));

        public SerialExchangeTests()
        {
            Directory.CreateDirectory(m_Dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_Dir, true);
        }

        /// <summary>
        /// Creates any missing parent folders, writes size bytes and returns the full path.
        /// </summary>
        private string Make(string path, int size)
        {
            string file = Path.Combine(m_Dir, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Each byte is (i * 7 + size) cut to a byte, so files of different sizes differ from
            // their very first byte; for size 30 the bytes begin 30, 37, 44.
            File.WriteAllBytes(file, Enumerable.Range(0, size).Select(i => (byte)(i * 7 + size)).ToArray());
            return file;
        }

        [Fact]
        public void ListsSendsAndReceivesWithAPeerProcess()
        {
            string host = Path.Combine(m_Dir, "host"), peerDir = Path.Combine(m_Dir, "peer");
            string ptyA = Path.Combine(m_Dir, "ptyA"), ptyB = Path.Combine(m_Dir, "ptyB");
            string up = Make("host/Jobs/Job1/up.bin", 700);
            DateTime modified = new DateTime(2024, 5, 1, 10, 0, 0);
            File.SetLastWriteTime(up, modified);
            string down = Make("peer/Jobs/Job1/down.bin", 504);
            Directory.CreateDirectory(Path.Combine(peerDir, "Jobs/Job2"));

            Process socat = Process.Start(new ProcessStartInfo("socat",
                string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", ptyA, ptyB)) { UseShellExecute = false });
            // Waits at most 50 × 100 ms, that is 5 s, for socat to create both links; the test
            // carries on even if they never appear.
            for (int i = 0; i < 50 && !(File.Exists(ptyA) && File.Exists(ptyB)); i++) Thread.Sleep(100);
            // The example program is found four folders up from the test assembly's own folder.
            string exe = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(SerialExchangeTests).Assembly.Location),
                "../../../../examples/DataExchangeExample/bin/Debug/net48/DataExchangeExample.exe"));
            // Output is redirected to read the peer's ready line; input is redirected so that
            // closing it can ask the peer to stop.
            Process peer = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --serial-peer \"{1}\" \"{2}\"", exe, ptyB, peerDir))
                { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
            string cwd = Environment.CurrentDirectory;
            BaseSerialPort port = null;
            try
            {
                // Blocks until the peer reports that it is serving, so the port is never opened
                // before the other end listens.
                Assert.StartsWith("peer: serving", peer.StandardOutput.ReadLine());
                // The variable named after COM5 carries the pty link, and the port is then opened
                // under the name COM5.
                Environment.SetEnvironmentVariable("OBVEDEX_SERIAL_COM5", ptyA);
                // Paths on the host side are relative, so the working directory is switched to the
                // host folder: the sent file is read from it and received files land in it.
                Environment.CurrentDirectory = host;
                port = BTCommon.GetInstance();
                Assert.True(BTCommon.PortOpen(ref port, "COM5"));

                List<SyncFileInfo> jobs = BTCommon.GetDirectory(port, "Jobs", 10);
                // Sorted first because the test does not rely on the order in which the peer lists
                // folders.
                Assert.Equal(new[] { "Jobs/Job1", "Jobs/Job2" }, jobs.Select(j => j.RelativePath).OrderBy(p => p));
                Assert.All(jobs, j => Assert.True(j.IsDirectory));
                // The peer's Job1 holds only down.bin, so the file listing has exactly one entry.
                SyncFileInfo listed = BTCommon.GetFiles(port, "Jobs/Job1", 10).Single();
                // A later listing leaves the list handed out before as it was.
                Assert.Equal(2, jobs.Count);
                Assert.Equal(("down.bin", "Jobs/Job1/down.bin", 504L, false), (listed.FileName, listed.RelativePath, listed.Size, listed.IsDirectory));

                // Only the relative path, size and time are given; the bytes come from the host's
                // copy under the working directory.
                SyncFileInfo info = new SyncFileInfo { RelativePath = "Jobs/Job1/up.bin", Size = 700, ModifiedOnLocal = modified };
                Assert.True(BTCommon.SendFile(port, info, 10, false));
                string sent = Path.Combine(peerDir, "Jobs/Job1/up.bin");
                Assert.Equal(File.ReadAllBytes(up), File.ReadAllBytes(sent));
                // The peer gives the written file the modification time carried in the send
                // command.
                Assert.Equal(modified, File.GetLastWriteTime(sent));

                Assert.True(BTCommon.ReceiveFile(port, "Jobs/Job1/down.bin", 10));
                Assert.Equal(File.ReadAllBytes(down), File.ReadAllBytes(Path.Combine(host, "Jobs/Job1/down.bin")));
                // A name the peer does not have makes the receive report failure rather than
                // create a file.
                Assert.False(BTCommon.ReceiveFile(port, "Jobs/Job1/none.bin", 10));
                // A file at the top, with no folder in its path.
                string top = Make("peer/top.bin", 30);
                // top.bin is created only after the port is open, so the peer must read the folder
                // at the time of the request.
                Assert.True(BTCommon.ReceiveFile(port, "top.bin", 10));
                Assert.Equal(File.ReadAllBytes(top), File.ReadAllBytes(Path.Combine(host, "top.bin")));
            }
            finally
            {
                // Cleanup runs in order: close the port, drop the BTCommon instance, restore the
                // working directory, then end the peer before killing socat.
                BTCommon.PortClose(port);
                BTCommon.DeleteInstance();
                Environment.CurrentDirectory = cwd;
                // Closing the peer's input comes first; if it has not exited within 5000 ms it is
                // killed.
                peer.StandardInput.Close();
                if (!peer.WaitForExit(5000)) peer.Kill();
                socat.Kill();
                socat.WaitForExit();
            }
        }

        /// <summary>
        /// Parses one line on a fresh BTCommand and keeps only the type; the reply and file info it
        /// produces are discarded.
        /// </summary>
        private static BTCommand.Type Analyze(string line)
        {
            List<string> reply = new List<string>();
            SyncFileInfo info = null;
            return new BTCommand().AnalyzeCommand(line, ref reply, ref info);
        }

        [Fact]
        public void CommandLinesParseBackToTheirTypesAndFields()
        {
            BTCommand com = new BTCommand();
            DateTime modified = new DateTime(2024, 5, 1, 10, 0, 0);
            // A send command line for a 700-byte file with its path and modification time.
            string send = new BTCommand("Jobs/Job1/a.txt", modified, 700).SendFile();
            // A trailing newline does not change how the line parses.
            Assert.Equal(BTCommand.Type.SendFile, Analyze(send + "\n"));
            // Rebuilding the info from the line gives the file name as the last path segment and
            // puts the time into ModifiedOnRemote.
            SyncFileInfo info = com.SetFileInfo(send, BTCommand.Type.SendFile);
            Assert.Equal(("a.txt", "Jobs/Job1/a.txt", 700L, modified), (info.FileName, info.RelativePath, info.Size, info.ModifiedOnRemote.Value));
            // Asking for a type other than the one the line holds gives null.
            Assert.Null(com.SetFileInfo(send, BTCommand.Type.SendInfo));
            Assert.Equal(BTCommand.Type.ACK, Analyze(com.ACK()));
            Assert.Equal(BTCommand.Type.NAK, Analyze(com.NAK("File not Exist")));
            Assert.Equal(BTCommand.Type.RecvFile, Analyze(new BTCommand("a.txt").RecvFile()));
            // Lines that are empty, malformed, cut short, carry an unknown command or are a JSON
            // array all come back as -1, a value outside the named types.
            foreach (string line in new[] { "", "AK\n", send.Substring(0, 20), "{\"Command\":\"ZZ\"}", "[1]" })
            {
                Assert.Equal((BTCommand.Type)(-1), Analyze(line));
            }

            string folder = Path.Combine(m_Dir, "Job1"), file = Make("Job1/b.txt", 3);
            Directory.CreateDirectory(Path.Combine(folder, "Photos"));
            List<string> reply = new List<string>();
            SyncFileInfo found = null;
            // A GetFiles request on a real folder puts one reply line per entry into reply, and
            // the list ends with an EOF line.
            Assert.Equal(BTCommand.Type.GetFiles, com.AnalyzeCommand(com.GetFiles(folder), ref reply, ref found));
            Assert.Equal(BTCommand.Type.EOF, Analyze(reply.Last()));
            SyncFileInfo entry = com.SetFileInfo(reply).Single();
            // Only the file is listed, not the Photos subfolder, and its RelativePath is the full
            // path given in the request.
            Assert.Equal((file, 3L, false), (entry.RelativePath, entry.Size, entry.IsDirectory));
            reply.Clear();
            // reply is cleared before each request so every check sees only that command's lines;
            // GetDirectory lists Photos alone and marks it as a folder.
            com.AnalyzeCommand(com.GetDirectory(folder), ref reply, ref found);
            entry = com.SetFileInfo(reply).Single();
            Assert.Equal((Path.Combine(folder, "Photos"), true), (entry.RelativePath, entry.IsDirectory));
            reply.Clear();
            // A folder that does not exist answers with nothing but the EOF line.
            com.AnalyzeCommand(com.GetFiles(Path.Combine(m_Dir, "none")), ref reply, ref found);
            Assert.Equal(BTCommand.Type.EOF, Analyze(reply.Single()));

            // A receive request for an existing file fills found with its full path and size.
            Assert.Equal(BTCommand.Type.RecvFile, com.AnalyzeCommand(new BTCommand(file).RecvFile(), ref reply, ref found));
            Assert.Equal((file, 3L), (found.FullPath, found.Size));
            // For a missing file found is set back to null, not left holding the previous result.
            com.AnalyzeCommand(new BTCommand(file + "x").RecvFile(), ref reply, ref found);
            Assert.Null(found);
        }
    }
}
