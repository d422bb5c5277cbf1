using System;
using System.Threading;
using GARTEBEX.DataExchange.Utilities;

namespace GARTEBEX.DataExchange.NetworkMonitoring
{

    /// <summary>
    /// ConnectionMonitor. Monitors the connection status via a worker thread. Public members are thread safe.
    /// </summary>
    public class ConnectionMonitor : IDisposable
    {
        public delegate void StatusChange(ConnectionStatus from, ConnectionStatus to);
        public event StatusChange ConnectionStatusChanged;
        public event EventHandler LoggedInOrganizationChanged;

        /// <summary>
        /// Worker waits 5 seconds between checks while not connected or not authorized, so a
        /// restored link is picked up quickly.
        /// </summary>
        private const int HighMonitorRate = 5000;
        /// <summary>
        /// Once connected, or held back by the Wi-Fi-only rule, checks back off to 1,200,000 ms,
        /// which is 20 minutes.
        /// </summary>
        private const int LowMonitorRate = 1200000; //20 minutes

        private ConnectionStatus _connectionStatus;

        private Thread _connectionWorkerThread;
        private bool _exiting;
        private bool _suspended;
        private bool _connectOnWifiOnly;

        /// <summary>
        /// Auto-reset so each Set wakes the connection worker for exactly one pass; Refresh,
        /// Resume, setting changes and network changes all use it.
        /// </summary>
        private AutoResetEvent _connectionWorkerThreadWakeEvent = new AutoResetEvent(false);
        /// <summary>
        /// Manual-reset so every waiter in RefreshAndWait is released once a pass completes, until
        /// the next Refresh resets it.
        /// </summary>
        private ManualResetEvent _updateCompleteWakeEvent = new ManualResetEvent(false);

        private void StartWorkerThread()
        {
            _connectionWorkerThread = new Thread(ConnectionWorkerThreadStart);
            _connectionWorkerThread.Priority = ThreadPriority.BelowNormal;
            _connectionWorkerThread.Start();
        }

        /// <summary>
        /// Only flags the workers and wakes them; each thread leaves its loop after finishing the
        /// current pass. The wait handles are not closed here.
        /// </summary>
        public void Dispose()
        {
            _exiting = true;
            _connectionWorkerThreadWakeEvent.Set();
            _networkWorkerThreadWakeEvent.Set();
            _updateCompleteWakeEvent.Set();
        }

        public ConnectionStatus ConnectionStatus
        {
            get { return _connectionStatus; }
        }

        private Thread _networkWorkerThread;
        private NetworkType _previousNetworkType;
        private int _recentServerErrorCount;
        private DateTime _serverErrorStartUTC;

        // Monitors network and IP availiability, runs outside of invoke, need to Invoke before updating status to UI

        private INetworkReporter _networkReporter = new NetworkReporter();

        internal INetworkReporter NetworkReporter
        {
            get { return _networkReporter; }
            set { _networkReporter = value; }
        }

        private AutoResetEvent _networkWorkerThreadWakeEvent = new AutoResetEvent(false);
        private string _loggedInOrganization;

        public bool ConnectOnWifiOnly
        {
            get { return _connectOnWifiOnly; }
            // Wakes the worker so a changed Wi-Fi-only setting takes effect now instead of after
            // up to 20 minutes.
            set
            {
                _connectOnWifiOnly = value;
                _connectionWorkerThreadWakeEvent.Set();
            }
        }

        public string LoggedInOrganization
        {
            get { return _loggedInOrganization; }
        }

        internal void SetConnectionStatus(ConnectionStatus newStatus)
        {
            SetConnectionStatus(newStatus, string.Empty);
        }

        /// <summary>
        /// Status and organization are compared separately, so either event can fire without the
        /// other. Handlers run on the calling thread, which is usually a worker thread.
        /// </summary>
        internal void SetConnectionStatus(ConnectionStatus newStatus, string loggedInOrganization)
        {
            if (_connectionStatus != newStatus)
            {
                Log.Info("ConnectionStatus changed to: " + newStatus);
                var t = _connectionStatus;
                _connectionStatus = newStatus;
                if (ConnectionStatusChanged != null)
                    ConnectionStatusChanged(t, newStatus);

                // Wakes the worker for another pass straight away, and that pass picks the 20
                // minute interval.
                if (_connectionStatus == ConnectionStatus.ConnectedAuthorized)
                    _connectionWorkerThreadWakeEvent.Set();
            }

            // Worker passes always send an empty organization, so any value set by another caller
            // is cleared on the next pass.
            if (_loggedInOrganization != loggedInOrganization)
            {
                _loggedInOrganization = loggedInOrganization;

                if (LoggedInOrganizationChanged != null)
                    LoggedInOrganizationChanged(this, EventArgs.Empty);
            }
        }

