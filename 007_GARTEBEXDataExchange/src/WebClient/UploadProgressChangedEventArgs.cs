/*
 * Progress report for an upload, giving bytes sent so far and the total to send, both set by the
 * constructor.
 */
namespace GARTEBEX.DataExchange.WebClient
{
    public class UploadProgressChangedEventArgs
    {
        public UploadProgressChangedEventArgs(long bytesSent, long totalBytesToSend)
        {
            this.BytesSent = bytesSent;
            this.TotalBytesToSend = totalBytesToSend;
        }

        public long BytesSent { get; protected set; }

        public long TotalBytesToSend { get; protected set; }
    }
}
