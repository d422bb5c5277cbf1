namespace GARTEBEX.DataExchange.Models
{
    /// <summary>What a sync does with a file: nothing, fetch it, send it, or ask (both sides changed).</summary>
    public enum SyncAction
    {
        None,
        Download,
        Upload,
        Conflict,
    }

    /// <summary>A service's reply to an upload; the raw text when it is not the expected JSON.</summary>
    public class UploadSuccess
    {
        public string JsonStringRaw { get; set; }
    }

    /// <summary>The TCC reply to a command that only succeeds or fails.</summary>
    public class Success
    {
    }

    /// <summary>A device registered with the TCC organisation.</summary>
    public class Device
    {
    }
}
