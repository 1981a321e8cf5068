/*
 * Forwards server connect and disconnect notifications from the current ConnectionMgr to its own
 * subscribers. One lazily created instance is shared, so subscribers attach once and
 * SetConnectionProvider can swap the manager underneath without them subscribing again.
 */
using CompactConnectionManager;

namespace ServiceLocation.Services
{
    /// <summary>
    /// Passes on the server connection events of the ConnectionMgr given to SetConnectionProvider,
    /// so views can subscribe before the ConnectionMgr exists.
    /// </summary>
    public class ConnectionProxy
    {
        #region SINGLETON
        private static ConnectionProxy _instance = null;
        private static readonly object _instanceLock = new object();

        private ConnectionProxy() {}

        public static ConnectionProxy Instance
        {
            get
            {
                // The lock makes the null check and the creation one step, so concurrent first
                // callers all get the same instance.
                lock (_instanceLock)
                {
                    if (_instance == null)
                    {
                        _instance = new ConnectionProxy();
                    }
                    return _instance;
                }
            }
        }
        #endregion singleton

        private ConnectionMgr _provider;

        public event ServerConnectEventHandler ServerConnectEventsNotifier;
        public event ServerDisconnectEventHandler ServerDisconnectEventsNotifier;

        public void SetConnectionProvider(ConnectionMgr provider)
        {
            // Detaching the old provider first keeps it from still raising events through this
            // proxy once it is replaced.
            if (_provider != null)
            {
                _provider.ServerConnectNotifier -= OnServerConnect;
                _provider.ServerDisconnectNotifier -= OnServerDisconnect;
            }
            _provider = provider;
            _provider.ServerConnectNotifier += OnServerConnect;
            _provider.ServerDisconnectNotifier += OnServerDisconnect;
        }

        private void OnServerConnect()
        {
            // Copying to a local first means a subscriber leaving between the null check and the
            // call cannot cause a null invocation.
            ServerConnectEventHandler handler = ServerConnectEventsNotifier;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnServerDisconnect()
        {
            ServerDisconnectEventHandler handler = ServerDisconnectEventsNotifier;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
