using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Android.Content;
using CompactConfigFileManager;
using CompactConnectionManager;
using CompactFormManager;
using CompactGPSManager;
using CompactInternetManager;
using CompactJobManager;
using CompactListManager;
using CompactLogManager;
using CompactModuleManager;
using static CompactModuleManager.SignatureDetailsModule;
using CompactPersistenceManager;
using CompactPersistenceManager.Attributes;
using CompactSynchroManagerClient;
using CompactTranslationManager;
using CompactUpdateManager;
using CompactUtilities;
using CompactUtilities.SynchronizedParameters;
using CrossPlatformModule.Utils.JsApi;
using JobLibFramework;
using LicenseManager;
using OpenNETCF.Windows.Forms;
using ServiceLocation;
using ServiceLocation.Services;
using XPFCore.Services.ServiceInterfaces;
using TimeZoneHelper;
using CompactMessenger;
using static CompactModuleManager.ModuleBase;

namespace MobileProject
{
    /// <summary>
    /// Summary description for MainFormBase.
    /// </summary>
    public partial class MainFormBase : InvokableForm, IUpdatable, IConnectable, ISynchronizable, ILoggable, IGeofencingable, IJob, IMessengerable<JavascriptApi>, IModulable, IUser, IInvokableForm, IInvokable, ITranslatable, ISignatureDetailsUser, IDisposable, IMobileListManager, IParametersProvider, ICurrentJobProvider, INavigationProvider, ISynchroContainer, IPhoneManager, IUrlOpener, LicenseManager.IMainForm
    {
        #region Protected/Private fields

        // Main menu width and height
        protected int[] _MENU_COLUMS;
        /// <summary>
        /// Paired with _MENU_COLUMS to give the main menu width and height.
        /// </summary>
        protected int[] _MENU_ROWS;

        protected string _deviceName;
        private string _sygicPassword;
        private object _updateConfig;
        private string _versionInfoFromConfig;
        private string _mobileVersionFromConfig;
        private string _mobileFwkFromAssembly;

        protected string _projectName;
        protected string _group;
        protected string _name;

        protected int _gpsVirtualComPort;

        protected string _dbbType;
        protected string _dbbNamePrefix;
        protected string _dbbPin;
        protected int _dbbComPort;
        protected int _dbbComBaud;
        protected string _dbbServerIp;
        protected int _dbbServerPort;
        protected string _wifiSecurity;
        private bool _smsEnabled;

        protected int _hardComPort;
        protected int _hardBaud;
        protected int _softComPort;

        protected string _driverName;

        protected string _INSTALL_DIR;
        protected string _INSTRUCTION_FILE;

        protected string _dbConnectionString;
        protected string _dbConnectorType;
        protected string _dbFileName;
        protected string _dbPersistenceConnectionString;
        protected string _dbPersistenceConnectorType;
        protected string _dbPersistenceFileName;

        protected int _maxRebootToSendDb;
        protected int _maxZipSizeToSendDb;

        protected bool _enableRoamingUpdateOption;

        protected string _conMgrConnectionString;
        protected string _conMgrConnectorType;
        protected string _dbConMgrPersistenceFileName;

        private int _receiveBytesTimeout;

        private int _maxMessages;

        protected string _navigatorTypeFromCfg;
        private string _productId;

        private int _gpsMinQuality;
        protected int _geofencingNumberGpsPosToDrop;
        protected int _geofencingInterval;
        private int _geofencingDuration;
        private int _geofencingPercentage;

        protected bool _checkRights;
        protected bool _autoCheckOut;

        protected int _forceRestartMinInterval;
        protected int _forceRestartSince;
        protected int _maxMemoryUsed;
        protected int _maxVirtualMemoryUsed;

        protected int _minBatteryLevelForCheckout;

        protected bool _sendLogsEnabled;
        protected int _forceSendLogDirEvery;

        private bool _hookKeyboard;

        private string _APN_FILE;

        protected int _noActivityDuration;

