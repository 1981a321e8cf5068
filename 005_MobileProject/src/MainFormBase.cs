/*
 * Holds the main form's shared state: fixed keys, layout numbers and file names, flags read from
 * configuration, references to the managers the form drives, designer control fields and a set of
 * persisted properties. Fields marked [PersistentField] are written through _pm by the property
 * setters at the end. Each setter updates its backing field, then calls SetPersistedValue with the
 * field's name as a string, and skips both steps when the new value equals the stored one. _pm
 * must be assigned before any of those setters runs, or the first changed value throws a
 * NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Provider;
using Android.Support.V4.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using CompactConfigFileManager;
using CompactConnectionManager;
using CompactFileSynchroManager;
using CompactFormManager;
using CompactGPSManager;
using CompactInfoTraficManager;
using CompactInternetManager;
using CompactJobManager;
using CompactListManager;
using CompactLogManager;
using CompactMessenger;
using CompactModuleManager;
using CompactPersistenceManager;
using CompactPersistenceManager.Attributes;
using CompactPictureManager;
using CompactPositionManager;
using CompactSimManager;
using CompactSynchroManagerClient;
using CompactThreadHandler;
using CompactTranslationManager;
using CompactUpdateManager;
using CompactUtilities;
using CompactZipper;
using CrossPlatformModule.Utils;
using CrossPlatformModule.Utils.JsApi;
using JobLib;
using LicenseManager;
using MobileProject.Library;
using Mono.Data.Sqlite;
using OpenNETCF.Windows.Forms;
using ServiceLocation.Services;
using Xamarin.Forms;
using Button = System.Windows.Forms.Button;
using Color = System.Drawing.Color;
using DateTime = System.DateTime;
using File = System.IO.File;
using Message = Android.OS.Message;
using Settings = Android.Provider.Settings;
using String = System.String;
using Thread = System.Threading.Thread;
using Timer = System.Windows.Forms.Timer;
using WebView = Android.Webkit.WebView;

namespace MobileProject
{
	public partial class MainFormBase : InvokableForm, IUpdatable, IConnectable, ISynchronizable, ILoggable, IGeofencingable, IJob, IMessengerable<JavascriptApi>, IModulable, ModuleBase.IUser, IInvokableForm, IInvokable, ITranslatable, ISignatureDetailsUser, IDisposable, IMobileListManager, IParametersProvider, ICurrentJobProvider, INavigationProvider, ISynchroContainer, IPhoneManager, IUrlOpener, LicenseManager.IMainForm
	{
		#region general variables, enums and constants

		private IMainForm _this;
		private LicenceMgr _licenseMgr;
		private SystemConfigChecker _systemConfigChecker;
		private const string _uiThreadName = "GUI_THREAD";
		private const string _DEBUG_CODE = "98";
		private const string _DEBUG_SCANNER_CODE = "12369";
		/// <summary>
		/// Public, unlike the neighbouring file-name constants, so code outside this class can
		/// refer to the configuration file through MainFormBase._configFileName.
		/// </summary>
		public const string _configFileName = "MobileCfg_prod.xml";
		private const string _cabVersionFileName = "CabVersion.txt";
		private const string _fileToDeleteFilename = "fileToDelete.txt";
		private const string _fileToMoveFilename = "fileToMove.txt";
		/// <summary>
		/// Gives minute precision with no seconds. A formatted value is 16 characters long with the
		/// four-digit year first, so these strings sort in time order as plain text.
		/// </summary>
		private const string _dateTimePattern = "yyyy-MM-dd HH:mm";
		/// <summary>
		/// Fourteen digits with no separators, so the stamp can go into a file name without
		/// characters such as ':' that some file systems reject. File names compared as text still
		/// come out in time order.
		/// </summary>
		private const string _dateTimePatternInFilename = "yyyyMMddHHmmss";
		private const int _defaultNumberCharactersToDisplay = 30;
		private const string _logoFile = "logo.png";
		private const int _slotSize = 32000;
		/// <summary>
		/// Menu grid columns start at 2 and 121, which is 2 + 117 + 2. Two normal-width buttons
		/// therefore sit side by side with a 2-pixel gap between them.
		/// </summary>
		protected const int _MENU_FIRST_COLUMN = 2;
		protected const int _MENU_SECOND_COLUMN = 121;
		/// <summary>
		/// Rows are 58 apart (4, 62, 120, 178, 236), which is a 54-high row plus a 4-pixel gap. A
		/// row's top is 4 + 58 × index; for example, index 3 gives 178, the fourth row.
		/// </summary>
		protected const int _MENU_FIRST_ROW = 4;
		protected const int _MENU_SECOND_ROW = 62;
		protected const int _MENU_THIRD_ROW = 120;
		protected const int _MENU_FOURTH_ROW = 178;
		protected const int _MENU_FIFTH_ROW = 236;
		protected const int _MENU_ROW_HEIGHT = 54;
		protected const int _MENU_NORMAL_WIDTH = 117;
		/// <summary>
		/// Double width 236 is two normal widths plus the column gap (117 + 2 + 117). A double
		/// button starting in the first column ends at 238, the same right edge as a normal button
		/// in the second column (121 + 117).
		/// </summary>
		protected const int _MENU_DOUBLE_WIDTH = 236;
		//boolean constants to simplify code writing and controls
		protected const bool _SYNCHRONIZED = true;
		/// <summary>
		/// Every constant in this group is true. A call site can pass the name for true and its
		/// negation, such as !_REFRESH, for false, so boolean arguments read by meaning instead of
		/// as bare literals.
		/// </summary>
		protected const bool _FROM_DEVICE = true;
		protected const bool _REFRESH = true;
		protected const bool _ENABLED = true;
		protected const bool _SCANNED = true;
		protected const bool _AUTO_LOGOFF = true;
		protected const bool _DO_CHECKOUT = true;
		protected const bool _ABSOLUTE_PRIORITY = true;
		protected const bool _START_EXE = true;
		protected const bool _KILL_NAVIGATOR = true;
		protected const bool _SHOW_IS_LOCKED = true;
		protected const bool _ALLOWED = true;
		protected const bool _OVERWRITE = true;
		protected const bool _THROW_ERROR = true;
		protected const bool _MANAGED = true;
		protected const bool _DELETE = true;
		protected const bool _SHOWN = true;
		protected const bool _UNIQUE = true;
		protected const bool _CACHED = true;
		protected const bool _BLOCKING = true;
		private const int _MAX_ROWS_FOR_EXECUTE_QUERY = 1000;
		private const string _htmlCharset = "UTF-8";
		private const string _welrodexContact = "www.welrodex.example - info@welrodex.example";
		private const string _welrodexWebSite = "www.welrodex.example";
		private const string _welrodexAddress = "1 Example Street - 1000 Sampletown";
		private const string _welrodexPhone = "In the case you find this device please do call us on + 00 (0)0 000 00 00";
		protected CompactUtilities.SoundManager.Volumes _volume;
		/// <summary>
		/// Declared const, so the device type is fixed to Android at compile time and any branch on
		/// it cannot change at run time.
		/// </summary>
		private const DeviceTypes _deviceType = DeviceTypes.ANDROID;

		private const string _deviceNameFieldName = "dev_name";
		private const string _DOCUMENT_TEXT_FILENAME = "DocumentText";
		private const string _sygicPasswordParamName = "SygicPassword";
		private const string _autoActivateSygicParamName = "AutoActivateSygic";
		private bool _autoActivateSygic = false;
		protected const string _gpsDataParamName = "gpsData";
		private const string _pythonProcess = "python.exe";
		private const string _pythonFile = "\\Program Files\\Python25\\python.exe";
		private const string _pythonCab = "PythonCE_Python25.CAB";
		private const string _scriptFile = "\\script.py";
		private const string _scriptResultFile = "\\script_result.txt";
		private const string _undefinedKey = "undefined";
		private const string _maxUndefinedTimeKey = "maxUndefinedTime";
		private const string _maxInactivityTimeKey = "maxInactivityTime";
		private const string _maxPosMgrInactivityTimeKey = "maxposMgrInactivityTime";
		private const string _maxBadStateTimeKey = "maxBadStateTime";
		private const string _multiAnomaliesCode = "@@MULTI_ANOMALIES@@";

		#endregion

		#region parameters variables

		//modules
		private ModuleMgr _moduleMgr;

		//general parameters
		protected bool _synchronize;
		/// <summary>
		/// These parameter flags are plain fields without the persistence attribute. Unlike the
		/// [PersistentField] fields further down, they are not among the values the persistence
		/// manager stores.
		/// </summary>
		protected bool _mobileClient;
		protected bool _dataServer;
		protected bool _gpsPosition;
		protected bool _gpsDbbGateway;
		protected bool _gpsBluetooth;
		protected bool _gpsGpsID;
		protected bool _gpsIDOverBT;
		protected bool _bluetooth;
		protected bool _telephony;
		protected bool _gpsData;
		protected bool _picture;
		private bool _pictureInternalModeEnabled;
		private bool _cameraCaptureDialogEnabled;
		protected bool _infoTraficEnabled;
		protected bool _dbbEnabled;
		protected bool _wifiEnabled;
		/// <summary>
		/// Ends in an underscore, so full parameter names are formed by appending a suffix to this
		/// prefix.
		/// </summary>
		private const string _debugWifiParamNamePrefix = "fwk_debug_wifi_";
		private const string _logWifiKeyParamName = "fwk_log_wifi_key";
		private bool _logWifiKey;
		protected bool _intermediateDriverEnabled;

		//update parameters
		protected bool _forceUpdateWhenReady;

		//connection parameters
		protected int _pollingBusy;
		protected int _pollingNotBusy;
		protected int _pollingReconnect;
		protected int _pollingStartup;
		protected int _nbStartupPolling;
		private int _maxRetryConnect;
		private int _waitRebootBusy;
		private int _waitRebootNotBusy;


		//GPS parameters
		protected bool _navigatorEnabled;
		protected int _GPSRefreshInterval;
		private int _sendMinPosition;
		protected bool _geofencingEnabled;

		//others parameters
		protected bool _autoLogOff;
		protected bool _restartForcedYet;
		protected bool _forceRestartEnabled;
		protected int _logsLinesKept;
		protected bool _traceEnabled;
		protected bool _debugLocalEnabled;
		protected bool _logGpsDataEnabled;
		private bool _showBar;
		private bool _showKeyboard;
		protected bool _apnListEnabled;
		protected bool _dbbGateway;
		private bool _messengerReplyEnabled;
		protected bool _messengerShowConfirmForm;
		protected bool _fileSynchroEnabled;
		protected bool _pictureMenuButtonEnabled;

		#endregion parameters variables
		#region labels variables

		#endregion labels variables
		#region global variables
		//software variables
		//Database
		private DbHelperFwk _dbMobile;

		//persistence manager
		protected PersistenceMgr _pm;

		/// <summary>
		/// [PersistentField] marks the public fields the persistence manager stores. Each matching
		/// property setter passes the field's name as a string literal, so renaming a field without
		/// updating that string leaves the stored value under the old key.
		/// </summary>
		[PersistentField]
		public bool _authenticated;

		[PersistentField]
		public int _checkRightsRetry;

		/// <summary>
		/// Holds a PhaseBase.State as an int. LastBadState casts on both read and write, so the
		/// persisted form is the enum's integer value.
		/// </summary>
		[PersistentField]
		public int _lastBadState;

		[PersistentField]
		public bool _badState;

		[PersistentField]
		public bool _nightMode;

		[PersistentField]
		public int _lastWaitingPhaseJobSubmodule;

		[PersistentField]
		public int _lastWaitJobSubmodule;
		//---------------------
		[PersistentField]
		public bool _specificLogOnlyWhenFlush;

		[PersistentField]
		public bool _comingFromLogin;

		[PersistentField]
		public bool _comingFromCoupling;

		[PersistentField]
		public bool _isRoamingUpdateAllowed;

		private List<object> _controlAllowingAtFront;

		private CustomTimer _trPing;
		private const int _pingInterval = 45000;

		//sound manager
		private const int _microMinVol = 0;
		/// <summary>
		/// The microphone range 0 to 1 gives two levels, as many as the bMicro1 and bMicro2
		/// buttons. The speaker range 1 to 9 gives nine, one per bSpeaker button; note that the
		/// speaker range starts at 1, not 0.
		/// </summary>
		private const int _microMaxVol = 1;
		private const int _speakerMinVol = 1;
		private const int _speakerMaxVol = 9;
		private const int _maxWaitCheckout = 600;

		//checkout timer
		private CustomTimer _trCheckoutCheck;
		private const int _checkoutCheckInterval = 1000;

		protected const bool _EMPTY_RETURN_CANCEL = true;
		protected const bool _ACCEPT_EMPTY = true;

		//Synchro Manager
		private SynchroMgr _synchroMgr;

		//messenger
		private Messenger<JavascriptApi> _messenger;
		protected const string _messageGroup = "MESSAGE";
		private JobLib.Contact _selectedContact = null;
		private bool _incomingCallMsg;
		private bool _incomingSmsMsg;

		//navigator
		private bool _navigatorRunning = false;
		private bool _navigatorAllowed = false;

		//picture manager
		protected PictureMgr _pictureMgr;
		protected bool _pictureRunning;

		protected bool _waitForClockSynch;

		//event log categories - region should not be used
		private const string _scanPreparationCategoryName = "ScanPreparation";

		private const string _applicationEventCategoryName = "ApplicationEvent";
		private const string _applicationEventGroupName = "ApplicationEvent";
		/// <summary>
		/// Application and job events use the two highest byte values, 255 and 254, as compile-time
		/// constants. The login, load capacity and parking group codes below are non-constant
		/// fields instead.
		/// </summary>
		private const byte _applicationEventGroupCode = 255;
		private const string _jobEventCategoryName = "JobEvent";
		private const string _jobEventGroupName = "JobEvent";
		private const byte _jobEventGroupCode = 254;

		//login mgt
		protected byte _loginMgtGroupCode;
		protected byte _loadCapacityGrpCode;
		protected byte _parkingGrpCode;

		//selected objects
		protected Vehicle _selectedVehicle;

		protected Driver _selectedDriver;
		private Trailer _selectedTrailerObject;

		//GPSData parameters management
		private const int _NB_PARAMS_GPSDATA = 12;

		// position manager
		protected PositionMgr _posMgr;

		protected PositionMgr.PositionState _previousPositionState;
		protected PositionMgr.PositionState _currentPositionState;

		//timers
		private CustomTimer _trGPSRefresh;

		//gps variables
		private GPSPosition _lastGpsP = null;

		private bool _gpsSimulationOn;

		private CompactInternetManager.Apn _currentApn;
		private CustomTimer _trLinkDbbRefresh;
		protected const int _linkDbbRefreshInterval = 15000;
		private int _count;

		//managers

		//translation Manager
		protected TranslationMgr _translationMgr;

		//info trafic
		protected InfoTraficMgr _infoTraficMgr;

		//geofencing
		protected GeofencingMgr _geofencingMgr;

		//config file manger
		private ConfigFileMgr _cfgFileMgr;

		//FileSynchroManager
		protected FileSynchroMgr _fileSynchroMgr;

		private CompactUtilities.PowerManager _pwrMngr = null;

		//Job Manager
		protected JobMgr _jobMgr;
		protected bool _jobMgrEnabled;

		private XmlNode _jobMgrConfigNode;
		protected JobBase _unplannedUnloadJob = null;
		protected JobBase _unplannedLoadJob = null;
		private bool _jobManagerGeneralTimerTickEnabled;
		private bool _showExecutedJobs;
		protected bool _undefinedToDefined;
		private int _lastActivityPhaseJobSubmodule;
		protected int _counterInactivitySoundPlayed;
		protected JobBase _selectedJob;
		protected CompactJobManager.Payment _lastPayment;
		protected bool _doPayment;
		protected bool _doFreePayment;
		private const string _paymentMaxDigitsParamName = "paymentMaxDigits";
		private const string _paymentMaxAmountParamName = "paymentMaxAmount";
		protected Double _selectedJobTotalRefund;
		protected bool _selectedJobIsThereADR;
		protected bool _jobStayInPlanning;
		protected bool _isPartialDelivery;
		protected bool _isThereBlockingAnomaly;
		protected bool _msgIncoherentStatusShowed;
		protected bool _msgBadStateShowed;
		protected bool _msgInactivityShown;

		//Anomaly Manager
		protected AnomalyType _anoType;

		//List Manager
		protected ListMgr _listMgr;

		private const string _problemGroup = "PROBLEM";
		private const string _waitingReasonGroup = "WAITING";
		private const string _cancelDrivingGroup = "CANCEL_DRIVING";
		private const string _cancelPlannedJobGroup = "CANCEL_PLANNED_JOB";
		private const string _tankenOrganizationGroup = "TANKUP_ORGANIZATION";
		private const string _parkingGroup = "PARKING";
		private const string _partialAnomalyGroup = "PARTIAL_ANOMALY";
		private const string _methodsToPayGroup = "METHODS_TO_PAY";
		private const string _currencyGroup = "CURRENCY";
		private const string _parcelAnomalyGroup = "PARCEL_ANOMALY";

		//sim manager
		private SimManager _simMgr;

		//product
		private ProductConfig _productConfig;

		private const string _confirmFormFontSizeParamName = "confirmForm_FontSize";

		//local variables
		protected int _scrollbarValue = 0;
		protected int _scrollbarValue2 = 0;
		private bool _recovered;
		private int _lastMemPer;
		protected bool _lowBatteryYet;
		private const int _batteryPrecision = 5;
		private const int _deltaBatteryForWarn = 20;
		protected int _batteryPercent;
		private int _lastSentBatteryPercent;
		protected bool _poweredIn;
		private bool _mainFormNeedNavigate = false;
		protected bool _mustShowServerOrPortChangedSyncAll;
		private bool _deviceChanged;
		private bool _authenticationChanged;
		private bool _doCheckOutAfterParking;
		/// <summary>
		/// Static, so one value is shared by every instance of the form rather than held per
		/// instance.
		/// </summary>
		private static string _fileProviderAuthority;

		#endregion

		/// <summary>
		/// Timer resolves to System.Windows.Forms.Timer through the alias at the top. These six
		/// fields are therefore a different type from the four CustomTimer fields used for ping,
		/// checkout check, GPS refresh and link refresh.
		/// </summary>
		private Timer trGeneral;
		private Timer trSystemTime;
		private Timer trDebugLog;
		private Timer trGPRSEventLog;
		private Timer trStatusPage;
		private Timer trSetVolumeMin;

		#region Constructor & Load & Init

		#endregion Constructor & Load & Init
		#region Wait panel

		private bool _panelCannotWorkShown;

		const int MAX_ROWS = 100;
		bool newLines;

		#endregion

		#region General
		private bool _languageChanging;
		private bool _debugWebView;
		private Toast _toast;
		private bool _showToast;

		private CrossPlatformModule.Utils.JsApi.JavascriptApi _appEventJsApi;

		private const string _packagingObsoleteMessage = "Use PackagingModule instead (issue 8385).";
		private const bool _packagingObsoleteCauseError = true;
		private SignatureDetailsModule _signatureDetailsModule;
		private CrossPlatformModule.Utils.JsApi.JavascriptApi _jobInfoIntegratorJsApi;
		private CrossPlatformModule.Utils.JsApi.JavascriptApi _checkListDoneWebview;
		private object _currentCheckListJobSubmodule;

		private AnomalyModule _jobBarcodeAnomalyModule;
		private const string _jobBarcodeAnomalyGroupName = "JOB_BARCODE_ANOMALY";
		private const string _jobBarcodeAnomalyJobInfoKeyname = "JOB_BARCODE_ANOMALY_CODE";

		private const string _jobBarcodeAnomalyDescriptionJobInfoKeyname =
			"JOB_BARCODE_ANOMALY_DESCRIPTION";

		private ActivityOverviewModule _unloadingWarehouseActivity;

		#endregion

		#region Designer variables
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label lWait;
		private System.Windows.Forms.Panel pnInitWait;
		private System.Windows.Forms.Panel pnWait;

		private System.Windows.Forms.Panel pnUpdate;
		private System.Windows.Forms.Label lDownloading;

		private System.Windows.Forms.Panel pnNotif;
		private System.Windows.Forms.Label lNotif;
		/// <summary>
		/// Public, unlike most designer controls, so code outside the form can reach the title
		/// button directly.
		/// </summary>
		public OpenNETCF.Windows.Forms.Button2 bTitle;
		private System.Windows.Forms.Panel pnDebug;
		private System.Windows.Forms.Panel pnGPRSEvent;
		private System.Windows.Forms.Button bBack;
		private System.Windows.Forms.Button bLog;
		private System.Windows.Forms.Button bDebugPoll;
		private System.Windows.Forms.Button bNotConnected;
		private System.Windows.Forms.Panel pnCannotWork;
		private System.Windows.Forms.Label lCannotWork;
		private System.Windows.Forms.Panel pnLinkDbb;
		private System.Windows.Forms.PictureBox pbLinkDbbBack;
		private VScrollBar vsLinkDbb;
		private System.Windows.Forms.PictureBox pbLinkDbbRefresh;
		private System.Windows.Forms.PictureBox pbLinkDbbFwd;
		private ListBox2Derived lbLinkDbb;
		private System.Windows.Forms.Label lLinkDbb;
		protected System.Windows.Forms.Panel pnGPSDebug;
		private System.Windows.Forms.Button bGPSDebugUnknown;
		private System.Windows.Forms.Button bGPSDebugStop;
		private System.Windows.Forms.Button bGPSDebugDrive;
		private System.Windows.Forms.Panel pnDial;
		private System.Windows.Forms.TextBox tbDial;
		private System.Windows.Forms.Panel pnCalling;
		private System.Windows.Forms.Button bDial9;
		private System.Windows.Forms.Button bDial8;
		private System.Windows.Forms.Button bDial7;
		private System.Windows.Forms.Button bDial6;
		private System.Windows.Forms.Button bDial5;
		private System.Windows.Forms.Button bDial4;
		private System.Windows.Forms.Button bDial3;
		private System.Windows.Forms.Button bDial2;
		private System.Windows.Forms.Button bDial1;
		private System.Windows.Forms.Button bDialStar;
		private System.Windows.Forms.Button bDial0;
		private System.Windows.Forms.Button bDialSquare;
		private System.Windows.Forms.PictureBox pbDialDec;
		private System.Windows.Forms.PictureBox pbCallingRac;
		private System.Windows.Forms.Label lCallingGsm;
		private System.Windows.Forms.Label lCalling;
		private System.Windows.Forms.Panel pnCall;
		private System.Windows.Forms.PictureBox pnCallRac;
		private System.Windows.Forms.Label lCallGsm;
		private System.Windows.Forms.Label lCallTimer;
		private System.Windows.Forms.Panel pnIncomingCall;
		private System.Windows.Forms.PictureBox pbIncomingCallRac;
		private System.Windows.Forms.Label lIncomingCallGsm;
		private System.Windows.Forms.Label lIncomingCall;
		private System.Windows.Forms.Panel pnMissedCall;
		private System.Windows.Forms.PictureBox pbMissedCallCallBack;
		private System.Windows.Forms.Label lMissedCall;
		private System.Windows.Forms.Button bDialC;
		private System.Windows.Forms.PictureBox pbIncomingCallDec;
		private VScrollBar vsMissedCall;
		private ListBox2Derived lbMissedCall;
		private System.Windows.Forms.PictureBox pbIncomingCallMissedCall;
		private System.Windows.Forms.Button bTelephonyDTMFStar;
		private System.Windows.Forms.Button bTelephonyDTMF0;
		private System.Windows.Forms.Button bTelephonyDTMFDiez;
		private System.Windows.Forms.Button bTelephonyDTMF9;
		private System.Windows.Forms.Button bTelephonyDTMF8;
		private System.Windows.Forms.Button bTelephonyDTMF7;
		private System.Windows.Forms.Button bTelephonyDTMF6;
		private System.Windows.Forms.Button bTelephonyDTMF5;
		private System.Windows.Forms.Button bTelephonyDTMF4;
		private System.Windows.Forms.Button bTelephonyDTMF3;
		private System.Windows.Forms.Button bTelephonyDTMF2;
		private System.Windows.Forms.Button bTelephonyDTMF1;
		private System.Windows.Forms.Button bGPSDebugEndSimulation;
		private System.Windows.Forms.Panel pnRepertoire;
		private VScrollBar vsRepertoire;
		private ListBox2Derived lbRepertoire;
		private System.Windows.Forms.PictureBox pbRepertoireCall;
		private System.Windows.Forms.Label lRepertoire;
		private System.Windows.Forms.Button bDialRepertoire;
		private System.Windows.Forms.PictureBox bTelephonyRefreshRep;
		private System.Windows.Forms.Button bGPSState;
		protected System.Windows.Forms.Panel pnPhoneSettings;
		private System.Windows.Forms.PictureBox pbPhoneSettingsBack;
		private System.Windows.Forms.PictureBox pbPhoneSettingsFwd;
		private System.Windows.Forms.Label lSpeaker;
		private System.Windows.Forms.Label lMicro;
		private System.Windows.Forms.PictureBox pbDialBack;
		private System.Windows.Forms.PictureBox pbRepertoireBack;
		private System.Windows.Forms.PictureBox pbCallSettings;
		private System.Windows.Forms.PictureBox pbMissedCallBack;
		private System.Windows.Forms.Button bSpeaker9;
		private System.Windows.Forms.Button bSpeaker8;
		private System.Windows.Forms.Button bSpeaker7;
		private System.Windows.Forms.Button bSpeaker6;
		private System.Windows.Forms.Button bSpeaker5;
		private System.Windows.Forms.Button bSpeaker4;
		private System.Windows.Forms.Button bSpeaker3;
		private System.Windows.Forms.Button bSpeaker2;
		private System.Windows.Forms.Button bSpeaker1;
		private System.Windows.Forms.Button bMicro2;
		private System.Windows.Forms.Button bMicro1;
		private System.Windows.Forms.Panel pnStatusPage;
		private System.Windows.Forms.Label lStatusServer;
		private System.Windows.Forms.TextBox tbStatusServer;
		private System.Windows.Forms.TextBox tbStatusBluetooth;
		private System.Windows.Forms.Label lStatusBluetooth;
		private System.Windows.Forms.TextBox tbStatusGPS;
		private System.Windows.Forms.Label lStatusGPS;
		private System.Windows.Forms.TextBox tbStatusDBB;
		private System.Windows.Forms.TextBox tbStatusNetwork;
		private System.Windows.Forms.Label lStatusDBB;
		private System.Windows.Forms.Button bStatusNetwork;
		private System.Windows.Forms.TextBox tbStatusInternet;
		private System.Windows.Forms.Label lStatusInternet;
		private System.Windows.Forms.Panel pnTitleConnected;
		private System.Windows.Forms.Panel pnTitleDisconnected;
		private System.Windows.Forms.Panel pnGpsStateDriving;
		private System.Windows.Forms.Panel pnGpsStateUnknown;
		private System.Windows.Forms.Panel pnGpsStateStopped;
		private System.Windows.Forms.Panel pnPresavedMsg;
		private System.Windows.Forms.PictureBox pbPresavedMsgBack;
		private VScrollBar vsPresavedMsg;
		private ListBox2Derived lbPresavedMsg;
		private System.Windows.Forms.Panel pnMessages;
		private System.Windows.Forms.Button bMessageKeyb;
		private System.Windows.Forms.Button bPresavedMsg;
		private System.Windows.Forms.TextBox tbStatusWifi;
		private System.Windows.Forms.Label lStatusWifi;

		public System.Windows.Forms.WebBrowser wbMessenger;

		private CrossPlatformModule.Utils.JsApi.JavascriptApi _wbMessengerJsApi;
		private System.Windows.Forms.PictureBox pbMsgBack;
		private System.Windows.Forms.TextBox tbLog;
		private System.Windows.Forms.TextBox tbGPRSEvent;
		private System.Windows.Forms.PictureBox pbStatusPageBack;
		private System.Windows.Forms.Panel pnDebugOther;
		private System.Windows.Forms.Button bSendLog;
		private System.Windows.Forms.Button bOther;
		private System.Windows.Forms.Button bSynchro;
		private System.Windows.Forms.Button bBackOther;
		private System.Windows.Forms.Button bSyncAll;
		private System.Windows.Forms.PictureBox pbPlanningChanged;
		private System.Windows.Forms.Panel pnParking;
		private System.Windows.Forms.Label lParking;
		private System.Windows.Forms.PictureBox pbParkingFwd;
		private VScrollBar vsParking;
		private ListBox2Derived lbParking;
		private System.Windows.Forms.PictureBox pbParkingBack;
		private System.Windows.Forms.Panel pnGpsE;
		private System.Windows.Forms.Panel pnGpsD;
		private System.Windows.Forms.Panel pnGpsC;
		private System.Windows.Forms.Panel pnGpsB;
		private System.Windows.Forms.Panel pnGpsA;
		private System.Windows.Forms.Panel pnGpsL;
		private System.Windows.Forms.Panel pnGpsK;
		private System.Windows.Forms.Panel pnGpsJ;
		private System.Windows.Forms.Panel pnGpsI;
		private System.Windows.Forms.Panel pnGpsH;
		private System.Windows.Forms.Panel pnGpsG;
		private System.Windows.Forms.Panel pnGpsF;
		private System.Windows.Forms.Label lGpsD;
		private System.Windows.Forms.Label lGpsC;
		private System.Windows.Forms.Label lGpsB;
		private System.Windows.Forms.Label lGpsA;
		private System.Windows.Forms.Label lGpsL;
		private System.Windows.Forms.Label lGpsK;
		private System.Windows.Forms.Label lGpsJ;
		private System.Windows.Forms.Label lGpsI;
		private System.Windows.Forms.Label lGpsH;
		private System.Windows.Forms.Label lGpsG;
		private System.Windows.Forms.Label lGpsF;
		private System.Windows.Forms.Label lGpsE;
		private System.Windows.Forms.Panel pnGpsSatellite;
		private System.Windows.Forms.Button bBackGPRSEvent;
		/// <summary>
		/// Typed as a Xamarin.Forms view, not a System.Windows.Forms control like the designer
		/// fields above it.
		/// </summary>
		private Xamarin.Forms.View _titleContent;

		#endregion

		#region Install Cab Region

		#endregion Update

		#region startup UDP Region

		private const string _startupFileName = "startups_V3.txt";

		private const string _enableRoamingUpdateOptionParamName =
			"EnableUpdatesOnRoamingOption";

		const string _forceUpdateWhenReadyParamName = "ForceUpdateWhenReady";

		int _updateReadyTickCounter = 0;

		#endregion startup UDP

		#region persistence

		//software
		[PersistentField]
		public string _licenseInfo;


		#endregion

		#region accessors

		//global

		protected bool SmsEnabled
		{
			get
			{
				// True only when all three conditions hold: telephony on, the dbb link off and
				// _smsEnabled set. For example, telephony on with _dbbEnabled true gives false
				// whatever _smsEnabled holds.
				return _telephony && !_dbbEnabled && _smsEnabled;
			}
		}

		protected string NavigatorTypeStr
		{
			get { return _navigatorType; }

			set
			{
				// String != compares contents, not references, so assigning an equal string skips
				// the persistence write. On a change, the field is updated first and then stored,
				// so the getter and the stored value agree once the setter returns.
				if (value != _navigatorType)
				{
					_navigatorType = value;
					_pm.SetPersistedValue(value, "_navigatorType");
				}
			}
		}

		//soft
		protected string VersionInfo
		{
			get { return _versionInfo; }

			set
			{
				if (value != _versionInfo)
				{
					_versionInfo = value;
					_pm.SetPersistedValue(value, "_versionInfo");
				}
			}
		}

		protected string SimSerial
		{
			get { return _simSerial; }
			set
			{
				if (value != _simSerial)
				{
					_simSerial = value;
					_pm.SetPersistedValue(value, "_simSerial");
				}
			}
		}

		protected string EnvironmentAndDeviceInfo
		{
			get { return _environmentAndDeviceInfo; }

			set
			{
				if (value != _environmentAndDeviceInfo)
				{
					_environmentAndDeviceInfo = value;
					_pm.SetPersistedValue(value, "_environmentAndDeviceInfo");
				}
			}
		}

		protected string MobileVersion
		{
			get { return _mobileVersion; }

			set
			{
				if (value != _mobileVersion)
				{
					_mobileVersion = value;
					_pm.SetPersistedValue(value, "_mobileVersion");
				}
			}
		}

		protected string MobileFwk
		{
			get { return _mobileFwk; }

			set
			{
				if (value != _mobileFwk)
				{
					_mobileFwk = value;
					_pm.SetPersistedValue(value, "_mobileFwk");
				}
			}
		}

		protected string CabVersion
		{
			get { return _cabVersion; }

			set
			{
				if (value != _cabVersion)
				{
					_cabVersion = value;
					_pm.SetPersistedValue(value, "_cabVersion");
				}
			}
		}

		//connection
		protected string Server
		{
			get { return _server; }

			set
			{
				if (value != _server)
				{
					_server = value;
					// Server and ServerIp are stored under separate keys, so changing one never
					// rewrites the other's persisted value.
					_pm.SetPersistedValue(value, "_server");
				}
			}
		}

		protected string ServerIp
		{
			get { return _serverIp; }

			set
			{
				if (value != _serverIp)
				{
					_serverIp = value;
					_pm.SetPersistedValue(value, "_serverIp");
				}
			}
		}

		protected int Port
		{
			get { return _port; }

			set
			{
				// Plain int comparison, so only a different port number reaches the persistence
				// call; reassigning the same port does nothing.
				if (value != _port)
				{
					_port = value;
					_pm.SetPersistedValue(value, "_port");
				}
			}
		}

		protected string CultureName
		{
			get { return _cultureName; }

			set
			{
				if (value != _cultureName)
				{
					_cultureName = value;
					_pm.SetPersistedValue(value, "_cultureName");
				}
			}
		}

		protected int DeviceId
		{
			get { return _deviceId; }

			set
			{
				if (value != _deviceId)
				{
					_deviceId = value;
					_pm.SetPersistedValue(value, "_deviceId");
					// Runs only after the new id is in both the field and the store, so DeviceId
					// already returns the new id while the refresh runs. Reassigning the same id
					// does not trigger the refresh.
					GetDeviceInfo(true);
				}
			}
		}

		protected string Code
		{
			get { return _code; }

			set
			{
				if (value != _code)
				{
					_code = value;
					_pm.SetPersistedValue(value, "_code");
				}
			}
		}

		protected bool Authenticated
		{
			get
			{
				return _authenticated;
			}

			set
			{
				if (value != _authenticated)
				{
					_authenticated = value;
					_pm.SetPersistedValue(value, "_authenticated");
					// The connection manager singleton is notified only after the field and the
					// store hold the new value, so reading Authenticated during that call gives
					// the new state. An identical repeated assignment sends no notification.
					ConnectionMgr.GetConnectionMgr().AuthenticationChanged();
					// Logs the value just set, so each log line marks an actual change of state,
					// never a repeated assignment.
					Logger.Debug(_authenticated ? "Authenticated" : "!Authenticated");
				}
			}
		}

		protected int CheckRightsRetry
		{
			get
			{
				return _checkRightsRetry;
			}

			set
			{
				if (value != _checkRightsRetry)
				{
					_checkRightsRetry = value;
					_pm.SetPersistedValue(value, "_checkRightsRetry");
				}
			}
		}

		protected string DbbAddress
		{
			get { return _dbbAddress; }

			set
			{
				if (value != _dbbAddress)
				{
					_dbbAddress = value;
					_pm.SetPersistedValue(value, "_dbbAddress");
				}
			}
		}

		protected string SelectedDbbName
		{
			get { return _selectedDbbName; }

			set
			{
				if (value != _selectedDbbName)
				{
					_selectedDbbName = value;
					_pm.SetPersistedValue(value, "_selectedDbbName");
				}
			}
		}

		/// <summary>
		/// Kept apart from SelectedDbbName under its own key, so the selected link name and the
		/// connected link name can hold different values.
		/// </summary>
		protected string ConnectedDbbName
		{
			get { return _connectedDbbName; }

			set
			{
				if (value != _connectedDbbName)
				{
					_connectedDbbName = value;
					_pm.SetPersistedValue(value, "_connectedDbbName");
				}
			}
		}

		protected DateTime CurrentDate
		{
			get { return _currentDate; }

			set
			{
				// DateTime != compares ticks only and ignores Kind. The same clock value with a
				// different Kind therefore counts as unchanged and is not persisted.
				if (value != _currentDate)
				{
					_currentDate = value;
					_pm.SetPersistedValue(value, "_currentDate");
				}
			}
		}

		protected string LastPing
		{
			get { return _lastPing; }

			set
			{
				if (value != _lastPing)
				{
					_lastPing = value;
					_pm.SetPersistedValue(value, "_lastPing");
				}
			}
		}

		protected PhaseBase.State LastBadState
		{
			get { return (PhaseBase.State) _lastBadState; }

			set
			{
				// The stored int is cast back to the enum for the comparison. The int form is then
				// both kept and persisted, matching how _lastBadState is declared, so any int
				// stored there reads back as that enum value.
				if (value != (PhaseBase.State) _lastBadState)
				{
					_lastBadState = (int) value;
					_pm.SetPersistedValue((int) value, "_lastBadState");
				}
			}
		}

		protected bool BadState
		{
			get
			{
				return _badState;
			}

			set
			{
				// Follows the same write-through rule as the other setters. BadState and
				// LastBadState are separate persisted fields, so setting one leaves the other as
				// it was.
				if (value != _badState)
				{
					_badState = value;
					_pm.SetPersistedValue(value, "_badState");
				}
			}
		}

		#endregion accessors	
	}
}
