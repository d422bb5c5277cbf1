/*
 * Replaces the serial port's open, close, write and read members with I/O on a device file through
 * libc. Open starts two background threads bound to a generation number: a reader that polls the
 * descriptor and queues the bytes, and a raiser that wakes on an event and calls DataReceived.
 * Close bumps the generation, wakes the raiser and waits for the reader before closing the
 * descriptor. The members hide those of SerialPort, so they take effect only when called through a
 * BaseSerialPort reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace ObveDex.Mobile.Communications
{
    /// <summary>
    /// The serial port of the Bluetooth link. It does its own I/O on the device file of the port (Linux):
    /// the environment variable OBVEDEX_SERIAL_&lt;port name&gt; (e.g. OBVEDEX_SERIAL_COM5=/dev/pts/3) names
    /// the device file, else the port name is taken as its path. A reader thread buffers the bytes that
    /// arrive, and DataReceived is raised from a thread of its own, one call at a time, while bytes wait
    /// in the buffer; ReadByte returns -1 when none is buffered. The line settings (baud rate, parity, ...)
    /// are kept but not applied to the device.
    /// </summary>
    public class BaseSerialPort : SerialPort
    {
        /// <summary>
        /// The open flags ask for reading and writing without making the device the process's
        /// controlling terminal.
        /// </summary>
        private const int O_RDWR = 2;
        private const int O_NOCTTY = 0x100;
        private const short POLLIN = 1;
        private const int EINTR = 4;

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags);

        [DllImport("libc", SetLastError = true)]
        private static extern int close(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);

        [DllImport("libc", SetLastError = true)]
        private static extern int poll([In, Out] PollFd[] fds, uint count, int timeout);

        /// <summary>
        /// The event arguments have no public constructor, so one instance reporting
        /// SerialData.Chars is built once by reflection and passed with every event.
        /// </summary>
        private static readonly SerialDataReceivedEventArgs s_Chars = (SerialDataReceivedEventArgs)Activator.CreateInstance(
            typeof(SerialDataReceivedEventArgs), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { SerialData.Chars }, null);

        /// <summary>
        /// Shared by the reader thread and the callers; every access locks on it.
        /// </summary>
        private readonly Queue<byte> m_Received = new Queue<byte>();
        private volatile int m_Fd = -1;
        /// <summary>
        /// The generation of the current opening. Open and Close each raise it, so a thread started
        /// for generation 1 stops once it reads 2.
        /// </summary>
        private volatile int m_Opening;
        private Thread m_Reader;
        private AutoResetEvent m_Arrived;

        public new event SerialDataReceivedEventHandler DataReceived;

        /// <summary>The device file the port name stands for.</summary>
        private string DevicePath
        {
            get { return Environment.GetEnvironmentVariable("OBVEDEX_SERIAL_" + PortName) ?? PortName; }
        }

        public new void Open()
        {
            if (m_Fd >= 0) throw new InvalidOperationException("The port is already open.");
            string device = DevicePath;
            int fd = open(device, O_RDWR | O_NOCTTY);
            if (fd < 0) throw new IOException(string.Format("Cannot open {0} (errno {1}).", device, Marshal.GetLastWin32Error()));
            // Bytes left from an earlier opening are dropped before the new reader starts.
            DiscardInBuffer();
            // E.g. the first Open sets 1 and both threads capture 1. A Close then makes it 2 and a
            // second Open makes 3, so threads of the first opening never take the new opening for
            // theirs.
            int opening = ++m_Opening;
            AutoResetEvent arrived = m_Arrived = new AutoResetEvent(false);
            m_Fd = fd;
            m_Reader = new Thread(() => ReadLoop(fd, opening, arrived)) { IsBackground = true, Name = "serial reader" };
            m_Reader.Start();
            new Thread(() => RaiseLoop(opening, arrived)) { IsBackground = true, Name = "serial events" }.Start();
        }

        public new void Close()
        {
            int fd = m_Fd;
            if (fd < 0) return;
            // Clearing the descriptor first makes Write refuse at once while the threads wind
            // down.
            m_Fd = -1;
            m_Opening++;
            // Wakes the raiser so it sees the new generation and returns instead of waiting on.
            m_Arrived.Set();
            // The reader leaves its loop within one 100 ms poll, so the descriptor is closed only
            // once no read can still use it.
            m_Reader.Join();
            close(fd);
        }

        public new void Write(byte[] buffer, int offset, int count)
        {
            int fd = m_Fd;
            if (fd < 0) throw new InvalidOperationException("The port is closed.");
            // write may take fewer bytes than asked. E.g. with count 10 and 6 written, offset
            // grows by 6 and count drops to 4, and the next pass sends the remaining 4.
            while (count > 0)
            {
                byte[] chunk = new byte[count];
                Array.Copy(buffer, offset, chunk, 0, count);
                int written = (int)write(fd, chunk, (IntPtr)count);
                if (written < 0)
                {
                    int error = Marshal.GetLastWin32Error();
                    // An interrupted call wrote nothing and is retried.
                    if (error == EINTR) continue;
                    throw new IOException(string.Format("Cannot write to {0} (errno {1}).", DevicePath, error));
                }
                offset += written;
                count -= written;
            }
        }

        public new int ReadByte()
        {
            lock (m_Received)
            {
                // Never waits: an empty buffer gives -1 at once.
                return m_Received.Count == 0 ? -1 : m_Received.Dequeue();
            }
        }

        public new int BytesToRead
        {
            get { lock (m_Received) return m_Received.Count; }
        }

        public new void DiscardInBuffer()
        {
            lock (m_Received) m_Received.Clear();
        }

        private void ReadLoop(int fd, int opening, AutoResetEvent arrived)
        {
            PollFd[] fds = { new PollFd { fd = fd, events = POLLIN } };
            byte[] buffer = new byte[4096];
            while (opening == m_Opening)
            {
                // The 100 ms timeout bounds how long the loop runs on after the generation
                // changes; a timeout or a poll error just loops again.
                if (poll(fds, 1, 100) <= 0) continue;
                int count = (int)read(fd, buffer, (IntPtr)buffer.Length);
                if (count < 0 && Marshal.GetLastWin32Error() == EINTR) continue;
                // End of file or a failing read ends the loop, and no more bytes are queued in
                // this opening.
                if (count <= 0) break;
                lock (m_Received)
                {
                    for (int i = 0; i < count; i++) m_Received.Enqueue(buffer[i]);
                }
                // Signalled outside the lock. Several signals before the raiser wakes merge into
                // one, so one DataReceived can cover several chunks and a handler should read all
                // of BytesToRead.
                arrived.Set();
            }
        }

        private void RaiseLoop(int opening, AutoResetEvent arrived)
        {
            while (true)
            {
                arrived.WaitOne();
                if (opening != m_Opening) return;
                SerialDataReceivedEventHandler handler = DataReceived;
                // The event is raised only while bytes are still queued, since a handler may
                // already have read them all after an earlier signal.
                if (handler != null && BytesToRead > 0) handler(this, s_Chars);
            }
        }
    }
}