        private string _defaultLanguageCode;
        private string _defaultLanguageDescription;
        private LanguageList _defaultLanguageList;

        protected int _messengerSendInMax;

        protected int _fileSynchroInterval;

        protected bool _PlanningClockClicked;

        #endregion

        #region Public fields

        // From GET method <=> public fields decorated with PersistentField
        [PersistentField]
        public string _navigatorType;
        [PersistentField]
        public string _versionInfo;
        [PersistentField]
        public string _mobileVersion;
        [PersistentField]
        public string _mobileFwk;
        [PersistentField]
        public string _cabVersion;

        [PersistentField]
        public string _server;
        [PersistentField]
        public string _serverIp;
        [PersistentField]
        public int _port;

        [PersistentField]
        public string _simSerial;
        [PersistentField]
        public string _environmentAndDeviceInfo;

        [PersistentField]
        public string _cultureName;

        [PersistentField]
        public int _deviceId;
        [PersistentField]
        public string _code;

        [PersistentField]
        public string _dbbAddress;
        [PersistentField]
        public string _selectedDbbName;
        [PersistentField]
        public string _connectedDbbName;

        [PersistentField]
        public DateTime _currentDate;
        [PersistentField]
        public string _lastPing;

        [PersistentField]
        public int _driverId;
        [PersistentField]
        public int _vehicleId;
        [PersistentField]
        public int _km;
        [PersistentField]
        public int _trailerId;
        [PersistentField]
        public string _selectedTrailer;
        [PersistentField]
        public string _tripReference;
        [PersistentField]
        public string _planningId;
        [PersistentField]
        public int _loadCapacity;

        private int _microVol;
        private int _speakerVol;

        /// <summary>
        /// Tick counts wrap around, so intervals measured from this start value should be taken as
        /// a difference, not compared directly.
        /// </summary>
        private int _checkoutTimerStartTickCount;

        #endregion

        #region Synchro fields

        protected SynchroClientStatusList _synchroStatusList;

        protected string _projectSyncName;
        protected string _customMessengerSyncName;
        protected string _tAndTMessengerSyncName;
        protected string _tAndTParameterSyncName;
        protected string _parameterSyncName;
        protected string _translationSyncName;
        protected string _tAndTLoginSyncName;
        protected string _tAndTGeofencingSyncName;
        protected string _tAndTInfoTraficSyncName;
        #endregion

        #region Message fields

        protected MobileList _messageList;
        private string _currentMsgText;
        protected int _replyMsgId;
        #endregion

        #region Telephony fields

        // Telephony objects
        private TimeCounter _tcTelephony;

        private TelephonyPanel _currentTelephonyPanel;
        private TelephonyPanel _previousTelephonyPanel;
        private ArrayList _contactList;
        private int _selectedMissedCallIndex;

        #endregion

        #region Job fields

        protected string _pictureName;

        protected int _sendInMaxQuick, _sendInMaxSlow;

        protected string _jobDoneCategoryName;
        protected string _jobStatusChangedCategoryName;
        protected string _loginCategoryName;
        protected string _logoffCategoryName;
        protected string _loginMgtGroupName;
        protected string _loadCapacityCategoryName;
        protected string _loadCapacityGrpName;
        protected string _checkoutCategoryName;
        protected string _parkingCategoryName;
        protected string _parkingGrpName;

        private String _selectedTrip;

        protected DateTime _lastTimeChangedStateEvent;

        private object _sendGpsData;

        protected GPSPositionList _gpsPositionsToSend;
        protected ApnList _apnList;
        protected LanguageList _languageList;
        protected CultureInfo _currentCulture;

        protected ConfigFileErrorList _cfgFileErrorList;

        protected string _drivingCanceledReasonCode;
        protected string _drivingCanceledReason;
        protected DateTime _drivingCanceledDate;

