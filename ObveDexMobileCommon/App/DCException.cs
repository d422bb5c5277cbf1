using System;

namespace ObveDex.Mobile.App
{
    /// <summary>A job's data could not be read or written as asked; its message tells the user why.</summary>
    public class DCException : Exception
    {
        public DCException(string message)
            : base(message)
        {
        }
    }
}
