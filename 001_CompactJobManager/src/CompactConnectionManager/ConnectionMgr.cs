using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using JobLib;
using CompactDataTransfer;
using CompactInternetManager;
using CompactLogManager;
using CompactNotifyManager;
using CompactPersistenceManager;
using CompactRebootManager;
using CompactSynchroManagerClient;
using CompactThreadHandler;
using CompactUpdateManager;
using CompactUtilities;
using CompactWaitTimeout;
using Android.Telephony;
using System.Data.Common;
using System.Text;
using System.Threading;
using TimeZoneHelper;
using CompactZipper;

namespace CompactConnectionManager
{
    /// <summary>
    /// IReceivable lets ReceiveMgr hold this instance (it is handed over in the constructor).
    /// Dispose stops polling, the connection, the synchro timer and the persistence store. A single
    /// instance is kept in the static _conMgr.
    /// </summary>
    public class ConnectionMgr : IReceivable, IDisposable
    {
        /// <summary>
        /// Created in the constructor, using a dedicated database file when dbPersistenceFileName
        /// is not empty. RecoverState reloads fields registered through it, and the MsgsToSend and
        /// PersistedCanInfo setters write through it.
        /// </summary>
        private PersistenceMgr _pm;

        #region Persistent data

        /// <summary>
        /// The PersistentObject attribute lets RegisterPersistentObject and RecoverState in the
        /// constructor reload this field from the store. The PersistedCanInfo setter writes it back
        /// under the same field name.
        /// </summary>
        [CompactPersistenceManager.Attributes.PersistentObject]
        public CanInfo _persistedCanInfo = null;

        /// <summary>
        /// Ties the queue to its persisted list. PurgeErrorMessages looks up the list id in the
        /// database with the same key, so both places must agree or the purge reads a different
        /// list.
        /// </summary>
        const string _msgsToSendPersistenceKey = "_msgsToSend";
        /// <summary>
        /// Every message queued through QueueMessage or InsertMessage without an explicit list ends
        /// up here. Poll sends from a clone of it, so new messages can be queued during a poll, and
        /// CMTools removes delivered entries from this live list.
        /// </summary>
        private DataMessageList _msgsToSend = new DataMessageList(_msgsToSendPersistenceKey, true);
        private DataMessageList MsgsToSend
        {
            get { return _msgsToSend; }
            // The store is written only when a different list instance is assigned; assigning the
            // current instance does nothing.
            set
            {
                if (value != this._msgsToSend)
                {
                    this._msgsToSend = (DataMessageList)value;
                    this._pm.SetPersistedValue(value, _msgsToSendPersistenceKey);
                }
            }
        }

        protected CanInfo PersistedCanInfo
        {
            get { return this._persistedCanInfo; }
            set
            {
                // The first assignment always persists because the field starts null; after that,
                // a write happens only when Equals reports a difference, so repeated identical CAN
                // data costs no database access.
                if (this._persistedCanInfo == null || !this._persistedCanInfo.Equals(value))
                {
                    this._persistedCanInfo = value;
                    this._pm.SetPersistedValue(value, "_persistedCanInfo");
                }
            }
        }

        /// <summary>
        /// Guards the swap of the array below; Poll copies the array under the same lock before
        /// filtering.
        /// </summary>
        private object _unauthenticatedAllowedCategoriesLock = new object();
        /// <summary>
        /// Categories that Poll still sends while IConnectable.IsAuthenticated returns false, so
        /// clock synch and error or log messages get out before login. Every other category stays
        /// in the queue until an authenticated poll. The initializer may use the constants declared
        /// further down because they are compile-time constants.
        /// </summary>
        private string[] _unauthenticatedAllowedCategories = new string[] { _clockSynchMsgCategory, "Error", "Error_V2", "Error_V3", _errorMsgCategory, _sendLogDirMsgCategory, _sendLogDirDbbMsgCategory };
        /// <summary>
        /// Answer categories that ProcessAnswer hands to ProcessMessage whatever their group;
        /// GetCategoriesToProcess appends the IConnectable custom ones to these.
        /// </summary>
        private static string[] _fwkCategoriesToProcess = new string[] { "GET_SIRF3_EE_V2", "GET_SIRF3_EE_V3", "SetServerId", "AskFile" };
        /// <summary>
        /// Copy-on-write: a new array is built and swapped in, so a reader that already holds the
        /// old array sees a stable set. Adding a category that is already present leaves the set
        /// unchanged.
        /// </summary>
        public void AddUnauthenticatedCategoryAllowed(string category)
        {
            lock (this._unauthenticatedAllowedCategoriesLock)
            {
                List<string> unauthenticatedAllowedCategories = new List<string>(this._unauthenticatedAllowedCategories);
                if (!unauthenticatedAllowedCategories.Contains(category))
                    unauthenticatedAllowedCategories.Add(category);
                this._unauthenticatedAllowedCategories = unauthenticatedAllowedCategories.ToArray();
            }
        }

        #endregion

        /// <summary>
        /// These three settings are kept only so a later GetConnectionMgr call can be checked
        /// against them.
        /// </summary>
        string _dbPersistenceFileName = string.Empty;
        string _persistenceConnectionString = string.Empty;
        string _persistenceConnectorType = string.Empty;
        /// <summary>
        /// Filled by PurgeErrorMessages with LogWarning messages while the constructor is still
        /// running; the constructor queues them after recovery and then clears this list.
        /// </summary>
        DataMessageList _warnings = new DataMessageList();
        /// <summary>
        /// Largest number of messages per RequestMessages call; the constructor replaces it unless
        /// maxMessages is -1.
        /// </summary>
        int MAX_MESSAGES = 6;
        /// <summary>
        /// -1 means no out-of-memory limit. CheckOutOfMemMaxRetry lowers it step by step after
        /// OutOfMemoryException, and SendSucceed sets it back to -1 after the next successful
        /// batch.
        /// </summary>
        int OUT_OF_MEM_MAX_MESSAGES = -1;
        /// <summary>
        /// Base directory for Download.tmp and the _ErrorLogs folder; it is also handed to
        /// DataClient. The constructor overwrites this default with flash_dir.
        /// </summary>
        private string _FLASH_DIR = @"\SD Card";

        #region Synchronize

        /// <summary>
        /// Named booleans used at call sites; !_FORCE reads as "only lower the interval" in the
        /// polling methods.
        /// </summary>
        const bool _SYNCHRONIZED = true;
        const bool _NOW = true;
        const bool _FORCE = true;

        const int POWER_ON_OFF = 4;
        const string _sendLogDirMsgCategory = "SendLogDir";
        const string _sendLogDirDbbMsgCategory = "SendLogDirDbb";
        const string _synchroMsgCategory = "Synchronize";
        const string _versionInfoMsgCategory = "VersionInfo";
        /// <summary>
        /// Internal so other code in the assembly can refer to the clock synch category; it is also
        /// in the unauthenticated list so the clock can be set before login.
        /// </summary>
        internal const string _clockSynchMsgCategory = "ClockSynch_V2";
        const string _errorMsgCategory = "Error_V4";

        /// <summary>
        /// Threshold in kilobytes, compared against the database file length divided by 1000.
        /// </summary>
        const int _dbMaxSize = 2000;//Ko
        const string _logFile = "ERROR_V4.txt";
        /// <summary>
        /// A purge log file that has grown beyond this many kilobytes is zipped and a new file with
        /// the next suffix is started.
        /// </summary>
        const int _logFileMaxSize = 100;//Ko
        /// <summary>
        /// Format for the timestamp in purge log file names: four-digit year, month, day, then
        /// hours, minutes and seconds without separators.
        /// </summary>
        const string _dateTimePattern = "yyyy_MM_dd_HHmmss";

        /// <summary>
        /// Local copy of every synchro's status. CheckSynchroStatusList refreshes or compares it
        /// against ISynchronizable, and Poll walks it to emit Synchronize messages; access goes
        /// through its SyncRoot.
        /// </summary>
        SynchroClientStatusExtendedList _synchroStatusList = new SynchroClientStatusExtendedList();
        object _needSyncStatus = new object();
        /// <summary>
        /// Serialises status comparisons between the synchro timer callback and Poll so both do not
        /// update _synchroStatusList at once.
        /// </summary>
        object _checkSynchro = new object();

        #endregion

        /// <summary>
        /// More than 20 consecutive failed polls make CheckMaxRetry request a reboot; more than 4
        /// OutOfMemoryException retries set _outOfMem.
        /// </summary>
        const int POLL_MAX_RETRY = 20;
        const int POLL_MAX_RETRY_IF_OOM = 4;
        /// <summary>
        /// Set from the constructor; the DBB connect loop compares _retryconnect against it.
        /// </summary>
        int MAX_RETRY_CONNECT;

        CompactDataTransfer.DataClient _dataclient;
        /// <summary>
        /// Per-client retry counters and "start in progress" flags used by the StartXClient methods
        /// to skip overlapping calls and to disconnect after repeated attempts.
        /// </summary>
        int _retryConnectGps;
        int _retryConnectData;
        int _retryConnectDataNoDataAvailable;
        int _retryConnectCmd;
        bool _startingGps;
        bool _startingData;
        bool _startingCmd;

        InternetMgr _internetmgr;
        private ReceiveMgr _receiveMgr;

        private IUpdatable _updatable;
        /// <summary>
        /// Group, name and version numbers of the updatable module, sent in update parameters; set
        /// by EnableCheckUpdates. _checkUpdates is also switched on by the FORCE_CHECK_UPDATES
        /// command.
        /// </summary>
        object[] _updateVersion;
        bool _checkUpdates;

        private IConnectable _connectable;
        private ISynchronizable _synchronizable;
        /// <summary>
        /// Set when the server asks for status, when a socket starts, or when local synchro status
        /// or arguments change; Poll reads and clears it, and puts it back when the poll fails.
        /// </summary>
        bool _needSynchroStatus = false;
        /// <summary>
        /// Starts true, so the busy interval applies until the host sets IsAppBusy to false.
        /// </summary>
        bool _isBusy = true;
        object _syncPollingInterval = new object();
        CustomTimer _trCheckSynchroStatus;
        /// <summary>
        /// Period in milliseconds for the synchro status timer created by EnableSynchronization.
        /// </summary>
        const int _checkSynchroStatusInterval = 500;

        #region Polling interval

        /// <summary>
        /// Seconds between poll starts: PollLoop multiplies it by 1000 before comparing with
        /// elapsed ticks. It is -1 until the constructor calls SetPollingInterval.
        /// </summary>
        int _pollingInterval = -1;
        int PollingInterval
        {
            get { return _pollingInterval; }
            set
            {
                if (_pollingInterval != value)
                {
                    _pollingInterval = value;
                }
            }
        }

        /// <summary>
        /// All intervals here are in seconds and hold -1 until the constructor fills them from its
        /// parameters.
        /// </summary>
        int POLLING_BUSY = -1;
        int POLLING_NOT_BUSY = -1;
        int POLLING_NOT_CONNECTED = -1;
        /// <summary>
        /// With 0, PollLoop sees the interval as elapsed on its next one-second pass, so a queued
        /// message goes out within about a second when the loop is running.
        /// </summary>
        int POLLING_NOW = 0; // shortest till possible to send

        int POLLING_RECONNECT = -1;

        /// <summary>
        /// Number of successful polls that count as the startup phase; with 0, StartupPhase is
        /// false from the start.
        /// </summary>
        int _nbStartupPolling = 0;
        int POLLING_STARTUP = -1;

        private int POLLING_IN_MAX = -1;

        /// <summary>
        /// Minutes of process uptime the connect loop waits before it resets its retry counter, for
        /// the not-busy and busy cases.
        /// </summary>
        int _waitRebootBusy = -1;
        int _waitRebootNotBusy = -1;

        #endregion

        #region Waiting
        /// <summary>
        /// Slot for the single SendMessageWait in progress: the NotifyMgr waits, and ProcessMessage
        /// signals it when an answer with _waitingCategory arrives.
        /// </summary>
        object _lockWaitingNotify = new object();
        NotifyMgr _waitingNotifyMgr = null;
        string _waitingCategory = string.Empty;
        #endregion

        /// <summary>
        /// True while Poll holds _pollMutex; OnReadCallbackErrorEvent leaves the socket alone
        /// during that time because Poll handles its own socket errors.
        /// </summary>
        bool _polling = false;

        bool StartupPhase
        {
            // True until _pollCounter, incremented by PollSucceed, reaches _nbStartupPolling; only
            // successful polls count.
            get { return _pollCounter < this._nbStartupPolling; }
        }
        int _pollCounter = 0;
        /// <summary>
        /// -1 makes the first PollLoop pass poll at once; afterwards it holds the tick count at
        /// which the last poll started.
        /// </summary>
        int _lastPollTickCount = -1;
        /// <summary>
        /// Used both as the limit on consecutive failed mutex waits in Poll and as the period of
        /// the 5-second pause in the connect loop.
        /// </summary>
        const int MAX_MUTEX_TIMEOUT = 15;
        int _pollMaxMutexTimeout = 0;
        /// <summary>
        /// Bound handed to the Waiter around each Poll; the constructor multiplies it by 8 for DBB
        /// (7200), and the ping timer period is twice it in milliseconds.
        /// </summary>
        int POLL_TIMEOUT = 900;//seconds
        Thread _pollingThread = null;
        TimeoutThread _pollThread = null;
        const int _waitPollLoop = 1000;// 1 second
        /// <summary>
        /// _pollMutex keeps Poll runs from overlapping; _connectMutex is tried with a zero timeout
        /// so a second Connect returns at once instead of queueing.
        /// </summary>
        ThreadMutex _pollMutex = new ThreadMutex();
        ThreadMutex _connectMutex = new ThreadMutex();

        #region Ping

        /// <summary>
        /// Ping timer; StartPollingThread starts it and PollLoop restarts it on each pass through
        /// ResetPingLoop.
        /// </summary>
        CustomTimer _trPingLoop;
        int _pingLoopRetry = 0;
        const int MAX_PINGLOOP = 2;
        bool _pingLoopStopped = true;

        #endregion

        #region ConnectLoop

        /// <summary>
        /// Retry timer for DBB only: started in the constructor and after an internet disconnect,
        /// firing every 2.5 seconds while the server is unreachable.
        /// </summary>
        CustomTimer _trConnectLoop;
        const int _ConnectLoopNotConnectedInterval = 2500;
        bool _connectLoopStopped = true;

        #endregion

        /// <summary>
        /// Keeps trConnectLoop_Elapsed from running twice at once when a tick fires while the
        /// previous Connect is still in progress.
        /// </summary>
        bool _connectLoop;
        /// <summary>
        /// _retry counts consecutive failed polls and is cleared by PollSucceed; _outOfMemRetry and
        /// _outOfMem track the out-of-memory fallback in CheckOutOfMemMaxRetry.
        /// </summary>
        int _retry;
        int _outOfMemRetry;
        bool _outOfMem;
        /// <summary>
        /// Reconnect attempts since the last success; cleared by a successful clock synch, by
        /// StartPollingNow, and by a connected poll or connect-loop tick.
        /// </summary>
        int _retryconnect;

        int _inPhoneCounter = 0;

        /// <summary>
        /// Filled by EnableConnection from IConnectable.GetId; while it is empty the DeviceId
        /// property asks Utility.GetDeviceID on every read.
        /// </summary>
        string _deviceId = string.Empty;
        private string _versionInfo = string.Empty;

        /// <summary>
        /// Last message queued per cache key (category, plus sub-group code for SYNCHRONIZE).
        /// InsertMessage compares against it to drop content that repeats, and a ClearCache message
        /// from the server clears it.
        /// </summary>
        Hashtable _sentMsgs = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// Order matters: persistence is opened, purged, registered and recovered first; then the
        /// intervals are set and events subscribed; then telephony listening and timers are set up;
        /// purge warnings are queued last, and the DBB connect loop is started.
        /// </summary>
        private ConnectionMgr(string server, string serverip, int port, Apn apn, string connectionString, string connectorType, string dbPersistenceFileName, int pollingBusy, int pollingNotBusy, int pollingReconnect, int pollingStartup, int nbStartupPolling, int hardComPort, int receiveBytesTimeout, int maxMessages, int maxRetryConnect, int waitRebootBusy, int waitRebootNotBusy, String flash_dir)
        {
            _FLASH_DIR = flash_dir;
            _dbPersistenceFileName = dbPersistenceFileName;
            _persistenceConnectionString = connectionString;
            _persistenceConnectorType = connectorType;
            // to improve db access the dbPersistence is stored in a dedicated db file
            if (dbPersistenceFileName != string.Empty)
            {
                _pm = new PersistenceMgr(connectionString, connectorType, _dbPersistenceFileName);
                PurgeErrorMessages(_pm, _dbPersistenceFileName);
            }
            else
            {
                _pm = new PersistenceMgr(connectionString, connectorType);
            }
            // Registration has to come before RecoverState so the recovered values land in this
            // instance's fields.
            RegisterPersistentObject();
            CompactLogManager.Logger.Debug("ConnectionMgr - RecoverState : BEGIN");
            RecoverState();
            CompactLogManager.Logger.Debug("ConnectionMgr - RecoverState : END");

            POLLING_BUSY = pollingBusy;
            POLLING_NOT_BUSY = pollingNotBusy;
            // Not-connected polling uses the not-busy value.
            POLLING_NOT_CONNECTED = POLLING_NOT_BUSY; // No "Not Connected" mode
            POLLING_RECONNECT = pollingReconnect;
            POLLING_STARTUP = pollingStartup;
            _nbStartupPolling = nbStartupPolling;
            // Forced computation. Since _pollCounter is 0, the startup rule applies when
            // nbStartupPolling > 0: with startup 10, busy 60 and not busy 300, the first interval
            // is 10 because 10 < 60.
            SetPollingInterval();
            if (maxMessages != -1)
                MAX_MESSAGES = maxMessages;
            MAX_RETRY_CONNECT = maxRetryConnect;
            _waitRebootBusy = waitRebootBusy;
            _waitRebootNotBusy = waitRebootNotBusy;

            // A reboot raised anywhere through RebootMgr reaches OnRebootEvent, which logs
            // remaining messages and disposes this instance.
            RebootMgr.GetRebootMgr().RebootNotifier += new Notifier(OnRebootEvent);

            // The data client events drive the connection lifecycle: connect leads to a clock
            // synch, socket start to an immediate poll, a read error to a socket restart, and
            // received command bytes to the command dispatcher.
            _dataclient = CompactDataTransfer.DataClient.GetDataClient(server, serverip, port, receiveBytesTimeout, _FLASH_DIR);
            _dataclient.ConnectNotifier += new CompactDataTransfer.ConnectEventHandler(OnDataClientConnectEvent);
            _dataclient.DisconnectNotifier += new CompactDataTransfer.DisconnectEventHandler(OnDataClientDisconnectEvent);
            _dataclient.UpdateReceivingNotifier += new CompactDataTransfer.UpdateReceivingEventHandler(OnDataClientUpdateReceivingEvent);
            _dataclient.ReceivedBytesFromServerNotifier += new CompactDataTransfer.ReceivedBytesFromServerEventHandler(OnReceivedBytesFromServerEvent);
            _dataclient.SocketStartedNotifier += new CompactDataTransfer.SocketStartedEventHandler(OnSocketStartedEvent);
            _dataclient.ReadCallbackErrorNotifier += new CompactDataTransfer.ReadCallbackErrorEventHandler(OnReadCallbackErrorEvent);

            // The InternetMgr events forward link state and, for DBB, restart the connect loop on
            // disconnect.
            _internetmgr = InternetMgr.GetInternetMgr(apn, hardComPort);
            _internetmgr.ConnectNotifier += new CompactInternetManager.ConnectEventHandler(OnInternetMgrConnectEvent);
            _internetmgr.DisconnectNotifier += new CompactInternetManager.DisconnectEventHandler(OnInternetMgrDisconnectEvent);

            this._receiveMgr = ReceiveMgr.GetReceiveMgr(this);

            // Needs the UI context to reach the phone service, and records the initial roaming
            // state.
            this.InitTelephonyStateListening();

            if (DBB)
                POLL_TIMEOUT *= 8;
            // Created but not started; StartPollingThread starts it. The period is POLL_TIMEOUT *
            // 2 * 1000 ms: 1,800,000 ms normally, 14,400,000 ms for DBB.
            _trPingLoop = ThreadHelper.CreateTimer(trPingLoop_Elapsed, POLL_TIMEOUT * 2 * _waitPollLoop, "trPingLoop_Elapsed");
            _trConnectLoop = ThreadHelper.CreateTimer(trConnectLoop_Elapsed, _ConnectLoopNotConnectedInterval, "trConnectLoop_Elapsed");

            // Purge warnings go into the normal queue so they reach the server with the next poll.
            foreach (DataMessage warning in _warnings)
                QueueMessage(warning);
            _warnings.Clear();

            if (DBB)
                StartConnectLoop();
        }

