using System;

namespace CompactDataTransfer
{
    /// <summary>
    /// An update has been received: polling stops and the application restarts.
    /// </summary>
    public class UpdateReceivedException : Exception
    {
        public UpdateReceivedException(string message)
            : base(message)
        { }
    }
}