        protected ArrayList _drivingJobs;
        protected ArrayList _stoppedJobs;
        protected ArrayList _nextPhases;
        protected string _selectedJobSenderText;
        protected string _selectedJobInstructionText;
        protected string _selectedJobAddressText;
        protected string _selectedJobContentText;
        protected string _selectedJobContentXmlData;
        protected EventArrayList _listOfScan;
        protected int _counterAmount;
        private PaymentList _paymentList;
        protected ArrayList _selectedJobDetailsRefund;

        protected string _signature;
        protected string _signeeName;
        protected string _signatureComment;
        protected System.DateTime _signatureDate;

        protected AnomalyList _anomalyList;
        protected Color _blockingAnomalyColor;
        protected Color _nonBlockingAnomalyColor;
        protected DateTime _blockingAnomalyDate;
        protected DateTime _cancelPlannedJobDate;

        protected EventArrayList _planningNotYetReadIdList;
        #endregion

        #region Inactivity/Undefined fields

        protected TimeCounter _timeWatcherUndefined;
        protected TimeCounter _timeWatcherInactivity;
        #endregion

        /// <summary>
        /// Marked obsolete with error set to true, so any code that uses this field fails to
        /// compile; JobInfo is the replacement.
        /// </summary>
        [Obsolete("_currentInformation is obsolete. Use JobInfo to store information instead.", true)]
        protected string _currentInformation;

        #region Lists
        protected MobileList _problemList;
        protected MobileList _waitingReasonList;
        protected MobileList _cancelDrivingList;
        protected MobileList _cancelPlannedJobList;
        protected MobileList _tankUpOrganizationList;
        protected MobileList _parkingList;
        protected MobileList _partialAnomalyList;
        protected MobileList _methodsToPayList;
        protected MobileList _currencyList;
        protected MobileList _parcelAnomalyList;
        #endregion

        #region List elements
        protected MobileListElement _selectedProblemElt;
        protected MobileListElement _selectedWaitingReasonElt;
        protected MobileListElement _selectedCancelDrivingElt;
        protected MobileListElement _selectedCancelPlannedJobElt;
        protected MobileListElement _selectedTankUpOrganizationsElt;
        protected MobileListElement _selectedParkingElt;
        protected MobileListElement _selectedPartialAnomalyElt;
        protected MobileListElement _selectedParcelAnomalyElt;
        #endregion

        #region Most recently used
        private DateTime _parkingDate;
        #endregion

        #region WebBrowserStatusList
        private WebBrowserStatusList _webBrowserList;
        #endregion

        private int _confirmFormFontSize;

        protected int _deviceHashCode;
        protected bool _resetSelected;

        private Version _version;

        private bool _notConToggle;

        private DateTime _startedDate;
        /// <summary>
        /// _startedDate and _startedTickCount record the same moment, one as wall-clock time and
        /// one as a tick count.
        /// </summary>
        private int _startedTickCount;
        private int _lastSendLogTickCount;
        private DateTime _lastActionDate;
        private int _lastActionTickCount;
        private DateTime _lastCheckRightsDate;
        private int _lastCheckRightsTickCount;
        private int _virtualMemory;

        protected EventArrayList _enabledLoggers;

        protected string _currentForegroundProgram;

        protected DateTime _recoveredLastDate;

        private string _newEnvironmentAndDeviceInfo;

        private SynchedParameter<string> _planningUpdateHead;

        private SynchedParameter<string> _planningUpdateBody;

        private bool _mustShowCannotWork;

        private StringBuilder sb;

        private List<ComboBox> _languageCombos;

        private HtmlHeadBuilder _appEventIntegratorJsScript;

        /// <summary>
        /// These packaging members are obsolete with error set to true, so using them fails to
        /// compile; PackagingModule is the replacement.
        /// </summary>
        [Obsolete("Use PackagingModule instead (issue 8385).", true)]
        protected PackagingList _packagingList;
        [Obsolete("Use PackagingModule instead (issue 8385).", true)]
        protected MobileList _packagingTypeList;
        [Obsolete("Use PackagingModule instead (issue 8385).", true)]
        protected MobileListElement _selectedPackagingTypeElt;

