#define dotNetCF10

using CompactCmdManager;
using System;
#if dotNetCF10
#endif
#if dotNetCF10
#endif
using System.Diagnostics;
using System.IO;
using System.Xml;
#if dotNetCF10
#endif
#if dotNetCF10
#endif
using System.Windows.Forms;
using CrossPlatformModule.Utils.JsApi;
using OpenNETCF.Windows.Forms;
#if PreCF10
using Message = OpenNETCF.MQ.Message;
#endif
#if !PreCF10
using ResourceManager = System.Resources.ResourceManager;
#endif
using System.Resources;
using System.Runtime.InteropServices;
#if dotNetCF10
#endif
using CompactLogManager;
using CompactPositionManager;
using CompactRebootManager;
using CompactConnectionManager;
using CompactUtilities;
using CompactDatabaseManager;
using CompactGPSManager;
using CompactSynchroManagerClient;
using ServiceLocation;
using ServiceLocation.Services;
using ServiceLocator = ServiceLocation.ServiceLocator;
using CompactTranslationManager;
using CompactNotifyManager;
using CompactThreadHandler;
using Font = System.Drawing.Font;
#if dotNetCF10
#endif
using System.Drawing;
#if dotNetCF10
using CompactTaskManager;
#endif
#if dotNetCF10
#endif
using CompactConfigFileManager;
using CompactFileSynchroManager;
using CompactFormManager;
using CompactInternetManager;
using CompactJobManager;
using CompactListManager;
using CompactInfoTraficManager;
using CompactMessenger;
using CompactModuleManager;
using ModuleLib;
using ModuleLib.Modules;
using CompactPersistenceManager;
using CompactSimManager;
using CompactUpdateManager;
using CompactZipper;
using LicenseManager;

