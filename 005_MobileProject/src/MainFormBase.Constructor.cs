/*
 * Builds the application's main form: declares its configuration, persisted, synchronisation, job,
 * messaging and UI state fields, and runs the startup sequence in the constructor. The constructor
 * fixes the UI thread name, registers services and crash handlers, checks that the runtime type
 * implements IMainForm, then reads and checks configuration before creating components. After that
 * it starts the managers in a fixed order: persistence and database first, then job, translation
 * and module managers, then lists, persistent-object registration, connection, phone, reboot,
 * Bluetooth, GPS, navigation and Wi-Fi. The derived form plugs in through _this, at the points
 * where custom components and custom modules are set up. A static InstallUpdate action installs a
 * downloaded APK on a background thread and ends the process once the installer is launched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Android.Content;
using Android.Runtime;
using CompactConfigFileManager;
using CompactConnectionManager;
using CompactFormManager;
using CompactGPSManager;
using CompactInternetManager;
using CompactJobManager;
using CompactListManager;
using CompactLogManager;
using CompactMessenger;
using CompactModuleManager;
using CompactPersistenceManager;
using CompactPersistenceManager.Attributes;
using CompactSynchroManagerClient;
using CompactTranslationManager;
using CompactUpdateManager;
using CompactUtilities;
using CompactUtilities.SynchronizedParameters;
using CrossPlatformModule.Utils.JsApi;
using LicenseManager;
using OpenNETCF.Windows.Forms;
using ServiceLocation;
using ServiceLocation.Adapters;
using ServiceLocation.Services;
using XPFCore.Services.ServiceInterfaces;
using XPFCore.Services.Utils;

namespace MobileProject
{
    public partial class MainFormBase : InvokableForm, IUpdatable, IConnectable, ISynchronizable, ILoggable, IGeofencingable, IJob, IMessengerable<CrossPlatformModule.Utils.JsApi.JavascriptApi>, IModulable, CompactModuleManager.ModuleBase.IUser, IInvokableForm, IInvokable, ITranslatable, ISignatureDetailsUser, IMobileListManager, IParametersProvider, ICurrentJobProvider, INavigationProvider, ISynchroContainer, IPhoneManager, IUrlOpener, LicenseManager.IMainForm
    {
        #region Déclaration

        /// <summary>
        /// Two column offsets and five row offsets, both ascending; after the first row each row is
        /// exactly 58 units below the one before (4, 62, 120, 178, 236).
        /// </summary>
        protected int[] _MENU_COLUMS = new int[] { 2, 121 };
        protected int[] _MENU_ROWS = new int[] { 4, 62, 120, 178, 236 };
        protected string _deviceName = string.Empty;

        private string _sygicPassword = string.Empty;

        /// <summary>
        /// Object with no state of its own, suited only as a lock target for configuration updates.
        /// </summary>
        private object _updateConfig = new object();

        /// <summary>
        /// Version strings, one kept as read from configuration and one from the assembly; the
        /// persisted _versionInfo, _mobileVersion and _mobileFwk below hold the values kept across
        /// runs.
        /// </summary>
        private string _versionInfoFromConfig = string.Empty;
        private string _mobileVersionFromConfig = string.Empty;
        private string _mobileFwkFromAssembly = string.Empty;

        protected string _projectName = string.Empty;
        protected string _group = string.Empty;
        protected string _name = string.Empty;
        /// <summary>
        /// Port, count, interval and id fields that start at -1 keep that marker until something
        /// assigns a real value.
        /// </summary>
        protected int _gpsVirtualComPort = -1;
        protected string _dbbType = string.Empty;
        protected string _dbbNamePrefix = string.Empty;
        protected string _dbbPin = string.Empty;
        /// <summary>
        /// Serial and server defaults for the DBB device: COM port 4 at 9600 baud, and server port
        /// 4 until configuration replaces them.
        /// </summary>
        protected int _dbbComPort = 4;
        protected int _dbbComBaud = 9600;
        protected string _dbbServerIp = string.Empty;
        protected int _dbbServerPort = 4;
        protected string _wifiSecurity = string.Empty;

        private bool _smsEnabled = true;

        protected int _hardComPort = -1;
        protected int _hardBaud = -1;
        protected int _softComPort = -1;
        protected string _driverName = string.Empty;
        protected string _INSTALL_DIR = string.Empty;
        protected string _INSTRUCTION_FILE = string.Empty;
        protected string _dbConnectionString = string.Empty;
        protected string _dbConnectorType = string.Empty;
        protected string _dbFileName = string.Empty;
        protected string _dbPersistenceConnectionString = string.Empty;
        protected string _dbPersistenceConnectorType = string.Empty;
        protected string _dbPersistenceFileName = string.Empty;
        protected int _maxRebootToSendDb = -1;
        protected int _maxZipSizeToSendDb = -1;

        protected bool _enableRoamingUpdateOption = true;

        protected string _conMgrConnectionString = string.Empty;
        protected string _conMgrConnectorType = string.Empty;
        protected string _dbConMgrPersistenceFileName = string.Empty;

        private int _receiveBytesTimeout = -1;

        private int _maxMessages = -1;

        protected string _navigatorTypeFromCfg = string.Empty;

        private string _productId = string.Empty;

        private int _gpsMinQuality = -1;
        protected int _geofencingNumberGpsPosToDrop = -1;
        protected int _geofencingInterval = -1;
        private int _geofencingDuration = -1;
        private int _geofencingPercentage = -1;

        protected bool _checkRights = true;

        protected bool _autoCheckOut = true;

        /// <summary>
        /// Restart and resource thresholds with built-in defaults, used when configuration doesn't
        /// override them; the checkout battery level starts at -1.
        /// </summary>
        protected int _forceRestartMinInterval = 1;
        protected int _forceRestartSince = 240;
        protected int _maxMemoryUsed = 60;
        protected int _maxVirtualMemoryUsed = 80;
        protected int _minBatteryLevelForCheckout = -1;

        protected bool _sendLogsEnabled = true;
        protected int _forceSendLogDirEvery = 240;

        private bool _hookKeyboard = true;

        private string _APN_FILE = string.Empty;

        protected int _noActivityDuration = 120;

        private string _defaultLanguageCode = string.Empty;
        private string _defaultLanguageDescription = string.Empty;
        private LanguageList _defaultLanguageList = new LanguageList();

        protected int _messengerSendInMax = 60;

        protected int _fileSynchroInterval = -1;

        protected bool _PlanningClockClicked = true;
        #endregion

        #region Version - Validation depuis Host

        /// <summary>
        /// Fields marked PersistentField are public and are handed to the persistence library; the
        /// constructor calls RegisterPersistentObject only after the persistence manager, database,
        /// job, module and list managers exist.
        /// </summary>
        [PersistentField()]
        public string _navigatorType = string.Empty;
        [PersistentField()]
        public string _versionInfo = string.Empty;
        [PersistentField()]
        public string _mobileVersion = string.Empty;
        [PersistentField()]
        public string _mobileFwk = string.Empty;
        [PersistentField()]
        public string _cabVersion = string.Empty;
        [PersistentField()]
        public string _server = string.Empty;
        [PersistentField()]
        public string _serverIp = string.Empty;
        [PersistentField()]
        public int _port = -1;

        [PersistentField()]
        public string _simSerial = string.Empty;

        [PersistentField()]
        public string _environmentAndDeviceInfo = string.Empty;

        /// <summary>
        /// Persisted culture name defaults to "en-US", the same culture _currentCulture is created
        /// with below.
        /// </summary>
        [PersistentField()]
        public string _cultureName = "en-US";

        [PersistentField()]
        public int _deviceId = -1;

        [PersistentField()]
        public string _code = string.Empty;
        #endregion

        #region DBB
        [PersistentField()]
        public string _dbbAddress = string.Empty;
        [PersistentField()]
        public string _selectedDbbName = string.Empty;
        [PersistentField()]
        public string _connectedDbbName = string.Empty;
        #endregion

        #region Applicatif TL
        /// <summary>
        /// DateTime.MinValue marks a date that has not been set yet, here and in the other date
        /// fields of this class.
        /// </summary>
        [PersistentField()]
        public DateTime _currentDate = DateTime.MinValue;
        [PersistentField()]
        public string _lastPing = string.Empty;
        [PersistentField()]
        public int _driverId = -1;
        [PersistentField()]
        public int _vehicleId = -1;
        [PersistentField()]
        public int _km = -1;
        [PersistentField()]
        public int _trailerId = -1;
        [PersistentField()]
        public string _selectedTrailer = string.Empty;
        [PersistentField()]
        public string _tripReference = string.Empty;
        #endregion

        #region Applicatif Scan
        [PersistentField()]
        public string _planningId = string.Empty;

        protected int _deviceHashCode = -1;
        #endregion

        #region Montage
        [PersistentField()]
        public int _loadCapacity = -1;
        #endregion


        #region Telephone et Safety
        private int _microVol = 2;
        private int _speakerVol = 6;
        private int _checkoutTimerStartTickCount = -1;
        #endregion

        #region Synchro
        /// <summary>
        /// The string passed to each named list matches the field name; every named list here is
        /// created with true as its second argument.
        /// </summary>
        protected SynchroClientStatusList _synchroStatusList = new SynchroClientStatusList("_synchroStatusList", true);

        protected string _projectSyncName = string.Empty;

        protected string _customMessengerSyncName = string.Empty;

        protected string _tAndTMessengerSyncName = string.Empty;
        protected string _tAndTParameterSyncName = string.Empty;
        protected string _parameterSyncName = string.Empty;
        protected string _translationSyncName = string.Empty;
        protected string _tAndTLoginSyncName = string.Empty;
        protected string _tAndTGeofencingSyncName = string.Empty;
        protected string _tAndTInfoTraficSyncName = string.Empty;

        #endregion

        #region Messenger
        protected MobileList _messageList = new MobileList();
        private string _currentMsgText = string.Empty;

        protected int _replyMsgId = -1;
        #endregion

        #region Telephonie
        private TimeCounter _tcTelephony = new TimeCounter();
        private TelephonyPanel _currentTelephonyPanel = TelephonyPanel.NONE;
        private TelephonyPanel _previousTelephonyPanel = TelephonyPanel.NONE;
        private ArrayList _contactList = new ArrayList();
        private int _selectedMissedCallIndex = -1;
        #endregion

        #region Photo
        protected string _pictureName = string.Empty;
        protected int _sendInMaxQuick = -1;
        protected int _sendInMaxSlow = -1;
        #endregion

        #region Job Management

        protected string _jobDoneCategoryName = string.Empty;
        protected string _jobStatusChangedCategoryName = string.Empty;

        protected string _loginCategoryName = string.Empty;
        protected string _logoffCategoryName = string.Empty;
        protected string _loginMgtGroupName = string.Empty;

        protected string _loadCapacityCategoryName = string.Empty;
        protected string _loadCapacityGrpName = string.Empty;

        protected string _checkoutCategoryName = "CheckOut_V2"; // a overrider dans le main si le projet standard utilise un autre code

        protected string _parkingCategoryName = string.Empty;
        protected string _parkingGrpName = string.Empty;
        private string _selectedTrip = string.Empty;
        protected DateTime _lastTimeChangedStateEvent = DateTime.MinValue;
        private object _sendGpsData = new object();
        /// <summary>
        /// GPS positions collected for sending; _sendGpsData above is a bare object, suited as a
        /// lock around this list.
        /// </summary>
        protected GPSPositionList _gpsPositionsToSend = new GPSPositionList("_gpsPositionsToSend", true);
        #endregion

        #region Translation
        protected ApnList _apnList = new ApnList();
        protected LanguageList _languageList = new LanguageList();
        protected CultureInfo _currentCulture = new CultureInfo("en-US");
        #endregion

        #region Configuration
        protected ConfigFileErrorList _cfgFileErrorList = new ConfigFileErrorList("_cfgFileErrorList", true);
        #endregion

        #region Menu Driving
        protected string _drivingCanceledReasonCode = string.Empty;
        protected string _drivingCanceledReason = string.Empty;
        protected DateTime _drivingCanceledDate = DateTime.MinValue;
        protected ArrayList _drivingJobs = new ArrayList();
        protected ArrayList _stoppedJobs = new ArrayList();
        protected ArrayList _nextPhases = new ArrayList();
        protected string _selectedJobSenderText = string.Empty;
        protected string _selectedJobInstructionText = string.Empty;
        protected string _selectedJobAddressText = string.Empty;
        protected string _selectedJobContentText = string.Empty;
        protected string _selectedJobContentXmlData = "";
        #endregion

        #region Scan

        /// <summary>
        /// Scan events collected as a named EventArrayList, built the same way as the other named
        /// lists here.
        /// </summary>
        protected EventArrayList _listOfScan = new EventArrayList("_listOfScan", true);

        #endregion


        #region Commercial
        /// <summary>
        ///  used to start an encasement (on site housing)
        /// </summary>
        protected int _counterAmount = -1;

        private PaymentList _paymentList = new PaymentList();
        #endregion

        #region COD

        protected ArrayList _selectedJobDetailsRefund = new ArrayList();

        #endregion

        #region Signature
        protected string _signature = string.Empty;
        protected string _signeeName = string.Empty;
        protected string _signatureComment = string.Empty;
        protected DateTime _signatureDate = DateTime.MinValue;
        #endregion

        #region Anomaly
        protected AnomalyList _anomalyList = new AnomalyList();
        /// <summary>
        /// Blocking anomalies use a custom red-orange (255, 100, 70), while non-blocking ones use
        /// the standard orange.
        /// </summary>
        protected Color _blockingAnomalyColor = Color.FromArgb(255, 100, 70);
        protected Color _nonBlockingAnomalyColor = Color.Orange;
        protected DateTime _blockingAnomalyDate = DateTime.MinValue;
        protected DateTime _cancelPlannedJobDate = DateTime.MinValue;
        #endregion


        #region Job Virtual Categories
        /// <summary>
        /// used to register when the job is not read in Scan anytime
        /// </summary>
        protected EventArrayList _planningNotYetReadIdList = new EventArrayList("_planningNotYetReadIdList", true);
        #endregion

        #region TimeWatcher

        protected TimeCounter _timeWatcherUndefined = new TimeCounter();
        protected TimeCounter _timeWatcherInactivity = new TimeCounter();
        #endregion

        #region JobInfoForm
        /// <summary>
        /// Marked obsolete with error set to true, so any code that still reads or writes this
        /// field fails to compile; the same holds for the three packaging fields further down.
        /// </summary>
        [Obsolete("_currentInformation is obsolete. Use JobInfo to store information instead.", true)]
        protected string _currentInformation = string.Empty;
        #endregion


        #region Annomaly
        protected MobileList _problemList = new MobileList();
        protected MobileList _waitingReasonList = new MobileList();
        protected MobileList _cancelDrivingList = new MobileList();
        protected MobileList _cancelPlannedJobList = new MobileList();
        protected MobileList _tankUpOrganizationList = new MobileList();
        protected MobileList _parkingList = new MobileList();
        protected MobileList _partialAnomalyList = new MobileList();
        protected MobileList _methodsToPayList = new MobileList();
        protected MobileList _currencyList = new MobileList();
        protected MobileList _parcelAnomalyList = new MobileList();

        protected MobileListElement _selectedProblemElt = new MobileListElement();
        protected MobileListElement _selectedWaitingReasonElt = new MobileListElement();
        protected MobileListElement _selectedCancelDrivingElt = new MobileListElement();
        protected MobileListElement _selectedCancelPlannedJobElt = new MobileListElement();
        protected MobileListElement _selectedTankUpOrganizationsElt = new MobileListElement();
        protected MobileListElement _selectedParkingElt = new MobileListElement();
        protected MobileListElement _selectedPartialAnomalyElt = new MobileListElement();
        protected MobileListElement _selectedParcelAnomalyElt = new MobileListElement();
        private DateTime _parkingDate = DateTime.MinValue;

        #endregion

        private int _confirmFormFontSize = -1;

        private WebBrowserStatusList _webBrowserList = new WebBrowserStatusList();

        protected bool _resetSelected = true;
        #region Form initialization - Uptime - Debug

        /// <summary>
        /// Startup timestamps: each wall-clock date is paired with Environment.TickCount, taken
        /// when the form is created. TickCount is a millisecond int that wraps about every 24.9
        /// days, so differences should be taken as ints and not compared by absolute value.
        /// </summary>
        private System.Version _version = new System.Version(0, 0, 0);
        private bool _notConToggle = true;
        private System.DateTime _startedDate = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
        private int _startedTickCount = Environment.TickCount;
        private int _lastSendLogTickCount = Environment.TickCount;
        private System.DateTime _lastActionDate = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
        private int _lastActionTickCount = Environment.TickCount;

        private DateTime _lastCheckRightsDate = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
        private int _lastCheckRightsTickCount = Environment.TickCount;
        private int _virtualMemory = -1;

        protected EventArrayList _enabledLoggers = new EventArrayList("_enabledLoggers", true);


        protected string _currentForegroundProgram = string.Empty;
        protected DateTime _recoveredLastDate = DateTime.MinValue;


        private string _newEnvironmentAndDeviceInfo = string.Empty;
        #endregion

        #region Parameters


        /// <summary>
        /// Project parameter synced by name and converted with Convert.ToString; unlike the
        /// template parameters below, its default is null, not an empty string.
        /// </summary>
        private SynchedParameter<string> _planningUpdateHead = new SynchedParameter<string>("planning_update_head_v2", Convert.ToString, ParameterType.PROJECT, null);

        private SynchedParameter<string> _planningUpdateBody = new SynchedParameter<string>("planning_update_body", Convert.ToString, ParameterType.PROJECT, null);
        #endregion

        private bool _mustShowCannotWork = true;
        /// <summary>
        /// Shared StringBuilder with an initial capacity of 1000 characters; the reference is
        /// readonly, but its content is not, so callers must clear it before reuse.
        /// </summary>
        private readonly System.Text.StringBuilder sb = new System.Text.StringBuilder(1000);

        private readonly List<System.Windows.Forms.ComboBox> _languageCombos = new List<System.Windows.Forms.ComboBox>();

        private readonly HtmlHeadBuilder _appEventIntegratorJsScript = new HtmlHeadBuilder("app_event_integrator_resources");

        [Obsolete("Use PackagingModule instead (issue 8385).", true)]
        protected CompactJobManager.PackagingList _packagingList = new PackagingList();
        [Obsolete("Use PackagingModule instead (issue 8385).", true)]
        protected MobileList _packagingTypeList = new MobileList();
        [Obsolete("Use PackagingModule instead (issue 8385).", true)]
        protected MobileListElement _selectedPackagingTypeElt = new MobileListElement();
        /// <summary>
        /// Project-level text templates synced by name; each defaults to String.Empty when no value
        /// has been received.
        /// </summary>
        private readonly SynchedParameter<string> _addCustomInfoTemplate = new SynchedParameter<string>("add_custom_info",
            Convert.ToString, ParameterType.PROJECT, String.Empty);
        private readonly SynchedParameter<string> _checkListDoneTemplate = new SynchedParameter<string>("checklist_done_v2",
            Convert.ToString, ParameterType.PROJECT, String.Empty);

        #region XgeScan
        private DateTime _jobBarcodeAnomalyDatetime = DateTime.MinValue;
        #endregion

        private System.Windows.Forms.WebBrowser wbLog = new System.Windows.Forms.WebBrowser();
        private object _notifWaitingLock = new object();
        private System.Windows.Forms.Panel _pnWaiting = new System.Windows.Forms.Panel();
        /// <summary>
        /// Pending waiting requests keyed by source; _notifWaitingLock above is the matching lock
        /// object and _pnWaiting the panel shown while requests wait.
        /// </summary>
        private Dictionary<string, object> _waitingRequestsBySource = new Dictionary<string, object>();

        #region ILoggerService

        /// <summary>
        /// Both loggers write through a LoggerAdapter; the prefixed one is a decorator that puts a
        /// fixed prefix before each message, so its lines can be filtered apart from _logger's.
        /// </summary>
        protected readonly ILoggerService _prefixedLogger = new PrefixLoggerDecorator("#24274 : ", new LoggerAdapter());
        protected readonly ILoggerService _logger = new LoggerAdapter();
        #endregion
        #region Form initialization

        /// <summary>
        /// The screen scale is read from the production config file inside the base-constructor
        /// call, because the base form needs it before any line of this body runs. Do not reorder
        /// the steps below: later initialisers depend on configuration, the database and managers
        /// set up earlier.
        /// </summary>
        public MainFormBase(string fileProviderAuthority) : base(ConfigReader.GetScreenScale("MobileCfg_prod.xml"))
        {
            Logger.In();
            _fileProviderAuthority = fileProviderAuthority;

            // The thread running the constructor becomes the named UI thread; the name is set only
            // when it differs, because a managed thread's name can be assigned just once.
            if (System.Threading.Thread.CurrentThread.Name != _uiThreadName)
            {
                System.Threading.Thread.CurrentThread.Name = _uiThreadName;
            }
            
            // Services are registered before the license manager and the system config checker are
            // created, because both receive this form as soon as they are built.
            RegisterServicesBase();
            _licenseMgr = new LicenseManager.LicenceMgr(this);
            _systemConfigChecker = new Library.SystemConfigChecker(this);
            
            // Writes a start line into a logs folder under the public Downloads directory, with
            // the device ID as the file prefix, before logging is enabled for the form itself.
            Logger.GetLogger(Path.Combine(Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads)
               .AbsolutePath, "WELRODEX"), "logs"), $"{Utility.GetDeviceID()}_").Log(
               $"MainForm Start : {Utility.GetDeviceID()} at {TimeZoneHelper.TimeZoneHelper.DateTimeNow()}");
            // Log unhandled exceptions in Android/Xamarin code causing hard crash
            AndroidEnvironment.UnhandledExceptionRaiser += (sender, args) =>
            {
                // Raised for exceptions that come out of Android/Java interop, which the AppDomain
                // handler below would not see.
                ManageUnhandledException($"UnhandledException : {args.Exception}");
            };

            // Log unhandled exceptions.
            System.AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                // ExceptionObject is typed object, so the cast can throw when a non-Exception
                // object was thrown; the catch still logs the raw event args together with the
                // cast error.
                try
                {
                    Exception ex = (Exception)e.ExceptionObject;
                    ManageUnhandledException($"UnhandledException : {ex}");
                }
                catch (Exception ex)
                {
                    ManageUnhandledException($"UnhandledException : {e} + error : {ex}");
                }
            };
            
            // The form is attached as a logging target only after the crash handlers exist, so
            // failures from here on are reported by both.
            Logger.GetLogger().EnableLogging(this);
            Logger.Debug("EnableLogging");
            // Utility's translator delegate points at this form's Translate method, so utility
            // code can translate text without holding a reference to the form.
            Utility.Translator = Translate;
            // Init SynchroDonePage
            Library.SynchroDoneManager.Init(this);

            #region MobileProject framework config

            // thisType is the runtime (derived) type, not MainFormBase; it is checked here and
            // passed to InitPositionManager later.
            Type thisType = this.GetType();
            Type iMainFormType = typeof(IMainForm);
            // MainForm must have iMainForm Interface
            if (!Utility.HasInterface(thisType, iMainFormType))
            {
                string msg = "MainForm doesn't have interface iMainForm";
                Logger.Error(msg);
                throw new ApplicationException(msg);
            }
            // _this is the way this constructor reaches the derived form's hooks,
            // InitializeCustomComponent and SetupCustomModules; if the interface check above
            // fails, the constructor throws instead and the cast never runs.
            this._this = (IMainForm)(object)this;

            #endregion

            #region Config

            // Configuration is read, start handling runs, and only then is the configuration
            // checked; the trace and debug-local flags take effect only after these three steps,
            // so earlier log calls use the logger's defaults.
            ReadConfigBase();

            ManageStart();

            CheckConfigBase();
            
            Logger.EnableTrace(_traceEnabled);
            Logger.EnableDebugLocal(_debugLocalEnabled);

            // Non-mobile-client builds also get a command manager; mobile clients skip it,
            // together with the keyboard, file cleanup, phone and connection manager setup below.
            if (!_mobileClient)
            {
                InitCmdMgr();
            }
            #endregion
            #region Components

            Logger.Debug("UI Thread: " + Thread.CurrentThread.ManagedThreadId);
            // Designer components come first, then the form timers, then the derived form's custom
            // components, so custom code can rely on the base controls existing.
            InitializeComponent();
            InitFormTimers();

            this._this.InitializeCustomComponent();

            Logger.Perf("InitializeComponent");

            LogEnvironmentAndDeviceInformation();

            Logger.Trace("CheckInstallation");
            CheckInstallation();

            // The keyboard hook is installed only while _hookKeyboard is true; its field default
            // is true.
            if (_hookKeyboard)
            {
                InitHook();
            }

            // Parameters are handled before synchro names are read and before any manager is
            // started.
            ManageParameters();

            if (!_mobileClient)
            {
                InitKeyboard();
            }
            
            GetSynchroName();

            // Files are deleted and then moved in the flash directory before the extra non-mobile
            // configuration is read and before the phone and connection managers start.
            if (!_mobileClient)
            {
                Logger.Trace("CheckFileToDelete");
                CheckFileToDelete(_FLASH_DIR);
                Logger.Trace("CheckFileToMove");
                CheckFileToMove(_FLASH_DIR);
                ReadConfigNoMobileClient();

                InitPhoneMgr();
                
                InitConMgr();
            }
            else
            {
                // APN
                ConfigureApn();
                // Mobile clients configure the APN and then read back the APN the connection
                // manager reports, so CurrentApn reflects what the manager actually uses.
                CurrentApn = ConnectionMgr.GetConnectionMgr().APN;
            }

            InitSimMgr();

            // Persistence must exist before the database, and the job manager is started after the
            // database.
            InitPersistenceManager();

            InitDataBase(); // here because MobileList need it
            InitJobManager();
            InitTranslationMgr();

            // Modules are set up in order: module manager, job manager modules, then the derived
            // form's custom modules, and only then is UpdateComponent run.
            InitModuleManager();
            SetupJobManagerModules();
            this._this.SetupCustomModules();
            Logger.Perf("SetupCustomModules");        
            UpdateComponent();
            Logger.Perf("UpdateComponent");        
            InitListMgr();
            InitInfoTraficManager();


            // Registration runs after the job, translation, module and list managers are
            // initialised, and before the file synchronisation and connection managers start.
            RegisterPersistentObject();

            InitFileSynchroMgr();

            InitializeConnectionManager();

            InitializePhoneManager();

            InitializeRebootManager();

            // OnSendLog is subscribed to the logger's send-log notification; it is added once per
            // constructed form.
            Logger.GetLogger().SendLogNotifier += OnSendLog;

            InitBluetooth();
            InitDbb();
            InitGpsID();

            // The position manager receives the runtime form type checked earlier, not
            // MainFormBase.
            InitPositionManager(thisType);

            InitNavigatorManager();

            InitWifiManager();

            #endregion
        }
        #endregion

        #region Others

        /// <summary>
        /// A field initializer cannot use instance members, so every member this lambda touches
        /// (_updating, _FLASH_DIR, _fileProviderAuthority, AlreadyInstalled) is static and shared
        /// by all instances; the authority is the value the last constructor stored.
        /// </summary>
        private System.Action InstallUpdate = () =>
        {
            Logger.Debug("InstallUpdate");
            // The work runs on a new thread, so the caller returns at once; the UI-side steps are
            // posted back to the main thread further down.
            new System.Threading.Thread(() =>
            {
                // _updating lets a call through only when no install is already running on another
                // thread; it is cleared again at the end, after success or a caught exception.
                if (!_updating)
                {
                    _updating = true;
                    try
                    {
                        // The downloaded package is expected under the fixed name Download1.apk in
                        // the flash directory; when it is missing, the update-ready flag is
                        // cleared.
                        string sourceFile = Path.Combine(_FLASH_DIR, "Download1.apk");
                        Logger.Debug($"Update file : {sourceFile}");
                        if (File.Exists(sourceFile))
                        {
                            // The APK is copied into the downloads directory under the app's
                            // package name, from where the installer intent opens it.
                            string downloadsDir =
                                CompactUtilities.Utility.GetDownloadsDir();

                            string destinationFile = Path.Combine(downloadsDir,
                                $"{Utility.GetUIContext().PackageName}.apk");

                            Logger.Debug("Update file exist");
                            // VERY IMPORTANT : Prevent loop installation, for instance when 
                            // installation failed
                            if (MainFormBase.AlreadyInstalled(sourceFile))
                            {
                                // A package that is already installed, or older than the installed
                                // version, is not offered again: the ready flag is cleared and the
                                // source is deleted. The downloads copy is deleted only when a
                                // downloads directory was found.
                                Logger.Debug("Already installed or newer version");
                                Utility.SetUpdateReady(false);
                                File.Delete(sourceFile);
                                
                                if (!string.IsNullOrEmpty(downloadsDir))
                                {
                                    File.Delete(destinationFile);
                                }
                            }
                            else
                            {
                                Logger.Debug("Copy apk to downloads dir");
                                // With no downloads directory, no copy is made and no installer is
                                // launched; the source file stays and the ready flag is left as it
                                // is.
                                if (string.IsNullOrEmpty(downloadsDir))
                                {
                                    Logger.Debug("Cannot copy apk to downloads dir");
                                }
                                else
                                {
                                    // Copy overwrites any earlier APK at the destination, so a
                                    // stale package from a previous attempt is replaced.
                                    File.Copy(sourceFile, destinationFile, true);

                                    Logger.Debug("Start apk installer intent");

                                    // The update message is shown before the installer intent is
                                    // posted, telling the user the update is about to start.
                                    ServiceLocation.ServiceLocator.InvokableForm.ShowOkTimeoutHandler("msgUpdateWillStart", true, SoundManager.Sound.NONE, -1, 10);

                                    Java.IO.File file = new Java.IO.File(destinationFile);
                                    Android.Net.Uri uri;
                                    if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
                                        uri = Android.Support.V4.Content.FileProvider.GetUriForFile(Utility.GetUIContext(), _fileProviderAuthority, file);
                                    else
                                        uri = Android.Net.Uri.FromFile(file);
                                    
                                    // The intent is started on the main thread, after the URI has
                                    // been built on the background thread.
                                    CompactUtilities.Utility.BeginInvokeOnMainThread(() =>
                                    {
                                        Intent intent = new Intent(Intent.ActionView);
                                        intent.SetDataAndType(uri, "application/vnd.android.package-archive");
                                        // NewTask is needed because the activity is started from a
                                        // context that may not be an activity; from API 24 on,
                                        // read permission is granted so the installer can open the
                                        // content URI.
                                        intent.AddFlags(ActivityFlags.NewTask);
                                        if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
                                            intent.AddFlags(ActivityFlags.GrantReadUriPermission);

                                        Utility.GetUIContext().StartActivity(intent);

                                        // The main thread sleeps ten seconds after the installer
                                        // is launched; then the process is killed and
                                        // Environment.Exit is called, so the running app is gone
                                        // while the package is replaced.
                                        Thread.Sleep(10 * 1000);
                                        Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                                        
                                        System.Environment.Exit(0);
                                    });
                                }
                            }
                        }
                        else
                        {
                            // A missing file clears the ready flag, so the update is not treated
                            // as ready again until a new package arrives.
                            Logger.Debug("Update file does not exist");
                            Utility.SetUpdateReady(false);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Errors are logged and not rethrown, so a failed copy or launch leaves
                        // the thread running to the reset below.
                        Logger.Error($"InstallUpdate error : {ex}");
                    }
                    
                    // This reset runs as soon as the main-thread work is posted, not once it
                    // completes; during the ten-second wait a second call may pass the check
                    // again.
                    _updating = false;
                }
            }).Start();
        };
        #endregion
    }
}
