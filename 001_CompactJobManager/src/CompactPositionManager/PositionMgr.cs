/*
 * Turns GPS input into position updates and a DRIVING/STOPPED/UNKNOWN state, held in one
 * process-wide instance that is created by a factory method and later fetched with GetPositionMgr.
 * On the Android path, LocationManager callbacks are converted to GPSPosition objects and pushed
 * through OnNewGPSPosition, which sets the state and raises NewGPSPositionNotifier. On the GpsID
 * path, a Gps device is opened either directly or by a retrying open-port timer. Its position
 * callbacks go through the sentence parser in OnGPSDataReceived, are validated, and are handed to
 * GPSMgr, whose NewGPSPositionNotifier is subscribed to NewGPSPositionEvent. A ping timer, started
 * again on every received batch, restarts the source when it elapses, and connect and lost events
 * drive Start and Stop. An optional per-day text log of GPS data is paused and restored around log
 * sending.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using CompactGPSManager;
using CompactUtilities;
using Microsoft.WindowsMobile.Samples.Location;
using TimeZoneHelper;
using CompactLogManager;
using CompactRebootManager;
using CompactNotifyManager;
using CompactThreadHandler;
using CompactGPSManager.GPSLib;

namespace CompactPositionManager
{
    /// <summary>
    /// Parameterless notifications for a GPS source connecting, being lost or its intermediate
    /// driver restarting; OnStateChangedEventHandler carries the new PositionState.
    /// </summary>
    public delegate void OnGPSConnectedEventHandler();    
    public delegate void OnGPSLostEventHandler();    
    public delegate void OnGpsIntermediateDriverRestartedEventHandler();    
    public delegate void OnStateChangedEventHandler(PositionMgr.PositionState state); 

    /// <summary>
    /// Summary description for Position.
    /// </summary>
    public class PositionMgr : Java.Lang.Object, ILocationListener, GpsStatus.IListener, IGpsEngine 
    {
        #region Fields

        /// <summary>
        /// Directory, file prefix and date formats used by LogGpsData to build per-day file names
        /// such as \logs\_gpsLogs_&lt;yyyyMMdd&gt;_&lt;HHmmss&gt;.txt.
        /// </summary>
        private const string _logFilePath = @"\logs\"; 
        private const string _logFilePrefix = "_gpsLogs_";
        private const string _dateTimePattern = "yyyy-MM-dd HH:mm:ss";
        private const string _datePattern = "yyyyMMdd";
        private const string _timePattern = "HHmmss";

        private ArrayList _antennas = ArrayList.Synchronized(new ArrayList()); 
        private ArrayList _btDevs = ArrayList.Synchronized(new ArrayList()); 
        /// <summary>
        /// Backing field for CurrentPositionState; assign through the property so that a change
        /// raises StateChangedNotifier.
        /// </summary>
        private PositionMgr.PositionState _currentPosState = PositionMgr.PositionState.UNKNOWN;

        // gpsmanager related fields
        private GPS _gps = new GPS();

        // Variables to store the NMEA sentence as it is received.
        private StringBuilder _sentence = new StringBuilder(100);
        /// <summary>
        /// _sentence keeps the characters of the current sentence between calls to
        /// OnGPSDataReceived, so a sentence split across two data chunks is still assembled;
        /// _newSentence holds the last completed one.
        /// </summary>
        private string _newSentence = string.Empty;

        private string _currentBtConnStatus = "NONE";

        /// <summary>
        /// Single shared instance. Every factory method returns it once it exists and ignores its
        /// own arguments on later calls.
        /// </summary>
        private static PositionMgr _posMgr = null;

        /// <summary>
        /// _started is true from Start until Stop. While Start or Stop is running, _starting and
        /// _stopping make both methods ignore overlapping calls.
        /// </summary>
        private bool _started;
        private bool _starting;
        private bool _stopping;

        private int _virtualPortNb = -1;
        private bool _hasvport = false;
        private const int _MAX_VPORT_CLOSED = 50;
        private bool _overBT = false;
        /// <summary>
        /// Minimum quality passed to GPSMgr.AddGPSData with each sample; -1 unless the instance was
        /// built by GetGpsIDPositionMgr.
        /// </summary>
        private int _gpsMinQuality = -1;

        /// <summary>
        /// Obtained once from the application context when the type is first used. The Android
        /// constructor, GetLastPosition and OnRebootEvent share it.
        /// </summary>
        private static LocationManager _locMgr = Android.App.Application.Context.GetSystemService(Android.Content.Context.LocationService) as LocationManager;
        
        // Gps open over Bluetooth with GpsId
        private Gps _gpsID = null;

        /// <summary>
        /// Source-mode flags fixed by the constructor; Start, Stop, AddGpsData and the ping loop
        /// branch on them.
        /// </summary>
        private bool _isDbbGateway;
        private bool _isBluetooth;
        private bool _isGpsID;

        /// <summary>
        /// Stays null until OnGPSConnected runs with a subscriber attached. Until then AddGpsData
        /// does nothing and the LastGps* properties return null.
        /// </summary>
        private GPSMgr _gpsMgr = null;
        private OnNewGPSPositionEventHandler _newGPSPositionEventHandler = null;

        /// <summary>
        /// Re-entrancy flag for OnGPSDataReceived: while it is set, further data is logged and
        /// dropped, not queued.
        /// </summary>
        public bool _processing = false;

        /// <summary>
        /// _trPingLoop acts when GPS data stops arriving. _trOpenPortLoop retries opening the GpsID
        /// device over Bluetooth, one attempt per _openPortLoopDelay. Only the parameterised
        /// constructor creates them; the Android instance leaves both null.
        /// </summary>
        private CustomTimer _trPingLoop;
        private CustomTimer _trOpenPortLoop = null;
        private int _openPortLoopCount = 0;
        private const int _openPortLoopDelay = 5000;
        /// <summary>
        /// At 5000 ms per attempt, 720 attempts span roughly an hour before trOpenPortLoop_Elapsed
        /// inserts its extra 3 s pause.
        /// </summary>
        private const int MAX_OPEN_PORT_LOOP = 720;

        /// <summary>
        /// Number of consecutive valid but non-updating samples tolerated before the state is
        /// forced to UNKNOWN; see OnGPSDataReceived.
        /// </summary>
        private const int _maxBadGPRMC = 10;
        private int _counterMaxBadGPRMC = 0;

        /// <summary>
        /// _logGpsDataWasEnabled records that logging was on when the log sender paused it, so
        /// SendLogNotifier turns it back on only in that case. _logGpsDataLock serialises file
        /// writes with those toggles.
        /// </summary>
        private bool _logGpsDataWasEnabled = false;
        private bool _logGpsDataEnabled = false;
        private object _logGpsDataLock = new object();
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the PositionMgr class.
        /// </summary>
        private PositionMgr(int port, bool overBT, bool isDbbGateway, bool isBluetooth, bool isGpsID, int gpsMinQuality)
        {            
            // Only GpsID mode passes the checks below. DbbGateway or Bluetooth mode throws, and
            // the catch only logs. The factory therefore still gets an instance, but its position
            // handler, timers and log and reboot subscriptions are never set up.
            try
            {                
                if (isDbbGateway & isBluetooth)
                {
                    throw new ArgumentException("DbbGateway or Bluetooth cannot be used simultaneously!");
                }

                this._virtualPortNb = port;
                this._isDbbGateway = isDbbGateway;
                this._isBluetooth = isBluetooth;
                this._isGpsID = isGpsID;
                this._gpsMinQuality = gpsMinQuality;

                if (this._isDbbGateway)
                {
                    throw new ArgumentException("In case INTERNAL_GPS is used, DbbGateway cannot be used!");
                }

                if (this._isBluetooth)
                {
                    throw new ArgumentException("In case INTERNAL_GPS is used, Bluetooth cannot be used!"); 
                }

                if (isGpsID)
                {
                    // _overBT stays false outside GpsID mode, which also selects the 10-minute
                    // ping interval.
                    this._overBT = overBT;
                }

                // Kept in a field so that OnGPSConnected can remove this same delegate before
                // adding it again.
                this._newGPSPositionEventHandler = new OnNewGPSPositionEventHandler(NewGPSPositionEvent);

                // The ping timer's interval is assigned in StartPingLoop before each start; the
                // open-port timer uses _openPortLoopDelay.
                this._trPingLoop = ThreadHelper.CreateTimer(new MethodCall(trPingLoop_Elapsed), null, -1, "trPingLoop_Elapsed");
                this._trOpenPortLoop = ThreadHelper.CreateTimer(new MethodCall(trOpenPortLoop_Elapsed), null, _openPortLoopDelay, "trOpenPortLoop_Elapsed");

                // Before and after the logger sends its logs, these handlers pause and then
                // restore GPS data logging.
                CompactLogManager.Logger.GetLogger().BeforeSendLogNotifier += new Logger.SendLogEventHandler(PositionMgr_BeforeSendLogNotifier);
                CompactLogManager.Logger.GetLogger().SendLogNotifier += new Logger.SendLogEventHandler(PositionMgr_SendLogNotifier);

                // On reboot, OnRebootEvent unregisters the Android listeners and disposes this
                // instance.
                RebootMgr.GetRebootMgr().RebootNotifier += new Notifier(this.OnRebootEvent);
            }
            catch (Exception ex)
            {
                CompactLogManager.Logger.Error("PositionMgr ctor error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Creates the shared instance in DbbGateway mode only if none exists yet; otherwise the
        /// existing one is returned whatever its mode.
        /// </summary>
        public static PositionMgr GetDbbGatewayPositionMgr(int virtualPort)
        {
            if (_posMgr == null)
            {
                _posMgr = new PositionMgr(virtualPort, false, true, false, false, -1);
            }

            return _posMgr;
        }

        public static PositionMgr GetBluetoothPositionMgr(int virtualPort)
        {
            if (_posMgr == null)
            {
                _posMgr = new PositionMgr(virtualPort, false, false, true, false, -1);
            }

            return _posMgr;
        }

        /// <summary>
        /// GpsID mode has no virtual port. overBT decides whether Start opens the device directly
        /// or through the retrying open-port loop.
        /// </summary>
        public static PositionMgr GetGpsIDPositionMgr(bool overBT, int gpsMinQuality)
        {
            if (_posMgr == null)
            {
                _posMgr = new PositionMgr(-1, overBT, false, false, true, gpsMinQuality);
            }

            return _posMgr;
        }

        /// <summary>
        /// Android-mode constructor: registers for GPS status events and for GPS provider updates
        /// at most every 1000 ms and every 100 m of movement. All mode flags stay false and no
        /// timers are created, so Start and Stop only toggle _started, and the ping-loop methods do
        /// nothing.
        /// </summary>
        private PositionMgr()
        {
            _locMgr.AddGpsStatusListener(this);

            try
            {
                _locMgr.RequestLocationUpdates(LocationManager.GpsProvider, 1000, 100, this);
                Logger.Debug("PositionManager - Now receiving location updates");
            }
            catch (Exception ex)
            {
                Logger.Error("PositionManager - Error while requesting location updates : " + ex);
            }            
        }

        /// <summary>
        /// Builds the Android-mode instance only when none exists; if another factory ran first,
        /// that instance is returned instead.
        /// </summary>
        public static PositionMgr GetAndroidPositionMgr()
        {
            if (_posMgr == null)
            {
                _posMgr = new PositionMgr();
            }

            return _posMgr;
        }

        void ILocationListener.OnLocationChanged(Location location)
        {
            // Formatting the fix time is best-effort. location.Time is in milliseconds and is
            // divided by 1000 for the seconds-based conversion. Any failure leaves the suffix
            // empty, and the debug line and position update still happen.
            string currentLocationTime = string.Empty;
            try
            {
                currentLocationTime = " (" + Utility.UnixTimestampToDateTime(location.Time / 1000) + ")";
            }
#pragma warning disable CS0168 // The variable 'ex' is declared but never used
            catch (Exception ex)
#pragma warning restore CS0168 // The variable 'ex' is declared but never used
            {
            }
            Logger.Debug("PositionManager - ILocationListener.OnLocationChanged - provider: " + location.Provider + " - Location: " + location + currentLocationTime);
            OnNewGPSPosition(AndroidLocationToGpsPosition(location));
        }

        void ILocationListener.OnProviderDisabled(string provider)
        {
            Logger.Debug("PositionManager - ILocationListener.OnProviderDisabled : " + provider);
        }

        void ILocationListener.OnProviderEnabled(string provider)
        {
            Logger.Debug("PositionManager - ILocationListener.OnProviderEnabled : " + provider);
        }

        void ILocationListener.OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
            Logger.Debug("PositionManager - ILocationListener.OnStatusChanged: " + provider + " - Status: " + status);
        }

        void GpsStatus.IListener.OnGpsStatusChanged([GeneratedEnum] GpsEvent e)
        {
            // Satellite status events are logged at trace level and all others at debug; only
            // Started and Stopped trigger any action.
            if (e == GpsEvent.SatelliteStatus)
            {
                Logger.Trace("PositionManager - GpsStatus.IListener.OnGpsStatusChanged: " + e);
            }
            else
            {
                Logger.Debug("PositionManager - GpsStatus.IListener.OnGpsStatusChanged: " + e);
            }

            switch (e)
            {
                case GpsEvent.Started: //The gps engine was started.
                    // An engine start counts as a connection: OnGPSConnected attaches to GPSMgr if
                    // anyone listens.
                    OnGPSConnected();
                    break;

                case GpsEvent.FirstFix://latitude, longitude, bearin, etc. will come soon 
                    break;

                case GpsEvent.SatelliteStatus://Receives a status update for the reception of satellite vehicles.
                    break;

                case GpsEvent.Stopped://The gps engine was stopped. 
                    // An engine stop is treated as a lost GPS: the state is reset to UNKNOWN and
                    // Start is called.
                    OnGPSLost();
                    break;
            }
        }

        /// <summary>
        /// Fetches the instance made by an earlier factory call and throws when no factory has been
        /// called yet.
        /// </summary>
        public static PositionMgr GetPositionMgr()
        {
            if (_posMgr == null)
            {
                throw new Exception("The first time, you must use GetBluetoothPositionMgr(), GetComPortPositionMgr(port) or GetDbbGatewayPositionMgr(port)");
            }

            return _posMgr;
        }        

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Take yourself off of the finalization queue 
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path does work. A started instance is stopped with disposeGps true,
        /// which drops the Gps object, and in GpsID-over-Bluetooth mode the open-port timer is
        /// stopped as well. The catch-all means this method does not throw.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Logger.Debug("PositionMgr - Dispose");
                    // Dispose managed and unmanaged resources
                    if (this.IsStarted())
                    {
                        this.Stop(true);
                        if (this._isGpsID && this._overBT)
                        {
                            this.StopOpenPortLoop();
                        }
                    }
                }
                catch
                {
                }
            }
        }
        #endregion

        #region PositionMgr Properties (public)

        public bool HasVPort
        {
            get { return this._hasvport; }
        }

        public PositionMgr.PositionState CurrentPositionState
        {
            // The setter raises StateChangedNotifier only on a real change, queued through
            // ThreadHelper.PutInThreadPool with the new value. Setting UNKNOWN while the state is
            // already UNKNOWN raises nothing.
            set
            {
                if (this._currentPosState != value)
                {
                    this._currentPosState = value;

                    ThreadHelper.PutInThreadPool(new MethodCall(this.OnStateChangedThread), this._currentPosState, "OnStateChanged");
                }
            }

            get
            {
                return this._currentPosState;
            }
        }

        public bool HasStateChangedEvent
        {
            get { return this.StateChangedNotifier != null; }
        }

        private bool HasNavigator
        {
            get { return false; }
        }

        /// <summary>
        /// Null until OnGPSConnected has fetched GPSMgr, which only happens when
        /// OnGPSConnectedNotifier has a subscriber.
        /// </summary>
        public Microsoft.WindowsMobile.Samples.Location.GpsIDPosition LastGpsIDPosition
        {
            get
            {
                if (this._gpsMgr != null)
                {
                    return this._gpsMgr.LastGpsIDPosition;
                }
                else
                {
                    Logger.Trace("LastGpsIDPosition : _gpsMgr null");
                    return null;
                }
            }
        }

        public GPSData LastGpsData
        {
            get
            {
                if (this._gpsMgr != null)
                {
                    return this._gpsMgr.LastGpsData;
                }
                else
                {
                    Logger.Trace("LastGpsData : _gpsMgr null");
                    return null;
                }
            }
        }

        #endregion

        #region Bluetooth/GPRS/... notifiers

        /// <summary>        
        /// The following events are used to notify the dialog of these events
        /// </summary>
        public event OnGPSConnectedEventHandler OnGPSConnectedNotifier;
        protected virtual void OnGPSConnected()
        {
            Logger.Debug("GPSConnected");
            // Runs on every connect or reconnect, but GPSMgr is only fetched and subscribed when
            // OnGPSConnectedNotifier has a subscriber.
            if (this.OnGPSConnectedNotifier != null)
            {
                try
                {                    
                    // when gps is restarted... each time
                    this._gpsMgr = GPSMgr.GetInstance();
                    // Removing before adding leaves a single NewGPSPositionEvent subscription,
                    // however many times the GPS reconnects.
                    this._gpsMgr.NewGPSPositionNotifier -= this._newGPSPositionEventHandler;
                    this._gpsMgr.NewGPSPositionNotifier += this._newGPSPositionEventHandler;
                    
                    this.OnGPSConnectedNotifier();
                }
                catch (Exception ex)
                {
                    Logger.Debug("PositionMgr - OnGPSConnected : " + ex.ToString());
                }
            }
        }

        private void DeviceStateChanged(object sender, Microsoft.WindowsMobile.Samples.Location.DeviceStateChangedEventArgs args)
        {
            GpsDeviceState device = args.DeviceState;
            if (device != null)
            {                
                Logger.Debug("DeviceStateChanged : " + (int)device.DeviceState + "('" + device.DeviceState.ToString() + "')");
                // Any of these five service states counts as a lost GPS; other states are only
                // logged.
                if (device.DeviceState == GpsServiceState.Unknown ||
                    device.DeviceState == GpsServiceState.Off ||
                    device.DeviceState == GpsServiceState.ShuttingDown ||
                    device.DeviceState == GpsServiceState.Unloading ||
                    device.DeviceState == GpsServiceState.Uninitialized
                    )
                {
                    // Gps lost
                    this.OnGPSLost();
                }
            }
            else
            {
                Logger.Debug("DeviceStateChanged : device is null");
            }
        }

        public event OnGPSLostEventHandler OnGPSLostNotifier;
        protected virtual void  OnGPSLost()
        {
            Logger.Debug("GPSLost : " + this._currentBtConnStatus);
            // The state drops to UNKNOWN before the restart attempt. In GpsID mode Start reopens
            // the device whether or not it was started; in other modes it only sets _started. The
            // lost notification is raised after that attempt.
            this.CurrentPositionState = PositionMgr.PositionState.UNKNOWN;

            try
            {
                this.Start();

                if (this.OnGPSLostNotifier != null)
                {
                    this.OnGPSLostNotifier();
                }
            }
            catch (Exception ex)
            {
                Logger.Debug("PositionMgr - OnGPSLost : " + ex.ToString());
            }
        }

        private void LocationChanged(Object sender, Microsoft.WindowsMobile.Samples.Location.LocationChangedEventArgs args)
        {
            GpsPosition position = args.Position;
            if (position != null)
            {
                // A non-null position is fed to the parser as the one-line marker
                // "GPSID_POSITION\n", whose newline completes it; the real data travels in the
                // GpsIDPosition argument.
                this.OnGPSDataReceived("GPSID_POSITION\n", new Microsoft.WindowsMobile.Samples.Location.GpsIDPosition(position));
            }
            else
            {
                // A null position while started is taken as a broken device and triggers a full
                // Stop and Start.
                if (this._started)
                {
                    Logger.Debug("LocationChanged : position is null. Gps will be restarted.");
                    this.RestartGps();
                }
            }
        }

        protected virtual void OnGPSDataReceived(string data)
        {
            OnGPSDataReceived(data, null);
        }

        private void OnGPSDataReceived(string data, GpsIDPosition gpsIDPosition)
        {
            // Data is only handled while started. Each call starts the ping timer again first, so
            // steady data keeps it from elapsing.
            if (this._started)
            {
                this.ResetPingLoop();

                // Parsing is character by character: '$' clears the buffer and starts a new
                // sentence, '\n' completes the buffer, and any other character is appended.
                if (!this._processing)
                {
                    this._processing = true;

                    try
                    {
                        for (int i = 0; i < data.Length; i++)
                        {
                            if (data[i] == '\n')
                            {
                                // A completed buffer is handled in GpsID mode or when it begins
                                // with '$'; anything else is only logged and then discarded.
                                if (this._isGpsID || (this._sentence.Length > 0 && this._sentence[0] == '$'))
                                {
                                    // Outside GpsID mode the character just before '\n' is
                                    // dropped, e.g. "$GPRMC,...\r" becomes "$GPRMC,..." without
                                    // the '\r'. In GpsID mode the buffer is only the marker.
                                    _newSentence = (this._isGpsID ? this._sentence.ToString() : this._sentence.ToString(0, this._sentence.Length - 1));

                                    // GPRMC and GPGGA Processing
                                    if (this._isGpsID || _newSentence.StartsWith("$GPRMC") || _newSentence.StartsWith("$GPGGA"))
                                    {
                                        // Log generated NMEA sentences if required
                                        if (this._isGpsID)
                                        {
                                            // GpsID mode has no raw sentence, so GGA and RMC
                                            // strings are generated from the position, and only
                                            // when logging is enabled.
                                            if (this._logGpsDataEnabled)
                                            {
                                                string gpgga = gpsIDPosition.GetGPGGAInfo();
                                                this.LogGpsData("NMEA : " + gpgga);
                                                string gprmc = gpsIDPosition.GetGPRMCInfo();
                                                this.LogGpsData("NMEA : " + gprmc);
                                            }                                                
                                        }
                                        else
                                        {
                                            // LogGpsData checks the enabled flag itself, so this
                                            // call writes nothing when logging is off.
                                            this.LogGpsData("NMEA : " + _newSentence);
                                        }

                                        try
                                        {
                                            bool needUpdate;
                                            bool ignored;
                                            bool gpsDataValid = false;

                                            if (this._isGpsID)
                                            {
                                                // The two validators return their flags in different
                                                // out-parameter orders: CheckPosition gives
                                                // needUpdate first, ProcessSentence gives ignored
                                                // first.
                                                gpsDataValid = this._gpsID.CheckPosition(gpsIDPosition, out needUpdate, out ignored);
                                            }
                                            else
                                            {
                                                gpsDataValid = this._gps.ProcessSentence(_newSentence, out ignored, out needUpdate);
                                            }

                                            if (gpsDataValid)
                                            {
                                                if (needUpdate)
                                                {
                                                    // A usable update resets the bad-sample counter and
                                                    // forwards the data to GPSMgr.
                                                    this._counterMaxBadGPRMC = 0;
                                                    this.LogGpsData("AddGPSData()");
                                                    this.AddGpsData(needUpdate, gpsIDPosition);
                                                }
                                                else if ((this._isGpsID || _newSentence.StartsWith("$GPRMC")) && !needUpdate)
                                                {
                                                    // A valid sample that does not update counts as bad
                                                    // in GpsID mode, and for RMC sentences otherwise. A
                                                    // non-updating GGA sentence is dropped without
                                                    // counting.
                                                    if (this._isGpsID)
                                                    {
                                                        // Lists each invalid field; for example, no fix and
                                                        // no time give "Invalid: FIX - TIME - ".
                                                        this.LogGpsData("Invalid: " +
                                                            (!gpsIDPosition.HasFix ? "FIX - " : string.Empty) +
                                                            (!gpsIDPosition.TimeValid ? "TIME - " : string.Empty) +
                                                            (!gpsIDPosition.LatitudeValid ? "LATITUDE - " : string.Empty) +
                                                            (!gpsIDPosition.LongitudeValid ? "LONGITUDE - " : string.Empty) +
                                                            (!gpsIDPosition.SpeedValid ? "SPEED - " : string.Empty) +
                                                            (!gpsIDPosition.HorizontalDilutionOfPrecisionValid ? "HDOP - " : string.Empty));
                                                    }

                                                    // Only a good update resets the counter. The 11th
                                                    // consecutive bad sample (11 > 10) forces UNKNOWN,
                                                    // and each later one sets it again, which the
                                                    // property ignores as unchanged. The bad sample is
                                                    // still forwarded with updateOk false.
                                                    this._counterMaxBadGPRMC++;
                                                    if (this._counterMaxBadGPRMC > _maxBadGPRMC)
                                                    {
                                                        this.LogGpsData("PositionState.UNKNOWN (_counterMaxBadGPRMC = " + this._counterMaxBadGPRMC + ")");
                                                        this.CurrentPositionState = PositionMgr.PositionState.UNKNOWN;
                                                    }

                                                    this.AddGpsData(needUpdate, gpsIDPosition);
                                                }
                                            }
                                            else
                                            {
                                                // Logged from _sentence, which still holds the raw
                                                // buffer because it is cleared only after this
                                                // block.
                                                Logger.Debug("OnGPSDataReceived : sentence not processed : '" + this._sentence + "'");
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Logger.Debug("OnGPSDataReceived : " + ex.ToString());
                                        }
                                    }
                                }
                                else
                                {
                                    Logger.Debug("GPSData Log : " + this._sentence.ToString());
                                }
                                // Cleared after every newline, whether or not the sentence was
                                // used, so the next sentence starts empty.
                                this._sentence.Remove(0, this._sentence.Length);
                            }
                            else if (data[i] == '$')
                            {
                                // A '$' discards any partial text before it, so leftover
                                // characters between sentences do not prefix the next one.
                                this._sentence.Remove(0, this._sentence.Length);
                                this._sentence.Append('$');
                            }
                            else
                            {
                                this._sentence.Append(data[i]);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Debug("PositionMgr - OnGPSDataReceived : " + ex.ToString());
                    }

                    // Reached even when parsing threw, because the exception is caught above; the
                    // next call can then be processed.
                    this._processing = false;
                }
                else
                {
                    // Data arriving while a call is still processing is not buffered, so those
                    // characters are lost.
                    Logger.Debug("PositionMgr - OnGPSDataReceived PROCESSING");
                }
            }
        }

        private void AddGpsData(bool updateOk, GpsIDPosition gpsIDPosition)
        {
            // Does nothing until _gpsMgr is set. GpsID mode passes the device position through.
            // Otherwise a GPSData snapshot is built from the parser's current position, movement,
            // DOP values, satellites and state, with updateOk marking whether this sentence
            // produced an update.
            if (this._gpsMgr != null)
            {
                if (this._isGpsID)
                {
                    this._gpsMgr.AddGPSData(gpsIDPosition, this._gpsMinQuality, new GPSMgr.LogGpsData(LogGpsData));
                }
                else
                {
                    GPSData data = new GPSData(
                        this._gps.Pos,
                        this._gps.Mov,
                        this._gps.Vdop,
                        this._gps.Hdop,
                        this._gps.Satellites,
                        this._gps.GpsState,
                        updateOk);

                    this._gpsMgr.AddGPSData(data, this._gpsMinQuality, new GPSMgr.LogGpsData(LogGpsData));
                }
            }
        }

        public event OnGpsIntermediateDriverRestartedEventHandler GpsIntermediateDriverRestartedNotifier;
        private void OnGpsIntermediateDriverRestarted()
        {
            if (this.GpsIntermediateDriverRestartedNotifier != null)
            {
                try
                {
                    this.GpsIntermediateDriverRestartedNotifier();
                }
                catch (Exception ex)
                {
                    Logger.Debug("PositionMgr - OnGpsIntermediateDriverRestarted : " + ex.ToString());
                }
            }
        }

        /// <summary>
        /// onnewlocation
        ///</summary>
        public event OnNewGPSPositionEventHandler NewGPSPositionNotifier;
        protected virtual void OnNewGPSPosition(GPSPosition p)
        {
            Logger.Trace("PositionMgr - OnNewGPSPosition");

            // A speed of exactly 0 means STOPPED and any other value means DRIVING, so 0.5 km/h
            // counts as DRIVING. The state is set before the position is passed on.
            this.CurrentPositionState = (p.Speed == 0 ? PositionMgr.PositionState.STOPPED : PositionMgr.PositionState.DRIVING);

            if (this.NewGPSPositionNotifier != null)
            {
                try
                {
                    // Subscriber exceptions are logged and not rethrown into the callback that
                    // delivered the position.
                    this.NewGPSPositionNotifier(p);
                }
                catch (Exception ex)
                {
                    Logger.Debug("PositionMgr - OnNewGPSPosition : " + ex.ToString());
                }
            }
        }

        public event OnStateChangedEventHandler StateChangedNotifier;
        protected virtual void OnStateChanged(PositionMgr.PositionState state)
        {
            if (this.StateChangedNotifier != null)
            {
                try
                {
                    this.StateChangedNotifier(state);
                }
                catch (Exception ex)
                {
                    Logger.Debug("PositionMgr - OnStateChanged : " + ex.ToString());
                }
            }
        }

        protected virtual void OnStateChangedThread(object state)
        {
            // Thread-pool entry point queued by the CurrentPositionState setter; it unboxes the
            // state passed as the work item's argument.
            this.OnStateChanged((PositionMgr.PositionState)state);
        }
        #endregion                        

        private void OnRebootEvent(object obj)
        {
            SpecificLogger.Debug(SpecificLogger.Type.Reboot, "PositionMgr - OnRebootEvent - BEGIN");

            // Unregisters from the shared LocationManager before disposing, so it stops delivering
            // updates to this instance.
            _locMgr.RemoveGpsStatusListener(this);
            _locMgr.RemoveUpdates(this);

            this.Dispose();

            SpecificLogger.Debug(SpecificLogger.Type.Reboot, "PositionMgr - OnRebootEvent - END");
        }

        #region GPS connexion processing

        public void OnGpsClientConnectEvent()
        {
            // Client connect and disconnect follow the same paths as the Android engine start and
            // stop events.
            OnGPSConnected();
        }

        public void OnGpsClientDisconnectEvent()
        {
            OnGPSLost();
        }

        // on error
        private void _port_OnError(int errorCode)
        {
            // Any port error is handled as a lost GPS.
            Logger.Debug("PositionMgr - _port_OnError (" + errorCode + ") => GpsLost()");
            this.OnGPSLost();
        }


        /// <summary>
        /// New GPSPosition event
        /// </summary>
        /// <param name="p"></param>                
        public void NewGPSPositionEvent(GPSPosition p)
        {
            // Target of the GPSMgr subscription made in OnGPSConnected.
            this.OnNewGPSPosition(p);
        }

        #endregion   

        #region Store & Forward processing

        public GPSPosition GetLastPosition()
        {
            // Prefers the last cached GPS fix. When there is none, GetLocation registers for
            // updates again and asks once more; null is returned if both give nothing.
            Location loc = _locMgr.GetLastKnownLocation(LocationManager.GpsProvider);
            if (loc == null)
            {
                Logger.Debug("GetLastKnownLocation is NULL! lets try another way");
                loc = GetLocation();
            }

            if (loc != null)
            {
                return AndroidLocationToGpsPosition(loc);
            }
            else
            {
                return null;
            }
        }
        GPSPosition IGpsEngine.GetLastPosition()
        {
            return GetLastPosition();
        }

        private static GPSPosition AndroidLocationToGpsPosition(Location location)
        {
            DateTime utcDt;
            // location.Time is in milliseconds since the Unix epoch; dividing by 1000 gives
            // seconds for the conversion.
            DateTime locationDt = Utility.UnixTimestampToDateTime(location.Time / 1000);

            // On API 17 and later, the fix age is measured on the since-boot clock and subtracted
            // from the current UTC time, so the result does not depend on the fix's own wall-clock
            // time. Example: a fix 2,000,000,000 ns old gives 2000 ms, so utcDt is now minus 2 s.
            if((int)Build.VERSION.SdkInt >= 17)
            {
                // Get elapsed realtime in nanoseconds
                DateTime nowUtc = DateTime.UtcNow;
                long timeSinceBootInNanoSeconds = SystemClock.ElapsedRealtimeNanos() - location.ElapsedRealtimeNanos;
                utcDt = nowUtc.AddMilliseconds(-(timeSinceBootInNanoSeconds * 0.000001));
            }
            else
            {
                utcDt = locationDt;
            }
            // Example: 10 m/s becomes 36 km/h. The same value is passed for both speed arguments.
            double speed = location.Speed * 3.6; // converted from m/s, to km/h
            // Drops sub-second precision, and the rebuilt DateTime has Kind Unspecified.
            utcDt = new DateTime(utcDt.Year, utcDt.Month, utcDt.Day, utcDt.Hour, utcDt.Minute, utcDt.Second);
            return new GPSPosition(0, utcDt, new GPSPoint(location.Latitude, location.Longitude), speed, speed, location.Altitude, location.Accuracy, location.Bearing);
        }

        private Location GetLocation()
        {
            Location loc = null;

            // The work runs through Utility.InvokeOnMainThread and writes the captured loc, which
            // is returned afterwards. If the provider is disabled or anything throws, loc stays
            // null.
            Utility.InvokeOnMainThread(
                () =>
                {
                    try
                    {
                        LocationManager locMgr = Android.App.Application.Context.GetSystemService(Android.Content.Context.LocationService) as LocationManager;

                        if (!locMgr.IsProviderEnabled(LocationManager.GpsProvider))
                        {
                            Logger.Debug("GetLocation : GPS not enabled!");
                        }
                        else
                        {
                            try
                            {
                                // A failed removal is ignored. The listener is then registered
                                // again with the same 1000 ms / 100 m settings as the Android
                                // constructor.
                                locMgr.RemoveUpdates(this);
                            }
                            catch
                            {
                            }

                            locMgr.RequestLocationUpdates(LocationManager.GpsProvider, 1000, 100, this);
                            // "gps" is the value of LocationManager.GpsProvider.
                            loc = locMgr.GetLastKnownLocation("gps");
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("GetLocation error : " + ex.ToString());
                    }
                }
            );

            return loc;
        }

        #endregion

        #region Internal proc

        private void RestartGps()
        {
            // Stop without disposing, then Start. Stop clears _started, so Start takes its
            // first-start branch. Either call is skipped while a Start or Stop is already running.
            this.Stop();
            this.Start();
        }

        /// <summary>
        /// Creates the GPS connection.  Starts the bluetooth manager and the
        /// GPS manager ready for connections.  Once this is active call the
        /// Connect() method to connect to a GPS device
        /// </summary>
        public void Start()
        {
            Logger.Debug("PositionMgr - Start");

            // Calls that overlap a running Start or Stop are ignored, not queued.
            if (!this._starting && !this._stopping)
            {
                this._starting = true;

                if (!this._started)
                {
                    this._started = true;

                    // First start in GpsID mode: over Bluetooth the device is opened by the
                    // retrying timer; otherwise it is opened here and treated as connected at
                    // once.
                    if (!this._isDbbGateway && !this._isBluetooth && this._isGpsID)
                    {
                        if (this._overBT)
                        {
                            this.StartOpenPortLoop();
                        }
                        else
                        {
                            StartGps();
                            OnGPSConnected();
                        }
                    }
                }
                else if (!this._isDbbGateway && !this._isBluetooth && this._isGpsID)
                {
                    // Already started: in GpsID mode the device is rebuilt and reopened, which is
                    // how OnGPSLost recovers.
                    StartGps();
                    OnGPSConnected();
                }

                this._starting = false;
            }
        }

        public void Stop()
        {
            Stop(false);
        }

        public void Stop(bool disposeGps)
        {
            Logger.Debug("PositionMgr - Stop");

            // _started is cleared before the device is closed, so OnGPSDataReceived and the timer
            // callbacks that check it stop acting. Over Bluetooth the device is left open and only
            // dropped when disposeGps is set.
            if (!this._starting && !this._stopping)
            {
                this._stopping = true;

                this.StopPingLoop();

                this._started = false;

                if (!this._isDbbGateway && !this._isBluetooth && this._isGpsID)
                {
                    Logger.Trace("PositionMgr - Stop - 0");
                    if (this._gpsID != null && this._gpsID.Opened)
                    {
                        Logger.Trace("PositionMgr - Stop - 1");
                        if (!this._overBT)
                        {
                            this.StopGps();
                        }

                        if (disposeGps)
                        {
                            this.DisposeGps();
                        }
                    }
                    Logger.Trace("PositionMgr - Stop - 2");
                }

                this._stopping = false;
            }
        }

        private void StopGps(object parameters)
        {
            this.StopGps();
        }

        private void StopGps()
        {
            // Closes only an opened device; _gpsID must be non-null when this is called.
            if (this._gpsID.Opened)
            {
                this._gpsID.Close();
            }
        }

        private void StartGps()
        {
            // Always builds a fresh Gps object, waits 3 s, then opens it. One failed open is
            // retried after 5 s, and a second failure propagates to the caller;
            // trOpenPortLoop_Elapsed catches it to schedule another attempt.
            InitGps();
            Utility.Wait(3000);

            if (!this._gpsID.Opened)
            {
                try
                {
                    this._gpsID.Open();
                }
                catch
                {
                    Utility.Wait(_openPortLoopDelay);
                    if (!this._gpsID.Opened)
                    {
                        this._gpsID.Open();
                    }
                }
            }
        }
        
        private void InitGps()
        {
            // Any previous device is closed and dropped before the new one is created. The new
            // device's state and location events are then wired to this instance.
            if (this._gpsID != null)
            {
                this.StopGps();
                this.DisposeGps();
            }

            this._gpsID = new Gps();
            this._gpsID.DeviceStateChanged += new Microsoft.WindowsMobile.Samples.Location.DeviceStateChangedEventHandler(this.DeviceStateChanged);
            this._gpsID.LocationChanged += new Microsoft.WindowsMobile.Samples.Location.LocationChangedEventHandler(this.LocationChanged);
        }

        private void DisposeGps()
        {
            // Only drops the reference; closing is done by StopGps.
            this._gpsID = null;
        }
        #endregion

        #region PositionMgr service methods (public)

        public bool IsConnected()
        {
            // Returns true unconditionally, so GetPositionStatusString reports the state name and
            // trPingLoop_Elapsed depends only on _started.
            return true;
        }

        public bool IsStarted()
        {
            return this._started;
        }

        public string GetPositionStatusString()
        {
            string str = "NA";
            if (!this.IsConnected())
            {
                str = "NOT CONNECTED";
            }
            else
            {
                str = PositionMgr.StatusCodeToString(this.CurrentPositionState);
            }

            return str;
        }

        public static string StatusCodeToString(PositionMgr.PositionState state)
        {
            string str = string.Empty;
            // Unlike PositionStateToString, states other than the three motion states return an
            // empty string and are logged, not thrown.
            switch (state)
            {
                case PositionMgr.PositionState.DRIVING:
                    str = "DRIVING";
                    break;
                case PositionMgr.PositionState.STOPPED:
                    str = "STOPPED";
                    break;
                case PositionMgr.PositionState.UNKNOWN:
                    str = "UNKNOWN";
                    break;
                default:
                    Logger.Debug("PositionMgr - StatusCodeToString : state not managed : " + state.ToString());
                    break;
            }

            return str;
        }

        #endregion

        #region Ping Loop

        private void ResetPingLoop()
        {
            // Only starting the ping loop each time we receive the expected GPS data
            this.StartPingLoop();
        }

        private void StartPingLoop()
        {
            // The interval is 10 s when the GpsID device is over Bluetooth and 10 minutes
            // otherwise. Nothing happens before Start or without a timer, as in Android mode.
            if (this._started && this._trPingLoop != null)
            {
                if (this._overBT)
                {
                    this._trPingLoop.Interval = 10000;
                }
                else
                {
                    this._trPingLoop.Interval = 600000;
                }

                this._trPingLoop.StartDelayed();
            }
        }

        private void StopPingLoop()
        {
            if (this._trPingLoop != null)
            {
                this._trPingLoop.Stop();
            }
        }

        private void trPingLoop_Elapsed(object state)
        {
            Logger.Debug("PositionMgr trPingLoop_Elapsed");

            // Reached when no data has restarted the timer in time. DbbGateway mode only drops the
            // state to UNKNOWN. Bluetooth mode stops, waits 60 s in this callback and starts
            // again. GpsID mode restarts the device. A stopped instance just stops the timer.
            if (this._started && this.IsConnected())
            {
                if (this._isDbbGateway)
                {
                    this.CurrentPositionState = PositionMgr.PositionState.UNKNOWN;
                }
                else if (this._isBluetooth)
                {
                    this.Stop();
                    Utility.Wait(60000);
                    this.Start();
                }
                else if (this._isGpsID)
                {
                    RestartGps();
                }
            }
            else
            {
                this.StopPingLoop();
            }
        }

        #endregion

        #region open port over BT for GPSID

        /// <summary>
        /// Stops the open port loop
        /// </summary>
        private void StopOpenPortLoop()
        {
            if (this._trOpenPortLoop != null)
            {
                this._trOpenPortLoop.Stop();
                Logger.Debug("OpenPortLoop stopped");
            }
        }

        /// <summary>
        /// Internal loop beginning on Start()
        /// Check if gps port is openable and then calls StartGps to launch the real gps open port on success
        /// Endpoints : Endless loop or success
        /// </summary>
        private void StartOpenPortLoop()
        {
            this._trOpenPortLoop.StartDelayed();
        }

        private void trOpenPortLoop_Elapsed(object state)
        {
            // The timer is stopped first and restarted only on failure, so a successful open
            // leaves the loop off.
            this.StopOpenPortLoop();
            
            // The loop continues only while a start is running or active. Stop clears _started,
            // which ends the loop at its next tick.
            if (this._starting || this._started)
            {
                try
                {
                    // The post-increment compares the old count, so the pause fires when the old
                    // value exceeds 720, on the 722nd consecutive attempt. The count then restarts
                    // at 0 and the attempt goes ahead after a 3 s wait.
                    if (this._openPortLoopCount++ > MAX_OPEN_PORT_LOOP)
                    {
                        Logger.Debug("PositionMgr - trOpenPortLoop_Elapsed - MAX_OPEN_PORT_LOOP");
                        this._openPortLoopCount = 0;
                        Utility.Wait(3000);
                    }

                    StartGps();
    
                    OnGPSConnected();
                    this._openPortLoopCount = 0;
                }
                catch (Exception ex)
                {
                    // Errors for a port that is not there yet or cannot be configured are not
                    // logged; other errors are. Either way another attempt is scheduled.
                    if (ex.ToString().IndexOf("Port does not exist") == -1 &&
                        ex.ToString().IndexOf("Error configuring port!") == -1)
                    {
                        Logger.Debug("PositionMgr - OpenPortLoop : " + ex.ToString());
                    }

                    this.StartOpenPortLoop();
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns PositionMgr.PositionState as a string
        /// </summary>
        /// <returns>as string</returns>
        public static string PositionStateToString(PositionMgr.PositionState state)
        {
            // Throws for any value outside the seven named states, e.g. an integer 7 cast to
            // PositionState.
            switch (state)
            {
                case PositionMgr.PositionState.DRIVING:
                    return "DRIVING";
                case PositionMgr.PositionState.STOPPED:
                    return "STOPPED";
                case PositionMgr.PositionState.UNKNOWN:
                    return "UNKNOWN";
                case PositionMgr.PositionState.On:
                    return "On";
                case PositionMgr.PositionState.Off:
                    return "Off";
                case PositionMgr.PositionState.Always:
                    return "Always";
                case PositionMgr.PositionState.None:
                    return "None";
                default:
                    throw new ApplicationException("PositionMgr - PositionStateToString - state " + (int)state + " not yet managed.");
            }
        }

        /// <summary>
        /// Sets PositionMgr.PositionState from string
        /// </summary>
        /// <param name="positionState">as string</param>
        public static PositionMgr.PositionState ToPositionState(string positionState)
        {
            // Case-sensitive exact match on the names PositionStateToString produces, so the two
            // round-trip. Anything else, including null or "driving", reaches the default and
            // throws.
            switch (positionState)
            {
                case "DRIVING":
                    return PositionMgr.PositionState.DRIVING;
                case "STOPPED":
                    return PositionMgr.PositionState.STOPPED;
                case "UNKNOWN":
                    return PositionMgr.PositionState.UNKNOWN;
                case "On":
                    return PositionMgr.PositionState.On;
                case "Off":
                    return PositionMgr.PositionState.Off;
                case "Always":
                    return PositionMgr.PositionState.Always;
                case "None":
                    return PositionMgr.PositionState.None;
                default:
                    throw new ApplicationException("PositionMgr - ToPositionState - state " + positionState + " not yet managed.");
            }
        }

        #region Gps Data log Management

        private void PositionMgr_BeforeSendLogNotifier()
        {
            // Runs before the logger sends its logs. If GPS data logging is on, it is switched off
            // and the fact is remembered.
            if (this._logGpsDataEnabled)
            {
                this._logGpsDataWasEnabled = true;
                lock (this._logGpsDataLock)
                {
                    // disable log gps data for a moment
                    this._logGpsDataEnabled = false;
                }
            }
        }

        public void PositionMgr_SendLogNotifier()
        {
            // Runs after the send. Logging is turned back on only if BeforeSendLogNotifier
            // switched it off, so logging that was already off stays off.
            if (this._logGpsDataWasEnabled)
            {
                this._logGpsDataWasEnabled = false;
                lock (this._logGpsDataLock)
                {
                    // restore log gps data
                    this._logGpsDataEnabled = true;
                }
            }
        }

        public void EnableLogGpsData()
        {
            // The flag is set before logging, so the ENABLED line is written.
            SetLogGpsData(true);
            LogGpsData("ENABLED");
        }

        public void DisableLogGpsData()
        {
            // Logs before clearing the flag, so the DISABLING line is still written.
            LogGpsData("DISABLING");
            SetLogGpsData(false);
        }

        private void SetLogGpsData(bool enable)
        {
            this._logGpsDataEnabled = enable;
        }

        private void LogGpsData(string log)
        {
            // The whole write runs under _logGpsDataLock and cannot interleave with the pause and
            // restore toggles or with another write.
            lock (this._logGpsDataLock)
            {
                if (this._logGpsDataEnabled)
                {
                    try
                    {
                        FileHelper.CreateDir(_logFilePath);

                        string fullPath = string.Empty;
                        // The date-based wildcard finds today's file whatever time it was created.
                        // If none exists, the wildcard is replaced by the current time, e.g.
                        // _gpsLogs_<yyyyMMdd>*.txt becomes \logs\_gpsLogs_<yyyyMMdd>_<HHmmss>.txt.
                        // With several matches, the first one returned is used.
                        string filePath = _logFilePrefix + TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString(_datePattern) + "*.txt";

                        FileInfo[] logs = new DirectoryInfo(_logFilePath).GetFiles(filePath);
                        if (logs.Length == 0)
                        {
                            fullPath = _logFilePath + filePath.Replace("*.txt", "_" + TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString(_timePattern) + ".txt");
                        }
                        else
                        {
                            fullPath = logs[0].FullName;
                        }

                        // The file is opened in append mode and closed after each line.
                        using (StreamWriter sr = new StreamWriter(fullPath, true))
                        {
                            sr.WriteLine(TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString(_dateTimePattern) + ": " + log);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("PositionMgr - LogGpsData() ERRROR : " + ex.ToString() + "\r\n\r\nLOG = '" + log + "'\r\n\r\nGps data log will be disabled until next reboot to avoid having lots of error mail");
                        // Any write failure turns logging off until something enables it again.
                        this._logGpsDataEnabled = false;
                    }
                }
            }
        }

        #endregion        

        #region IGps

        /// <summary>
        /// This class only sets UNKNOWN, DRIVING and STOPPED; the other values appear only in the
        /// string conversions. The numeric values are explicit, so reordering the members does not
        /// change them.
        /// </summary>
        public enum PositionState
        {
            UNKNOWN = 0,
            DRIVING = 1,
            STOPPED = 2,
            On = 3,
            Off = 4,
            Always = 5,
            None = 6
        }

        #endregion
    }
}
