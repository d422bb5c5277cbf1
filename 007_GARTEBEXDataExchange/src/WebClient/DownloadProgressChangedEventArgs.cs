namespace GARTEBEX.DataExchange.WebClient
{
    /// <summary>
    /// Progress values for a download; the total is in bytes and may not reflect what the server
    /// actually sends.
    /// </summary>
    public class DownloadProgressChangedEventArgs
    {
        internal DownloadProgressChangedEventArgs(long bytesReceived, long totalBytesToReceive)
        {
            BytesReceived = bytesReceived;
            TotalBytesToReceive = totalBytesToReceive;
        }

        /// <summary> The number of bytes received. </summary>
        /// <value> The number of bytes received. </value>
        public long BytesReceived { get; protected set; }

        /// <summary> The total number of bytes in a data download operation. </summary>
        /// <value>
        /// The total number of bytes in a data download operation.
        /// </value>
        public long TotalBytesToReceive { get; protected set; }
    }
}