        public void Suspend()
        {
            _suspended = true;
        }

        /// <summary>
        /// Threads are created on the first Resume only; later calls just clear the flag and wake
        /// threads that may be sleeping up to 20 minutes.
        /// </summary>
        public void Resume()
        {
            _suspended = false;
            if (_connectionWorkerThread == null)
                StartWorkerThread();

            if (_networkWorkerThread == null)
                StartNetworkWorkerThread();

            _connectionWorkerThreadWakeEvent.Set(); //Do this in case the thread is actually running due to being suspendsed
            _networkWorkerThreadWakeEvent.Set(); //Do this in case the thread is actually running due to being suspended
        }

        /// <summary>
        /// Reset must come before Set, otherwise RefreshAndWait could return on the signal left by
        /// an earlier pass.
        /// </summary>
        public void Refresh()
        {
            _updateCompleteWakeEvent.Reset();
            _connectionWorkerThreadWakeEvent.Set();
        }

        /// <summary>
        /// Waits with no timeout for the next worker pass; while the monitor is suspended, until it
        /// resumes. Returns false at once if the worker was never started or the monitor is disposed.
        /// </summary>
        public bool RefreshAndWait()
        {
            if (_exiting || _connectionWorkerThread == null)
                return false;
            Refresh();
            return _updateCompleteWakeEvent.WaitOne();
        }

        private void ConnectionWorkerThreadStart()
        {
            while (!_exiting)
            {
                try
                {
                    if (!_suspended && !_exiting)
                    {
                        try
                        {
                            UpdateConnectionStatus();
                        }
                        finally
                        {
                            // Set after every pass that ran, a failed one too, so waiters are released.
                            _updateCompleteWakeEvent.Set(); //Let people know the worker thread is done
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error("Error on Connection Monitor thread", e);
                }
                // The interval is chosen after the pass, so it follows the status that was just
                // set.
                var nextWaitinterval = GetNextWaitInterval();
                _connectionWorkerThreadWakeEvent.WaitOne(nextWaitinterval, false);
            }
        }

        private int GetNextWaitInterval()
        {
            if (_connectionStatus == ConnectionStatus.NotConnected || _connectionStatus == ConnectionStatus.ConnectedNotAuthorized)
                return HighMonitorRate;

            return LowMonitorRate; //TCC or Wi-fi only, when connected, back off to every 20 minutes
        }

        private void UpdateConnectionStatus()
        {
            var organizationName = string.Empty;

            var networkType = _networkReporter == null ? NetworkType.None : _networkReporter.Type;
            var newStatus = _connectionStatus; //Default to no change

            // None counts as allowed here, so with no network the login check below decides the
            // status, usually NotConnected.
            if (ConnectOnWifiOnly && networkType != NetworkType.None && networkType != NetworkType.Wifi && networkType != NetworkType.Ethernet)
            {
                Log.Info("Only connect on Wi-fi, and no Wi-fi network available. NetworkType = " + _networkReporter.Type);
                newStatus = ConnectionStatus.NotConnectedWifiOnly;
            }
            else
            {
                if (LoginContext.Instance.HasConnectivity)
                {
                    newStatus = ConnectionStatus.ConnectedAuthorized;
                }
                else
                {
                    newStatus = ConnectionStatus.NotConnected;
                }
            }
            SetConnectionStatus(newStatus, organizationName);
        }

        private void StartNetworkWorkerThread()
        {
            _networkWorkerThread = new Thread(NetworkWorkerThreadStart);
            _networkWorkerThread.Priority = ThreadPriority.BelowNormal;
            _networkWorkerThread.Start();
        }

        //Checks the network type for changes and wakes up the main worker thread if necessary
        private void NetworkWorkerThreadStart()
        {
            while (!_exiting)
            {
                try
                {
                    if (!_suspended && !_exiting)
                        CheckNetworkStatus();

                    // The wait sits inside the try, so an exception skips it and the loop retries
                    // at once with no delay.
                    _networkWorkerThreadWakeEvent.WaitOne(HighMonitorRate, false); //always HighMonitorRate until we start exposing ipaddress and network type on the main UI
                }
                catch (Exception e)
                {
                    Log.Error("Error on Network Monitor thread", e);
                }
            }
        }

        private void CheckNetworkStatus()
        {
            if (_networkReporter != null)
            {
                var currentNetworkType = _networkReporter.Type;
                // The first pass compares against the enum default, so it can trigger one wake as
                // soon as the thread starts.
                if (currentNetworkType != _previousNetworkType)
                {
                    Log.Info(string.Format("Network type changed to {0} - waking connection worker thread", currentNetworkType));
                    _connectionWorkerThreadWakeEvent.Set();
                    _previousNetworkType = currentNetworkType;
                }
            }
        }
    }
}
