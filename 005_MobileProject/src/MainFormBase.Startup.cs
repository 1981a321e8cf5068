/*
 * Startup for the main form. InitMainForm runs a fixed sequence: it reads parameters and device
 * info, hooks update readiness and starts file synchro, then compares current version, server, SIM
 * and environment values with the stored properties. Messages go to the ConnectionMgr queue only
 * for values that changed, and each stored property is then updated so the next start stays
 * silent. After that it builds modules, submodules, mobile lists and list boxes, and finally runs
 * the application-started path. Empty virtual hooks let a derived form add its own steps, and
 * every CheckFileInstallation overload ends in one private copier.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CompactConfigFileManager;
using CompactConnectionManager;
using CompactDataTransfer;
using CompactFormManager;
using CompactGPSManager;
using CompactJobManager;
using CompactLogManager;
using CompactModuleManager;
using CompactSynchroManagerClient;
using CompactThreadHandler;
using CompactTranslationManager;
using CompactUpdateManager;
using CompactUtilities;
using LicenseManager;
using ServiceLocation;
using ServiceLocation.Services;
using TimeZoneHelper;

namespace MobileProject
{
    public partial class MainFormBase : InvokableForm, IUpdatable, IConnectable, ISynchronizable,
        ILoggable, IGeofencingable, IJob, CompactMessenger.IMessengerable<CrossPlatformModule.Utils.JsApi.JavascriptApi>,
        IModulable, ModuleBase.IUser, IInvokableForm, OpenNETCF.Windows.Forms.IInvokable, ITranslatable,
        ISignatureDetailsUser, IDisposable, IMobileListManager,
        IParametersProvider, ICurrentJobProvider, INavigationProvider, ISynchroContainer,
        IPhoneManager, IUrlOpener, LicenseManager.IMainForm
    {
        #region Check Installation

        /// <summary>
        /// Exceptions from either check are logged and swallowed, so a failed installation check
        /// never stops the caller.
        /// </summary>
        private void CheckInstallation()
        {
            Logger.In();

            try
            {
                CheckUpdater();

                CheckCustomInstallation();
            }
            catch (Exception ex)
            {
                Logger.Error("CheckInstall : " + ex);
            }
        }

        /// <summary>
        /// Empty hook for a derived form. Anything it throws is caught and logged by
        /// CheckInstallation.
        /// </summary>
        protected virtual void CheckCustomInstallation()
        {
            Logger.In();
            Logger.Out();
        }

        private void CheckUpdater()
        {
            Logger.In();
            Logger.Out();
        }

        /// <summary>
        /// Copies from the MobileProject folder under _INSTALL_DIR with overwrite on and
        /// deleteAfter on, so the source is removed after a copy.
        /// </summary>
        protected bool CheckFileInstallation(string fileName, string destinationPath)
        {
            Logger.In();
            return CheckFileInstallation(fileName, destinationPath, true);
        }

        /// <summary>
        /// manageReadOnly is passed as false, so the destination's read-only attribute is left as
        /// the copy produced it.
        /// </summary>
        protected bool CheckFileInstallation(string fileName, string destinationPath, bool deleteAfter)
        {
            Logger.In();
            return CheckFileInstallation(fileName, _INSTALL_DIR + "\\MobileProject",
                destinationPath, true/*overwrite*/, deleteAfter, false, false/*readOnly*/);
        }

        // readOnly is used
        protected bool CheckFileInstallation(string fileName, bool readOnly, string destinationPath)
        {
            Logger.In();
            return CheckFileInstallation(fileName, readOnly, true/*overwrite*/, destinationPath, true/*deleteAfter*/);
        }

        /// <summary>
        /// Same as the overload above but lets the caller turn overwrite off, so an existing
        /// destination file is kept.
        /// </summary>
        protected bool CheckFileInstallation(string fileName, bool readOnly, bool overwrite, string destinationPath)
        {
            Logger.In();
            return CheckFileInstallation(fileName, readOnly, overwrite, destinationPath, true/*deleteAfter*/);
        }

        protected bool CheckFileInstallation(string fileName, bool readOnly, string destinationPath, bool deleteAfter)
        {
            Logger.In();
            return CheckFileInstallation(fileName, readOnly, true, destinationPath, deleteAfter);
        }

        /// <summary>
        /// Each readOnly overload ends here. It passes manageReadOnly as true, so after a copy the
        /// destination's read-only attribute is set to exactly readOnly.
        /// </summary>
        protected bool CheckFileInstallation(string fileName, bool readOnly, bool overwrite, string destinationPath, bool deleteAfter)
        {
            Logger.In();
            return CheckFileInstallation(fileName, _INSTALL_DIR + "\\MobileProject",
                destinationPath, overwrite, deleteAfter, true, readOnly);
        }

        /// <summary>
        /// The parameter order differs from the seven-argument overload (overwrite comes before the
        /// paths), so check the order when calling. Read-only handling is off.
        /// </summary>
        private bool CheckFileInstallation(string fileName, bool overwrite,
            string fromPath, string destinationPath, bool deleteAfter)
        {
            Logger.In();
            return CheckFileInstallation(fileName, fromPath, destinationPath, overwrite, deleteAfter, false, false);
        }

        /// <summary>
        /// Returns true only when the source existed and was copied. With overwrite false and an
        /// existing destination nothing is copied, but the source is still deleted when deleteAfter
        /// is set. A missing source returns false without touching anything. An exception during
        /// copy or delete is logged and the method returns false.
        /// </summary>
        private bool CheckFileInstallation(string fileName, string fromPath, string destinationPath, bool overwrite, bool deleteAfter, bool manageReadOnly, bool readOnly)
        {
            Logger.In();

            bool replaced = false;

            try
            {
                FileInfo fi = new FileInfo(fromPath + "\\" + fileName);

                // if file doesn't already exist in destination or overwrite is true
                if (overwrite || !File.Exists(destinationPath + "\\" + fileName))
                {
                    if (fi.Exists)
                    {
                        DirectoryInfo di = new DirectoryInfo(destinationPath);

                        if (!di.Exists)
                        {
                            di.Create();
                        }

                        // A read-only destination makes CopyTo throw even with overwrite true, so
                        // the attribute is cleared first.
                        FileHelper.RemoveReadOnly(destinationPath + "\\" + fileName);
                        fi.CopyTo(destinationPath + "\\" + fileName, true);

                        if (manageReadOnly)
                        {
                            FileHelper.SetReadOnly(destinationPath + "\\" + fileName, readOnly);
                        }

                        // Deleting the source makes this act as a move. On a later call the source
                        // is missing, so nothing is copied and false is returned.
                        if (deleteAfter)
                        {
                            fi.Delete();
                        }

                        replaced = true;

                        Logger.Debug("CheckFileInstallation : '" + fileName + "' replaced");
                    }
                }
                else
                {
                    // The source is discarded even though no copy took place, so it is not offered
                    // again on a later call.
                    if (deleteAfter)
                    {
                        fi.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("CheckFileInstall('" + fileName + "', '" + fromPath + "', '" + destinationPath + "', " + readOnly + ") : " + ex);
            }

            return replaced;
        }

        private void CheckNavigatorConfig()
        {
            Logger.In();
            Logger.Out();
        }


        #endregion

        /// <summary>
        /// The order matters. The Started_V3 message uses the mobile version and framework values
        /// set by InitVersion, so it must follow InitVersion. The change checks then queue their
        /// own messages after it.
        /// </summary>
        private void InitMainForm()
        {
            Logger.In();

            Logger.Debug("InitMainForm");

            GetParameters(false);

            GetDeviceParameters();

            GetDeviceInfo();

            // updates
            Utility.OnUpdateReady += CheckForReadyUpdate;
            // Called once right after subscribing, so an update that became ready before the
            // handler was attached is still handled.
            CheckForReadyUpdate(true);

            InitSerial();

            // we have to start the file synchro base, to sync the autorun.exe
            if (_fileSynchroEnabled)
            {
                _fileSynchroMgr.StartChecker();
            }

            InitVersion();

            InitMessenger();

            ConfigureSynchro(_configFileName);

            _languageList = _translationMgr.FillInTranslation();

            _cfgFileMgr = ConfigFileMgr.GetConfigFileMgr(_cfgFileErrorList);

            InitCulture(CultureName);

            Logger.Perf("InitCulture");

            InitLogo();

            InitMenuBar();

            // Queued at the end of the queue, whereas VersionInfo and MobileInfo from CheckVersion
            // are inserted at the front and so leave before it.
            ConnectionMgr.GetConnectionMgr().QueueMessage(GetAckDataMsg("Started_V3", new object[] {
                TimeZoneHelper.TimeZoneHelper.DateTimeNow(), _versionInfoFromConfig, _recovered,
                _mobileVersionFromConfig, _mobileFwkFromAssembly }));

            CheckServerAndPort();

            CheckSimSerial();

            CheckEnvironmentAndDeviceInfo();
            
            // Modules are created before their submodules. The defaults are chosen only after all
            // submodules exist: submodule first, then module.
            _this.InitModules();

            InitAllSubmodulesBase();

            Logger.Perf("InitAllSubmodules");
            Logger.Trace("0");

            _this.SetDefaultSubmodule();

            Logger.Trace("1");

            _this.SetDefaultModule();

            AdaptListBoxSizesBase();

            Logger.Trace("2");

            InitMobileList();

            SetDrawModeBase();

            // Reason lists are only needed by the job manager, so they are skipped when it is
            // disabled.
            if (_jobMgrEnabled)
            {
                InitReasonsLists();
            }

            Logger.Trace("5");

            InitCustomMainFormBase();

            // true marks the start call. It starts the general timer, which the parameterless
            // overload never does.
            ApplicationStarted(true);

            Logger.Trace("6");

            // When the clock is not yet synchronised, the form waits for synch before checking
            // authentication.
            if (!ClockSynched)
            {
                _this.WaitClockSynch();
            }

            Logger.Trace("7");

            CheckAuthentication();

            InitControlAllowingToFront();
        }

        #region Logo

        private void InitLogo()
        {
            Logger.In();

            // The returned picture box is not used here. The base version returns null and a
            // derived form may override it.
            GetPictureBoxLogo();
        }

        protected virtual PictureBox GetPictureBoxLogo()
        {
            Logger.In();

            return null;
        }

        #endregion

        #region MenuBar

        private void InitMenuBar()
        {
            Logger.In();

            InitToolsBase();

            ShowTitle();

            // With GPS in use but not connected at startup, OnGPSLost is called directly so the
            // lost state shows without waiting for a GPS event.
            if (_gpsPosition)
            {
                if (!_posMgr.IsConnected())
                {
                    OnGPSLost();
                }
            }
            else
            {
                // Without GPS position, bNotConnected is moved to the top-left corner, and the GPS
                // state panels below are hidden.
                bNotConnected.Location = new Point(0, 0);
            }

            pnGpsStateDriving.Visible = _gpsPosition;
            pnGpsStateStopped.Visible = _gpsPosition;
            pnGpsStateUnknown.Visible = _gpsPosition;

            Logger.Out();
        }

        private void InitToolsBase()
        {
            Logger.In();

            Logger.Debug("InitTools");

            _this.InitTools();

            Logger.Out();
        }

        private void InitAllSubmodulesBase()
        {
            Logger.In();

            Logger.Debug("InitMainSubmodules");
            // Main submodules come first, job submodules only when the job manager is enabled,
            // then the generic InitSubmodules.
            _this.InitMainSubmodules();

            if (_jobMgrEnabled)
            {
                Logger.Debug("InitJobSubmodules");
                _this.InitJobSubmodules();
            }

            _this.InitSubmodules();

            Logger.Out();
        }

        #endregion

        #region Version

        private void InitVersion()
        {
            Logger.In();

            InitMobileVersion();
            InitMobileFwk();

            // VersionInfo, MobileVersion and MobileFwk hold the values stored on the previous
            // start. CheckVersion compares them with the current ones.
            Logger.Debug("Version info => Previous : '" + VersionInfo + "' - Current : '" + _versionInfoFromConfig + "'");
            Logger.Debug("Mobile version => Previous : " + MobileVersion + " - Current : " + _mobileVersionFromConfig);
            Logger.Debug("FWK version => Previous : " + MobileFwk + " - Current : " + _mobileFwkFromAssembly);

            CheckVersion();

            Logger.Out();
        }

        private void InitMobileVersion()
        {
            Logger.In();

            // For example, package version 1.2 and launcher version 3.4 give "1.2 (3.4)". Because
            // of the added brackets the result is never empty, so the empty check in CheckVersion
            // never skips it.
            _mobileVersionFromConfig = Utility.GetPackageVersion() + " (" + Launcher.GetCurrentVersion() + ")";
            Logger.Out();
        }

        private void InitMobileFwk()
        {
            Logger.In();

            _mobileFwkFromAssembly = Launcher.GetMobileFwk();
            Logger.Out();
        }

        private void CheckVersion()
        {
            Logger.In();

            // VersionInfo is sent and stored only when the configured value is not empty and
            // differs from the stored one.
            if (_versionInfoFromConfig != string.Empty && _versionInfoFromConfig != VersionInfo)
            {
                SendVersionInfo();
                VersionInfo = _versionInfoFromConfig;
            }

            // A change in either the mobile version or the framework sends both values in one
            // MobileInfo message and stores both.
            if ((_mobileVersionFromConfig != string.Empty && _mobileVersionFromConfig != MobileVersion)
                || (_mobileFwkFromAssembly != string.Empty && _mobileFwkFromAssembly != MobileFwk))
            {
                SendMobileInfo();
                MobileVersion = _mobileVersionFromConfig;
                MobileFwk = _mobileFwkFromAssembly;
            }

            // CabVersion.txt is read once. Its first line is compared with CabVersion and sent if
            // it differs, then the file is deleted whatever the result, so the check repeats only
            // when the file appears again.
            string cabVersion = string.Empty;

            try
            {
                string filePath = _FLASH_DIR + "\\CabVersion.txt";

                if (File.Exists(filePath))
                {
                    using (StreamReader sr = new StreamReader(filePath))
                    {
                        cabVersion = sr.ReadLine();
                    }

                    if (cabVersion != string.Empty && cabVersion != CabVersion)
                    {
                        object[] parameters = new object[] { cabVersion};

                        ConnectionMgr.GetConnectionMgr().QueueMessage(GetAckDataMsg("CabVersion", parameters, true));
                        CabVersion = cabVersion;
                    }
                    // Deleting here keeps the CabVersion message from being queued again on the
                    // next start.
                    File.Delete(filePath);
                }
                else
                {
                    Logger.Debug("No cabVersion (it's not a hardreset?)");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("CheckVersion() - CabVersion ERROR : " + ex);
            }

            Logger.Out();
        }

        private void SendVersionInfo()
        {
            Logger.In();
            object[] parameters = new object[] { _versionInfoFromConfig }; // service V3
            
            // Inserted at index 0 so VersionInfo leaves before anything already queued.
            ConnectionMgr.GetConnectionMgr().InsertMessage(GetAckDataMsg("VersionInfo", parameters, true), 0);
            Logger.Out();
        }

        private void SendMobileInfo()
        {
            Logger.In();
            object[] parameters = new object[] { _mobileVersionFromConfig, _mobileFwkFromAssembly }; // service V3

            DataMessage dataMessage = GetAckDataMsg("MobileInfo", parameters, true);

            // When VersionInfo is already at the front, MobileInfo goes at index 1 so VersionInfo
            // stays first. CheckVersion sends VersionInfo before MobileInfo, so when both changed
            // the queue starts VersionInfo, MobileInfo.
            if (ConnectionMgr.GetConnectionMgr().FirstMessageIsVersionInfo())
                ConnectionMgr.GetConnectionMgr().InsertMessage(dataMessage, 1);
            else
                ConnectionMgr.GetConnectionMgr().InsertMessage(dataMessage, 0);

            Logger.Out();
        }

        #endregion

        #region server and port

        private void CheckServerAndPort()
        {
            Logger.In();

            string newServerIp = ConnectionMgr.GetConnectionMgr().ServerIp;
            int newPort = ConnectionMgr.GetConnectionMgr().Port;

            // An empty ServerIp or a Port of -1 means no earlier value exists, so the new values
            // are stored without calling the hook. For example, stored port 5000 and new port 5001
            // with a stored server calls ServerOrPortChanged(newServerIp, 5001) and then stores
            // 5001.
            if (newServerIp != ServerIp || newPort != Port)
            {
                if (ServerIp != string.Empty && Port != -1)
                {
                    Logger.Debug("CheckServerAndPort : '" + ServerIp + ":" + Port + "' => '" +
                        newServerIp + ":" + newPort + "' => ServerOrPortChanged() event launched in project");

                    ServerOrPortChanged(newServerIp, newPort);
                }

                ServerIp = newServerIp;
                Port = newPort;
            }
        }

        /// <summary>
        /// Called before ServerIp and Port are updated, so an override still sees the old values
        /// through those properties.
        /// </summary>
        protected virtual void ServerOrPortChanged(string newServerIp, int newPort)
        {
            Logger.In();
            Logger.Out();
        }

        #endregion

        #region SimSerial

        private void CheckSimSerial()
        {
            Logger.In();

            // SIM serial checking is skipped entirely when _dbbGateway is set.
            if (!_dbbGateway)
            {
                string simSerial = GetSimSerial();

                // An empty serial (also the result when reading fails), an unchanged one or one
                // equal to the literal pattern sends nothing and leaves SimSerial as it was.
                if (simSerial != string.Empty && simSerial != SimSerial && simSerial != "00 00 00 0000 0000 0000")
                {
                    SendSimSerial(simSerial);
                    SimSerial = simSerial;
                }
            }
            Logger.Out();
        }

        private string GetSimSerial()
        {
            Logger.In();

            string serial = string.Empty;

            try
            {
                // Any exception is logged and an empty string is returned, which CheckSimSerial
                // treats as no serial.
                serial = _simMgr.GetSimSerial();
            }
            catch (Exception ex)
            {
                Logger.Error("GetSimSerial() : " + ex);
            }

            return serial;
        }

        private void SendSimSerial(string simSerial)
        {
            Logger.In();

            object[] parameters = new object[] { simSerial };

            ConnectionMgr.GetConnectionMgr().QueueMessage(GetAckDataMsg("SimSerial",  parameters, true));
        }

        #endregion

        #region Environment&DeviceInfo

        private void CheckEnvironmentAndDeviceInfo()
        {
            Logger.In();

            // Same pattern as the version checks: an empty or unchanged value sends nothing,
            // otherwise the value is queued and stored.
            if (_newEnvironmentAndDeviceInfo != String.Empty && _newEnvironmentAndDeviceInfo != EnvironmentAndDeviceInfo)
            {
                SendEnvironmentAndDeviceInfo(_newEnvironmentAndDeviceInfo);
                EnvironmentAndDeviceInfo = _newEnvironmentAndDeviceInfo;
            }

            Logger.Out();
        }

        private void SendEnvironmentAndDeviceInfo(string environmentAndDeviceInfo)
        {
            Logger.In();

            object[] parameters = new object[] { environmentAndDeviceInfo };

            ConnectionMgr.GetConnectionMgr().QueueMessage(GetAckDataMsg("EnvironmentAndDeviceInfo", parameters, true));
            Logger.Out();
        }

        #endregion

        #region MobileList

        private void InitMobileList()
        {
            Logger.In();

            // The wait notification stays visible while every list is loaded and its list box
            // filled.
            ShowNotifWait();

            _messageList = GetMobileList(_messageGroup);

            // Job-related lists load only with the job manager. Parking and payment lists also
            // need their JobMgrConfig flags, otherwise those fields are not assigned here.
            if (_jobMgrEnabled)
            {
                _problemList = GetMobileList(_problemGroup);
                _waitingReasonList = GetMobileList(_waitingReasonGroup);
                _cancelDrivingList = GetMobileList(_cancelDrivingGroup);
                _cancelPlannedJobList = GetMobileList(_cancelPlannedJobGroup);
                _tankUpOrganizationList = GetMobileList(_tankenOrganizationGroup);
                _parcelAnomalyList = GetMobileList(_parcelAnomalyGroup);

                if (JobMgrConfig.ParkingEnabled)
                {
                    _parkingList = GetMobileList(_parkingGroup);
                }

                _partialAnomalyList = GetMobileList(_partialAnomalyGroup);

                if (JobMgrConfig.PaymentEnabled)
                {
                    _methodsToPayList = GetMobileList(_methodsToPayGroup);
                    _currencyList = GetMobileList(_currencyGroup);
                }
            }
            // Lists for modules and derived forms are loaded after the base lists, and
            // FillAllListBox follows the same order.
            _moduleMgr.GetMobileList();

            GetCustomMobileList();

            FillAllListBox();

            HideNotifWait();

            Logger.Out();
        }

        /// <summary>
        /// Fills the message list box, the job list boxes only when the job manager is enabled,
        /// then module and custom list boxes.
        /// </summary>
        private void FillAllListBox()
        {
            Logger.In();

            FillListBoxMessage();

            if (_jobMgrEnabled)
            {
                FillListBoxProblem();
                FillListBoxWaitingReason();
                FillListBoxCancelDriving();
                FillListBoxCancelPlannedJob();
                FillListBoxTankingUpOrganization();
                FillListBoxParking();
                FillListBoxPartialAnomaly();
                FillListBoxMethodsToPay();
                FillListBoxCurrency();
                FillListBoxParcelAnomaly();
                FillUndefinedReason();
            }

            _moduleMgr.FillListBox();

            FillCustomListBox();

            Logger.Out();
        }

        #endregion

        #region ApplicationStarted

        private void InitCustomMainFormBase()
        {
            Logger.In();

            if (_jobMgrEnabled)
            {
                // The free-text waiting-reason box and its keyboard button start disabled.
                TextBox tbowaiting = _this.GetTextBoxWaitingReasonOther();
                Button bkeyboard = _this.GetButtonWaitingReasonKeyboard();

                tbowaiting.Enabled = false;
                bkeyboard.Enabled = false;
            }

            InitCustomMainForm();
        }

        protected virtual void InitCustomMainForm()
        {
            Logger.In();

            Logger.Out();
        }

        /// <summary>
        /// Raised with true from the startup call and false from the parameterless overload. It
        /// fires whether or not the clock is synchronised.
        /// </summary>
        public event Action<bool> OnApplicationStarted;

        private void ApplicationStarted()
        {
            Logger.In();

            ApplicationStarted(false);

            Logger.Out();
        }

        /// <summary>
        /// Button access is updated on every call. The UI started work runs only once the clock is
        /// synchronised; otherwise geofencing is disabled when enabled. The event is raised right
        /// away, so subscribers may run before the thread-pool work has finished.
        /// </summary>
        private void ApplicationStarted(bool atStart)
        {
            Logger.In();

            SetButtonAccess();

            if (atStart)
            {
                StartGeneralTimer();
            }

            if (ClockSynched)
            {
                // The UI work is queued to the thread pool with atStart boxed as the state object,
                // and UIApplicationStartedThread unboxes it.
                ThreadHelper.PutInThreadPool(UIApplicationStartedThread,
                    atStart, "UIApplicationStartedThread");
            }
            else if (_geofencingEnabled)
            {
                _geofencingMgr.DisableGeofencing();
            }

            if (OnApplicationStarted != null)
            {
                OnApplicationStarted(atStart);
            }

            Logger.Out();
        }

        private void UIApplicationStartedThread(object parameters)
        {
            Logger.In();

            bool atStart = (bool) parameters;

            // atStart is repacked into an object[] for ManageSyncEvent, and UIApplicationStarted
            // reads element 0.
            ManageSyncEvent(UIApplicationStarted, new object[] {atStart}, "UIApplicationStarted");
        }

        private void UIApplicationStarted(object o)
        {
            Logger.In();

            bool atStart = (bool)((object[])o)[0];

            InitApplicationStartedBase(atStart);

            Started(atStart);
        }

        protected virtual void SetButtonAccess()
        {
            Logger.In();

            // Buttons are enabled only when the user is logged in and the clock is synchronised. A
            // false in either case disables them.
            _this.SetButtonAccess(IsLogged && ClockSynched);
        }

        protected virtual void Started(bool atStart)
        {
            Logger.In();

        }

        private event System.Action OnInitApplicationStarted;

        /// <summary>
        /// Runs the virtual hook, then the job-manager step when enabled, then the private
        /// OnInitApplicationStarted subscribers.
        /// </summary>
        private void InitApplicationStartedBase(bool atStart)
        {
            Logger.In();

            InitApplicationStarted(atStart);
            
            if (_jobMgrEnabled)
            {
                InitJobManagerApplicationStarted(atStart);
            }

            if (OnInitApplicationStarted != null)
            {
                OnInitApplicationStarted();
            }
        }

        protected virtual void InitApplicationStarted(bool atStart)
        {
            Logger.In();
            Logger.Out();
        }

        #endregion

        #region ClockSynch

        /// <summary>
        /// A clock whose year is below the hard-coded threshold is treated as unset, so
        /// _waitForClockSynch is raised. A clock that is set but behind CurrentDate is moved
        /// forward to CurrentDate. A clock at or after CurrentDate is left alone.
        /// </summary>
        private void CheckClockSynch()
        {
            Logger.In();

            DateTime now = TimeZoneHelper.TimeZoneHelper.DateTimeNow();

            if (now.Year < 2010)
            {
                _waitForClockSynch = true;
            }
            else if (now < CurrentDate)
            {
                DateHelper.SetDateTime(CurrentDate, false);
            }

            Logger.Out();
        }

        #endregion

    }
}