        /// <summary>
        /// Overload without a dedicated database file: persistence then shares the main connection
        /// string store.
        /// </summary>
        public static ConnectionMgr GetConnectionMgr(string server, string serverip, int port, Apn apn, string connectionString, string connectorType, int pollingBusy, int pollingNotBusy, int pollingReconnect, int pollingStartup, int nbStartupPolling, int hardComPort, int receiveBytesTimeout, int maxMessages, int maxRetryConnect, int waitRebootBusy, int waitRebootNotBusy, String flash_dir)
        {
            return GetConnectionMgr(server, serverip, port, apn, connectionString, connectorType, string.Empty, pollingBusy, pollingNotBusy, pollingReconnect, pollingStartup, nbStartupPolling, hardComPort, receiveBytesTimeout, maxMessages, maxRetryConnect, waitRebootBusy, waitRebootNotBusy, flash_dir);
        }

        /// <summary>
        /// The first call creates the instance. Later calls return it but throw if server, port,
        /// APN, storage settings, COM port or retry and reboot settings differ; receiveBytesTimeout
        /// and maxMessages are compared only when not -1. serverip, flash_dir and the polling
        /// intervals are not compared, so differing values there are ignored and the instance is
        /// returned unchanged.
        /// </summary>
        public static ConnectionMgr GetConnectionMgr(string server, string serverip, int port, Apn apn, string connectionString, string connectorType, string dbPersistenceFileName, int pollingBusy, int pollingNotBusy, int pollingReconnect, int pollingStartup, int nbStartupPolling, int hardComPort, int receiveBytesTimeout, int maxMessages, int maxRetryConnect, int waitRebootBusy, int waitRebootNotBusy, String flash_dir)
        {
            if (_conMgr == null)
            {
                _conMgr = new ConnectionMgr(server, serverip, port, apn, connectionString, connectorType, dbPersistenceFileName, pollingBusy, pollingNotBusy, pollingReconnect, pollingStartup, nbStartupPolling, hardComPort, receiveBytesTimeout, maxMessages, maxRetryConnect, waitRebootBusy, waitRebootNotBusy, flash_dir);
            }
            else
            {
                if (_conMgr._dataclient.Server.Equals(server) == false || _conMgr._dataclient.Port != port || _conMgr._internetmgr.APN.Equals(apn) == false || _conMgr._dbPersistenceFileName.Equals(dbPersistenceFileName) == false || _conMgr._persistenceConnectionString.Equals(connectionString) == false || _conMgr._persistenceConnectorType.Equals(connectorType) == false || _conMgr._internetmgr.HardComPort != hardComPort || (receiveBytesTimeout != -1 && _conMgr._dataclient.ReceiveBytesTimeout != receiveBytesTimeout) || (maxMessages != -1 && _conMgr.MAX_MESSAGES != maxMessages) || _conMgr.MAX_RETRY_CONNECT != maxRetryConnect || _conMgr._waitRebootBusy != waitRebootBusy || _conMgr._waitRebootNotBusy != waitRebootNotBusy)
                    throw new ApplicationException("The specified server, port, apn, connectionString, connectorType, dbPersistenceFileName, hardComPort, receiveBytesTimeout, maxMessages, maxRetryConnect, waitRebootBusy or waitRebootNotBusy is not correct");
            }
            return _conMgr;
        }

        /// <summary>
        /// Throws ApplicationException until a parameterised overload has created the instance.
        /// </summary>
        public static ConnectionMgr GetConnectionMgr()
        {
            if (_conMgr == null)
                throw new ApplicationException("The first time, you must use GetConnectionMgr(string server, string serverip, int port, Apn apn, string connectionString, string connectorType, int pollingBusy, int pollingNotBusy, int pollingReconnect, int pollingStartup, int nbStartupPolling, int hardComPort, int receiveBytesTimeout, int maxMessages)");
            return _conMgr;
        }

        #region Finalize/dispose

