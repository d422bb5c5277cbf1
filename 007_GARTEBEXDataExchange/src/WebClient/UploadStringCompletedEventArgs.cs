/*
 * Completion arguments for an upload: the error, cancel flag and user token of
 * AsyncCompletedEventArgs, plus the response as raw bytes.
 */
using System;
using System.ComponentModel;

namespace GARTEBEX.DataExchange.WebClient
{
    public class UploadStringCompletedEventArgs : AsyncCompletedEventArgs
    {
        public UploadStringCompletedEventArgs(Exception error, bool cancelled, object userToken, byte[] result)
            : base(error, cancelled, userToken)
        {
            Result = result;
        }

        public byte[] Result { get; protected set; }
    }
}