        private SynchedParameter<string> _addCustomInfoTemplate;
        private SynchedParameter<string> _checkListDoneTemplate;

        private DateTime _jobBarcodeAnomalyDatetime;

        private WebBrowser wbLog;

        private object _notifWaitingLock;
        private Panel _pnWaiting;
        private Dictionary<string, object> _waitingRequestsBySource;

        private Action InstallUpdate;

        /// <summary>
        /// Both loggers are readonly, so they can only be assigned in a constructor.
        /// </summary>
        protected readonly ILoggerService _logger24274;
        protected readonly ILoggerService _logger;

        #region Public methods

        /// <summary>
        /// Raised with the loaded configuration document so subscribers can read their own settings
        /// from it.
        /// </summary>
        public event Action<XmlDocument> OnReadConfig;
        #endregion

        #region Protected methods:

        /// <summary>
        /// Log device environment and version information.
        /// </summary>
        private void LogEnvironmentAndDeviceInformation()
        {
            Logger.In();
            // The result is kept in _newEnvironmentAndDeviceInfo as well as logged, so it stays
            // available after this call.
            _newEnvironmentAndDeviceInfo = GetEnvironmentAndDeviceInformation();
            Logger.Debug(_newEnvironmentAndDeviceInfo);
        }

        /// <summary>
        /// Builds a multi-line text block: a header line, then OEM info, platform, Android release,
        /// runtime version and full OS version, one per line, separated by "\r\n".
        /// </summary>
        private string GetEnvironmentAndDeviceInformation()
        {
            Logger.In();
            string sep = "\r\n";
            string indentation = "\t";
            string result = "EnvironmentAndDeviceInformation" + sep;
            // Each value is wrapped in single quotes so an empty or whitespace-only value still
            // shows up in the log as ''.
            result += indentation + indentation + indentation + ("'" + Utility.GetOemInfo() + "'") + sep;
            result += indentation + indentation + indentation + ("'" + Environment.OSVersion.Platform.ToString() + "'") + sep;
            result += indentation + indentation + indentation + "'" + Android.OS.Build.VERSION.Release + "'" + sep;
            // The CF and OS lines carry a label before the tabs; the first three lines carry only
            // indentation.
            result += indentation + "CF" + indentation + indentation + ("'" + Environment.Version + "'") + sep;
            result += indentation + "OS" + indentation + indentation + ("'" + Environment.OSVersion.ToString() + "'") + sep;
            // The last append always ends with sep, so this strips that one trailing "\r\n"; the
            // logged block then has no empty last line.
            if (result.EndsWith(sep))
                result = result.Substring(0, result.Length - sep.Length);
            return result;
        }

        /// <summary>
        /// Check and use system parameters.
        /// </summary>
        private void ManageParameters()
        {
            Logger.In();
            // The volume is applied before InitDataMessageParameters, so sound settings are in
            // place before data message parameters are set up.
            ManageVolume(_volume);

            InitDataMessageParameters();
        }

        /// <summary>
        /// Check and use the volume parameter.
        /// </summary>
        /// <param name="volume"></param>
        private void ManageVolume(CompactUtilities.SoundManager.Volumes volume)
        {
            Logger.In();

            // Set the volume
            CompactUtilities.SoundManager.SetVolumeIfHigher(volume);
        }

        /// <summary>
        /// Entry point for the configuration check; it logs and then defers entirely to the
        /// overridable CheckConfig.
        /// </summary>
        private void CheckConfigBase()
        {
            Logger.In();

            // DO NOT Call code inside the base class !
            // Because the project name can be choosen in the dbb configuration file
            // [mobileapp] section

            CheckConfig();

            Logger.Out();
        }

        /// <summary>
        /// Hook for a project to add its own configuration check at startup. The base body only
        /// logs entry, so an override does not need to call it.
        /// </summary>
        protected virtual void CheckConfig()
        {
            Logger.In();
        }

        #endregion
    }
}