        /// <summary>
        /// SuppressFinalize is called although no finalizer is declared, so Dispose(false) does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The DBB connect loop is stopped before Stop, so it cannot reconnect after the
        /// disconnect; Stop sets _cancelAll first, which makes any running poll return at its next
        /// check.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if (DBB)
                    StopConnectLoop();
                Stop();
                StopCheckSynchroStatusTimer();
                if (_pm != null)
                    _pm.Dispose();
            }
        }

        #endregion

        #region Properties

        public String ServerIp
        {
            get { return CompactDataTransfer.DataClient.GetDataClient().ServerIp; }
        }

        public int Port
        {
            get { return CompactDataTransfer.DataClient.GetDataClient().Port; }
        }

        /// <summary>
        /// Counts the whole persisted queue, including messages held back until authentication.
        /// </summary>
        public int DataMessageCount
        {
            get
            {
                return MsgsToSend.Count;
            }
        }

        public bool ServerConnected
        {
            get { return _dataclient.Connected; }
        }

        public bool IsAppBusy
        {
            get { return _isBusy; }
            // The setter recomputes through ChangePollingInterval, which only lowers the interval.
            // With busy 60, not busy 300 and current 300, becoming busy gives 60 at once; becoming
            // not busy while at 60 keeps 60 until PollLoop forces a recomputation at the next
            // poll.
            set
            {
                _isBusy = value;
                ChangePollingInterval();
            }
        }

        public bool Synchronizable
        {
            get { return _synchronizable != null; }
        }

        public bool Connectable
        {
            get { return _connectable != null; }
        }

        private bool InternetConnectedFlag
        {
            get { return _internetmgr.InternetConnectedFlag; }
        }

        /// <summary>
        /// A NullReferenceException from InternetMgr is logged and rethrown; Connect catches it
        /// with its other exceptions.
        /// </summary>
        private bool InternetConnected
        {
            get
            {
                try
                {
                    return _internetmgr.Connected;
                }
                catch (System.NullReferenceException ex)
                {
                    CompactLogManager.Logger.Debug("InternetConnected NullRef");
                    throw ex;
                }
            }
        }

        public Apn APN
        {
            get { return this._internetmgr.APN; }
            // The APN is replaced only when its key differs, so an equal APN does not touch
            // InternetMgr.
            set
            {
                if (this._internetmgr.APN.Key != value.Key)
                    this._internetmgr.APN = value;
            }
        }

        /// <summary>
        /// GPRS and DBB are complements of InternetMgr.IsDbbGateway; many branches below pick
        /// socket restart and deferred connect for GPRS, and connect loop and immediate stop for
        /// DBB.
        /// </summary>
        private bool GPRS
        {
            get { return this._internetmgr.IsDbbGateway == false; }
        }

        private bool DBB
        {
            get { return this._internetmgr.IsDbbGateway; }
        }

        public CanInfo CanInfo
        {
            get { return null; }
        }

        private string DeviceId
        {
            get
            {
                // The cached id from EnableConnection wins; before that, every read calls
                // Utility.GetDeviceID, which is what purge warnings created in the constructor
                // get.
                if (_deviceId != string.Empty)
                    return _deviceId;
                return Utility.GetDeviceID();
            }
        }

        private bool IsFirstPoll
        {
            // True until a poll succeeds; Poll then marks every synchro as asked so the first
            // authenticated successful exchange resynchronises all of them.
            get { return this._pollCounter == 0; }
        }

        #endregion

        #region Command received

        /// <summary>
        /// Executed when a request has been sent to the server;
        /// </summary>
        /// <param name="commandValue"></param>
        /// <param name="data"></param>
        public void OnReceivedBytesFromServerEvent(byte commandValue, object data)
        {
            // Declared outside the try so the catch can name the command in its log text.
            string command = string.Empty;
            try
            {
                // Maps the raw byte to a command type; a type without a case below reaches the
                // default branch, whose exception is logged by the catch.
                JobLib.Command.Type type = JobLib.Command.GetType(commandValue);
                command = JobLib.Command.TypeToString(type);
                CompactLogManager.Logger.Debug("OnReceivedBytesFromServerEvent : '" + command + "'");

                // data is cast per command. A wrong payload type raises InvalidCastException,
                // logged with a hint about the command content. Every exception is logged and
                // swallowed, so a bad command does not reach the data client's read path.
                switch (type)
                {
                    case JobLib.Command.Type.SYNCHRO_NEEDED: SynchroNeeded((object[])data); break;
                    case JobLib.Command.Type.EXECUTE_SCRIPT: ExecuteScript((string)data); break;
                    case JobLib.Command.Type.FORCE_POLL: ForcePoll(); break;
                    case JobLib.Command.Type.REBOOT: Reboot(); break;
                    case JobLib.Command.Type.SENDLOG: SendLog(); break;
                    case JobLib.Command.Type.SHOW_MSG: ShowMsg((string)data); break;
                    case JobLib.Command.Type.FORCE_SYNCHRO: ForceSynchronize(_FORCE); break;
                    case JobLib.Command.Type.ENABLE_TRACE: EnableTrace(); break;
                    case JobLib.Command.Type.DISABLE_TRACE: DisableTrace(); break;
                    case JobLib.Command.Type.EXECUTE_QUERY: ExecuteQuery((string)data); break;
                    case JobLib.Command.Type.SYNCHRO_STATUS_NEEDED: SynchroStatusNeeded(); break;
                    case JobLib.Command.Type.SYNCHRO_STATUS_CONTENT: SynchroStatusContent(); break;
                    case JobLib.Command.Type.TEXT_FILE_CONTENT: TextFileContent((string)data); break;
                    case JobLib.Command.Type.DIRECTORY_LISTING: DirectoryListing((string)data); break;
                    case JobLib.Command.Type.FILE_DELETION: FileDeletion((string)data); break;
                    case JobLib.Command.Type.FILE_DELETION_AND_REBOOT: FileDeletionAndReboot((string)data); break;
                    case JobLib.Command.Type.DIRECTORY_DELETION: DirectoryDeletion((string)data); break;
                    case JobLib.Command.Type.ALL_SYNCALL: AllSyncAll(); break;
                    case JobLib.Command.Type.REBOOT_AND_FILE_DELETION: RebootAndFileDeletion((string)data); break;
                    case JobLib.Command.Type.EXECUTE_NON_QUERY: ExecuteNonQuery((string)data); break;
                    case JobLib.Command.Type.EXECUTE_QUERY_PERSISTENCE: ExecuteQueryPersistence((string)data); break;
                    case JobLib.Command.Type.EXECUTE_NON_QUERY_PERSISTENCE: ExecuteNonQueryPersistence((string)data); break;
                    case JobLib.Command.Type.GET_DATETIME_INFO: GetDateTimeInfo(); break;
                    case JobLib.Command.Type.ENABLE_GPS_LOG: EnableGpsLog(); break;
                    case JobLib.Command.Type.DISABLE_GPS_LOG: DisableGpsLog(); break;
                    case JobLib.Command.Type.ENABLE_LOG_DEBUG: EnableLogDebug(); break;
                    case JobLib.Command.Type.DISABLE_LOG_DEBUG: DisableLogDebug(); break;
                    case JobLib.Command.Type.DUMP_MEM: DumpMem(); break;
                    case JobLib.Command.Type.ENVIRONMENT_AND_DEVICE_INFO: EnvironmentAndDeviceInfo(); break;
                    case JobLib.Command.Type.ENABLE_SPECIFIC_LOG: EnableSpecificLog((string)data); break;
                    case JobLib.Command.Type.DISABLE_SPECIFIC_LOG: DisableSpecificLog((string)data); break;
                    case JobLib.Command.Type.DISABLE_ALL_SPECIFIC_LOG: DisableAllSpecificLog(); break;
                    case JobLib.Command.Type.ENABLE_LOCK_LOGGING: CompactThreadHandler.ThreadLock.EnabledLogging(); break;
                    case JobLib.Command.Type.DISABLE_LOCK_LOGGING: CompactThreadHandler.ThreadLock.DisabledLogging(); break;
                    case JobLib.Command.Type.ENABLE_MUTEX_LOGGING: CompactThreadHandler.ThreadMutex.EnabledLogging(); break;
                    case JobLib.Command.Type.DISABLE_MUTEX_LOGGING: CompactThreadHandler.ThreadMutex.DisabledLogging(); break;
                    case JobLib.Command.Type.ENABLE_LOG_ONLY_WHEN_FLUSH: this.EnableSpecificLogOnlyWhenFlush(); break;
                    case JobLib.Command.Type.DISABLE_LOG_ONLY_WHEN_FLUSH: this.DisableSpecificLogOnlyWhenFlush(); break;
                    case JobLib.Command.Type.FLUSH_SPECIFIC_LOG: this.FlushSpecificLog(); break;
                    case JobLib.Command.Type.SET_AUTOSENDLOG_INTERVAL: 
                        // Convert accepts a boxed number or a numeric string, so the interval can
                        // arrive either way.
                        this.SetAutoSendLogInterval(Convert.ToInt32(data));
                        break;
                    case JobLib.Command.Type.SET_POLL_DEBUG_INTERVAL:
                        this.SetPollDebugInterval(Convert.ToBoolean(data));
                        break;
                    case JobLib.Command.Type.MOVE_FILE: MoveFile((string)data); break;
                    case JobLib.Command.Type.REBOOT_AND_MOVE_FILE: RebootAndMoveFile((string)data); break;
                    case JobLib.Command.Type.ENABLE_SYNCHRO_BY_NAME: ServiceLocation.ServiceLocator.SynchroContainer.EnableSynchro((string)data); break;
                    case JobLib.Command.Type.DISABLE_SYNCHRO_BY_NAME: ServiceLocation.ServiceLocator.SynchroContainer.DisableSynchro((string)data); break;
                    // Only sets the flag; the next authenticated poll builds update parameters
                    // through GetUpdateParam.
                    case Command.Type.FORCE_CHECK_UPDATES: _checkUpdates = true; break;
                    default:
                        throw new ApplicationException("Provided command '" + command + "' is not yet implemented");
                }
            }
            catch (Exception ex)
            {
                string txt = "ConnectionMgr - OnReceivedBytesFromServerEvent() ERROR : ";
                // Exact type comparison: only a plain InvalidCastException gets the format hint,
                // any other type gets the full exception text.
                if (ex.GetType() == typeof(InvalidCastException))
                    txt += "Received data have not the right format. Check the field dc_content of the table device_command in the TrackAndTrace database for the command '" + command + "'.";
                else
                    txt += ex.ToString();
                CompactLogManager.Logger.Error(txt);
            }
        }

        #region Notifiers

        public event UpdateReceivingEventHandler UpdateReceivingNotifier;
        /// <summary>
        /// Relays the data client's update-receiving signal to subscribers of this class.
        /// </summary>
        public void OnDataClientUpdateReceivingEvent()
        {
            if (UpdateReceivingNotifier != null)
                UpdateReceivingNotifier();
        }

        public event DbbPhoneMissedCallHandler DbbPhoneMissedCallNotifier;
        protected virtual void OnDbbPhoneMissedCall(string number)
        {
            if (DbbPhoneMissedCallNotifier != null)
                DbbPhoneMissedCallNotifier(number);
        }

        public event DbbPhoneStatusChangedHandler DbbPhoneStatusChangedNotifier;
        protected virtual void OnDbbPhoneStatusChanged(DbbPhoneStatus ps, string number)
        {
            if (DbbPhoneStatusChangedNotifier != null)
                DbbPhoneStatusChangedNotifier(ps, number);
        }

        public event InternetConnectEventHandler InternetConnectNotifier;
        protected virtual void OnInternetConnect()
        {
            if (InternetConnectNotifier != null)
                InternetConnectNotifier();
        }

        public event InternetDisconnectEventHandler InternetDisconnectNotifier;
        protected virtual void OnInternetDisconnect()
        {
            if (InternetDisconnectNotifier != null)
                InternetDisconnectNotifier();
        }

        public event OnClockSynchNoUIEventHandler ClockSynchNoUINotifier;
        protected virtual void OnClockSynchNoUI(Int64 deltaTick)
        {
            if (ClockSynchNoUINotifier != null)
                ClockSynchNoUINotifier(deltaTick);
        }

        /// <summary>
        /// Runs OnPppConnect on a pool thread so OnCmdClientConnectEvent does not wait on
        /// subscribers.
        /// </summary>
        private void OnPppConnectThread(object param)
        {
            OnPppConnect();
        }
        public event PppConnectEventHandler PppConnectNotifier;
        protected virtual void OnPppConnect()
        {
            if (PppConnectNotifier != null)
                PppConnectNotifier();
        }

        public event ServerConnectEventHandler ServerConnectNotifier;
        protected virtual void OnServerConnect()
        {
            if (ServerConnectNotifier != null)
                ServerConnectNotifier();
        }

        public event ServerDisconnectEventHandler ServerDisconnectNotifier;
        protected virtual void OnServerDisconnect()
        {
            if (ServerDisconnectNotifier != null)
                ServerDisconnectNotifier();
        }

        /// <summary>
        /// True if phone network is roaming now
        /// </summary>
        /// <value></value>
        /// <returns>
        /// True if phone network is roaming now
        /// </returns>
        /// <remarks>
        /// Can also be True if roaming between networks...
        /// </remarks>
        public bool IsInRoaming
        {
            get { return this._isInRoaming; }
            protected set { this._isInRoaming = value; }
        }
        public event RoamingStateChangedEventHandler RoamingStateChangedNotifier;
        /// <summary>
        /// Event called when TelephonyManager detects changes.
        /// It notifies listeners with the new status of "IsNetworkRoaming" flag
        /// </summary>
        /// <param name="isRoaming">New status of roaming</param>
        protected virtual void OnRoamingStateChanged(bool isRoaming)
        {
            if (RoamingStateChangedNotifier != null)
                RoamingStateChangedNotifier(isRoaming);
        }


        public event Notifier MessageReceivedUINotifier;
        public void OnMessageReceivedUI(DataMessage m)
        {
            if (MessageReceivedUINotifier != null)
                MessageReceivedUINotifier(m);
        }

        public event Notifier MQueueMessageReceivedUINotifier;
        public void OnMQueueMessageReceivedUI(DataMessage m)
        {
            if (MQueueMessageReceivedUINotifier != null)
                MQueueMessageReceivedUINotifier(m);
        }

        public event OnClockSynchUIEventHandler ClockSynchUINotifier;
        public void OnClockSynchUI(bool customClockSynchEvent)
        {
            if (ClockSynchUINotifier != null)
                ClockSynchUINotifier(customClockSynchEvent);
        }

        public event MessageReceivedNoUIEventHandler MessageReceivedNoUINotifier;
        /// <summary>
        /// Returns true only when a subscriber exists and the delegate call returns true; with
        /// several handlers, C# returns the last handler's value. ProcessMessage passes the message
        /// on to ReceiveMgr only on true.
        /// </summary>
        protected virtual bool OnMessageReceivedNoUI(DataMessage m)
        {
            return (MessageReceivedNoUINotifier != null && MessageReceivedNoUINotifier(m));
        }

        public event Notifier BeforePollNotifier;
        /// <summary>
        /// Raised near the start of each connected poll, before authentication is read, so the host
        /// can queue last-moment messages.
        /// </summary>
        protected virtual void OnBeforePoll()
        {
            if (BeforePollNotifier != null)
                BeforePollNotifier(null);
        }

        #endregion

        #region Reboot event

        /// <summary>
        /// Runs on RebootMgr's notification; the Reboot-type specific log brackets the shutdown
        /// work.
        /// </summary>
        private void OnRebootEvent(object obj)
        {
            SpecificLogger.Debug(SpecificLogger.Type.Reboot,"ConnectionMgr - OnRebootEvent - BEGIN");
            OnReboot();
            SpecificLogger.Debug(SpecificLogger.Type.Reboot,"ConnectionMgr - OnRebootEvent - END");
        }

        /// <summary>
        /// Logs how many queued messages remain in the categories the host asks to count, then
        /// disposes. Poll also calls this when an update has been received, which stops polling and
        /// disconnects.
        /// </summary>
        private void OnReboot()
        {
            if (Connectable)
            {
                string[] remaingMsgCategories = _connectable.GetCategoriesToCountAtRebootBase();
                if (remaingMsgCategories.Length > 0)
                {
                    int remaining = RemainingNbMessages(remaingMsgCategories);
                    CompactLogManager.Logger.Debug("Remaining messages (" + CategoriesToString(remaingMsgCategories) + ") : " + remaining);
                }
            }
            else
                CompactLogManager.Logger.Error("OnReboot() : GetCategoriesToCountAtReboot could not be executed when not Connectable (maybe a reboot too early, before the call to EnableConnection()?)");
            Dispose();
        }

        /// <summary>
        /// Joins names as quoted, comma-separated text: {"A","B"} gives 'A','B' after the trailing
        /// comma is removed; an empty array gives an empty string.
        /// </summary>
        private string CategoriesToString(string[] categories)
        {
            string categoriesString = string.Empty;
            foreach (string cat in categories)
                categoriesString += "'" + cat + "',";
            if (categoriesString.Length > 0)
                return categoriesString.Substring(0, categoriesString.Length - 1);
            return string.Empty;
        }

        #endregion

        /// <summary>
        /// data holds boxed bytes, each a sync code; foreach unboxes every element, so any other
        /// element type throws InvalidCastException to the dispatcher's catch. One SendMessageNow
        /// follows if at least one code was forced.
        /// </summary>
        private void SynchroNeeded(object[] data)
        {
            if (Synchronizable)
            {
                bool sendMessageNow = false;
                foreach (byte b in data)
                {
                    if (ForceSynchronize(b))
                    {
                        SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "SynchroNeeded - ForceSynchronize('" + Convert.ToChar(b) + "') - forced");
                        sendMessageNow = true;
                    }
                }
                if (sendMessageNow)
                    SendMessageNow();
            }
            else
                CompactLogManager.Logger.Error("ConnectionMgr - CommandReceived - SynchroNeeded() ERROR : Not synchronizable!");
        }

        /// <summary>
        /// Most handlers from here on follow the same pattern: forward to IConnectable when one is
        /// registered, otherwise log an error. Commands that arrive before EnableConnection are
        /// therefore dropped.
        /// </summary>
        private void ExecuteScript(string script)
        {
            if (Connectable)
                _connectable.ExecuteScript(script);
            else
                CompactLogManager.Logger.Error("ExecuteScript() could not be executed when not Connectable");
        }

        private void ForcePoll()
        {
            SendMessageNow();
        }

        private void Reboot()
        {
            if (Connectable)
                _connectable.Reboot();
            else
                CompactLogManager.Logger.Error("Reboot() could not be executed when not Connectable");
        }

        private void SendLog()
        {
            if (Connectable)
                _connectable.SendLog();
            else
                CompactLogManager.Logger.Error("SendLog() could not be executed when not Connectable");
        }

        private void ShowMsg(string msg)
        {
            if (Connectable)
                _connectable.ShowMsg(msg);
            else
                CompactLogManager.Logger.Error("ShowMsg() could not be executed when not Connectable");
        }

        private void EnableTrace()
        {
            if (Connectable)
                _connectable.EnableTrace();
            else
                CompactLogManager.Logger.Error("EnableTrace() could not be executed when not Connectable");
        }

        private void DisableTrace()
        {
            if (Connectable)
                _connectable.DisableTrace();
            else
                CompactLogManager.Logger.Error("DisableTrace() could not be executed when not Connectable");
        }

        private void ExecuteQuery(string query)
        {
            if (Connectable)
                _connectable.CmdExecuteQuery(query);
            else
                CompactLogManager.Logger.Error("ExecuteQuery() could not be executed when not Connectable");
        }

        /// <summary>
        /// Sets the flag so the next poll sends synchro status, and lowers the interval to 0 so
        /// that poll comes within about a second.
        /// </summary>
        private void SynchroStatusNeeded()
        {
            if (Synchronizable)
            {
                _needSynchroStatus = true;
                SendMessageNow();
            }
            else
                CompactLogManager.Logger.Error("ConnectionMgr - CommandReceived - SynchroStatusNeeded() ERROR : Not synchronizable!");
        }

        private void SynchroStatusContent()
        {
            if (Synchronizable)
            {
                if (Connectable)
                    _connectable.SynchroStatusContent();
                else
                    CompactLogManager.Logger.Error("SynchroStatusContent() could not be executed when not Connectable");
            }
            else
                CompactLogManager.Logger.Error("ConnectionMgr - CommandReceived - SynchroStatusContent() ERROR : Not synchronizable!");
        }

        private void TextFileContent(string filename)
        {
            if (Connectable)
                _connectable.TextFileContent(filename);
            else
                CompactLogManager.Logger.Error("TextFileContent() could not be executed when not Connectable");
        }

        private void DirectoryListing(string path)
        {
            if (Connectable)
                _connectable.DirectoryListing(path);
            else
                CompactLogManager.Logger.Error("DirectoryListing() could not be executed when not Connectable");
        }

        private void FileDeletion(string files)
        {
            if (Connectable)
                _connectable.FileDeletion(files);
            else
                CompactLogManager.Logger.Error("FileDeletion() could not be executed when not Connectable");
        }

        private void FileDeletionAndReboot(string files)
        {
            // Deletes the files now, then asks for a reboot.
            if (Connectable)
            {
                _connectable.FileDeletion(files);
                _connectable.Reboot();
            }
            else
                CompactLogManager.Logger.Error("FileDeletionAndReboot() could not be executed when not Connectable");
        }

        private void DirectoryDeletion(string path)
        {
            if (Connectable)
                _connectable.DirectoryDeletion(path);
            else
                CompactLogManager.Logger.Error("DirectoryDeletion() could not be executed when not Connectable");
        }

        /// <summary>
        /// Resets the host's synchro state, then marks every enabled synchro as asked;
        /// ForceSynchronize requests an immediate poll when any was marked.
        /// </summary>
        private void AllSyncAll()
        {
            if (Synchronizable)
            {
                if (Connectable)
                {
                    _connectable.ResetSynchro();
                    ForceSynchronize();
                }
                else
                    CompactLogManager.Logger.Error("AllSyncAll() could not be executed when not Connectable");
            }
            else
                CompactLogManager.Logger.Error("ConnectionMgr - CommandReceived - AllSyncAll() ERROR : Not synchronizable!");
        }

        /// <summary>
        /// Unlike FileDeletionAndReboot, the deletion is registered to run at the next start, after
        /// the reboot has released the files.
        /// </summary>
        private void RebootAndFileDeletion(string files)
        {
            if (Connectable)
            {
                _connectable.FileDeletionOnStart(files);
                _connectable.Reboot();
            }
            else
                CompactLogManager.Logger.Error("FileDeletionAndReboot() could not be executed when not Connectable");
        }

        private void ExecuteNonQuery(string query)
        {
            if (Connectable)
                _connectable.CmdExecuteNonQuery(query);
            else
                CompactLogManager.Logger.Error("ExecuteNonQuery() could not be executed when not Connectable");
        }

        private void ExecuteQueryPersistence(string query)
        {
            if (Connectable)
                _connectable.ExecuteQueryPersistence(query);
            else
                CompactLogManager.Logger.Error("ExecuteQueryPersistence() could not be executed when not Connectable");
        }

        private void ExecuteNonQueryPersistence(string query)
        {
            if (Connectable)
                _connectable.ExecuteNonQueryPersistence(query);
            else
                CompactLogManager.Logger.Error("ExecuteNonQueryPersistence() could not be executed when not Connectable");
        }

        private void GetDateTimeInfo()
        {
            if (Connectable)
                _connectable.GetDateTimeInfo();
            else
                CompactLogManager.Logger.Error("GetDateTimeInfo() could not be executed when not Connectable");
        }

        private void EnableGpsLog()
        {
            if (Connectable)
                _connectable.EnableGpsLog();
            else
                CompactLogManager.Logger.Error("EnableGpsLog() could not be executed when not Connectable");
        }

        private void DisableGpsLog()
        {
            if (Connectable)
                _connectable.DisableGpsLog();
            else
                CompactLogManager.Logger.Error("DisableGpsLog() could not be executed when not Connectable");
        }

        private void EnableLogDebug()
        {
            if (Connectable)
                _connectable.EnableLogDebug();
            else
                CompactLogManager.Logger.Error("EnableLogDebug() could not be executed when not Connectable");
        }

        private void DisableLogDebug()
        {
            if (Connectable)
                _connectable.DisableLogDebug();
            else
                CompactLogManager.Logger.Error("DisableLogDebug() could not be executed when not Connectable");
        }

        private void DumpMem()
        {
            if (Connectable)
                _connectable.CmdDumpMem();
            else
                CompactLogManager.Logger.Error("DumpMem() could not be executed when not Connectable");
        }

        private void EnvironmentAndDeviceInfo()
        {
            if (Connectable)
                _connectable.CmdEnvironmentAndDeviceInfo();
            else
                CompactLogManager.Logger.Error("EnvironmentAndDeviceInfo() could not be executed when not Connectable");
        }

        private void EnableSpecificLog(string logTypeStr)
        {
            if (Connectable)
                _connectable.EnableSpecificLog(logTypeStr);
            else
                CompactLogManager.Logger.Error("EnableSpecificLog() could not be executed when not Connectable");
        }

        private void DisableSpecificLog(string logTypeStr)
        {
            if (Connectable)
                _connectable.DisableSpecificLog(logTypeStr);
            else
                CompactLogManager.Logger.Error("DisableSpecificLog() could not be executed when not Connectable");
        }

        private void DisableAllSpecificLog()
        {
            if (Connectable)
                _connectable.DisableAllSpecificLog();
            else
                CompactLogManager.Logger.Error("DisableAllSpecificLog() could not be executed when not Connectable");
        }


        private void EnableSpecificLogOnlyWhenFlush()
        {
            if (Connectable)
                _connectable.EnableSpecificLogOnlyWhenFlush();
            else
                CompactLogManager.Logger.Error("EnableSpecificLogOnlyWhenFlush() could not be executed when not Connectable");
        }

        private void DisableSpecificLogOnlyWhenFlush()
        {
            if (Connectable)
                _connectable.DisableSpecificLogOnlyWhenFlush();
            else
                CompactLogManager.Logger.Error("DisableSpecificLogOnlyWhenFlush() could not be executed when not Connectable");
        }

        private void FlushSpecificLog()
        {
            if (Connectable)
                _connectable.FlushSpecificLog();
            else
                CompactLogManager.Logger.Error("FlushSpecificLog() could not be executed when not Connectable");
        }

        private void SetAutoSendLogInterval(int interval)
        {
            if (Connectable)
                _connectable.SetAutoSendLogInterval(interval);
            else
                CompactLogManager.Logger.Error("SetAutoSendLogInterval() could not be executed when not Connectable");
        }

        private void SetPollDebugInterval(bool enabled)
        {
            if (Connectable)
                _connectable.SetPollDebugInterval(enabled);
            else
                CompactLogManager.Logger.Error("SetPollDebugInterval() could not be executed when not Connectable");
        }

        private void MoveFile(string parameters)
        {
            if (Connectable)
                _connectable.MoveFile(parameters);
            else
                CompactLogManager.Logger.Error("MoveFile() could not be executed when not Connectable");
        }

        /// <summary>
        /// The move is registered through MoveFileOnStart to run at the next start, then a reboot
        /// is asked for.
        /// </summary>
        private void RebootAndMoveFile(string parameters)
        {
            if (Connectable)
            {
                _connectable.MoveFileOnStart(parameters);
                _connectable.Reboot();
            }
            else
                CompactLogManager.Logger.Error("RebootAndMoveFile() could not be executed when not Connectable");
        }

        #endregion

        #region status functions

        public string GetInternetStatusString()
        {
            return this._internetmgr.GetInternetStatusString();
        }

        /// <summary>
        /// Request a powering Off of the Phone chip
        /// </summary>
        public bool SetPhoneOff()
        {
            return true;
        } // SetPhoneOff()

        /// <summary>
        /// Request a powering On of the Phone chip
        /// </summary>
        public bool SetPhoneOn()
        {
            return true;
        } // SetPhoneOn()
        #endregion

        #region connection/disconnection

        /// <summary>
        /// _continue is true while PollLoop should keep running; _cancelAll, set by StopPolling and
        /// cleared only by StartPollingNow, makes every step return early; _needConnect and
        /// _needDisconnect are requests that PollLoop acts on after Poll (GPRS only);
        /// _pollingDisallowed blocks Restart.
        /// </summary>
        private bool _continue = false;
        private bool _needConnect = false;
        private bool _needDisconnect = false;
        private bool _cancelAll = false;
        private bool _pollingDisallowed = false;

        public bool ContinueConnection
        {
            get
            {
                return _continue;
            }
        }

        public bool CancelAll
        {
            get
            {
                return _cancelAll;
            }
        }

        public void ConnectAssync()
        {
            ThreadHelper.PutInThreadPool(ConnectThread, "ConnectThread");
        }

        public void ConnectThread(object state)
        {
            Connect();
        }

        /// <summary>
        /// Returns ServerConnected after the attempt. If the internet link is down it connects it
        /// and, on success, starts the data client; if the link is up but the server is not
        /// connected it starts only the data client. _cancelAll is checked again inside each lock
        /// because Stop can run while this thread waits for the lock.
        /// </summary>
        public bool Connect()
        {
            CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "Connect");
            if (_cancelAll)
            {
                CompactLogManager.Logger.Debug("_cancelAll");
                return false;
            }

            // Zero timeout: a concurrent Connect returns the current server state instead of
            // blocking.
            if (!_connectMutex.WaitOne(0, false))
            {
                CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "Connect : Mutex busy");
                return ServerConnected;
            }

            try
            {
                if (!InternetConnected)
                {
                    bool internetConnected;
                    // Locking on the InternetMgr instance serialises with Disconnect and
                    // DisconnectInternet.
                    lock (this._internetmgr)
                    {
                        if (_cancelAll)
                        {
                            CompactLogManager.Logger.Debug("_cancelAll");
                            return false;
                        }
                        internetConnected = this._internetmgr.Connect();
                    }
                    if (internetConnected)
                    {
                        lock (this._dataclient)
                        {
                            if (_cancelAll)
                            {
                                CompactLogManager.Logger.Debug("_cancelAll");
                                return false;
                            }
                            this._dataclient.Start();
                        }
                    }
                }
                else if (!ServerConnected)
                {
                    lock (this._dataclient)
                    {
                        if (_cancelAll)
                        {
                            CompactLogManager.Logger.Debug("_cancelAll");
                            return false;
                        }
                        this._dataclient.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the result is whatever ServerConnected reports
                // afterwards. The finally still runs for the early returns above.
                CompactLogManager.Logger.Debug("ConMgr - Connect : " + ex.ToString());
            }
            finally
            {
                try
                {
                    _connectMutex.ReleaseMutex();
                }
                catch (Exception ex)
                {
                    // A failed mutex release is rethrown as ConnectionMgrMutexException with the
                    // original message.
                    throw new ConnectionMgrMutexException("Connect() : " + ex.Message);
                }
            }
            return ServerConnected;
        }

        private void Reconnect()
        {
            // Lowers the interval to 0 and starts PollLoop; StartPollingNow also clears
            // _cancelAll, which Stop had set.
            ChangePollingInterval(POLLING_NOW);
            StartPollingNow();
        }

        #region Reconnect
        public void ReconnectGPRSAssync()
        {
            ThreadHelper.PutInThreadPool(ReconnectGPRSThread, "ReconnectGPRSThread");
        }

        private void ReconnectGPRSThread(object state)
        {
            ReconnectGPRS();
        }

        /// <summary>
        /// GPRS only; DBB throws ApplicationException. Stop sets _cancelAll and disconnects, GPRS
        /// is allowed again, then Reconnect clears _cancelAll and restarts polling with an
        /// immediate poll.
        /// </summary>
        private bool ReconnectGPRS()
        {
            bool ret = false;

            if (!this._internetmgr.IsDbbGateway)
            {
                CompactLogManager.Logger.Debug("ReconnectGPRS: !_pollingDisallowed - AllowGPRSConnection");
                _pollingDisallowed = false;
                Stop();
                this._internetmgr.AllowGPRSConnection();
                if (CanReconnect())
                    Reconnect();
                ret = true;
            }
            else
            {
                throw new ApplicationException("ConnectionMgr - ReconnectGPRS() ERROR : cannot be implemented for DBB!!!");
            }
            return ret;
        }
        #endregion

        #region Disconnect

        public void DisconnectGPRSAssync()
        {
            DisconnectGPRSAssync(false);
        }

        public void DisconnectGPRSAssync(bool continuePolling)
        {
            ThreadHelper.PutInThreadPool(DisconnectGPRSThread, new object[] { continuePolling }, "DisconnectGPRSThread");
        }

        private void DisconnectGPRSThread(object state)
        {
            // state is the object array built by DisconnectGPRSAssync; its first element is the
            // continuePolling flag.
            bool continuePolling = (bool)((object[])state)[0];
            DisconnectGPRS(continuePolling);
        }

        public bool DisconnectGPRS()
        {
            // Disallow polling to allow PPP connection by the powering phone chip
            return DisconnectGPRS(false);
        }

        /// <summary>
        /// continuePolling false sets _pollingDisallowed, so the Restart that follows does nothing
        /// and polling stays off until ReconnectGPRS; with true, Restart reconnects at once.
        /// Stop(true) passes the disallow request on to InternetMgr.Disconnect.
        /// </summary>
        public bool DisconnectGPRS(bool continuePolling)
        {
            bool ret = false;

            if (!this._internetmgr.IsDbbGateway)
            {
                CompactLogManager.Logger.Debug("DisconnectGPRS: " + (continuePolling ? "!" : string.Empty) + "_pollingDisallowed - DisallowGPRSConnection");
                _pollingDisallowed = !continuePolling;
                Stop(true);
                Restart();
                ret = true;
            }
            else
            {
                throw new ApplicationException("ConnectionMgr - DisconnectGPRS(" + continuePolling.ToString() + ") ERROR : cannot be implemented for DBB!!!");
            }
            return ret;
        }
        #endregion

        #region Stop

        public void StopAssync()
        {
            ThreadHelper.PutInThreadPool(StopThread, "StopThread");
        }

        private void StopThread(object state)
        {
            Stop();
        }

        private void Stop()
        {
            Stop(false);
        }

        private void Stop(bool disconnectGPRS)
        {
            // Runs once per stop: while _cancelAll is already set, a second Stop only logs.
            // StopPolling sets _cancelAll before the disconnect so a running poll gives up instead
            // of using the closing socket.
            if (!_cancelAll)
            {
                StopPolling();
                Disconnect(disconnectGPRS);
                CompactLogManager.Logger.Debug("ConnectionMgr stopped");
            }
            else
            {
                CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "Stop : _cancelAll");
            }
        }
        #endregion

        #region Restart

        public void RestartAssync()
        {
            ThreadHelper.PutInThreadPool(RestartThread, "RestartThread");
        }

        private void RestartThread(object state)
        {
            Restart();
        }

        private void Restart()
        {
            bool canReconnect = CanReconnect();

            // Restarts only when GPRS polling has not been disallowed by DisconnectGPRS(false).
            if (!_pollingDisallowed && canReconnect)
            {
                CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "Restart : Reconnect");
                Reconnect();
            }
            else
            {
                CompactLogManager.Logger.Debug("Restart : " + (!_pollingDisallowed).ToString() + " - " + canReconnect.ToString());
                CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "Restart : " + (!_pollingDisallowed).ToString() + " - " + canReconnect.ToString());
            }
        }
        #endregion

        private void DisconnectAssync()
        {
            ThreadHelper.PutInThreadPool(DisconnectThread, "DisconnectThread");
        }

        private void DisconnectThread(object state)
        {
            Disconnect();
        }

        private void Disconnect()
        {
            Disconnect(false);
        }

        private void Disconnect(bool disallowGPRS)
        {
            CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "Disconnect");
            // The teardown order depends on the gateway: GPRS closes the data socket before the
            // internet link, DBB closes the link first and the socket after it.
            if (!DBB)
                this._dataclient.Stop();
            lock (this._internetmgr)
            {
                this._internetmgr.Disconnect(disallowGPRS);
            }
            if (DBB)
                this._dataclient.Stop();
        }

        public void DisconnectInternet()
        {
            lock (this._internetmgr)
            {
                // Unlike Disconnect, this touches only the internet link through DisconnectNow and
                // leaves the data client and polling state as they are.
                this._internetmgr.DisconnectNow();
            }
        }
        #endregion

        public void OnCmdClientConnectEvent()
        {
            if (_cancelAll)
            {
                CompactLogManager.Logger.Debug("_cancelAll");
                return;
            }

            CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "OnCmdClientConnectEvent");
            // Each step goes to the thread pool so this handler returns at once; the data client
            // is started only when the server is not already connected.
            ThreadHelper.PutInThreadPool(OnPppConnectThread, "OnPppConnectThread");

            CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "OnCmdClientConnectEvent => StartGpsClient");
            ThreadHelper.PutInThreadPool(StartGpsClientThread, "StartGpsClientThread");

            if (!ServerConnected)
            {
                CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "!ServerConnected => StartDataClient");
                ThreadHelper.PutInThreadPool(StartDataClient, "StartDataClient");
            }
        }

        public void OnDataClientConnectEvent()
        {
            if (_cancelAll)
            {
                CompactLogManager.Logger.Debug("_cancelAll");
                return;
            }

            CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "OnDataClientConnectEvent() => DataClientClockSynch");
            // The first exchange after the data client connects is a clock synch.
            DataClientClockSynch();
        }

        private void DataClientClockSynch()
        {
            // On success, _retryconnect is cleared, ServerConnect is raised, an immediate poll is
            // requested and PollLoop is started if it is not running. Socket, timeout and
            // thread-abort failures restart socket handling at once; any other failure just stops
            // the data client.
            try
            {
                CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "DataClientClockSynch");
                // Synchronous request through SendMessages; the answer sets the clock in
                // ProcessMessageNoUI before polling resumes.
                SendClockSynch();
                this._retryconnect = 0;

                if (!_cancelAll)
                {
                    OnServerConnect();
                    SendMessageNow();
                    if (!_continue)
                        StartPollingNow();
                }
                else
                {
                    CompactLogManager.Logger.Debug("DataClientClockSynch - _cancelAll No StartPollingNow");
                }
            }
            catch (SocketException se)
            {
                CompactLogManager.Logger.Debug("DataClientClockSynch - ERROR : " + SocketClient.GetErrorMsg(se));
                this.RestartSocketManagement(true);
            }
            catch (TimeoutException te)
            {
                CompactLogManager.Logger.Debug("DataClientClockSynch - ERROR : " + GetErrorMsg(te));
                this.RestartSocketManagement(true);
            }
            catch (ThreadAbortException)
            {
                CompactLogManager.Logger.Debug("DataClientClockSynch : Thread aborted");
                this.RestartSocketManagement(true);
            }
            catch (Exception ex)
            {
                CompactLogManager.Logger.Debug("DataClientClockSynch ERROR : " + GetErrorMsg(ex));
                lock (this._dataclient)
                {
                    this._dataclient.Stop();
                }
            }
        }

        private void OnSocketStartedEvent()
        {
            if (_cancelAll)
            {
                CompactLogManager.Logger.Debug("_cancelAll");
                return;
            }
            CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "OnSocketStartedEvent");

            // A newly started socket makes the next poll send synchro status.
            if (Synchronizable)
                _needSynchroStatus = true;

            if (ServerConnected && !_cancelAll)
            {
                OnServerConnect();
                SendMessageNow();
            }
        }

        private void OnReadCallbackErrorEvent(Exception ex)
        {
            CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "OnReadCallbackErrorEvent");
            // While a poll runs, its own catch blocks handle socket errors, so a restart here
            // would compete with it.
            if (!_polling)
            {
                CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "OnReadCallbackErrorEvent - RestartSocketManagement(true)");
                RestartSocketManagement(true);
            }
            CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "OnReadCallbackErrorEvent DONE");
        }

        public void OnDataClientDisconnectEvent()
        {
            CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "OnDataClientDisconnectEvent");
            // With GPRS, losing the server also drops the internet link when InternetMgr reports
            // it connected.
            OnServerDisconnect();
            if (this.GPRS &&
                this.InternetConnectedFlag)
            {
                CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "OnDataClientDisconnectEvent - _internetmgr.Disconnect()");
                this._internetmgr.Disconnect();
            }
        }

        #region Internet management
        public void OnInternetMgrConnectEvent()
        {
            CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "OnInternetMgrConnectEvent : " + this._internetmgr.GetInternetStatus().ToString());
            OnInternetConnect();
        }

        public void OnInternetMgrDisconnectEvent()
        {
            CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "OnInternetMgrDisconnectEvent : " + this._internetmgr.GetInternetStatus().ToString());
            // For DBB, the connect loop is stopped around the data client stop and then restarted
            // to retry every 2.5 seconds.
            if (DBB)
            {
                StopConnectLoop();
                this._dataclient.Stop();
                StartConnectLoop();
            }
            OnInternetDisconnect();
            if (_cancelAll)
            {
                CompactLogManager.Logger.Debug("_cancelAll");
                return;
            }

            // For GPRS with the server socket still reported connected, an immediate poll is
            // requested.
            if (this.GPRS && this.ServerConnected)
            {
                SendMessageNow();
            }
        }
        #endregion

        #region Connect loop

        private void StartConnectLoop()
        {
            _trConnectLoop.StartDelayed();
        }

        private void StopConnectLoop()
        {
            if (_trConnectLoop != null)
            {
                _trConnectLoop.Stop();
                CompactLogManager.Logger.Debug("ConnectLoop stopped");
            }
        }

        private void trConnectLoop_Elapsed(object state)// must call only connect...
        {
            // Reentrancy guard: a tick that fires while the previous one is still connecting
            // returns at once.
            if (_connectLoop)
                return;
            _connectLoop = true;
            try
            {
                // The loop acts only while polling is meant to run: with _continue false or
                // _cancelAll set it only logs.
                if (!_continue || _cancelAll)
                    CompactLogManager.Logger.Debug("ConnectLoop - " + (!_continue).ToString() + " - " + _cancelAll.ToString());
                else if (!ServerConnected)
                {
                    // Each tick without a server connection counts one attempt.
                    this._retryconnect++;

                    if (this._retryconnect > MAX_RETRY_CONNECT)
                    {
                        CompactLogManager.Logger.Debug("MAX_RETRY_CONNECT");
                        // Past MAX_RETRY_CONNECT the counter is reset without a Connect call on
                        // that tick once uptime passes the wait: not busy with _waitRebootNotBusy
                        // 30, more than 30*60*1000 = 1,800,000 ms since type initialisation.
                        // Before that, Connect is retried.
                        if (!IsAppBusy && Environment.TickCount - _startedTickCount > _waitRebootNotBusy * 60 * _waitPollLoop)
                        {
                            CompactLogManager.Logger.Debug("Reconnect !busy => reboot");
                            _retryconnect = 0;
                        }
                        else if (Environment.TickCount - _startedTickCount > _waitRebootBusy * 60 * _waitPollLoop)
                        {
                            CompactLogManager.Logger.Debug("Reconnect busy => reboot");
                            _retryconnect = 0;
                        }
                        else
                        {
                            SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "ConnectLoop - Reconnect try : " + this._retryconnect);
                            Connect();
                        }
                    }
                    else
                    {
                        // Every 15th attempt (15, 30, ...) pauses 5 seconds before connecting.
                        if (_retryconnect > 0 && _retryconnect % MAX_MUTEX_TIMEOUT == 0)
                        {
                            CompactLogManager.Logger.Debug("_retryconnect % 15 => bluetooth restart");
                            CompactUtilities.Utility.Sleep("ConnectLoop", 5000);
                        }
                        SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "ConnectLoop - Reconnect try : " + this._retryconnect);
                        Connect();
                    }

                    // Every 4th attempt power-cycles the modem through InternetMgr; a counter just
                    // reset to 0 also gives 0 % 4 == 0, so that tick power-cycles too.
                    if ((this._retryconnect % 4) == 0)
                        _internetmgr.PowerOnOff();
                }
                else
                {
                    this._retryconnect = 0;
                }
            }
            catch (Exception ex)
            {
                CompactLogManager.Logger.Debug("ConnectLoop : " + ex.ToString());
            }
            finally
            {
                _connectLoop = false;
            }
        }
        #endregion

        #region startclient

        private void StartCmdClient(object o)
        {
            // Overlapping calls return at once. Post-increment: counts 0 to 4 pass, the sixth call
            // sees 5, resets the counter and disconnects asynchronously.
            if (_startingCmd)
                return;

            _startingCmd = true;
            try
            {
                if (this._retryConnectCmd++ == 5)
                {
                    CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "StartCmdClient Max retry");
                    this._retryConnectCmd = 0;
                    this.DisconnectAssync();
                }
            }
            catch (Exception ex)
            {
                CompactLogManager.Logger.Debug("StartCmdClient : " + ex.ToString());
            }
            _startingCmd = false;
        }

        private void StartGpsClientThread(object o)
        {
            StartGpsClient();
        }

        /// <summary>
        /// Same counting as StartCmdClient: on the sixth call in a row the counter is reset and the
        /// connection dropped asynchronously.
        /// </summary>
        private void StartGpsClient()
        {
            if (_startingGps)
                return;

            _startingGps = true;
            try
            {
                if (this._retryConnectGps++ == 5)
                {
                    CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "StartGpsClient Max retry");
                    this._retryConnectGps = 0;
                    this.DisconnectAssync();
                }
            }
            catch (Exception ex)
            {
                CompactLogManager.Logger.Debug("StartGpsClient : " + ex.ToString());
            }
            _startingGps = false;
        }

        /// <summary>
        /// The retry counter is cleared once the server is connected. On the sixth call without
        /// that, a disconnect is queued, and this call still tries Start unless polling is
        /// cancelled.
        /// </summary>
        private void StartDataClient(object o)
        {
            if (_startingData)
                return;

            _startingData = true;
            try
            {
                if (this._retryConnectData++ == 5)
                {
                    CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "StartDataClient Max retry");
                    this._retryConnectData = 0;
                    this.DisconnectAssync();
                }
                if (_cancelAll)
                {
                    CompactLogManager.Logger.Debug("_cancelAll");
                }
                else
                {
                    this._dataclient.Start();
                    if (this.ServerConnected)
                    {
                        this._retryConnectData = 0;
                    }
                } 
            }
            catch (Exception ex)
            {
                CompactLogManager.Logger.Debug("StartDataClient : " + ex.ToString());
            }
            _startingData = false;
        }

        #endregion

        #region SendMessage

        /// <summary>
        /// Only one wait at a time: a second caller throws. NotifyMgr.Notify runs SendMessageNow
        /// with msg and waits up to timeout; ProcessMessage calls NotifyDone when an answer of
        /// categoryName arrives, and the result is what Notify returns. The slot is cleared
        /// afterwards.
        /// </summary>
        public bool SendMessageWait(DataMessage msg, string categoryName, int timeout)
        {
            bool ret;
            lock (_lockWaitingNotify)
            {
                if (_waitingNotifyMgr != null)
                    throw new ApplicationException("ConnectionMgr - SendMessageWait : cannot execute more than one SendMessageWait() at a time!");
                _waitingNotifyMgr = new NotifyMgr();
                _waitingCategory = categoryName;
            }

            ret = _waitingNotifyMgr.Notify(SendMessageNow, _NOW, msg, timeout, "SendMessageNow");

            lock (_lockWaitingNotify)
            {
                _waitingNotifyMgr = null;
                _waitingCategory = string.Empty;
            }
            return ret;
        }

        public void SendMessageInMax(DataMessage msg, int maxSecond)
        {
            // The message is queued even when polling is cancelled; it stays persisted for a later
            // poll.
            QueueMessage(msg);
            if (_cancelAll)
            {
                CompactLogManager.Logger.Debug("_cancelAll");
                return;
            }

            SendMessageInMax(maxSecond);
        }

        public void SendMessageInMax(int maxSecond)
        {
            // Lowers the interval to at most maxSecond seconds; a shorter current interval is
            // kept.
            ChangePollingInterval(maxSecond);
        }

        public void SendMessageNow(object o)
        {
            SendMessageNow((DataMessage)o);
        }

        public void SendMessageNow(DataMessage msg)
        {
            // The message is queued and persisted even when polling is cancelled; only the
            // interval change is skipped.
            QueueMessage(msg);
            if (_cancelAll)
            {
                CompactLogManager.Logger.Debug("_cancelAll");
                return;
            }
            SendMessageNow();
        }

        // real SendMessageNow function (msg was previously queued)
        public void SendMessageNow()
        {
            // Lowers the interval to POLLING_NOW (0) without forcing; PollLoop's forced
            // recomputation at the next poll restores the normal interval.
            ChangePollingInterval(POLLING_NOW);
        }

        public void QueueMessage(DataMessage msg)
        {
            // Position -1 appends to the end of the queue.
            InsertMessage(MsgsToSend, msg, -1);
        }

        public void QueueMessage(DataMessageList list, DataMessage msg)
        {
            InsertMessage(list, msg, -1);
        }

        public void InsertMessage(DataMessage msg, int position)
        {
            InsertMessage(MsgsToSend, msg, position);
        }

        public void InsertMessage(DataMessageList list, DataMessage msg, int position)
        {
            // Cached messages are compared with the last one queued under the same key (category,
            // plus sub-group code for SYNCHRONIZE). If the content is equal, a copy without
            // content is queued, with the third argument recording that content existed. The cache
            // is updated here, at queue time, not when the server confirms.
            if (msg.Cached)
            {
                string msgKey = msg.CategoryName;
                if (msg.Group == DataMessage.DataMessageGroup.SYNCHRONIZE)
                    msgKey += msg.SubGroupCode;
                DataMessage oMsg;
                lock (_sentMsgs.SyncRoot)
                {
                    oMsg = (DataMessage)_sentMsgs[msgKey];
                    _sentMsgs[msgKey] = msg;
                }
                if (oMsg != null && Category.DataMessagesContentAreEqual(msg, oMsg))
                {
                    msg = new DataMessage(msg.CategoryName, null, msg.Content != null, msg.Unique, msg.Group, msg.SubGroupCode, msg.SubGroupName);
                }
            }


            #region Check Unique
            // A Unique message replaces the first earlier entry of the same category; for
            // DBSYNCHRO, ACK_ORDERED and SYNCHRONIZE the sub-group code must match too. The break
            // after Remove ends the enumeration before the changed list is read again.
            if (msg.Unique)
            {
                lock (list.SyncRoot)
                {
                    if (msg.Group == DataMessage.DataMessageGroup.DBSYNCHRO || msg.Group == DataMessage.DataMessageGroup.ACK_ORDERED || msg.Group == DataMessage.DataMessageGroup.SYNCHRONIZE)
                    {
                        foreach (DataMessage m in list)
                        {
                            if (m.CategoryName == msg.CategoryName && m.SubGroupCode == msg.SubGroupCode)
                            {
                                list.Remove(m);
                                break;
                            }
                        }
                    }
                    else
                    {
                        foreach (DataMessage m in list)
                        {
                            if (m.CategoryName == msg.CategoryName)
                            {
                                list.Remove(m);
                                break;
                            }
                        }
                    }
                }
            }
            #endregion

            lock (list.SyncRoot)
            {
                // An index inside [0, Count) inserts there; -1, Count or any out-of-range value
                // appends.
                if (position >= 0 && position < list.Count)// a synchro for example
                    list.Insert(position, msg);
                else
                    list.Add(msg);
            }
        }

        public void RemoveMessage(string categoryName)
        {
            lock (MsgsToSend.SyncRoot)
            {
                // Matches are collected first and removed in a second pass, because removing while
                // enumerating the same list would throw; every message of the category is removed.
                ArrayList mlist = new ArrayList();
                foreach (DataMessage m in MsgsToSend)
                {
                    if (m.CategoryName == categoryName)
                        mlist.Add(m);
                }
                foreach (DataMessage m in mlist)
                {
                    MsgsToSend.Remove(m);
                }
            }
        }

        public void SetDbSynchroMsgToToSync()
        {
            SetDbSynchroMsgToToSync(string.Empty);
        }

        public void SetDbSynchroMsgToToSync(string synchroName)
        {
            // DataMessageList.SetToSync does the work under the queue's lock.
            lock (MsgsToSend.SyncRoot)
            {
                MsgsToSend.SetToSync(synchroName);
            }
        }

        private void RemoveSynchronizeMsg(string synchroName)
        {
            // Drops the queued Synchronize messages belonging to the named synchro.
            lock (MsgsToSend.SyncRoot)
            {
                MsgsToSend.RemoveDbSynchroMsg(synchroName, _synchroMsgCategory);
            }
        }


        /// <summary>
        /// Wraps one message in a list and sends it with no synchro status, update parameters or
        /// custom arguments.
        /// </summary>
        private DataMessageList SendMessages(string id, DataMessage msg)
        {
            DataMessageList msgsToSend = new DataMessageList();
            msgsToSend.Add(msg);
            return SendMessages(id, msgsToSend);
        }

        private DataMessageList SendMessages(string id, DataMessageList msgs)
        {
            return SendMessages(id, false, null, false, false, null, null, msgs);
        }

        private DataMessageList SendMessages(string id, bool sendSynchroStatus, SynchroClientStatusExtendedList synchroStatusExtentedList, bool isFirstMsg, bool isLastMsg, object[] args, object[] updateParam, DataMessageList msgs)
        {
            DataMessageList resp;
            // Locking the data client serialises requests with Connect, Start and Stop. The live
            // queue is passed along with the batch, and any exception propagates to the caller.
            lock (this._dataclient)
            {
                resp = this._dataclient.RequestMessages(id, Synchronizable, sendSynchroStatus, synchroStatusExtentedList, isFirstMsg, isLastMsg, args, updateParam, msgs, MsgsToSend);
            }
            return resp;
        }

        private void ProcessMessage(DataMessage m)
        {
            // Messages the non-UI pass accepts go on to ReceiveMgr; ClearCache and clock synch
            // answers return true, so they are queued there too.
            if (ProcessMessageNoUI(m))
                ReceiveMgr.QueueDataMessageItem(m);

            lock (_lockWaitingNotify)
            {
                // Releases SendMessageWait when the awaited category arrives; a match with no
                // waiter throws ApplicationException.
                if (_waitingCategory != string.Empty && m.CategoryName.Equals(_waitingCategory))
                {
                    if (_waitingNotifyMgr != null)
                        _waitingNotifyMgr.NotifyDone();
                    else
                        throw new ApplicationException("ConnectionMgr - ProcessMessage : _waitingCategory '" + _waitingCategory + "' received but _waitingNotifyMgr is null!");
                }
            }
        }

        private bool ProcessMessageNoUI(DataMessage m)
        {
            bool msgChecked = false;
            SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "ProcessMessageNoUI : " + m.CategoryName);
            switch (m.CategoryName)
            {
                case "ClearCache":
                    // Content must be a string, or the cast throws to the caller. An empty string
                    // drops the whole cache. Otherwise only the exact key is removed, so
                    // SYNCHRONIZE entries, whose keys also carry the sub-group code, stay unless
                    // that full key is sent.
                    string category = (string)m.Content;
                    if (category == string.Empty)
                        _sentMsgs = Hashtable.Synchronized(new Hashtable());
                    else
                    {
                        lock (_sentMsgs.SyncRoot)
                        {
                            if (_sentMsgs.ContainsKey(category))
                                _sentMsgs.Remove(category);
                        }
                    }
                    break;
                case _clockSynchMsgCategory:
                    // The answer carries the server's time: the clock is set to it, the dates held move
                    // by the same delta, and the UI pass is told (the start waits for it).
                    if (m.Content is DateTime)
                    {
                        // Server time minus local time: with the server at 10:00:05 and local
                        // 10:00:00 the delta is 5 s, 50,000,000 ticks; it is negative when the
                        // local clock runs ahead.
                        long deltaTick = ((DateTime)m.Content - TimeZoneHelper.TimeZoneHelper.DateTimeNow()).Ticks;
                        try
                        {
                            DateHelper.SetDateTime((DateTime)m.Content, false);
                            OnClockSynchNoUI(deltaTick);
                        }
                        catch (ApplicationException ex)
                        {
                            // Only ApplicationException from setting the clock is logged; the
                            // message still counts as handled.
                            SpecificLogger.Debug(SpecificLogger.Type.Clock, ex.Message);
                        }
                    }
                    msgChecked = true;
                    break;
                default:
                    // Every other category goes to the host's non-UI handler.
                    msgChecked = OnMessageReceivedNoUI(m);
                    break;
            }
            return msgChecked;
        }

        private void ProcessMQueueMessage(DataMessage m)
        {
            if (ProcessMQueueMessageNoUI(m))
                ReceiveMgr.QueueDataMessageItem(m);
        }

        private bool ProcessMQueueMessageNoUI(DataMessage m)
        {
            bool msgChecked = false;
            SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "ProcessMQueueMessageNoUI : " + m.CategoryName);

            try
            {
                // Content is expected as {int commandId, payload}. The payload replaces Content in
                // place, and an MQAck carrying the id is queued for the next poll. A wrong shape
                // or no IConnectable is logged and returns false, so the message does not reach
                // ReceiveMgr; Content may already have been replaced by then.
                object[] msgContent = (object[])m.Content;
                int cmdId = (int)msgContent[0];
                m.Content = msgContent[1];

                object[] args = new object[] { cmdId };
                if (Connectable)
                    GetConnectionMgr().QueueMessage(_connectable.GetMQueueDataMsg("MQAck", args));
                else
                    throw new ApplicationException("GetMQueueDataMsg() could not be executed when not Connectable");
                msgChecked = true;
            }
            catch (Exception ex)
            {
                CompactLogManager.Logger.Error("ProcessMQueueMessageNoUI('" + m.CategoryName + "') ERROR : " + ex.ToString());
            }

            return msgChecked;
        }
        #endregion

        #region Ping

        private void StartPingLoop()
        {
            _trPingLoop.StartDelayed();
        }

        private void ResetPingLoop()
        {
            // PollLoop calls this on every pass, about once a second, so the timer is restarted
            // from zero each time.
            StartPingLoop();
            _pingLoopRetry = 0;
        }

        private void StopPingLoop()
        {
            if (_trPingLoop != null)
            {
                _trPingLoop.Stop();
                CompactLogManager.Logger.Debug("ConMgr - PingLoop stopped");
            }
        }

        private void trPingLoop_Elapsed(object state)
        {
        }
        #endregion

        #region Polling

        private void ChangePollingInterval()
        {
            // Change* methods only lower the interval; Set* methods assign the computed or wanted
            // value outright.
            SetPollingInterval(!_FORCE);
        }

        private void ChangePollingInterval(int wantedPollingInterval)
        {
            SetPollingInterval(wantedPollingInterval, !_FORCE);
        }

        private void SetPollingInterval()
        {
            SetPollingInterval(_FORCE);
        }

        private void SetPollingInterval(int wantedPollingInterval)
        {
            SetPollingInterval(wantedPollingInterval, _FORCE);
        }

        private void SetPollingInterval(bool force)
        {
            lock (_syncPollingInterval)
            {
                int intervalInMs = 0;

                // Startup: POLLING_STARTUP when smaller than busy, else busy when the app is busy,
                // else the smaller of startup and not busy. With startup 120, busy 60, not busy
                // 300: busy gives 60, not busy gives 120. With startup 50, busy 60, not busy 30,
                // the result is 50 even when not busy.
                if (StartupPhase)
                {
                    intervalInMs = POLLING_STARTUP < POLLING_BUSY ? POLLING_STARTUP : (IsAppBusy ? POLLING_BUSY : (POLLING_STARTUP < POLLING_NOT_BUSY ? POLLING_STARTUP : POLLING_NOT_BUSY));
                }
                else if (!IsAppBusy)
                {
                    intervalInMs = POLLING_NOT_BUSY;
                }
                else
                {
                    intervalInMs = POLLING_BUSY;
                }

                // Unforced calls only lower the interval; a forced call assigns the computed
                // value, whatever it is.
                if (force || intervalInMs < PollingInterval)
                {
                    PollingInterval = intervalInMs;
                }

                SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "SetPollingInterval: " + PollingInterval);
            }
        }

        private void SetPollingInterval(int wantedPollingInterval, bool force)
        {
            lock (_syncPollingInterval)
            {
                // Forced: the wanted value is taken as is, even when larger, as with
                // POLLING_RECONNECT after a failed connection.
                if (force)
                {
                    PollingInterval = wantedPollingInterval;
                }
                else
                {
                    int intervalInMs = 0;

                    if (StartupPhase)
                    {
                        intervalInMs = POLLING_STARTUP < POLLING_BUSY ? POLLING_STARTUP : (IsAppBusy ? POLLING_BUSY : (POLLING_STARTUP < POLLING_NOT_BUSY ? POLLING_STARTUP : POLLING_NOT_BUSY));
                    }
                    else if (!IsAppBusy)
                    {
                        intervalInMs = POLLING_NOT_BUSY;
                    }
                    else
                    {
                        intervalInMs = POLLING_BUSY;
                    }

                    // Unforced: the smaller of the computed and wanted values, applied only when
                    // it is below the current one. From 300, wanting 0 gives 0; from 0, wanting 60
                    // keeps 0.
                    if (wantedPollingInterval < intervalInMs)
                    {
                        intervalInMs = wantedPollingInterval;
                    }

                    if (intervalInMs < PollingInterval)
                    {
                        PollingInterval = intervalInMs;
                    }
                }

                SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "SetPollingInterval: " + PollingInterval + " (wanted: " + wantedPollingInterval + ")");
            }
        }


        public void SetDebugInterval()
        {
            // Sets both busy and not busy to 30 seconds.
            ModifyPollingInterval(30, 30);
        }

        public void ResetPollingInterval(int pollingBusy, int pollingNotBusy)
        {
            ModifyPollingInterval(pollingBusy, pollingNotBusy);
        }

        private void ModifyPollingInterval(int pollingBusy, int pollingNotBusy)
        {
            POLLING_BUSY = pollingBusy;
            POLLING_NOT_BUSY = pollingNotBusy;
            // Only busy and not busy change; POLLING_STARTUP is kept. The change is unforced:
            // smaller values apply at once, larger ones at the next poll's forced recomputation.
            POLLING_NOT_CONNECTED = POLLING_NOT_BUSY; // No "Not Connected" mode
            ChangePollingInterval();
            CompactLogManager.Logger.Debug("ModifyPollingInterval(" + pollingBusy + "," + pollingNotBusy + ") => " + PollingInterval);
        }

        private void StopPolling()
        {
            CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "StopPolling");
            // _cancelAll is set before _continue is cleared, so a running poll returns at its next
            // check; the polling thread is not joined.
            _cancelAll = true;
            _continue = false;
            StopPingLoop();
            CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "StopPolling DONE");
        }

        private void StartPollingThread()
        {
            if (_cancelAll)
            {
                CompactLogManager.Logger.Debug("_cancelAll");
                return;
            }
            // _continue doubles as the "loop running" guard, so calling this while PollLoop runs
            // does nothing.
            if (!_continue)
            {
                CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "StartPollingThread - StartThread PollLoop");
                _continue = true;
                StartPingLoop();
                ThreadHelper.StartThreadInstance(ref _pollingThread, PollLoop, "PollLoop");
            }
        }

        public void StartPollingNow()
        {
            CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "StartPollingNow");
            // The only place _cancelAll is cleared, so every path that resumes after Stop goes
            // through here; the reconnect counter is also reset.
            _cancelAll = false;
            _retryconnect = 0;
            StartPollingThread();
            CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "StartPollingNow DONE");
        }

        private void PollLoop(object parameters)
        {
            try
            {
                CheckWaitObject cwo = new CheckWaitObject(_waitPollLoop);
                bool continueThread = ThreadHelper.ContinueThread("PollLoop", _pollingThread);
                // Non-short-circuit &; both values are already-computed booleans.
                while (_continue & continueThread)
                {
                    if (_cancelAll)
                    {
                        CompactLogManager.Logger.Debug("_cancelAll");
                        return;
                    }

                    this.ResetPingLoop();

                    // A poll is due on the first pass, or when PollingInterval * 1000 ms have
                    // passed since the last poll started: with 60, after 60,000 ms; with 0, on the
                    // next pass.
                    if (_lastPollTickCount == -1 || Environment.TickCount - _lastPollTickCount >= PollingInterval * _waitPollLoop)
                    {
                        if (_cancelAll)
                        {
                            CompactLogManager.Logger.Debug("_cancelAll");
                            return;
                        }

                        try
                        {
                            // Forced recomputation at each poll, so a temporary lowering such as
                            // SendMessageNow's 0 lasts only until this poll.
                            SetPollingInterval();
                            if (_cancelAll)
                            {
                                CompactLogManager.Logger.Debug("_cancelAll");
                                return;
                            }

                            CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "PollLoop - Poll");
                            Waiter waiter = new Waiter(POLL_TIMEOUT);
                            // Stamped before Poll runs, so intervals are measured start to start
                            // and a long poll shortens the wait that follows.
                            _lastPollTickCount = Environment.TickCount;
                            _pollThread = ThreadHelper.GetTimeoutThread(Poll, "Poll");
                            _pollThread.SetParameters(_pollThread);
                            // Poll runs on a TimeoutThread bounded by POLL_TIMEOUT. On timeout the
                            // hung thread is stopped, polling is restarted on a new thread, and
                            // this loop returns.
                            if (!waiter.Execute(_pollThread))
                            {
                                CompactLogManager.Logger.Debug("PollLoop - POLL TIMEOUT");
                                CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "POLL TIMEOUT - PollTimeout");
                                PollTimeout();
                                CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "POLL TIMEOUT - PollTimeout DONE");
                                return;
                            }

                            if (_cancelAll)
                            {
                                CompactLogManager.Logger.Debug("_cancelAll");
                                return;
                            }

                            // Connect or disconnect requests made by Poll are carried out
                            // asynchronously here for GPRS; a pending connect is served before a
                            // pending disconnect, which then waits for a later pass.
                            if (this.GPRS)
                            {
                                if (_needConnect)
                                {
                                    CompactLogManager.Logger.Debug("PollLoop _needConnect");
                                    _needConnect = false;
                                    ConnectAssync();
                                }
                                else if (_needDisconnect)
                                {
                                    CompactLogManager.Logger.Debug("PollLoop _needDisconnect");
                                    _needDisconnect = false;
                                    DisconnectAssync();
                                }
                            }
                        }
                        catch (ThreadAbortException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            CompactLogManager.Logger.Debug("PollLoop : " + ex.ToString());
                        }

                    }
                    Utility.Wait(_waitPollLoop);
                    continueThread = ThreadHelper.ContinueThread("PollLoop", _pollingThread);
                    Utility.CheckWait("ConnectionMgr - PollLoop", cwo);
                }
            }
            catch (ThreadAbortException)
            {
                CompactLogManager.Logger.Debug("PollLoop : Thread aborted");
            }
            finally
            {
                _pollThread = null;
                CompactLogManager.Logger.Debug("PollLoop - END");
            }
        }

        public void SimulatePollTimeout()
        {
            // Takes the same path as a real timeout. _pollThread is null once PollLoop has ended,
            // so calling this then throws NullReferenceException.
            CompactLogManager.Logger.Debug("!!! POLL TIMEOUT WILL BE SIMULATED !!!");
            PollTimeout();
        }

        private void PollTimeout()
        {
            SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "POLL TIMEOUT - StopThreadInstance");
            // Stops the thread of the hung poll, then starts RestartPolling on a fresh thread,
            // because the thread calling this is about to leave PollLoop.
            if (ThreadHelper.StopThreadInstance(_pollThread.Thread))
                SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "POLL TIMEOUT - StopThreadInstance DONE");
            if (_continue)
                ThreadHelper.StartThread(RestartPolling, "RestartPolling");
        }

        private void RestartPolling(object parameters)
        {
            if (_continue)
            {
                if (_cancelAll)
                {
                    CompactLogManager.Logger.Debug("_cancelAll");
                    return;
                }
                SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "RestartPolling");
                // StopPolling clears _continue so StartPollingNow's StartPollingThread starts a
                // new PollLoop, and StartPollingNow clears _cancelAll again.
                StopPolling();
                StartPollingNow();
                SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "RestartPolling DONE");
            }
        }

        private void Poll(object parameters)
        {
            try
            {
                // Integer arithmetic: busy 60 gives 60 / 5 * 1000 = 12,000 ms to wait for the
                // mutex; an interval below 5 gives 0, a single try.
                int busyTimeoutInMs = (IsAppBusy ? POLLING_BUSY : POLLING_NOT_BUSY) / 5 * _waitPollLoop;

                if (_pollMutex.WaitOne(busyTimeoutInMs, false))
                {
                    _polling = true;
                    // A successful wait clears the count of consecutive mutex timeouts.
                    _pollMaxMutexTimeout = 0;
                    
                    try
                    {
                        if (_cancelAll)
                        {
                            CompactLogManager.Logger.Debug("_cancelAll");
                            return;
                        }
                        // For DBB a missing server connection is left to the connect loop, and
                        // this poll does nothing.
                        if (DBB && !this.ServerConnected)
                            return;

                        // For GPRS the reconnect is left to PollLoop through _needConnect, the
                        // interval is forced to POLLING_RECONNECT, and every 4th attempt
                        // power-cycles the modem.
                        if (this.GPRS && !this.ServerConnected)
                        {
                            CompactLogManager.Logger.Debug("!Connected :  " + this.InternetConnectedFlag.ToString() + " - " + this.ServerConnected.ToString());
                            this._retryconnect++;

                            CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "Reconnect try : " + this._retryconnect);
                            this._needConnect = true;
                            SetPollingInterval(POLLING_RECONNECT);
                            if (_cancelAll)
                            {
                                CompactLogManager.Logger.Debug("_cancelAll");
                                return;
                            }

                            if ((this._retryconnect % 4) == 0)
                                _internetmgr.PowerOnOff();
                        }
                        else
                        {
                            this._retryconnect = 0;                            
                            try
                            {
                                DateTime now = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
                                // Seconds since the start of the hour. A clock synch is sent when
                                // it is at most max(2, PollingInterval): with 60, a poll at minute
                                // 0, second 45 gives 45 and synchronises, one at minute 1, second
                                // 30 gives 90 and does not.
                                int nowInSecond = now.Minute * 60 + now.Second;
                                if (nowInSecond >= 0 && nowInSecond <= Math.Max(2, PollingInterval))
                                {
                                    SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "Poll - SendClockSynch");
                                    SendClockSynch();
                                }

                                bool needSendSynchroStatus = false;

                                try
                                {
                                    this.OnBeforePoll();
                                    // Authentication is read once and used for the whole poll.
                                    bool auth = this.IsAuthenticated();
                                    object[] updateParam = null;
                                    if (_cancelAll)
                                    {
                                        CompactLogManager.Logger.Debug("_cancelAll");
                                        return;
                                    }
                                    if (auth)
                                        updateParam = GetUpdateParam();
                                    ErrorsManagement();

                                    // The poll works on a snapshot, so messages queued during it
                                    // wait for the next poll; removals from the snapshot never
                                    // touch the persisted queue.
                                    DataMessageList msgsToSend = new DataMessageList((ICollection<DataMessage>)MsgsToSend.Clone());
                                    DataMessageList deviceCmdMsgsToSend = new DataMessageList();
                                    DataMessageList startStopMsgsToSend = new DataMessageList();
                                    ArrayList unathenticatedCategories;
                                    lock (this._unauthenticatedAllowedCategoriesLock)
                                    {
                                        unathenticatedCategories = new ArrayList((ICollection)this._unauthenticatedAllowedCategories);
                                    }

                                    // Before authentication only allowed categories are sent; the
                                    // rest stay in the persisted queue. startStopMsgsToSend serves
                                    // as a scratch list here and below.
                                    if (!auth)
                                    {
                                        startStopMsgsToSend.Clear();
                                        foreach (DataMessage dm in msgsToSend)
                                        {
                                            if (!unathenticatedCategories.Contains(dm.CategoryName))
                                            {
                                                startStopMsgsToSend.Add(dm);
                                            }
                                        }
                                        foreach (DataMessage dm in startStopMsgsToSend)
                                            msgsToSend.Remove(dm);
                                    }

                                    #region Check synchro status
                                    if (Synchronizable)
                                    {
                                        // Refreshes the cached statuses and arguments; the flag is
                                        // cleared after reading and restored by the catch below if
                                        // the poll fails.
                                        needSendSynchroStatus = CheckSynchroStatusForPoll();
                                        _needSynchroStatus = false;

                                        if (auth)
                                        {
                                            lock (_synchroStatusList.SyncRoot)
                                            {
                                                foreach (SynchroClientStatusExtended ss in _synchroStatusList)
                                                {
                                                    // On the first poll a resynchronisation is asked
                                                    if (IsFirstPoll)
                                                        ss.SynchronizeAsked = true;

                                                    // Ready synchros get a Unique Synchronize message in
                                                    // the snapshot only, replacing any of the same
                                                    // category and sub-group code; the asked flag is
                                                    // then cleared.
                                                    if (ss.CanSynchronize())
                                                    {
                                                        this.QueueMessage(msgsToSend, new DataMessage(_synchroMsgCategory, ss.ChangeId, false, true, DataMessage.DataMessageGroup.SYNCHRONIZE, ss.SyncCode, ss.SyncName));
                                                    }

                                                    ss.SynchronizeAsked = false;
                                                }
                                            }
                                        }
                                    }
                                    else if (auth)
                                    {
                                        // Without synchronisation support, DBSYNCHRO messages are
                                        // kept out of this poll but stay in the persisted queue.
                                        startStopMsgsToSend.Clear();
                                        foreach (DataMessage dm in msgsToSend)
                                        {
                                            if (dm.Group == DataMessage.DataMessageGroup.DBSYNCHRO)
                                            {
                                                startStopMsgsToSend.Add(dm);
                                            }
                                        }
                                        foreach (DataMessage dm in startStopMsgsToSend)
                                            msgsToSend.Remove(dm);
                                    }
                                    #endregion

                                    // SendLogDirDbb messages are taken out of the batches and sent
                                    // one per poll after them, and not during startup.
                                    foreach (DataMessage dm in msgsToSend)
                                    {
                                        if (dm.CategoryName == _sendLogDirDbbMsgCategory)
                                        {
                                            deviceCmdMsgsToSend.Add(dm);
                                        }
                                    }
                                    foreach (DataMessage dm in deviceCmdMsgsToSend)
                                        msgsToSend.Remove(dm);

                                    ArrayList ackOrderedGroupCodesToRemove = new ArrayList();
                                    ArrayList dbSynchroGroupCodesToRemove = new ArrayList();

                                    bool is1stMsg = true;
                                    bool isLastMsg = false;
                                    object[] customArgs = null;
                                    bool forceSynchroStatus = false;
                                    // With nothing to send the server is still contacted with an
                                    // empty list marked first and last, so it can return commands,
                                    // synchro answers or update data.
                                    if (msgsToSend.Count == 0)//no msg to send
                                    {
                                        if (_cancelAll)
                                        {
                                            CompactLogManager.Logger.Debug("_cancelAll");
                                            return;
                                        }
                                        if (!_continue)
                                        {
                                            CompactLogManager.Logger.Debug("!_continue");
                                            return;
                                        }
                                        DataMessageList mlist = new DataMessageList();
                                        isLastMsg = true;
                                        customArgs = GetCustomArgs();

                                        if (_cancelAll)
                                        {
                                            CompactLogManager.Logger.Debug("_cancelAll");
                                            return;
                                        }
                                        if (!_continue)
                                        {
                                            CompactLogManager.Logger.Debug("!_continue");
                                            return;
                                        }

                                        if (Synchronizable)
                                            forceSynchroStatus = needSendSynchroStatus;

                                        if (_cancelAll)
                                        {
                                            CompactLogManager.Logger.Debug("_cancelAll");
                                            return;
                                        }
                                        if (!_continue)
                                        {
                                            CompactLogManager.Logger.Debug("!_continue");
                                            return;
                                        }

                                        DataMessageList resp = SendMessages(DeviceId, forceSynchroStatus, _synchroStatusList, is1stMsg, isLastMsg, customArgs, updateParam, mlist);

                                        ProcessAnswer(resp, mlist);

                                        SendSucceed();
                                    }
                                    else// msgs to send
                                    {
                                        CheckWaitObject checkWaitObject = new CheckWaitObject(1, 50);
                                        while (msgsToSend.Count > 0)
                                        {
                                            bool clearingGroupCodes = false;

                                            if (_cancelAll)
                                            {
                                                CompactLogManager.Logger.Debug("_cancelAll");
                                                return;
                                            }
                                            if (!_continue)
                                            {
                                                CompactLogManager.Logger.Debug("!_continue");
                                                return;
                                            }

                                            // Batch size is the out-of-memory limit when one is
                                            // set. With 14 messages and 6 per batch, batches of 6,
                                            // 6 and then 2 go out; only the last is marked last
                                            // and carries custom arguments.
                                            int maxMessage = OUT_OF_MEM_MAX_MESSAGES > -1 ? OUT_OF_MEM_MAX_MESSAGES : MAX_MESSAGES;
                                            DataMessageList mlist;
                                            if (msgsToSend.Count <= maxMessage)
                                            {
                                                mlist = new DataMessageList(msgsToSend);
                                                isLastMsg = true;
                                                customArgs = GetCustomArgs();
                                            }
                                            else
                                            {
                                                mlist = new DataMessageList();
                                                for (int i = 0; i < maxMessage; i++)
                                                    mlist.Add(msgsToSend.GetItem(i));
                                            }

                                            if (_cancelAll)
                                            {
                                                CompactLogManager.Logger.Debug("_cancelAll");
                                                return;
                                            }
                                            if (!_continue)
                                            {
                                                CompactLogManager.Logger.Debug("!_continue");
                                                return;
                                            }

                                            // Synchro status rides on the first batch when needed,
                                            // otherwise on any batch that contains SYNCHRONIZE or
                                            // DBSYNCHRO messages.
                                            if (Synchronizable)
                                            {
                                                if (is1stMsg && needSendSynchroStatus)
                                                    forceSynchroStatus = true;
                                                else
                                                    forceSynchroStatus = mlist.ContainsGroup(DataMessage.DataMessageGroup.SYNCHRONIZE) || mlist.ContainsGroup(DataMessage.DataMessageGroup.DBSYNCHRO);
                                            }

                                            if (_cancelAll)
                                            {
                                                CompactLogManager.Logger.Debug("_cancelAll");
                                                return;
                                            }
                                            if (!_continue)
                                            {
                                                CompactLogManager.Logger.Debug("!_continue");
                                                return;
                                            }

                                            DataMessageList resp = SendMessages(DeviceId, forceSynchroStatus, _synchroStatusList, is1stMsg, isLastMsg, customArgs, updateParam, mlist);
                                            is1stMsg = false;
                                            forceSynchroStatus = false;
                                            // A leftover Download.tmp is deleted after each batch
                                            // exchange, so the next GetUpdateParam reports 0 bytes
                                            // received; a failed delete is ignored.
                                            if (File.Exists(Path.Combine(_FLASH_DIR, "Download.tmp")))
                                            {
                                                CompactLogManager.Logger.Debug("No update => delete Download.tmp");
                                                try
                                                {
                                                    File.Delete(Path.Combine(_FLASH_DIR, "Download.tmp"));
                                                }
                                                catch
                                                {
                                                }
                                            }

                                            if (_cancelAll)
                                            {
                                                CompactLogManager.Logger.Debug("_cancelAll");
                                                return;
                                            }
                                            if (!_continue)
                                            {
                                                CompactLogManager.Logger.Debug("!_continue");
                                                return;
                                            }

                                            foreach (DataMessage msgToSend in mlist)
                                            {
                                                // Acknowledged groups ask CMTools whether the server
                                                // answered. An unanswered DBSYNCHRO or ACK_ORDERED
                                                // message records its sub-group code, so later
                                                // messages with that code are held back from this
                                                // poll and keep their order. Every sent message
                                                // leaves the snapshot; the persisted queue is left
                                                // to CMTools.
                                                if (msgToSend.Group == DataMessage.DataMessageGroup.DBSYNCHRO ||
                                                    msgToSend.Group == DataMessage.DataMessageGroup.ACKNOWLEDGEMENT ||
                                                    msgToSend.Group == DataMessage.DataMessageGroup.ACK_ORDERED ||
                                                    msgToSend.Group == DataMessage.DataMessageGroup.MQUEUE)
                                                {
                                                    bool ackCategoryNoAnswerFromServer = !CMTools.ManageTreatedMsg(msgToSend, resp, MsgsToSend);

                                                    if (ackCategoryNoAnswerFromServer)
                                                    {
                                                        switch (msgToSend.Group)
                                                        {
                                                            case DataMessage.DataMessageGroup.DBSYNCHRO:
                                                                clearingGroupCodes = true;
                                                                if (!dbSynchroGroupCodesToRemove.Contains(msgToSend.SubGroupCode))
                                                                    dbSynchroGroupCodesToRemove.Add(msgToSend.SubGroupCode);
                                                                break;
                                                            case DataMessage.DataMessageGroup.ACK_ORDERED:
                                                                clearingGroupCodes = true;
                                                                if (!ackOrderedGroupCodesToRemove.Contains(msgToSend.SubGroupCode))
                                                                    ackOrderedGroupCodesToRemove.Add(msgToSend.SubGroupCode);
                                                                break;
                                                            default:
                                                                break;
                                                        }
                                                        CompactLogManager.Logger.Debug("No answer : '" + msgToSend.CategoryName + "'");
                                                    }
                                                }
                                                else if (msgToSend.Group == DataMessage.DataMessageGroup.SPLITTED)
                                                {
                                                    bool splittedMsgNotSuccessfulSent = !CMTools.ManageTreatedSplittedMsg(msgToSend, resp, MsgsToSend);

                                                    if (splittedMsgNotSuccessfulSent)
                                                        CompactLogManager.Logger.Debug("No answer : '" + msgToSend.CategoryName + "'");
                                                }
                                                else
                                                    CMTools.ManageTreatedMsg(msgToSend, resp, MsgsToSend);
                                                msgsToSend.Remove(msgToSend);
                                            }

                                            // Drops from the snapshot the remaining messages whose
                                            // codes were recorded: ACK_ORDERED by ack codes,
                                            // DBSYNCHRO and SYNCHRONIZE by DB synchro codes. They
                                            // go out again at a later poll.
                                            if (clearingGroupCodes)
                                            {
                                                startStopMsgsToSend.Clear();
                                                foreach (DataMessage m in msgsToSend)
                                                {
                                                    switch (m.Group)
                                                    {
                                                        case DataMessage.DataMessageGroup.ACK_ORDERED:
                                                            if (ackOrderedGroupCodesToRemove.Contains(m.SubGroupCode))
                                                                startStopMsgsToSend.Add(m);
                                                            break;
                                                        case DataMessage.DataMessageGroup.DBSYNCHRO:
                                                        case DataMessage.DataMessageGroup.SYNCHRONIZE:
                                                            if (dbSynchroGroupCodesToRemove.Contains(m.SubGroupCode))
                                                                startStopMsgsToSend.Add(m);
                                                            break;
                                                    }
                                                }
                                                foreach (DataMessage m in startStopMsgsToSend)
                                                    msgsToSend.Remove(m);
                                                clearingGroupCodes = false;
                                            }

                                            // Answers are handled batch by batch, and a successful
                                            // batch clears any out-of-memory limit through
                                            // SendSucceed.
                                            ProcessAnswer(resp, mlist);
                                            Utility.CheckWait("ConnectionMgr - Poll", checkWaitObject);
                                            SendSucceed();
                                        }
                                    }

                                    if (!StartupPhase && deviceCmdMsgsToSend.Count > 0)
                                    {
                                        DataMessage msg = deviceCmdMsgsToSend.GetItem(0);
                                        DataMessageList logList = new DataMessageList();
                                        logList.Add(msg);
                                        if (_cancelAll)
                                        {
                                            CompactLogManager.Logger.Debug("_cancelAll");
                                            return;
                                        }
                                        if (!_continue)
                                        {
                                            CompactLogManager.Logger.Debug("!_continue");
                                            return;
                                        }
                                        DataMessageList mList = new DataMessageList(logList);
                                        if (_cancelAll)
                                        {
                                            CompactLogManager.Logger.Debug("_cancelAll");
                                            return;
                                        }
                                        if (!_continue)
                                        {
                                            CompactLogManager.Logger.Debug("!_continue");
                                            return;
                                        }
                                        DataMessageList resp = SendMessages(DeviceId, mList);
                                        if (_cancelAll)
                                        {
                                            CompactLogManager.Logger.Debug("_cancelAll");
                                            return;
                                        }
                                        if (!_continue)
                                        {
                                            CompactLogManager.Logger.Debug("!_continue");
                                            return;
                                        }
                                        // Sent alone through the short SendMessages overload;
                                        // delivery is judged as for a split message.
                                        if (!CMTools.ManageTreatedSplittedMsg(msg, resp, MsgsToSend))
                                            CompactLogManager.Logger.Debug("No answer : '" + msg.CategoryName + "'");
                                        ProcessAnswer(resp, mList);
                                    }

                                    // Counts toward leaving the startup phase and clears the
                                    // failed-poll count.
                                    this.PollSucceed();
                                }
                                catch
                                {
                                    // Restores the status request so the next poll sends it again,
                                    // then rethrows to the handlers below.
                                    if (Synchronizable && needSendSynchroStatus)
                                        _needSynchroStatus = true;
                                    throw;
                                }
                            }
                            catch (UpdateReceivedException ex)
                            {
                                CompactLogManager.Logger.Debug("Poll UpdateReceived : " + ex.Message + " - Polling will be stopped");
                                OnReboot();
                            }
                            catch (SocketException se)
                            {
                                CompactLogManager.Logger.Debug("Poll Socket : " + SocketClient.GetErrorMsg(se));
                                this.RestartSocketManagement();
                            }
                            catch (TimeoutException te)
                            {
                                CompactLogManager.Logger.Debug("Poll Timeout : " + GetErrorMsg(te));
                                this.RestartSocketManagement();
                            }
                            catch (ThreadAbortException)
                            {
                                throw;
                            }
                            catch (NullReferenceException ex)
                            {
                                CompactLogManager.Logger.Debug("Poll NullRef : " + ex.ToString());
                                string reboot = "ConMgr - Poll NullReferenceException : " + ex.ToString();
                                // A NullReferenceException during the exchange is treated as a
                                // broken connection, and a reboot is requested.
                                RebootMgr.GetRebootMgr().Reboot("Problem with the connection with the server : " + reboot, "Problem with the connection with the server", 60, 8, 300, "Maintenant / Nu", "Plus Tard / Later");
                            }
                            catch (Exception ex)
                            {
                                CompactLogManager.Logger.Debug("Poll ERROR : " + GetErrorMsg(ex));
                                // Any other error counts toward POLL_MAX_RETRY, with the
                                // out-of-memory fallback applied.
                                this.CheckMaxRetry(ex);
                            }
                        }
                    }
                    catch (NullReferenceException nex)
                    {
                        string reboot = "Poll main NullRef : " + nex.ToString();
                        CompactLogManager.Logger.Debug(reboot);
                        RebootMgr.GetRebootMgr().Reboot("Problem with the connection with the server : ConMgr - " + reboot, "Problem with the connection with the server", 60, 8, 300, "Maintenant / Nu", "Plus Tard / Later");
                    }
                    catch (ThreadAbortException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        if (!this._outOfMem)
                            CompactLogManager.Logger.Debug("Poll main ERROR : " + ex.ToString());
                        // Counting without out-of-memory handling; once _outOfMem is set this call
                        // throws again, and the exception leaves Poll after the finally below has
                        // released the mutex.
                        this.CheckMaxRetry(ex, false);
                    }
                    finally
                    {
                        // Runs on every exit from the guarded part, so the mutex is released even
                        // after the early returns; a failed release is only logged.
                        _polling = false;
                        try
                        {
                            try
                            {
                                _pollMutex.ReleaseMutex();
                            }
                            catch (Exception ex)
                            {
                                throw new ConnectionMgrMutexException("Poll _pollMutex : " + ex.Message);
                            }
                        }
                        catch (Exception ex)
                        {
                            CompactLogManager.Logger.Debug(ex.Message);
                        }
                    }
                    // A successful run skips the mutex-timeout accounting below.
                    return;
                }

                int pollMaxMutexTimeout = MAX_MUTEX_TIMEOUT;
                CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.ConnectionManager, "Poll mutex timeout (" + busyTimeoutInMs + ") : " + _pollMaxMutexTimeout);
                if (DBB)
                    pollMaxMutexTimeout = 150;
                // Post-increment: the count is compared before it grows, so the 17th consecutive
                // failed wait (150 for DBB, so the 152nd) requests a reboot while polling
                // continues, then the count starts over.
                if (_pollMaxMutexTimeout++ > pollMaxMutexTimeout)
                {
                    string reboot = "MAX_MUTEX_TIMEOUT reboot";
                    CompactLogManager.Logger.Debug(reboot);
                    if (_continue)
                        RebootMgr.GetRebootMgr().Reboot("Problem with the connection with the server : ConMgr - " + reboot, "Problem with the connection with the server", 60, 10, 300, "Maintenant / Nu", "Plus Tard / Later");
                    _pollMaxMutexTimeout = 0;
                }
            }
            catch (ThreadAbortException)
            {
                CompactLogManager.Logger.Debug("Poll : Thread aborted");
            }
        }

        private void SendSucceed()
        {
            // Clears the out-of-memory limit after the first successful batch that follows an
            // out-of-memory error.
            if (this._outOfMemRetry > 0)
            {
                this._outOfMemRetry = 0;
                OUT_OF_MEM_MAX_MESSAGES = -1;
            }
        }

        private void PollSucceed()
        {
            _pollCounter++;
            _retry = 0;
        }

        private void CheckMaxRetry(Exception ex)
        {
            CheckMaxRetry(ex, true);
        }

        private void CheckMaxRetry(Exception ex, bool manageOutOfMem)
        {
            // Out-of-memory handling runs first and may throw, in which case _retry is not
            // incremented. The 21st consecutive failure requests a reboot if polling continues,
            // then the count starts over.
            CheckOutOfMemMaxRetry(ex, manageOutOfMem);

            this._retry++;

            if (_retry > POLL_MAX_RETRY)
            {
                string reboot = "POLL_MAX_RETRY reboot";
                CompactLogManager.Logger.Debug(reboot);
                if (_continue)
                    RebootMgr.GetRebootMgr().Reboot("Problem with the connection with the server : ConMgr - " + reboot, "Problem with the connection with the server : Poll POLL_MAX_RETRY", 60, 8, 300, "Maintenant / Nu", "Plus Tard / Later");
                _retry = 0;
            }
        }

        private void CheckOutOfMemMaxRetry(Exception ex, bool manageOutOfMem)
        {
            // Exact type match only. With MAX_MESSAGES 6, successive failures set the limit to 3,
            // then 2, then 1, then 1, each forcing POLLING_RECONNECT; the fifth sets _outOfMem and
            // rethrows. _outOfMem is not cleared afterwards, so any later OutOfMemoryException
            // here rethrows at once.
            if (ex.GetType() == typeof(OutOfMemoryException))
            {
                if (_outOfMem)
                    throw ex;
                if (manageOutOfMem)
                {
                    _outOfMemRetry++;
                    // Try again in an other "manner" before rebooting
                    if (_outOfMemRetry > POLL_MAX_RETRY_IF_OOM)
                    {
                        _outOfMem = true;
                        CompactLogManager.Logger.Debug("POLL_MAX_RETRY OutOfMemory");
                        throw ex;
                    }
                    else if (_outOfMemRetry == 1)
                        OUT_OF_MEM_MAX_MESSAGES = MAX_MESSAGES / 2;
                    else if (_outOfMemRetry == 2)
                        OUT_OF_MEM_MAX_MESSAGES = 2;
                    else
                        OUT_OF_MEM_MAX_MESSAGES = 1;
                    SetPollingInterval(POLLING_RECONNECT);
                }
            }
        }

        private void RestartSocketManagement()
        {
            RestartSocketManagement(false);
        }

        private void RestartSocketManagement(bool stopNow)
        {
            SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "RestartSocketManagement(" + stopNow.ToString() + ")");
            // GPRS restarts the data client in place and forces the reconnect interval when that
            // fails; DBB disconnects through DisconnectDataClient.
            if (this.GPRS)
            {
                if (_cancelAll)
                {
                    CompactLogManager.Logger.Debug("_cancelAll");
                    return;
                }
                CompactLogManager.Logger.Debug("Restarting dataclient");
                if (!this._dataclient.Restart())
                {
                    SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "RestartSocketManagement - Restart failed");
                    SetPollingInterval(POLLING_RECONNECT);
                }
            }
            else
                DisconnectDataClient(stopNow);
            SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "RestartSocketManagement DONE");
        }

        private void DisconnectDataClient(bool stopNow)
        {
            SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "DisconnectDataClient(" + stopNow.ToString() + ") - BEGIN");
            // stopNow closes the socket at once under the data client lock; otherwise the request
            // is left in _needDisconnect.
            if (stopNow)
            {
                lock (this._dataclient)
                {
                    if (_cancelAll)
                    {
                        CompactLogManager.Logger.Debug("_cancelAll");
                        return;
                    }
                    this._dataclient.Stop();
                    if (this.GPRS && _cancelAll)
                    {
                        CompactLogManager.Logger.Debug("_cancelAll");
                        return;
                    }
                }
            }
            else
            {
                _needDisconnect = true;
                SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "DisconnectDataClient : _needDisconnect = true");
            }


            if (this.GPRS)
                SetPollingInterval(POLLING_RECONNECT);

            SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "DisconnectDataClient(" + stopNow.ToString() + ") - END");
        }

        private void ErrorsManagement()
        {
        }

        #region polling properties

        private object[] GetUpdateParam()
        {
            object[] updateParam = null;
            // Reports how many bytes of the update file are already on disk, e.g. a 40,000-byte
            // Download.tmp gives {40000, version array}, so the transfer can resume. An error
            // reading it deletes the file and reports 0; null is returned when update checks are
            // off.
            if (_checkUpdates)
            {
                int alreadyReceived = 0;
                try
                {
                    FileInfo fi = new FileInfo(Path.Combine(_FLASH_DIR, "Download.tmp"));
                    if (fi.Exists)
                    {
                        alreadyReceived = (int) fi.Length;
                        CompactLogManager.Logger.Debug("alreadyReceived : " + alreadyReceived);
                    }
                }
                catch (Exception ex)
                {
                    CompactLogManager.Logger.Debug("GetUpdateParam : " + ex.ToString());
                    alreadyReceived = 0;
                    if (File.Exists(Path.Combine(_FLASH_DIR, "Download.tmp")))
                    {
                        CompactLogManager.Logger.Debug("=> delete Download.tmp");
                        try
                        {
                            File.Delete(Path.Combine(_FLASH_DIR, "Download.tmp"));
                        }
                        catch
                        {
                        }
                    }
                }
                updateParam = new object[] { alreadyReceived, _updateVersion };
            }
            return updateParam;
        }

        private void ProcessAnswer(DataMessageList resp, DataMessageList msgs)
        {
            // DEFAULT and SYNCHRONIZE answers, and the categories listed by
            // GetCategoriesToProcess, go to ProcessMessage; MQUEUE answers go to the message-queue
            // path only when NotIn reports them absent from the batch just sent; any other answer
            // is ignored here.
            ArrayList toReturn = GetCategoriesToProcess();
            foreach (DataMessage m in resp)
            {
                if (m.Group == DataMessage.DataMessageGroup.DEFAULT || m.Group == DataMessage.DataMessageGroup.SYNCHRONIZE
                    || toReturn.Contains(m.CategoryName))
                {
                    ProcessMessage(m);
                }
                else if (m.Group == DataMessage.DataMessageGroup.MQUEUE && m.NotIn(msgs))
                {
                    ProcessMQueueMessage(m);
                }
            }
        }

        public ArrayList GetCategoriesToProcess()
        {
            // Built on each call, so custom categories from a newly registered IConnectable apply
            // at once.
            ArrayList list = new ArrayList((ICollection)_fwkCategoriesToProcess);
            list.AddRange((ICollection)GetCustomCategoriesToProcess());
            return list;
        }
        #endregion
        #endregion

        #region PersistenceMgr
        private void RegisterPersistentObject()
        {
            // Registers this instance's persistent fields with the store before RecoverState
            // reloads them.
            _pm.RegisterPersistentObject(this);
        }

        public void RecoverState()
        {
            this._pm.RecoverState(this);
        }

        private void PurgeErrorMessages(PersistenceMgr pm, string dbFileName)
        {
            DbHelper db = null;
            try
            {
                // Purging starts only when the database file is larger than 2000 KB, e.g.
                // 2,500,000 bytes gives 2500. Error_V4 messages in the persisted queue are then
                // written to text files, zipped, and deleted from the database; any other failure
                // is logged and ends the purge, keeping deletions already made.
                double fileSizeKbytes = ((double)(new FileInfo(dbFileName).Length)) / 1000;
                if (fileSizeKbytes > _dbMaxSize)
                {
                    db = new DbHelper(pm.DbHelper);

                    int nbDataMessages = db.NumberOfDataMessages();
                    string msg = "ConnectionMgr - PurgeErrorMessages() - Size of database '" + dbFileName + "' is too big : " + fileSizeKbytes + " KB (" + nbDataMessages + " DataMessages)";
                    CompactLogManager.Logger.Debug(msg);
                    _warnings.Add(GetLogWarningDataMessage(msg));

                    DateTime now = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
                    int logFilePosfix = 0;
                    string logFile = GetLogFileName(now, logFilePosfix);

                    int listId = db.GetPersistedListId(_msgsToSendPersistenceKey);
                    List<int> ids = db.GetPersistedIds(listId);

                    bool errorCategoryVerified = false;

                    int index = 0;
                    // index follows the position among items still in the list: a deleted error
                    // message shifts the rest down, so index grows only for kept items.
                    for (int i = 0; i < ids.Count; i++)
                    {
                        int id = ids[i];
                        DataMessage m = DataMessage.ObjectTableToDataMessage((object[])CompactFormatter.Serializer.Deserialize(new MemoryStream(db.GetPersistedValue(id))));
                        if (m.Category.Name == _errorMsgCategory)
                        {
                            if (!errorCategoryVerified)
                            {
                                msg = "ConnectionMgr - PurgeErrorMessages('Error_V4') must be done";
                                CompactLogManager.Logger.Debug(msg);
                                _warnings.Add(GetLogWarningDataMessage(msg));
                                errorCategoryVerified = true;
                            }
                            // The text is taken from Content[1][0], both levels being object
                            // arrays; any other layout throws and ends the purge.
                            string content = (string)((object[])((object[])m.Content)[1])[0];

                            // The size check comes before each write: a file over 100 KB is zipped
                            // and a new name with the next suffix (_0, _1, ...) is used.
                            if (File.Exists(logFile) && ((double)(new FileInfo(logFile).Length)) / 1000 > _logFileMaxSize)
                            {
                                ZipLogFile(logFile);
                                logFilePosfix++;
                                logFile = GetLogFileName(now, logFilePosfix);
                            }

                            using (StreamWriter sw = new StreamWriter(logFile, true))
                            {
                                sw.WriteLine(content);
                            }

                            DeletePersistedItem(db, id, listId, index);
                        }
                        else
                            index++;
                    }

                    // The last, partly filled file is zipped as well.
                    if (File.Exists(logFile))
                        ZipLogFile(logFile);
                }
            }
            catch (Exception ex)
            {
                CompactLogManager.Logger.Error("ConnectionMgr - PurgeErrorMessages('" + dbFileName + "') ERROR : " + ex.ToString());
            }
        }

        private void DeletePersistedItem(DbHelper db, int id, int eventArrayListId, int index)
        {
            DbCommand transactCmd = null;
            try
            {
                // Each deletion runs in its own transaction; a failure is rolled back and logged
                // without stopping the purge loop.
                transactCmd = db.GetTransactCommand();
                db.DeletePersistedItem(id, index, eventArrayListId, transactCmd);
                db.Commit(transactCmd);
            }
            catch (Exception ex)
            {
                db.Rollback(transactCmd);
                CompactLogManager.Logger.Debug("DeletedPersistedItem ERROR : " + ex.ToString());
            }
        }

        private string GetLogFileName(DateTime date, int i)
        {
            string zipDir = Path.Combine(_FLASH_DIR, "_ErrorLogs");
            FileHelper.CreateDir(zipDir);
            // The directory is created on each call; e.g. suffix 0 gives
            // ERROR_V4_<timestamp>_0.txt under _ErrorLogs.
            return Path.Combine(zipDir, _logFile.Replace(".txt", "_" + date.ToString(_dateTimePattern) + "_" + i + ".txt"));
        }

        private static void ZipLogFile(string logFile)
        {
            try
            {
                // The zip is created beside the text file, moved to the logger's to-send
                // directory, and the text file is deleted; any failure becomes an
                // ApplicationException that ends the purge.
                string zipFile = logFile.Replace(".txt", ".zip");
                Zipper.CompressFile(logFile, zipFile);
                FileHelper.MoveFileToDir(zipFile, Logger.GetLogger().ToSendDir);
                File.Delete(logFile);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("ZipLogFile('" + logFile + "') ERROR : " + ex.ToString());
            }
        }
        #endregion

        public void EnableCheckUpdates(IUpdatable up)
        {
            _updatable = up;
            ModuleVersion mv = up.GetCurrentVersion();
            // The version is read once here; it goes with every update request while checks are
            // on.
            _updateVersion = new object[] { up.GetGroup(), up.GetName(), mv.Major, mv.Minor, mv.Build };
            _checkUpdates = true;
        }

        public void DisableCheckUpdates()
        {
            _checkUpdates = false;
        }

        protected TelephonyManager _telephonyManager = null;
        private bool _isInRoaming;
        private void CheckRoaming()
        {
            // Raises RoamingStateChanged only when the state differs from the last one recorded.
            if (this._telephonyManager.IsNetworkRoaming != this.IsInRoaming)
            {
                IsInRoaming = this._telephonyManager.IsNetworkRoaming;
                this.OnRoamingStateChanged(IsInRoaming);
            }

        }
        private void InitTelephonyStateListening()
        {
            this._telephonyManager = (TelephonyManager)CompactUtilities.Utility.GetUIContext().GetSystemService("phone");

            ConMgrPhoneStateListener conMgrPhoneState = new ConMgrPhoneStateListener();
            // Service state and cell location changes re-check roaming; data connection changes
            // are only logged.
            this._telephonyManager.Listen(conMgrPhoneState, PhoneStateListenerFlags.CellLocation | PhoneStateListenerFlags.DataConnectionState | PhoneStateListenerFlags.ServiceState);

            _isInRoaming = this._telephonyManager.IsNetworkRoaming;
        }

        #region Synchronization
        public void EnableSynchronization(ISynchronizable sync)
        {
            // The status timer starts right away, so synchro changes are checked from now on,
            // every 500 ms.
            _synchronizable = sync;
            _trCheckSynchroStatus = ThreadHelper.CreateTimer(trCheckSynchroStatus_Elapsed, _checkSynchroStatusInterval, "trCheckSynchroStatus_Elapsed");
            StartCheckSynchroStatusTimer();
        }

        public void SynchronizationEnabled(string synchroName)
        {
            if (Synchronizable)
            {
                SynchroClientStatusExtended synchroStatus = _synchroStatusList.GetItem(synchroName);
                if (synchroStatus == null)
                {
                    CompactLogManager.Logger.Debug("ConnectionMgr - SynchronizationEnabled('" + synchroName + "') ERROR : syncCode not found for this synchroName!");
                    return;
                }

                // Status is refreshed first; arguments are checked only when the status did not
                // change (short-circuit). A change on an enabled synchro marks it asked and
                // requests an immediate poll.
                if ((CheckSynchroStatus(synchroStatus) || CheckSynchroArgs(synchroStatus, true)) && ForceSynchro(synchroStatus))
                    SendMessageNow();
            }
            else
                CompactLogManager.Logger.Error("ConnectionMgr - SynchronizationEnabled() ERROR : Not synchronizable!");
        }

        public void SynchronizationDisabled(string synchroName)
        {
            if (Synchronizable)
            {
                // Marks this synchro's queued DB synchro messages to be synchronised again, then
                // drops its pending Synchronize requests.
                SetDbSynchroMsgToToSync(synchroName);
                RemoveSynchronizeMsg(synchroName);
                return;
            }
            else
                CompactLogManager.Logger.Error("ConnectionMgr - SynchronizationDisabled() ERROR : Not synchronizable!");
        }   

        private void StartCheckSynchroStatusTimer()
        {
            // Without ISynchronizable, only an error is logged and the timer stays stopped.
            if (Synchronizable)
                _trCheckSynchroStatus.StartDelayed();
            else
                CompactLogManager.Logger.Error("ConnectionMgr - StartCheckSynchroStatusTimer() ERROR : Not synchronizable!");
        }

        private void StopCheckSynchroStatusTimer()
        {
            if (_trCheckSynchroStatus != null)
            {
                _trCheckSynchroStatus.Stop();
                CompactLogManager.Logger.Debug("ConMgr - CheckSynchroStatus timer stopped");
            }
        }

        private void trCheckSynchroStatus_Elapsed(object state)
        {
            if (Synchronizable)
                CheckSynchroStatus();
            else
                CompactLogManager.Logger.Error("ConnectionMgr - trCheckSynchroStatus_Elapsed() ERROR : Not synchronizable!");
        }

        private bool CheckSynchroStatusForPoll()
        {
            if (Synchronizable)
            {
                // The poll path updates the cached list and arguments, unlike the timer path,
                // which only compares. The return value also includes requests made before this
                // call.
                lock (_checkSynchro)
                {
                    bool changed = CheckSynchroStatusList(true);
                    bool changedArgs = CheckSynchroArgs(true);
                    if (changed || changedArgs)
                        _needSynchroStatus = true;
                }
            }
            else
                CompactLogManager.Logger.Error("ConnectionMgr - CheckSynchroStatusForPoll() ERROR : Not synchronizable!");
            return _needSynchroStatus;
        }

        private void CheckSynchroStatus()
        {
            // If event already raised and resynch forced
            if (!_needSynchroStatus)
            {
                lock (_checkSynchro)
                {
                    if (CheckSynchroStatusList(false) || CheckSynchroArgs(false))
                    {
                        _needSynchroStatus = true;
                        SendMessageNow();
                    }
                }
            }
        }

        private bool CheckSynchroStatusList(bool needUpdate)
        {
            bool ret = false;
            if (Synchronizable)
            {
                // Update stores the new values and reports a change; CheckChanges only reports
                // one.
                if (needUpdate)
                {
                    ret = _synchroStatusList.Update(_synchronizable.GetSynchroStatusList());
                }
                else
                {
                    ret = _synchroStatusList.CheckChanges(_synchronizable.GetSynchroStatusList());
                }
            }
            else
            {
                CompactLogManager.Logger.Error("ConnectionMgr - CheckSynchroStatusList(" + needUpdate.ToString() + ") ERROR : Not synchronizable!");
            }
            return ret;
        }

        private bool CheckSynchroStatus(SynchroClientStatusExtended syncStatus)
        {
            bool ret = false;
            if (Synchronizable)
            {
                // Refreshes one synchro from the host's status for its name and reports whether it
                // changed.
                ret = syncStatus.Update(_synchronizable.GetSynchroStatus(syncStatus.SyncName));
            }
            else
            {
                CompactLogManager.Logger.Error("ConnectionMgr - CheckSynchroStatus() ERROR : Not synchronizable!");
            }
            return ret;
        }

        private bool CheckSynchroArgs(bool needUpdate)
        {
            bool ret = false;
            if (Synchronizable)
            {
                lock (_synchroStatusList.SyncRoot)
                {
                    foreach (SynchroClientStatusExtended synchroStatus in _synchroStatusList)
                    {
                        // With needUpdate the walk stops at the first synchro whose arguments
                        // changed; the others are compared on a later poll.
                        ret = CheckSynchroArgs(synchroStatus, needUpdate);
                        if (ret && needUpdate)
                            break;
                    }
                }
            }
            else
            {
                CompactLogManager.Logger.Error("ConnectionMgr - CheckSynchroArgs(" + needUpdate.ToString() + ") ERROR : Not synchronizable!");
            }
            return ret;
        }

        private bool CheckSynchroArgs(SynchroClientStatusExtended syncStatus, bool needUpdate)
        {
            bool ret = false;
            // A disabled synchro has its arguments cleared and reports no change. A null parameter
            // array counts as empty; a difference is stored only with needUpdate, but is reported
            // either way.
            if (syncStatus.Enabled)
            {
                object[] synchroParameters = _synchronizable.GetSynchroParameters(syncStatus.SyncName);
                if (synchroParameters == null)
                    synchroParameters = new object[0];
                if (!syncStatus.ArgsEquals(synchroParameters))
                {
                    if (needUpdate)
                    {
                        syncStatus.Args = synchroParameters;
                        ret = true;
                    }
                    else
                        ret = true;
                }
            }
            else
            {
                syncStatus.Args = new object[] { };
            }
            return ret;
        }

        public bool ForceSynchronize()
        {
            return ForceSynchronize(false);
        }

        public bool ForceSynchronize(bool asked)
        {
            bool ret = false;
            if (Synchronizable)
            {
                lock (_synchroStatusList.SyncRoot)
                {
                    // Marks every enabled synchro as asked and, if any was marked, requests an
                    // immediate poll; asked = true (server command) also logs the disabled ones.
                    foreach (SynchroClientStatusExtended synchroStatus in _synchroStatusList)
                    {
                        if (ForceSynchro(synchroStatus, asked))
                            ret = true;
                    }
                    if (ret)
                        SendMessageNow();
                }
            }
            else
            {
                CompactLogManager.Logger.Error("ConnectionMgr - ForceSynchronize(" + asked.ToString() + ") ERROR : Not synchronizable!");
            }
            return ret;
        }

        private bool ForceSynchronize(byte syncCode)
        {
            return ForceSynchronize(syncCode, false);
        }

        private bool ForceSynchronize(byte syncCode, bool asked)
        {
            bool ret = false;
            if (Synchronizable)
            {
                // An unknown code is logged and returns false.
                SynchroClientStatusExtended synchroStatus = _synchroStatusList.GetItem(syncCode);
                if (synchroStatus == null)
                    CompactLogManager.Logger.Debug("ConnectionMgr - ForceSynchronize('" + Convert.ToChar(syncCode) + "') ERROR : syncCode not found!");
                else
                    ret = ForceSynchro(synchroStatus, asked);
            }
            else
            {
                CompactLogManager.Logger.Error("ConnectionMgr - ForceSynchronize('" + Convert.ToChar(syncCode) + "', " + asked.ToString() + ") ERROR : Not synchronizable!");
            }
            return ret;
        }

        private bool ForceSynchro(SynchroClientStatusExtended syncStatus)
        {
            return ForceSynchro(syncStatus, false);
        }

        private bool ForceSynchro(SynchroClientStatusExtended syncStatus, bool asked)
        {
            bool ret = false;
            if (Synchronizable)
            {
                // Only enabled synchros are marked; Poll turns the mark into a Synchronize message
                // at the next authenticated poll.
                if (syncStatus.Enabled)
                {
                    syncStatus.SynchronizeAsked = true;
                    ret = true;
                }
                else if (asked)
                    CompactLogManager.Logger.Error("ConnectionMgr - ForceSynchro('" + Convert.ToChar(syncStatus.SyncCode) + "') INFO : this synchro is disabled.");
            }
            else
            {
                CompactLogManager.Logger.Error("ConnectionMgr - ForceSynchro('" + Convert.ToChar(syncStatus.SyncCode) + "', " + asked.ToString() + ") ERROR : Not synchronizable!");
            }
            return ret;
        }
        #endregion

        public void EnableConnection(IConnectable con)
        {
            // The host's id replaces the device id from then on, and the command handlers stop
            // reporting "not Connectable".
            _connectable = con;
            _deviceId = _connectable.GetId();
        }

        private string[] GetCustomCategoriesToProcess()
        {
            // Without IConnectable: no custom categories, not authenticated (so only allowed
            // categories are sent), and no custom arguments.
            if (!this.Connectable)
                return new string[0];
            else
                return _connectable.GetCustomCategoriesToProcessBase();
        }

        private bool IsAuthenticated()
        {
            if (!this.Connectable)
                return false;
            else
                return _connectable.IsAuthenticated();
        }

        private object[] GetCustomArgs()
        {
            if (!this.Connectable)
                return null;
            else
                return _connectable.GetCustomArgs();
        }

        public void AuthenticationChanged()
        {
            // After a login every enabled synchro is marked and an immediate poll is requested.
            if (this.IsAuthenticated())
            {
                if (Synchronizable)
                    ForceSynchronize(false);
            }
        }


        // only works with a capable and connected Dbb device
        public void OnCmdClientDbbPhoneMissedCallEvent(string number)
        {
            OnDbbPhoneMissedCall(number);
        }

        public void OnCmdClientDbbPhoneStatusChangedEvent(DbbPhoneStatus ps, string number)
        {
            OnDbbPhoneStatusChanged(ps, number);
        }

        public int[] DbbPhoneGetVolumes()
        {
            return null;
        } // DbbPhoneGetVolumes()

        public bool SetVolumes(int gainVol, int microVol, int speakerVol)
        {
            return false;
        } // SetVolumes()

        public bool DbbPhoneHangup()
        {
            return false;
        } // DbbPhoneHangup()

        public bool DbbPhonePlayDTMFTone(string tone)
        {
            return false;
        } // DbbPhonePlayDTMFTone()

        public bool DbbPhoneAnswer()
        {
            return false;
        } // DbbPhoneAnswer()

        public string DbbPhoneDial(string number)
        {
            return "NOK";
        } // DbbPhoneDial()

        public bool DbbPhoneAllow(string number)
        {
            return false;
        } // DbbPhoneAllow()

        public ArrayList DbbPhoneGetContacts()
        {
            return null;
        } // DbbPhoneGetContacts()

        public string DbbPhoneCallRepertory(int index)
        {
            return "NOK";
        } // DbbPhoneCallRepertory()

        private void OnCanInfoChangedEvent(CanInfo canInfo)
        {
            // Routes CAN changes into the persisted property, which writes only on change.
            this.PersistedCanInfo = canInfo;
        }

        public void ResetCanInfo()
        {
        }

        #region messages managment (for test)
        public bool FirstMessageIsVersionInfo()
        {
            // Test helpers that read the live persisted queue through CMTools.
            return CMTools.FirstMessageIsVersionInfo(_versionInfoMsgCategory, MsgsToSend);
        }

        public bool RemainMessages(string[] categories)
        {
            return CMTools.RemainMessages(categories, MsgsToSend);
        }

        public int RemainingNbMessages(string[] categories)
        {
            return CMTools.RemainingNbMessages(categories, MsgsToSend);
        }
        #endregion

        #region utilitarian

        private string GetErrorMsg(Exception ex)
        {
            // Exactly ApplicationException or TimeoutException logs only the message; any other
            // type logs the full text with its stack trace.
            string trc = ex.ToString();
            Type exType = ex.GetType();
            if (exType == typeof(ApplicationException) || exType == typeof(TimeoutException))
                trc = ex.Message;
            return trc;
        }

        private void SendClockSynch()
        {
            SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "SendClockSynch");

            // A one-message exchange outside the queue; the answer is handled at once by
            // ProcessAnswer, and exceptions reach the caller.
            DataMessageList msgs = new DataMessageList();
            msgs.Add(GetClockSynchDataMsg());

            DataMessageList resp = SendMessages(DeviceId, msgs);
            ProcessAnswer(resp, msgs);

            SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "SendClockSynch DONE");
        }

        private DataMessage GetClockSynchDataMsg()
        {
            // on doit recevoir le decalage en reponse
            return new DataMessage(_clockSynchMsgCategory, true, false, true);
        }

        private DataMessage GetLogCommandDataMessage(string log)
        {
          // ASCII encoding turns characters outside 7-bit ASCII into '?'.
          return this.GetLogCommandDataMessage(System.Text.Encoding.ASCII.GetBytes(log));
        }
        
        public DataMessage GetLogCommandDataMessage(byte[] contentToLog)
        {
          return new DataMessage("LogCommand", (object)contentToLog, false);
        }

        public DataMessage GetLogWarningDataMessage(string log)
        {
            object[] content = { Encoding.ASCII.GetBytes(log) };
            // Built as an acknowledgement message carrying the device id. During the constructor,
            // _deviceId is still empty, so purge warnings carry Utility.GetDeviceID.
            return DataMessage.GetAckDataMsg(DeviceId, "LogWarning", content, false, false);
        }

        private bool CanReconnect()
        {
            return true;
        }
        #endregion

        #region Nested types

        /// <summary>
        /// Call states carried by the DbbPhoneStatusChanged event.
        /// </summary>
        public enum DbbPhoneStatus
        {
            RECEIVING,
            CALLING,
            IN_CALL,
            NONE
        }

        /// <summary>
        /// Both exception types prefix the message with a line break and "ConnectionMgr - ".
        /// </summary>
        public class ConnectionMgrException : Exception
        {
            public ConnectionMgrException() { }
            public ConnectionMgrException(string message)
                : base("\r\nConnectionMgr - " + message) { }
            public ConnectionMgrException(string message, Exception ex)
                : base("\r\nConnectionMgr - " + message, ex) { }
        }

        /// <summary>
        /// Thrown when releasing a ThreadMutex fails in Connect or Poll; Poll logs it.
        /// </summary>
        public class ConnectionMgrMutexException : Exception
        {
            public ConnectionMgrMutexException() { }
            public ConnectionMgrMutexException(string message)
                : base("\r\nConnectionMgr - " + message) { }
            public ConnectionMgrMutexException(string message, Exception ex)
                : base("\r\nConnectionMgr - " + message, ex) { }
        }

        #endregion

		// Statics
        private static DateTime _startedDate = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
        /// <summary>
        /// Captured at type initialisation; the connect loop measures uptime from it.
        /// </summary>
        private static int _startedTickCount = Environment.TickCount;
        private static ConnectionMgr _conMgr = null;

        /// <summary>
        /// Android phone state callbacks; they reach the instance through the static accessor,
        /// which throws until the instance has been stored.
        /// </summary>
        private class ConMgrPhoneStateListener : Android.Telephony.PhoneStateListener
        {
            public override void OnServiceStateChanged(Android.Telephony.ServiceState serviceState)
            {
                CompactLogManager.Logger.Debug("Telephony State changed: " + serviceState);
                ConnectionMgr.GetConnectionMgr().CheckRoaming();
                base.OnServiceStateChanged(serviceState);
            }

            public override void OnCellLocationChanged(Android.Telephony.CellLocation location)
            {
                CompactLogManager.Logger.Debug("Telephony CellLocation changed: " + location);
                ConnectionMgr.GetConnectionMgr().CheckRoaming();
                base.OnCellLocationChanged(location);
            }

            public override void OnDataConnectionStateChanged(Android.Telephony.DataConnectionStatus state, Android.Telephony.NetworkType networkType)
            {
                CompactLogManager.Logger.Debug("Telephony ConnectionState changed: " + state + " on network " + networkType);
                base.OnDataConnectionStateChanged(state, networkType);
            }
        }
    }
}
