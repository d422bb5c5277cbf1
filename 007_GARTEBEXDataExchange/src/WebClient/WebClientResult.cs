using System;
using System.Threading;
using GARTEBEX.DataExchange.Models;

namespace GARTEBEX.DataExchange.WebClient
{
    /// <summary>The outcome of a web call: its result, or the server's error, an exception, or a cancel.</summary>
    public class WebClientResult<T>
    {
        private readonly ErrorInfo m_WebError;
        private readonly Exception m_Error;
        private readonly bool m_Canceled;

        public WebClientResult(T result, ErrorInfo webError, Exception error, bool canceled, bool invokeCallbackOnMainThread)
        {
            Result = result;
            m_WebError = webError;
            m_Error = error;
            m_Canceled = canceled;
        }

        public T Result { get; private set; }

        public bool EndedInSuccess
        {
            get { return m_WebError == null && m_Error == null && !m_Canceled; }
        }

        public string GetErrorMessage()
        {
            if (m_Canceled) return ObveDex.Mobile.App.Properties.Resources.WebClient_Canceled;
            if (m_WebError != null) return m_WebError.message;
            return (m_Error != null) ? m_Error.Message : string.Empty;
        }
    }

    /// <summary>The outcome of a download, with the response's Content-MD5 header (its content type is not kept).</summary>
    public class DataWebClientResult<T> : WebClientResult<T>
    {
        public DataWebClientResult(T result, ErrorInfo webError, Exception error, bool canceled, bool invokeCallbackOnMainThread, string contentType, string contentMD5)
            : base(result, webError, error, canceled, invokeCallbackOnMainThread)
        {
            ResponseMD5 = contentMD5;
        }

        /// <summary>The base64 MD5 of the content the server sent; empty when it sent none.</summary>
        public string ResponseMD5 { get; private set; }
    }

    /// <summary>Waits for an asynchronous download or upload of a web client to end.</summary>
    public class FileDownloaderUploaderHelper<T>
    {
        private readonly WebServiceBase m_Client;
        private readonly ManualResetEvent m_Ended = new ManualResetEvent(false);

        /// <summary>A helper for a transfer of the client, of about that many bytes.</summary>
        public FileDownloaderUploaderHelper(WebServiceBase client, long expectedBytes)
        {
            m_Client = client;
        }

        public WebClientResult<T> Result { get; private set; }

        /// <summary>The handle set when the transfer ends (or is cancelled).</summary>
        public WaitHandle StartMonitoring()
        {
            return m_Ended;
        }

        /// <summary>The transfer's callback: takes its result and releases the wait.</summary>
        public void DownloadUploadCompleted(WebClientResult<T> result)
        {
            Result = result;
            m_Ended.Set();
        }

        /// <summary>Cancels the transfer and releases the wait; a transfer that has not ended ends as cancelled.</summary>
        public void Cancel()
        {
            m_Client.CancelAsync();
            Result = Result ?? new WebClientResult<T>(default(T), null, null, true, false);
            m_Ended.Set();
        }
    }
}
