namespace GARTEBEX.DataExchange.NetworkMonitoring
{
    /// <summary>The kind of network the machine is on.</summary>
    public enum NetworkType
    {
        None,
        Wifi,
        Ethernet,
        Unknown,
    }

    /// <summary>Tells the kind of network the machine is on.</summary>
    public interface INetworkReporter
    {
        NetworkType Type { get; }
    }

    /// <summary>Whether the service signed in to can be reached, and the user is signed in.</summary>
    public enum ConnectionStatus
    {
        NotConnected,
        ConnectedNotAuthorized,
        ConnectedAuthorized,
        /// <summary>Not connected, because only Wi-Fi or Ethernet may be used and the network is another.</summary>
        NotConnectedWifiOnly,
    }
}