namespace MobileProject
{
    public partial class MainFormBase :
#if UIFORM
        UIForm,
#else
        InvokableForm,
#endif
        IUpdatable, IConnectable, ISynchronizable, ILoggable, IGeofencingable, IJob, IMessengerable<JavascriptApi>, IModulable, ModuleBase.IUser, IInvokableForm, IInvokable,
        ITranslatable, ISignatureDetailsUser, IMobileListManager, IParametersProvider, ICurrentJobProvider, INavigationProvider, ISynchroContainer, IPhoneManager, IUrlOpener, LicenseManager.IMainForm
    {

        #region Synchro
        private void GetSynchroName()
        {
            Logger.In();
            _projectSyncName = _this.GetProjectSyncName();
            _tAndTMessengerSyncName = _this.GetTAndTMessengerSyncName();
            _customMessengerSyncName = _this.GetCustomMessengerSyncName();
            _tAndTParameterSyncName = _this.GetTAndTParameterSyncName();
            _parameterSyncName = _this.GetParameterSyncName();
            _translationSyncName = _this.GetTranslationSyncName();
            _tAndTLoginSyncName = _this.GetTAndTLoginSyncName();
            _tAndTGeofencingSyncName = _this.GetTAndTGeofencingSyncName();
            _tAndTInfoTraficSyncName = _this.GetTAndTInfoTraficSyncName();
            Logger.Out();
        }
        #endregion

        private void InitCmdMgr()
        {
            Logger.In();

            CmdMgr.Init($"{_INSTALL_DIR}\\MobileProject");
            CmdMgr.EnableGetProcesses();

            Logger.Out();
        }

        private void InitKeyboard()
        {
            Logger.In();
            KeyboardForm.Enable(_screenScale);
            Logger.Out();
        }

        #region Connection

        private void InitConMgr()
        {
            Logger.In();

            Logger.Perf("GetConnectionMgr");

            Apn firstApn = null;
            if (_dbbGateway)
            {
                firstApn = new Apn("DBB_GATEWAY", "DBB_GATEWAY", "DBB_GATEWAY", "", "");
            }
            else
            {
                string apnDesc = "";
                ConfigureApn();

                if (_apnListEnabled)
                {
                    if (File.Exists(_APN_FILE))
                    {
                        using (BinaryReader reader = new BinaryReader(File.OpenRead(_APN_FILE)))
                            apnDesc = reader.ReadString();
                    }

                    if (apnDesc != "")
                        firstApn = _apnList.GetApn(apnDesc);
                }
                if (firstApn == null)
                    firstApn = _apnList.GetFirstApn();
            }

            // retrieving welrodex flash dir from config.xml
            var configXmlDocument = new XmlDocument();
            var welrodexFlashDir = "";
            try
            {
                configXmlDocument.Load(Utility.GetEmbeddedResourceStream(_configFileName));
                welrodexFlashDir = Utility.GetWelrodexFlashDir();
            }
            catch (Exception ex)
            {
                Logger.Error($"InitConMgr - flash_dir retrieve failed : {ex}");
            }

            var connectionMgr = ConnectionMgr.GetConnectionMgr(_server, _serverIp, _port, firstApn,
                _conMgrConnectionString, _conMgrConnectorType, _dbConMgrPersistenceFileName, _pollingBusy,
                _pollingNotBusy, _pollingReconnect, _pollingStartup, _nbStartupPolling, _dbbComPort,
                _receiveBytesTimeout, _maxMessages, _maxRetryConnect, _waitRebootBusy, _waitRebootNotBusy,
                welrodexFlashDir);

            ServiceLocator.ConnectionStateNotifier.SetConnectionProvider(connectionMgr);

            CurrentApn = firstApn;
            Logger.Out();
        }

        private void InitPhoneMgr()
        {
            Logger.In();
            Logger.Out();
        }

        #endregion

        #region SimMgr

        private void InitSimMgr()
        {
            Logger.In();

            if (!_dbbGateway)
                _simMgr = SimManager.GetSimManager();

            Logger.Out();
        }

        #endregion

        #region PersistenceMgr

        private void InitPersistenceManager()
        {
            Logger.In();

            _pm = new PersistenceMgr(_dbPersistenceConnectionString, _dbPersistenceConnectorType, _dbPersistenceFileName);
            Logger.Trace("PersistenceMgr");

            Logger.Out();
        }

        #endregion

        private void InitDataBase()
        {
            Logger.In();
            try
            {
                _dbMobile = _this.GetDbMobile();
                InitDataBaseDone();
                Logger.Debug("InitDataBase Done");
            }
            catch (Exception ex)
            {
                Logger.Error($"InitDataBase() ERROR : The database will not be accessible on the mobile : {ex}");
            }
        }

        protected virtual void InitDataBaseDone()
        {
            Logger.In();
            Logger.Out();
        }

        private void InitTranslationMgr()
        {
            Logger.In();
            _translationMgr = new TranslationMgr(new ResourceManager(typeof(MainFormBase)), _dbMobile, _defaultLanguageCode,
                _defaultLanguageDescription, _defaultLanguageList);
            Logger.Trace("TranslationMgr");
            Logger.Out();
        }

        private void InitListMgr()
        {
            Logger.In();
            _listMgr = new ListMgr(_dbMobile);
            Logger.Trace("ListMgr");
            Logger.Out();
        }

        private void InitInfoTraficManager()
        {
            Logger.In();

            if (_infoTraficEnabled)
            {
                _infoTraficMgr = new InfoTraficMgr(_dbMobile);
                Logger.Trace("InfoTraficMgr");

                _infoTraficMgr.GetInfoTraficList(true);
            }

            Logger.Out();
        }

        #region JobMgr
        private void InitJobManager()
        {
            Logger.In();
            if (_jobMgrEnabled)
            {
                var jobMgrActivated = false;
                try
                {
                    string path = GetParameterString(_undefinedKey);
                    string undefinedJobText = (path != "") ? path : "UNDEFINED";
                    if (_dbMobile == null)
                    {
                        throw new ApplicationException("MainFormBase - GetJobMgr() : the dbHelper is not IDBHelperJobMgr");
                    }

                    _jobMgr = JobMgr.GetJobMgr(_dbMobile, undefinedJobText, _jobMgrConfigNode);
                    // The time limits are read with the device's parameters: at start (InitMainForm,
                    // before the first tick) and after each parameter synchro.
                    OnGetDeviceParameters += UpdateTimeConfig;

                    JobMgr.JobChanged += JobChanged;
                    JobMgr.SuspendedJobAborted += SuspendedJobAborted;
                    JobMgr.JobSuspended += JobSuspended;
                    JobMgr.JobRecovered += JobRecovered;
                    JobMgr.JobAborted += JobAborted;
                    JobMgr.JobCanceled += JobCanceled;
                    JobMgr.FromToSplitted += FromToSplitted;
                    JobMgr.JobRecoveredAndRestarted += JobRecoveredAndRestarted;

                    // If GpsPosition enabled
                    EnableJobManagerGpsNavigation(_navigatorEnabled && _gpsPosition);

                    jobMgrActivated = true;
                    Logger.Debug("InitJobManager Done");
                }
                catch (Exception ex)
                {
                    Logger.Error($"InitJobManager() ERROR : The jobManager will not be usable : {ex}");
                }
                if (jobMgrActivated)
                    JobMgr.EnableJob(this);
            }
            Logger.Out();
        }

        /// <summary>
        /// The limits of the undefined-time, inactivity, position-manager-inactivity and bad-state
        /// checks, in seconds, from the synced parameters; JobManagerConfig's default where one is
        /// absent.
        /// </summary>
        private void UpdateTimeConfig(bool refresh)
        {
            Logger.In();
            int maxUndefined = JobManagerConfig._MAX_UNDEFINED_TIME;
            int maxInactivity = JobManagerConfig._MAX_INACTIVITY_TIME;
            int maxPosMgrInactivity = JobManagerConfig._MAX_POSMGR_INACTIVITY_TIME;
            int maxBadState = JobManagerConfig._MAX_BADSTATE_TIME;
            var ph = new ParameterHelper(GetParameterString, ParameterHelper.LogError);
            ph.Get<int>(_maxUndefinedTimeKey, Convert.ToInt32, ref maxUndefined);
            ph.Get<int>(_maxInactivityTimeKey, Convert.ToInt32, ref maxInactivity);
            ph.Get<int>(_maxPosMgrInactivityTimeKey, Convert.ToInt32, ref maxPosMgrInactivity);
            ph.Get<int>(_maxBadStateTimeKey, Convert.ToInt32, ref maxBadState);
            JobMgrConfig.UpdateTimeConfig(maxUndefined, maxInactivity, maxPosMgrInactivity, maxBadState);
        }
        #endregion

        #region ModuleMgr

        private void InitModuleManager()
        {
            Logger.In();

            _moduleMgr = ModuleMgr.GetModuleMgr(this, _this.GetMainPanel(), _this.GetJobPanel());
            _moduleMgr.Setup();

            if (_moduleMgr.EntityIdModule.Enabled)
            {
                _moduleMgr.EntityIdModule.Instance.PostShow += (() =>
                    { _currentCheckListJobSubmodule = EntityIdJobSubmodule; }
                );
            }

            if (JobMgrConfig.CheckListEnabled)
            {
                _moduleMgr.CheckListStopModule.PostShow += (() =>
                    { _currentCheckListJobSubmodule = CheckListJobSubmodule; }
                );
            }

            Logger.Out();
        }

        #endregion

        private void InitializePhoneManager()
        {
            Logger.In();
            Logger.Out();
        }

        private void InitializeConnectionManager()
        {
            Logger.In();

            if (!_mobileClient)
            {
                if (_synchronize)
                {
                    ConnectionMgr.GetConnectionMgr().EnableSynchronization(this);
                    Logger.Trace("EnableSynchronization");
                }

                ConnectionMgr.GetConnectionMgr().EnableCheckUpdates(this);
                Logger.Trace("EnableCheckUpdates");

                ManageRoamingUpdates();

                ConnectionMgr.GetConnectionMgr().EnableConnection(this);
                Logger.Trace("EnableConnection");
            }

            ConnectionMgr.GetConnectionMgr().ServerConnectNotifier += OnConnectEvent;

            ConnectionMgr.GetConnectionMgr().ServerDisconnectNotifier += OnDisconnectEvent;
            ConnectionMgr.GetConnectionMgr().UpdateReceivingNotifier += OnUpdateReceivingEvent;
            ConnectionMgr.GetConnectionMgr().ClockSynchNoUINotifier += ClockSynchNoUIEventBase;
            ConnectionMgr.GetConnectionMgr().ClockSynchUINotifier += ClockSynchUIEventBase;

            ConnectionMgr.GetConnectionMgr().PppConnectNotifier += OnPppConnectEvent;

            ConnectionMgr.GetConnectionMgr().BeforePollNotifier += BeforePollEvent;
            ConnectionMgr.GetConnectionMgr().MessageReceivedNoUINotifier += MessageReceivedNoUIEvent;
            ConnectionMgr.GetConnectionMgr().MessageReceivedUINotifier += MessageReceivedUIEvent;
            ConnectionMgr.GetConnectionMgr().MQueueMessageReceivedUINotifier += MQueueMessageReceivedUIEvent;
            ConnectionMgr.GetConnectionMgr().RoamingStateChangedNotifier += RoamingStateChangedEvent;

            Logger.Out();
        }

        private void InitializeRebootManager()
        {
            Logger.In();
            RebootMgr.GetRebootMgr().BeforeRebootNotifier += BeforeRebootBase;
            RebootMgr.GetRebootMgr().RebootNotifier += OnRebootEvent;

            Logger.Out();
        }

        private void InitBluetooth()
        {
            Logger.In();
            Logger.Out();
        }

        private void InitDbb()
        {
            Logger.In();
            Logger.Out();
        }

        #region GPSIDManager

        private void InitGpsID()
        {
            Logger.In();
            Logger.Out();
        }

        #endregion

        #region PositionManager

        private void InitPositionManager(Type typeMainForm)
        {
            Logger.In();

            if (_gpsPosition)
            {
                Logger.Trace("MainFormBase - GetAndroidPositionMgr");
                _posMgr = PositionMgr.GetAndroidPositionMgr();

                XPFPositionManager.Instance.SetGpsEngine(_posMgr);

                if (_logGpsDataEnabled)
                {
                    _posMgr.EnableLogGpsData();
                }

                _posMgr.OnGPSConnectedNotifier += OnGPSConnectedEvent;
                _posMgr.OnGPSLostNotifier += OnGPSLostEvent;

                if (typeMainForm.HasInterface(typeof(IGeofencingable)))
                {
                    InitGeofencingMgr();
                }
            }
            else
            {
                _geofencingEnabled = false;
            }

            if ((!_gpsGpsID || _gpsIDOverBT))
            {
                // it may happen that the GPS is still enabled on the device.
                if (GPSHelper.DisableGPS())
                {
                    Logger.Debug("DisableGPS : DONE");
                }
                else
                {
                    Logger.Debug("DisableGPS : NOT DONE!!!!");
                }
            }

            Logger.Out();
        }

        #endregion

        private void InitHook()
        {
            Logger.In();
        }

        private void InitNavigatorManager()
        {
            Logger.In();

            Logger.Out();
        }

        private void InitWifiManager()
        {
            Logger.In();
            Logger.Out();
        }

        #region GeofencingMgr

        private void InitGeofencingMgr()
        {
            Logger.In();

            if (_geofencingEnabled)
            {
                _geofencingMgr = GeofencingMgr.GetGeofencingMgr(_geofencingNumberGpsPosToDrop, _geofencingInterval, _dbMobile,
                    _geofencingDuration, _geofencingPercentage);
                Logger.Trace("GeofencingMgr");

                _geofencingMgr.EnableGeofencing(this);
                Logger.Trace("EnableGeofencing");

                _geofencingMgr.EnterGeofencingZoneNotifier += OnEnteringGeofencingZoneEvent;
                _geofencingMgr.LeaveGeofencingZoneNotifier += OnLeavingGeofencingZoneEvent;
                _geofencingMgr.GeofencingUpdateDBNotifier += OnGeofencingUpdateDBEvent;
            }
            Logger.Out();
        }

        #endregion

        #region SynchroMgr

        private void InitSynchroMgr()
        {
            Logger.In();

            if (ConnectionMgr.GetConnectionMgr().Synchronizable)
            {
                _synchroMgr = new SynchroMgr(_dbMobile);
            }

            Logger.Out();
        }

        #endregion

        #region FileSynchroMgr

        private void InitFileSynchroMgr()
        {
            Logger.In();

            if (_fileSynchroEnabled)
            {
                _fileSynchroMgr = FileSynchroMgr.GetFileSynchroMgr(_fileSynchroInterval, _dbMobile);
                _fileSynchroMgr.SynchroNeededNotifier += OnSynchroNeeded;
            }

            Logger.Out();
        }

        #endregion

        #region Serial

        private void InitSerial()
        {
            Logger.In();

            string newCode = Utility.GetDeviceID();
            if (Code != newCode)
            {
                ResetDeviceRelatedValues();
                Code = newCode;
            }

            Logger.Out();
        }

        private void ResetDeviceRelatedValues()
        {
            Logger.In();

            SelectedDbbName = "";
            ConnectedDbbName = "";
            DbbAddress = "";
            VersionInfo = "";
            MobileVersion = "";
            MobileFwk = "";
            CabVersion = "";
            SimSerial = "";
            EnvironmentAndDeviceInfo = "";
        }

        #endregion

        private void InitializePowerManager()
        {
            Logger.In();
            _pwrMngr = new PowerManager();
        }

        private void InitializeOperatorName()
        {
            Logger.In();
            Logger.Out();
        }

        #region Phone

        private string GetRoaming()
        {
            Logger.In();
            return " (HOME)";
        }

        #endregion

        private void InitializeRIL()
        {
            Logger.In();
        }

        #region Form Event

        protected void MainForm_Load(object sender, EventArgs e)
        {
            InitSynchroMgr();

            RecoverState();

            RecoverLoggersState();

            Logger.Perf("Load");

            CheckClockSynch();

            SetLastAction();

            _lastCheckRightsDate = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
            _lastCheckRightsTickCount = Environment.TickCount;

            SetVersion();

            SetProjectName();
            Logger.Trace("03");

            if (_gpsPosition)
            {
                InitTimerGPSData();
                Logger.Trace("04");
                Logger.Perf("InitTimerGPSData");
            }

            InitMainForm();
            Logger.Perf("InitMainForm");

            InitializePowerManager();

            InitializeOperatorName();

            InitializeRIL();

            InitializeOptions();

            if (_dataServer && !ConnectionMgr.GetConnectionMgr().ServerConnected)
            {
                Logger.Trace("5");

                ThreadHelper.PutInThreadPool(StartPolling, "StartPolling", true);
            }

            Logger.Trace("6");
            ThreadHelper.PutInThreadPool(ShowStartupMessages, "ShowStartupMessages", true);

            Logger.Trace("3");
            pnWait.Visible = false;
            Logger.Trace("4");

            pnInitWait.SendToBack();
            pnInitWait.Visible = false;
            Refresh();

            Logger.Perf("LoadMainForm - end");
        }

        private void StartPolling(object state)
        {
            Logger.In();
            Logger.Trace("Not Server Connected => StartPollingNow after 15 sec");
            Utility.Wait(_linkDbbRefreshInterval);
            ConnectionMgr.GetConnectionMgr().StartPollingNow();
            Logger.Out();
        }

        #endregion
    }
}
