/*
 * An exception type that carries only a message, which it passes straight to Exception.
 */
using System;

namespace GARTEBEX.DataExchange
{
    public class SyncException : Exception
    {
        public SyncException(string message)
           : base(message)
        { }
    }
}
