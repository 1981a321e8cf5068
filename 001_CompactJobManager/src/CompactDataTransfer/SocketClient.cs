/*
 * Implements a TCP request/response client that subclasses specialise. Start resolves the server
 * (IP literal, then DNS, then the fallback IP), builds the endpoint and calls StartSocket, which
 * connects on a timeout-bounded thread. RequestResponse sends bytes, starts a receive thread and
 * polls the shared _state until a subclass hook clears mustContinue. Worker threads report
 * failures through _curEx under _curExSync instead of throwing, and the waiting loops poll that
 * field. Socket handles captured at the start of each operation make a late failure close only the
 * socket it belongs to. Connect and disconnect notifications fire on the thread pool whenever
 * IsConnected actually changes.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using CompactUtilities;
using CompactThreadHandler;
using CompactLogManager;
using CompactWaitTimeout;
using CompactRebootManager;

namespace CompactDataTransfer
{
    /// <summary>
    /// Subclasses define the wire format: ReadCallback drives the DATA receive loop,
    /// OnReceivedBytes consumes each chunk for other client types, and the abstract hooks at the
    /// end set send chunk sizes, receive timeouts and reply validity.
    /// </summary>
    public abstract class SocketClient
    {
        /// <summary>
        /// DATA clients take a separate path: after connecting, a dedicated receive loop runs, and
        /// RequestResponse waits with Receiving instead of Receive.
        /// </summary>
        protected enum ClientType
        {
            NA = 0,
            DATA,
            GPS,
            CMD
        }

        protected const string _INSTALL_DIR = "\\Program Files";
        /// <summary>
        /// The constructor overwrites this value with its flash_dir argument.
        /// </summary>
        protected string _FLASH_DIR = "\\SD Card";

        protected string _server = String.Empty;
        protected string _serverip = String.Empty;
        private DummyAsyncResult _asyncResult;
        protected System.Net.Sockets.Socket _client;
        protected IPEndPoint _remoteEP;
        protected int _port;
        protected ProtocolType _protocolType = ProtocolType.Tcp;
        protected bool _connected = false;
        protected SocketClient.ClientType _clientType;

        protected byte[] _dataToSend = new byte[0];
        /// <summary>
        /// Shared by RequestResponse and the receive threads, and replaced with the caller's state
        /// on each request; mustContinue on it signals that the reply is still incomplete.
        /// </summary>
        protected StateObject _state = new StateObject();

        /// <summary>
        /// The pending error from any worker thread, or null when none is pending; loops poll it
        /// and CheckCurEx rethrows it.
        /// </summary>
        protected Exception _curEx;
        protected object _curExSync = new object();

		/// <summary>
		/// ReceiveBytes sets this once each blocking Receive returns or fails; Receive polls it to
		/// know the read finished.
		/// </summary>
		private bool _receiveBytesDone = false;
		/// <summary>
		/// Whenever this is true, Receiving resets its loop counter, so the timeout restarts while
		/// data keeps arriving.
		/// </summary>
		protected bool _receivingBytesDone = false;

        /// <summary>
        /// Once set by the reboot event, DoReceiveThread leaves its loop at the next iteration.
        /// </summary>
        protected bool _rebooting = false;

        protected SocketClient(
            string server,
            string serverip,
            int port,
            ProtocolType protocolType,
            ClientType clientType,
            string flash_dir)
        {
            this._server = server;
            this._serverip = serverip;
            this._port = port;
            this._protocolType = protocolType;
            this._clientType = clientType;

            // Subscribes this instance to the reboot manager so that a pending reboot stops the
            // DATA receive loop.
            RebootMgr.GetRebootMgr().RebootNotifier += new CompactNotifyManager.Notifier(OnRebootEvent);
            _FLASH_DIR = flash_dir;
        }


        protected SocketClient(
            string server,
            string serverip,
            int port,
            ClientType clientType,
            string flash_dir)
            : this(server, serverip, port, ProtocolType.Tcp, clientType, flash_dir)
        {
        }

        public string Server { get { return _server; } }
        public string ServerIp { get { return _serverip; } }
        public int Port { get { return _port; } }

        private bool IsConnected
        {
            get
            {
                return _connected;
            }
            set
            {
                // Notifies only on a real change, so repeated Stop calls raise one disconnect;
                // handlers run on the thread pool, so the thread that changed the state is not
                // blocked by them.
                if (_connected != value)
                {
                    _connected = value;
                    if (_connected)
                    {
                        ThreadHelper.PutInThreadPool(
                            new MethodCall(OnConnectThread),
                            null,
                            "OnConnectThread");
                    }
                    else
                    {
                        ThreadHelper.PutInThreadPool(
                            new MethodCall(OnDisconnectThread),
                            null,
                            "OnDisconnectThread");
                    }
                }
            }
        }

        public bool Connected
        {
            get
            {
                return IsConnected;
            }
        }

        #region ConnectNotifier

        public event ConnectEventHandler ConnectNotifier;

        protected virtual void OnConnect()
        {
            if (ConnectNotifier != null)
            {
                ConnectNotifier();
            }
        }

        protected virtual void OnConnectThread(object state)
        {
            OnConnect();
        }
        
        #endregion

        #region DisconnectNotifier

        public event DisconnectEventHandler DisconnectNotifier;

        protected virtual void OnDisconnect()
        {
            if (DisconnectNotifier != null)
            {
                DisconnectNotifier();
            }
        }

        protected virtual void OnDisconnectThread(object state)
        {
            OnDisconnect();
        }
        
        #endregion

        #region Reboot
        void OnRebootEvent(object obj)
        {
            SpecificLogger.Debug(SpecificLogger.Type.Reboot, "SocketClient - OnRebootEvent - BEGIN");
            _rebooting = true;

            SpecificLogger.Debug(SpecificLogger.Type.Reboot, "SocketClient - OnRebootEvent - END");
        }
        #endregion Reboot

        #region Start
        public bool Start()
        {
            bool ret = false;
            try
            {
                IPAddress ipAddress = null;
                try
                {
                    ipAddress = IPAddress.Parse(_server);
                }
                catch (Exception ex)
                {
                    if (ex.GetType() == typeof(FormatException))
                    {
                        try
                        {
                            IPHostEntry ipHostInfo = Dns.GetHostEntry(_server);
                            // Takes only the first resolved address; any others are ignored.
                            ipAddress = ipHostInfo.AddressList[0];
                        }
                        catch (Exception ex2)
                        {
                            Logger.Debug(
                                "No such host is known" + " : "
                                + (ex2 is SocketException ? GetErrorMsg(ex2) : ex2.ToString()));
                            // If DNS fails and _serverip is empty, ipAddress stays null, the
                            // IPEndPoint constructor throws ArgumentNullException, and the outer
                            // catch marks the client disconnected.
                            if (this._serverip != string.Empty)
                            {
                                Logger.Debug("Try server IP : " + this._serverip);
                                ipAddress = IPAddress.Parse(this._serverip);
                            }
                        }
                    }
                    else
                    {
                        // Parse errors other than FormatException go to the outer catch and are
                        // logged there.
                        throw;
                    }
                }
                _remoteEP = new IPEndPoint(ipAddress, _port);

                // Closes the old connected socket without raising a disconnect, so if the new
                // socket connects IsConnected stays true and listeners see no disconnect/connect
                // pair.
                if (_client != null
                    && _client.Connected)
                {
                    Logger.Debug("SocketClient - Start() - Stop previous socket");
                    Stop(_client.Handle, false);
                }

                ret = StartSocket();
            }
            catch (Exception ex)
            {
                Logger.Debug("SocketClient (" + ToString() + ") - Start : " + GetErrorMsg(ex));
                SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "SocketClient - Start ERROR - IsConnected = false");
                this.IsConnected = false;
                SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "SocketClient - Start ERROR - IsConnected = false DONE");
            }
            return ret;
        }

        /// <summary>
        /// Unlike Start, this closes the socket with a disconnect notification first, so a
        /// successful reconnect raises ConnectNotifier again.
        /// </summary>
        public bool Restart()
        {
            bool needDisconnect = true;

            SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "SocketClient - Restart");
            Stop(needDisconnect);
            return StartSocket(true);
        }
        #endregion Start

        #region StartSocket
        private bool StartSocket()
        {
            return StartSocket(false);
        }
        /// <summary>
        /// Replaces _client with a new socket and keeps its handle, so that on failure only this
        /// socket is stopped and not one created later.
        /// </summary>
        private bool StartSocket(bool restarting)
        {
            IntPtr handle = IntPtr.Zero;
            try
            {
                SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager,
                    "SocketClient - StartSocket(" + restarting.ToString() + ")");
                _client = new Socket(
                    AddressFamily.InterNetwork,
                    SocketType.Stream,
                    ProtocolType.Tcp);
                handle = _client.Handle;

                // Clears any earlier error; otherwise CheckCurEx below would rethrow a stale
                // failure from a previous attempt.
                ResetCurEx();

                // Connect runs on a separate thread bounded by this Waiter; if it does not finish
                // in time, the attempt is abandoned as "Connect Timeout".
                Waiter waiter = new Waiter(30);
                if (!waiter.Execute(
                    ThreadHelper.GetTimeoutThread(
                    new MethodCall(Connect),
                    "Connect")))
                {
                    throw new ApplicationException("Connect Timeout");
                }
                // Connect does not throw; it records failures in _curEx, so they surface here and
                // reach the catch below.
                CheckCurEx();

                OnStartSocket();
                Logger.Debug(
                    "SocketClient (" + ToString() + ") - "
                    + (restarting ? "Restarted" : "Started"));

                // Raises ConnectNotifier on the thread pool only if the client was not connected
                // before.
                IsConnected = true;
            }
            catch (Exception ex)
            {
                Logger.Debug(
                    "SocketClient (" + ToString() + ") - "
                    + (restarting ? "Restart" : "Start")
                    + " : " + GetErrorMsg(ex));
                // Closes this attempt's socket and, if the client was connected, marks it
                // disconnected, so the return below reports false.
                Stop(handle);
            }
            return IsConnected;
        }
        #endregion StartSocket

        #region OnStartSocket
        public event SocketStartedEventHandler SocketStartedNotifier;

        private void OnStartSocket()
        {
            SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "SocketClient - OnStartSocket");
            // Only DATA clients get a background reader; other types read only inside
            // RequestResponse.
            if (_clientType == ClientType.DATA)
            {
                DataStateObject state = new DataStateObject();
                state.workSocket = _client;

                ThreadHelper.StartThread(
                    new MethodCall(DoReceiveThread),
                    state,
                    "DoReceiveThread)");
            }

            if (SocketStartedNotifier != null)
            {
                SocketStartedNotifier();
            }
        }

        #region DoReceive
        private void DoReceiveThread(object parameters)
        {
            try
            {
                DataStateObject state = (DataStateObject)parameters;
                BeginReceive(state);

                DummyAsyncResult ar = new DummyAsyncResult(state);

                CheckWaitObject checkWait = new CheckWaitObject(60);
                // Runs while no error is pending and _client is still the same connected socket;
                // after a restart replaces _client, the handle differs and this old loop ends.
                while (_curEx == null
                    && _client != null
                    && _client.Handle == state.workSocket.Handle
                    && _client.Connected)
                {
                    if (_rebooting)
                    {
                        Logger.Debug("DoReceiveThread : _rebooting");
                        return;
                    }

                    // Each iteration hands the same DummyAsyncResult wrapping the DataStateObject
                    // to the subclass, which reads and handles incoming data.
                    ReadCallback(ar);

                    Utility.CheckWait("SocketClient - DoReceiveThread", checkWait);
                }

                if (_curEx != null)
                {
                    SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager,
                        "SocketClient - DoReceiveThread : thread abandoned _curEx not null"
                        + (
                            _curEx.GetType() == typeof(ThreadAbortException)
                                ? " (ThreadAborted)"
                                : (
                                    (_curEx.GetType() == typeof(SocketException)
                                        && ((SocketException)_curEx).ErrorCode == 10004)
                                        ? " (WSACancelBlockingCall)"
                                        : string.Empty)));
                }
            }
            catch (ThreadAbortException)
            {
                Logger.Debug("DoReceiveThread : thread aborted.");
            }
            catch (Exception ex)
            {
                // Any other failure is rethrown as an ApplicationException on this worker thread.
                throw new ApplicationException("DoReceiveThread ERROR : " + ex.ToString());
            }
        }

        private void BeginReceive(DataStateObject state)
        {
        }

        /// <summary>
        /// Blocks until data arrives and reads up to 4096 bytes into the start of the state's
        /// buffer, so the buffer must hold at least 4096 bytes. The result is the byte count, which
        /// is 0 when the peer closed the connection gracefully.
        /// </summary>
        protected int EndReceive(IAsyncResult ar)
        {
			DataStateObject state = (DataStateObject)ar.AsyncState;
			return	state.workSocket.Receive(
						state.buffer,
						0,
						4096,
						SocketFlags.None
						);
        }

        /// <summary>
        /// Puts a fresh DataStateObject bound to the same socket into the result, so the next
        /// ReadCallback starts with empty state; ar must be a DummyAsyncResult or the cast throws.
        /// </summary>
        protected void RestartReadingBytes(IAsyncResult ar)
        {
            DataStateObject state = new DataStateObject();
            state.workSocket = ((DataStateObject)ar.AsyncState).workSocket;
			((DummyAsyncResult)ar).AsyncState = state;
            ContinueReadingBytes(state);
        }

        protected void ContinueReadingBytes(DataStateObject dataState)
        {
            BeginReceive(dataState);
        }
        #endregion DoReceive

        private void Connect(object parameters)
        {
            IntPtr handle = IntPtr.Zero;
            try
            {
                // Locks the socket and the endpoint while connecting, so other code locking the
                // same objects waits for the connection attempt.
                lock (_client)
                {
                    handle = _client.Handle;
                    lock (_remoteEP)
                    {
                        _client.Connect(_remoteEP);
                        Logger.Debug(
                            "SocketClient (" + ToString() + ") - Socket connected to : "
                            + _client.RemoteEndPoint.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Debug("SocketClient (" + ToString() + ") - Connect : " + GetErrorMsg(ex));
                // Closes only the socket this attempt used, then records the error for
                // StartSocket's CheckCurEx.
                Stop(handle);
                SetCurEx(ex);
            }
        }
        #endregion Start

        /// <summary>
        /// Blocks the caller until the receive side clears mustContinue, an error is recorded, or
        /// the socket changes or drops. On any failure the socket is closed through OnError and the
        /// exception propagates to the caller.
        /// </summary>
        protected StateObject RequestResponse(byte[] data, StateObject state)
        {
            IntPtr handle = IntPtr.Zero;
            try
            {
                handle = _client.Handle;
                if (!_client.Connected
                    || !_connected)
                {
                    // GetErrorMsg reports error code 10057 as "Socket not connected".
                    throw new SocketException(10057);
                }

                // The receive threads fill this shared state. The wait loop runs only while
                // mustContinue is true, so the caller must pass a state with it set.
                _state = state;
                ResetCurEx();
                // Reset so that Receiving does not restart its timeout because of a flag left over
                // from an earlier request.
                _receivingBytesDone = false;

                Send(data);
                // Send swallows its own exceptions after recording them, so this rethrows them
                // here before any receive thread starts.
                CheckCurEx();

				if (_clientType == ClientType.DATA)
				{
					// DATA replies are read by DoReceiveThread; Receiving only enforces the
					// timeout and reports errors.
					ThreadHelper.PutInThreadPool(new MethodCall(ReceivingThread), null, "ReceivingThread");
				}
				else
				{
					ThreadHelper.PutInThreadPool(new MethodCall(ReceiveThread), null, "ReceiveThread");
				}

                bool beginWithWait = true;

                int maxChecking = 1000;
                CheckWaitObject checkWait = new CheckWaitObject(maxChecking);
                int nbLoops = 0;
                // Polls at most 3600 times, sleeping with 1000 each time; the first sleep is made
                // before the first check.
                while (_curEx == null
                    && _client != null
                    && handle == _client.Handle 
                    && _client.Connected
                    && _state != null
                    && _state.mustContinue
                    && nbLoops++ < 3600)
                {
                    Utility.Sleep("SocketClient - RequestResponse", maxChecking, beginWithWait);
                    beginWithWait = false;
                    Utility.CheckWait("SocketClient - RequestResponse", checkWait);
                }
                
                CheckCurEx(true);
                if (_client == null)
                {
                    throw new ApplicationException("Client null");
                }
                if (handle != _client.Handle)
                {
                    throw new ApplicationException("Client Handle changed");
                }
                if (!_client.Connected)
                {
                    throw new SocketException(10057);
                }
                if (_state == null)
                {
                    throw new ApplicationException("State null");
                }
                // The loop ended only because the poll limit ran out while the reply was still
                // incomplete.
                if (_state.mustContinue)
                {
                    throw new ApplicationException("Timeout");
                }

                CheckCurEx();

                return _state;
            }
            catch (Exception ex)
            {
                Logger.Debug("SocketClient (" + ToString() + ") - RequestResponse : " + GetErrorMsg(ex));
                OnError(ex, handle);
                throw;
            }
        }

        private void Send(byte[] data)
        {
            _dataToSend = data;
            Send();
        }
        /// <summary>
        /// Sends in chunks sized by the subclass. For example, with 10,000 bytes and an allowance
        /// of 4096 each time, three sends of 4096, 4096 and 1808 bytes are made. Empty data sends
        /// nothing.
        /// </summary>
        private void Send()
        {
            IntPtr handle = IntPtr.Zero;
            try
            {
                int totalSent = 0;
                handle = _client.Handle;
                if (_clientType == ClientType.DATA)
                {
                    Logger.Debug("To Send " + _dataToSend.Length);
                }
                CheckWaitObject checkWait = new CheckWaitObject(60, 500);
                while (totalSent < _dataToSend.Length)
                {
                    int bytesAvailableForSend = GetBytesAvailableForSend();
                    // A zero allowance would loop forever, so it aborts the send instead.
                    if (bytesAvailableForSend == 0)
                    {
                        throw new ApplicationException("No bytes available for sending");
                    }
                    if (_clientType == ClientType.DATA)
                    {
                        Logger.Trace("Send - go");
                    }
                    int sent = _client.Send(
                            _dataToSend,
                            totalSent,
                            Math.Min(bytesAvailableForSend, _dataToSend.Length - totalSent),
                            SocketFlags.None);
                    if (_clientType == ClientType.DATA)
                    {
                        Logger.Trace("Send - done " + sent);
                    }
                    totalSent += sent;
                    // The allowance is cleared after each chunk, and the subclass is told the
                    // count actually sent, which can be less than requested.
                    ClearBytesAvailableForSend();
                    CheckBytesSentAndReceived(sent);
                    if (_clientType == ClientType.DATA)
                    {
                        Logger.Trace("Sent : " + totalSent);
                    }
                    Utility.CheckWait("SocketClient - Send", checkWait);
                }
            }
            catch (Exception ex)
            {
                Logger.Debug("SocketClient (" + ToString() + ") - Send : " + GetErrorMsg(ex));
                // Closes the socket and records the error without rethrowing; RequestResponse
                // picks it up through CheckCurEx.
                OnError(ex, handle);
            }
        }

        private void ReceiveThread(object o)
        {
            Receive();
        }
        /// <summary>
        /// Reads a non-DATA reply chunk by chunk: each blocking read runs on a pool thread while
        /// this method polls _receiveBytesDone. For example, a GetReceiveBytesTimeout of 30 allows
        /// 60 polls of 500 per read. Every chunk goes to OnReceivedBytes until it clears
        /// mustContinue or a read returns 0.
        /// </summary>
        protected void Receive()
        {
            IntPtr handle = IntPtr.Zero;
            try
            {
                handle = _client.Handle;
                _state.bytesRead = 0;
                
                _receiveBytesDone = false;

                ThreadHelper.PutInThreadPool(new MethodCall(ReceiveBytesThread), null, "ReceiveBytesThread");

                Utility.Sleep("SocketClient - Receive", 250);

                int maxChecking = 500;
                CheckWaitObject checkWait = new CheckWaitObject(maxChecking);
                int nbLoops = 0;
                while (!_receiveBytesDone
                    && nbLoops++ < (GetReceiveBytesTimeout() * 2))
                {
                    Utility.Sleep("SocketClient - Receive (a)", maxChecking);
                    Utility.CheckWait("SocketClient - Receive (a)", checkWait);
                }

                if (_curEx != null)
                {
                    return;
                }

                if (_state == null)
                {
                    throw new ApplicationException("State null");
                }
                // The first read must deliver data: a read still pending or one returning 0 bytes
                // counts as a timeout.
                if (!_receiveBytesDone || _state.bytesRead == 0)
                {
                    throw new TimeoutException(
                        "Timeout : " + _receiveBytesDone.ToString() + " - "
                        + _state.bytesRead);
                }

                if (_state.bytesRead == -1)	// exception
                {
                    return;
                }

                int sleepReceiveThreadInLoop = 250;
                CheckWaitObject keepWaitingForBytesChecking = new CheckWaitObject(
					sleepReceiveThreadInLoop, 500);

                while (_state.bytesRead > 0)
                {
                    // The subclass consumes the chunk in _state.buffer and clears mustContinue
                    // once the reply is complete.
                    OnReceivedBytes(_state);
                    if (!_state.mustContinue)
                    {
                        return;
                    }

                    // Later reads have the same time limit, but a 0-byte result is allowed and
                    // ends the loop.
                    _receiveBytesDone = false;

                    ThreadHelper.PutInThreadPool(new MethodCall(ReceiveBytesThread), null, "ReceiveBytesThread");

                    Utility.Sleep("SocketClient - Receive (c)", sleepReceiveThreadInLoop);

                    maxChecking = 500;
                    checkWait = new CheckWaitObject(maxChecking);
                    nbLoops = 0;
                    while (!_receiveBytesDone
                        && nbLoops++ < (GetReceiveBytesTimeout() * 2))
                    {
                        Utility.Sleep("SocketClient - Receive (b)", maxChecking);
                        Utility.CheckWait("SocketClient - Receive (b)", checkWait);
                    }

                    if (_curEx != null)
                    {
                        return;
                    }
                    if (_state == null)
                    {
                        throw new ApplicationException("State null");
                    }
                    if (!_receiveBytesDone)
                    {
                        throw new TimeoutException(
                            "Timeout : " + _receiveBytesDone.ToString() + " - "
                            + _state.bytesRead);
                    }

                    Utility.CheckWait("SocketClient - Receive (c)", keepWaitingForBytesChecking);
                }
                Logger.Debug("_state.bytesRead == 0");
                // A 0-byte read means the peer closed the connection; that is accepted only if the
                // subclass judges the data received so far valid.
                if (_state.bytesRead == 0
                    && !IsReceiveValid())
                {
                    throw new ApplicationException("Received 0 bytes but invalid");
                }
            }
            catch (Exception ex)
            {
                Logger.Debug("SocketClient (" + ToString() + ") - Receive : " + GetErrorMsg(ex));
                OnError(ex, handle);
            }
        }

        private void ReceivingThread(object o)
        {
            Receiving();
        }
        /// <summary>
        /// For DATA clients, waits while DoReceiveThread fills _state. The limit is
        /// GetReceiveBytesTimeout() * 2 polls of 500; for example, 20 gives 40 polls. Each time
        /// _receivingBytesDone is seen true, the count restarts.
        /// </summary>
        private void Receiving()
        {
            IntPtr handle = IntPtr.Zero;
            try
            {
                handle = _client.Handle;

                int maxChecking = 500;
                CheckWaitObject checkWait = new CheckWaitObject(maxChecking);
                int nbLoops = 0;
                while (_curEx == null
                    && _state.mustContinue
                    && nbLoops++ < (GetReceiveBytesTimeout() * 2))
                {
                    if (_receivingBytesDone)
                    {
                        nbLoops = 0;
                    }
                    Utility.Sleep("SocketClient - Receiving", maxChecking);
                    Utility.CheckWait("SocketClient - Receiving", checkWait);
                }

                bool timeout = false;
                // The loop ended by running out of polls rather than by mustContinue being cleared
                // or an error being recorded.
                if (nbLoops >= (GetReceiveBytesTimeout() * 2))
                {
                    timeout = true;
                }

                if (_curEx != null)
                {
                    SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager,
                        "SocketClient - Receiving : thread abandoned _curEx not null"
                        + (
                            _curEx.GetType() == typeof(ThreadAbortException)
                                ? " (ThreadAborted)"
                                : (
                                    (_curEx.GetType() == typeof(SocketException)
                                        && ((SocketException)_curEx).ErrorCode == 10004)
                                        ? " (WSACancelBlockingCall)"
                                        : string.Empty)));
                    return;
                }
                if (_state == null)
                {
                    throw new ApplicationException("State null");
                }
                // A reply that left bytesRead at 0 is treated as a timeout, as is an exhausted
                // poll count.
                if (timeout || _state.bytesRead == 0)
                {
                    throw new TimeoutException(
                         "Timeout : " + timeout.ToString() + " - "
                         + _state.bytesRead);
                }
            }
            catch (Exception ex)
            {
                Logger.Debug("SocketClient (" + ToString() + ") - Receiving : " + GetErrorMsg(ex));
                OnError(ex, handle);
            }
        }

        protected abstract void ReadCallback(IAsyncResult ar);

        protected abstract void OnReceivedBytes(StateObject state);

        private void ReceiveBytesThread(object o)
        {
            ReceiveBytes();
        }
        /// <summary>
        /// Makes one blocking read into _state.buffer. On failure, bytesRead becomes -1 and the
        /// error is recorded. The done flag is set in every case, so a waiting Receive stops
        /// polling.
        /// </summary>
        private void ReceiveBytes()
        {
            try
            {
                _state.bytesRead = 0;
                _state.bytesRead = _client.Receive(_state.buffer);
            }
            catch (Exception ex)
            {
                _state.bytesRead = -1;
                SetCurEx(ex);
            }
            _receiveBytesDone = true;
        }

        public event ReadCallbackErrorEventHandler ReadCallbackErrorNotifier;

        protected void OnReadCallbackError(Exception ex)
        {
            if (ReadCallbackErrorNotifier != null)
            {
                ReadCallbackErrorNotifier(ex);
            }
        }

        private void CheckCurEx()
        {
            CheckCurEx(false);
        }
        /// <summary>
        /// The stored exception stays set after it is thrown, so later checks throw it again until
        /// ResetCurEx clears it.
        /// </summary>
        private void CheckCurEx(bool filter)
        {
            lock (_curExSync)
            {
                if (_curEx != null)
                {
                    throw _curEx;
                }
            }
        }
        protected void ResetCurEx()
        {
            SetCurEx(null);
        }
        protected void SetCurEx(Exception ex)
        {
            lock (_curExSync)
            {
                _curEx = ex;
            }
        }

        public void Stop()
        {
            Stop(true);
        }
        public void Stop(bool needDisconnect)
        {
            if (_client != null)
            {
                SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager,
                    "SocketClient - Stop(" + needDisconnect.ToString() + ")");
                Stop(_client.Handle, needDisconnect);
            }
        }

        protected void Stop(IntPtr socketHandel)
        {
            Stop(socketHandel, true);
        }

        /// <summary>
        /// Closes _client only if it is still the socket identified by the handle, so a late
        /// failure on an old socket cannot close its replacement. Errors while closing are ignored.
        /// </summary>
        protected void Stop(IntPtr socketHandel, bool needDisconnect)
        {
            try
            {
                if (_client != null && _client.Handle == socketHandel)
                {
                    try
                    {
                        _client.Shutdown(SocketShutdown.Both);
                        _client.Close();
                    }
                    catch
                    {
                    }
                }

                // A disconnect is reported only when asked for and only if the client was
                // connected, so the notification fires once.
                if (needDisconnect
                    && IsConnected)
                {
                    SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "SocketClient - Stop - IsConnected = false");
                    this.IsConnected = false;
                    SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "SocketClient - Stop - IsConnected = false DONE");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closes the socket, marks the client disconnected, and then records the error so polling
        /// loops stop and CheckCurEx rethrows it.
        /// </summary>
        protected void OnError(Exception ex, IntPtr socketHandle)
        {
            bool needDisconnect = true;
            try
            {
                Stop(socketHandle, needDisconnect);
            }
            catch
            {
            }
            SetCurEx(ex);
        }

        public static bool IsWSACancelBlockingCall(Exception ex)
        {
            // Error code 10004 is the one GetErrorMsg reports as a blocking operation interrupted
            // by WSACancelBlockingCall.
            return (ex.GetType() == typeof(SocketException)
                    && ((SocketException)ex).ErrorCode == 10004);
        }

        public static bool IsSocketException(Exception ex)
        {
            Type type = ex.GetType();

            // An ObjectDisposedException counts only if its text mentions "Socket".
            return (
                    type == typeof(SocketException)
                    || type == typeof(CustomSocketException)
                    || (
                        type == typeof(ObjectDisposedException)
                        && ex.ToString().IndexOf("Socket") != -1)
                    );
        }

        public static string GetErrorMsg(Exception ex)
        {
            // Starts from the full exception text; only the listed socket codes and exception
            // types get a shorter message.
            string msg = ex.ToString();
            Type type = ex.GetType();
            if (type == typeof(SocketException))
            {
                switch (((SocketException)ex).ErrorCode)
                {
                    case 10004:
                        msg = "A blocking operation was interrupted by a call to WSACancelBlockingCall";
                        break;
                    case 10038:
                        msg = "Operation attempted on something that is not a socket";
                        break;
                    case 10049:
                        msg = "Requested address is not valid in its context";
                        break;
                    case 10050:
                        msg = "Dead network";
                        break;
                    case 10053:
                        msg = "An established connection was aborted by the software in your host machine";
                        break;
                    case 10054:
                        msg = "Remote connection closed";
                        break;
                    case 10056:
                        msg = "Socket is already connected";
                        break;
                    case 10057:
                        msg = "Socket not connected";
                        break;
                    case 10060:
                        msg = "A connection attempt failed because the connected party did not properly respond after a period of time, or established connection failed because connected host has failed to respond";
                        break;
                    case 10061:
                        msg = "Connection refused";
                        break;
                    case 10065:
                        msg = "Socket operation attempted to an unreachable host";
                        break;
                    case 11001:
                        msg = "Host not found";
                        break;
                    default:
                        break;
                }
            }
            else if (type == typeof(CustomSocketException)
                || type == typeof(ApplicationException)
                || type == typeof(TimeoutException))
            {
                msg = ex.Message;
            }
            else if (type == typeof(ObjectDisposedException))
            {
                if (ex.ToString().IndexOf("Socket") != -1)
                {
                    msg = "Socket has been disposed";
                }
            }
            else if (type == typeof(ThreadAbortException))
            {
                msg = "Thread aborted";
            }
            return msg;
        }

        /// <summary>
        /// Receive and Receiving double this value to get their poll count, with each poll sleeping
        /// with 500.
        /// </summary>
        public abstract int GetReceiveBytesTimeout();

        /// <summary>
        /// Decides whether a reply that ended with a 0-byte read is still acceptable.
        /// </summary>
        public abstract bool IsReceiveValid();

        /// <summary>
        /// Sets the maximum size of the next send chunk; returning 0 aborts the send.
        /// </summary>
        public abstract int GetBytesAvailableForSend();

        public abstract void ClearBytesAvailableForSend();

        /// <summary>
        /// Called after each chunk with the byte count actually sent.
        /// </summary>
        public abstract void CheckBytesSentAndReceived(int sent);
    }
}
