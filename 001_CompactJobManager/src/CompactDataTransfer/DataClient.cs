/*
 * Keeps one DataClient per process behind a lock. The overload that takes connection parameters
 * builds the instance on its first call and returns it from then on. The parameterless overload
 * hands back that instance once it exists.
 */
using System;

namespace CompactDataTransfer
{
    /// <summary>
    /// The data client of the application: one instance, made by the first GetDataClient call
    /// with the connection parameters.
    /// </summary>
    public class DataClient : DataClientBase
    {
        private static DataClient _dataClient = null;
        private static readonly object _dataClientLock = new object();

        private DataClient(string server, string serverip, int port, int receiveBytesTimeout, string flash_dir)
            : base(server, serverip, port, receiveBytesTimeout, flash_dir)
        { }

        public static DataClient GetDataClient(string server, string serverip, int port, int receiveBytesTimeout, string flash_dir)
        {
            lock (_dataClientLock)
            {
                // Later calls skip this step, so their parameters are ignored and the first
                // caller's server, port, timeout and flash_dir stay in force.
                if (_dataClient == null)
                {
                    _dataClient = new DataClient(server, serverip, port, receiveBytesTimeout, flash_dir);
                }
                return _dataClient;
            }
        }

        public static DataClient GetDataClient()
        {
            // Before the first call with parameters there is no instance, so this throws instead
            // of returning null.
            if (_dataClient == null)
            {
                throw new ApplicationException("DataClient - The first time, you must use GetDataClient(string server, string serverip, int port, int receiveBytesTimeout, string flash_dir)");
            }
            return _dataClient;
        }
    }
}
