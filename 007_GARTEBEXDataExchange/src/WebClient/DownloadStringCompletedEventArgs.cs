/*
 * Completion arguments for a string download: the error, cancel flag and user token of
 * AsyncCompletedEventArgs, plus the downloaded text.
 */
using System.ComponentModel;
using System;

namespace GARTEBEX.DataExchange.WebClient
{
    public class DownloadStringCompletedEventArgs : AsyncCompletedEventArgs
    {
        public DownloadStringCompletedEventArgs(Exception error, bool cancelled, object userToken, string result)
            : base(error, cancelled, userToken)
        {
            Result = result;
        }

        public string Result { get; protected set; }
    }
}
