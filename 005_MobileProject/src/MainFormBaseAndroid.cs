/*
 * Supplies the Android side of the main form. It resets a startup file when start-up completes and
 * packs the persisted database into the log directory. From the roaming state and update
 * readiness, it decides whether update checks run and when an update installs. It registers the
 * form as the provider behind the ServiceLocator services and opens phone and URL intents on the
 * UI thread. The license manager and module user interfaces are implemented by forwarding to the
 * form and its base class, and Android and AppDomain unhandled exceptions both go to one handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Android.Content;
using Android.Content.PM;
using CompactConnectionManager;
using CompactFormManager;
using CompactModuleManager;
using CompactGPSManager;
using CompactJobManager;
using CompactLogManager;
using CompactMessenger;
using CompactListManager;
using CompactSynchroManagerClient;
using CompactUpdateManager;
using CompactUtilities;
using CompactThreadHandler;
using CompactDataTransfer;
using ServiceLocation;
using ServiceLocation.Services;

namespace MobileProject
{
	/// <summary>
	/// Description résumée de MainFormBase.
	/// </summary>
	public partial class MainFormBase : InvokableForm, IUpdatable, IConnectable, ISynchronizable, ILoggable , IGeofencingable, IJob, IMessengerable<CrossPlatformModule.Utils.JsApi.JavascriptApi>, IModulable, CompactModuleManager.ModuleBase.IUser, ISignatureDetailsUser, IDisposable, IMobileListManager, IParametersProvider, ICurrentJobProvider, INavigationProvider, ISynchroContainer, IPhoneManager, IUrlOpener, LicenseManager.IMainForm
	{
		#region private enum

		private enum TelephonyPanel
		{
			DIAL,    
			CALL,
			CALLING,
			INCOMINGCALL,
			MISSEDCALL,			
			REPERTOIRE,
			NONE
		}

		#endregion private enum

		#region Public enum
		/**************************************/
		/*  public enum                       */
		/**************************************/

		public enum RefreshType
		{
			UNDEFINED,
			SYNCHRONIZATION,
			SETSERVERID
		}

		/// <summary>
		/// originator of the mobile checkout. 
		/// </summary>
		protected enum CheckOutType : int
		{
			AUTO,
			USER,
			LOW_BATTERY,
			NIGHT
		}

		/// <summary>
		/// Types delapparail
		/// </summary>
		public enum DeviceTypes : int
		{
			/// <summary>
			/// Members take implicit values from 0 in declaration order, NONE = 0 through ANDROID =
			/// 8, so inserting one renumbers every member after it.
			/// </summary>
			NONE,
			INTERMEC,
			INTERMEC_CN50,
			INTERMEC_CN70,
			IKON,
			SYMBOL,
			UNITECH,
			HONEYWELL,
			ANDROID
		}

		/// <summary>
		/// event that take place after a synchronization.
		/// </summary>
		public enum Action
		{		
			/// <summary>
			/// An element has been updated
			/// </summary>
			Refresh,
			/// <summary>
			/// An element must be redrawn
			/// </summary>
			Redraw,		
			/// <summary>
			/// An element has been added
			/// </summary>			
			Add,
			/// <summary>
			/// An element has been deleted
			/// </summary>
			Delete,
			/// <summary>
			/// An element should be wait
			/// </summary>
			Wait,

			/// <summary>
			/// A dialog is displayed to wait for the user to scan a 2D barcode
			/// </summary>
			Scan
		}

		/// <summary>
		/// represent all screen. 
		/// </summary>
		protected enum MenuRow : int
		{
			FIRST,
			SECOND,
			THIRD,
			FOURTH,
			FIFTH
		}

		/// <summary>
		/// represent commands for module's screen.
		/// </summary>
		protected enum MenuColumn : int
		{    
			FIRST,
			SECOND
		}

		/// <summary>
		/// Backed by a byte, so its four members take the values 0 to 3.
		/// </summary>
		private enum Status : byte
		{
			Rest,
			DriverAvailable,
			Work,
			Drive
		}

        public enum Command : int
        {
            SELECT,
            BACK,
            FORWARD,
            SEARCH,
            DETAILS,
            PHOTO_CANCELED,
            PHOTO_SAVED,
            BTN_LEFT,
            NAVIGATE,
            STOP,
            LOADCAPACITY,
            PROBLEM
        }

	    public enum AnomalyType
	    {
	        PARCEL_ANOMALY,
	        JOB_PROBLEM_ANOMALY,
	        JOB_CANCEL_ANOMALY,
	        JOB_WRONG_GARBAGE,
	        PARTIAL_ANOMALY
	    }

		#endregion Public enum

        #region Delegates

        public delegate void MethodCallInvoker(object parameters);

        protected delegate void ShowStartupMessage();

        #endregion

        #region Xml keys

        /// <summary>
        /// Element names for XML content; CheckListEntity and Entity_Tag share the text ENTITY.
        /// </summary>
        private static class XmlKeys
        {
            public const string CheckListEntity = "ENTITY";
            public const string CheckListEntityString = "ID_STRING";
            public const string CheckListEntityType = "ID_KIND";
            public const string LoggedEntities_Tag = "LOGGED_ENTITIES";
            public const string Entity_Tag = "ENTITY";
            public const string LoggedEntity_Category_Tag = "CATEGORY";
            public const string LoggedEntity_Id_Tag = "ID";
            public const string Coordinates_Tag = "COORDINATE";
            public const string Latitude_Tag = "LATITUDE";
            public const string Longitude_Tag = "LONGITUDE";
        }

        #endregion

        #region Private static fields

        private static bool _updating = false;

        #endregion

		#region protected static fields
		/**************************************/
		/*  protected static fields           */
		/**************************************/

        protected static string _FLASH_DIR = String.Empty;
        private static IntPtr _watchdogEvent = IntPtr.Zero;
        private static int _watchCounter = 0;
        private static DateTime _watchCounter1Date = DateTime.MinValue;

        #endregion

        /// <summary>
        /// Writes a four-byte integer zero at the start of the startup file in the application's
        /// files directory, creating the file when absent. OpenWrite keeps an existing file's
        /// length, so bytes after the first four stay as they were. Any failure is only logged.
        /// </summary>
        public void StartComplete()
        {
            Logger.In("MainFormBaseAndroid.cs", "StartComplete");

            try
            {
                string startupFile = Path.Combine(Utility.GetWelrodexFilesDir(), MainFormBase._startupFileName);
                Stream writeStream = null;
                if (File.Exists(startupFile))
                {
                    writeStream = File.OpenWrite(startupFile);
                }
                else
                {
                    writeStream = File.CreateText(startupFile).BaseStream;
                }
                // Disposing the writer also closes the underlying stream from either branch.
                using (var binaryWriter = new BinaryWriter(writeStream))
                {
                    binaryWriter.Write(0);
                }
            }
            catch (Exception e)
            {
                Logger.Debug("ResetReboot error : " + e);
            }

            Logger.Out("MainFormBaseAndroid.cs", "StartComplete");

        }

        /// <summary>
        /// Compresses the persisted database beside itself and moves the archive into the log
        /// directory when it is under the size limit, then deletes the database. Returns false only
        /// when an exception is caught.
        /// </summary>
        private bool SendDb()
        {
            Logger.In("MainFormBaseAndroid.cs", "SendDb");

            bool bRet = false;
            try
            {
                string dbFile = _dbPersistenceFileName;
                // For a database named data.sdf the archive is data.zip in the same folder.
                string zipFile = dbFile.Replace(".sdf", ".zip");

                // if zip file already exists, we remove it
                // ex : zip file may exists if previous zip creation were enabled
                if (File.Exists(zipFile))
                {
                    File.Delete(zipFile);
                }

                if (File.Exists(dbFile))
                {
                    // The target in the log directory keeps the archive's file name.
                    string movedFile = Path.Combine(Logger.GetLogger().LogDir, Path.GetFileName(zipFile));

                    // When an archive from an earlier call is still in the log directory, no new
                    // one is made, but the database is still deleted below.
                    if (!File.Exists(movedFile))
                    {
                        CompactZipper.Zipper.CompressFile(dbFile, zipFile);

                        FileInfo zipFileInfo = new FileInfo(zipFile);

                        // file must not be greater than the allowed size
                        if (zipFileInfo.Length < this._maxZipSizeToSendDb)
                        {
                            File.Move(zipFile, movedFile);
                        }
                        else
                        {
                            Logger.Error("MobileClientForm - SendDb() ERROR : zip file is greater than " + _maxZipSizeToSendDb + ". The file will not be sent to Welrodex.");
                        }
                    }

                    // the db file will be re-created afterwards
                    File.Delete(dbFile);
                }

                // Also reached when no database file exists, so a missing database counts as
                // success.
                bRet = true;
            }
            catch (Exception e)
            {
                Logger.Error("MobileClientForm - SendDb() ERROR : " + e.ToString());
            }

            return bRet;
        }

        #region IUpdate'membres

        /// <summary>
        ///   True the action on move update possible, false otherwise
        /// </summary>				
        public void RoamingUpdateChanged(bool roamingUpdateAllowed)
        {
            Logger.In("MainFormBaseAndroid.cs", "RoamingUpdateChanged");

            // Stored before re-evaluating, because ManageRoamingUpdates reads
            // IsRoamingUpdateAllowed.
            IsRoamingUpdateAllowed = roamingUpdateAllowed;

            ManageRoamingUpdates();

            Logger.Out("MainFormBaseAndroid.cs", "RoamingUpdateChanged");
        }

        public void RoamingStateChangedEvent(bool isRoaming)
        {
            Logger.In("MainFormBaseAndroid.cs", "RoamingStateChangedEvent");

            // The isRoaming argument is not stored; ManageRoamingUpdates reads the current state
            // from the connection manager's IsInRoaming.
            ManageRoamingUpdates();

            Logger.Out("MainFormBaseAndroid.cs", "RoamingStateChangedEvent");
        }

        /// <summary>
        /// Chooses whether the connection manager checks for updates. A ready update disables
        /// checks. Otherwise checks are disabled only when the roaming option is on, the user has
        /// not allowed roaming updates and the device is roaming; they are enabled in every other
        /// case. Example: option on, allowed false and roaming true gives disabled, while the same
        /// with roaming false gives enabled.
        /// </summary>
        private void ManageRoamingUpdates()
        {

            Logger.In("MainFormBaseAndroid.cs", "ManageRoamingUpdates");

            // if update is already ready (ex : another form may have invoked "OnUpdateReady", we won't check further
            if (Utility.GetUpdateReady())
            {
                Logger.Debug("RoamingUpdateChanged : Update is available => disable updates");
                ConnectionMgr.GetConnectionMgr().DisableCheckUpdates();
                
                return;
            }

            if (_enableRoamingUpdateOption && !IsRoamingUpdateAllowed && ConnectionMgr.GetConnectionMgr().IsInRoaming)
            {
                Logger.Debug("RoamingUpdateChanged : Roaming => disable updates");
                ConnectionMgr.GetConnectionMgr().DisableCheckUpdates();

                return;
            }
            else
            {
                Logger.Debug("RoamingUpdateChanged : Not roaming => enable updates");
                // The form passes itself, as an IUpdatable, to the connection manager.
                ConnectionMgr.GetConnectionMgr().EnableCheckUpdates(this);
            }
        }

        public void CheckForReadyUpdate()
        {
            Logger.In("MainFormBaseAndroid.cs", "CheckForReadyUpdate");
            // Takes the non-forced path, so installation may wait on CanUpdateNow unless
            // _forceUpdateWhenReady is set.
            CheckForReadyUpdate(false);
        }

        /// <summary>
        /// Checks if update is ready : if yes, asks user for download
        /// </summary>
        public void CheckForReadyUpdate(bool forceNow)
        {
            Logger.In("MainFormBaseAndroid.cs", "CheckForReadyUpdate");

            if (Utility.GetUpdateReady())
            {
                Logger.Debug("CheckForReadyUpdate : Update ready => disable updates");
                // Checks are stopped before the ready update is handled; when no update is ready,
                // nothing happens.
                ConnectionMgr.GetConnectionMgr().DisableCheckUpdates();

                if (forceNow || _forceUpdateWhenReady)
                {
                    InstallUpdate();
                }
                else
                {
                    // Wait current job completion before installation
                    CanUpdateNow(InstallUpdate);
                }
            }

            Logger.Out("MainFormBaseAndroid.cs", "CheckForReadyUpdate");
        }

        /// <summary>
        /// Treats the downloaded package as installed when the running package's version code is
        /// greater than or equal to the archive's. With current 42, an archive of 42 or 41 gives
        /// true and an archive of 43 gives false. A true result is logged as an error with both
        /// version names and codes.
        /// </summary>
        private static bool AlreadyInstalled(string updateFile)
        {
            Logger.In("MainFormBaseAndroid.cs", "AlreadyInstalled");
            var package_manager = Utility.GetUIContext().PackageManager;
            // current package info
            var current_package = package_manager.GetPackageInfo(Utility.GetUIContext().PackageName, 0);
            // apk package info
            var apk_package = package_manager.GetPackageArchiveInfo(updateFile, 0);
            // there's a newer or already installed apk in downloads dir and apk already installed
            bool is_installed = current_package.VersionCode >= apk_package.VersionCode;
            if (is_installed)
            {
                Logger.Error("Versions current : " + current_package.VersionName + "(" + current_package.VersionCode + ") - downloaded : " + apk_package.VersionName + "(" + apk_package.VersionCode + ") => already installed : " + is_installed.ToString() + " - issue #13512");
            }
            return is_installed;
        }

        #endregion

		/// <summary>
		/// Switches Logger tracing and ThreadLock logging together, so both are on or both are off.
		/// </summary>
		public static void SetFullLogging(bool enable)
		{
			if (enable)
			{
				Logger.EnableTrace(true);
				ThreadLock.EnabledLogging();
			}
			else
			{
				Logger.EnableTrace(false);
				ThreadLock.DisabledLogging();
			}
		}

        #region IProvider implementation
        /// <summary>
        /// Registers this form as the provider behind each ServiceLocator slot and installs new
        /// popup and sound services. It then calls RegisterServices last, so a derived override
        /// that sets the same slots replaces these defaults.
        /// </summary>
        void RegisterServicesBase()
        {
            ServiceLocator.MobileList = this;
            ServiceLocator.Parameters.SetProvider(this);
            ServiceLocator.CurrentJobProvider = this;
            ServiceLocator.NavigationProvider = this;
            ServiceLocator.SynchroContainer = this;
            ServiceLocator.PhoneManager = this;
            ServiceLocator.UrlOpenerService = this;
            ServiceLib.ServiceManager.PopUpService = new ServiceLocation.Services.ConfirmFormPopUpService();
            ServiceLib.ServiceManager.SoundService = new ServiceLocation.Services.SoundService();

            RegisterServices();
        }
        /// <summary>
        /// Clients overwrite will call "complete" Register
		/// See : ServiceLocator in Services, should concern so...
		/// - IMobileListManager => from MobileListManager
		/// - IParametersProvider
		/// - ICurrentJobProvider
		/// - INavigationProvider
		/// - MobileApi over here
        /// </summary>
        protected virtual void RegisterServices()
        {
            
        }

		/// <summary>
		/// Explicit implementations forward to the form's own members and are reachable only
		/// through their interface.
		/// </summary>
		List<MobileListElement> IMobileListManager.GetMobiletList(string listCode)
		{
			return GetMobileList(listCode);
		}

        JobBase ICurrentJobProvider.CurrentJob { get { return CurrentJobBase; } }

        void ISynchroContainer.EnableSynchro(string name)
        { 
            EnableSynchro(name);
        }
        void ISynchroContainer.DisableSynchro(string name)
        {
            DisableSynchro(name);
        }

        #region IPhoneManager implementation

        /// <summary>
        /// ActionCall places the call directly, while ActionDial below only opens the dialer with
        /// the number filled in.
        /// </summary>
        void IPhoneManager.CallNumber(string tel)
        {
            AndroidPhoneIntent(tel, Intent.ActionCall);
        }

        void IPhoneManager.DialNumber(string tel)
        {
            AndroidPhoneIntent(tel,Intent.ActionDial);
        }

        /// <summary>
        /// Posts the intent start to the UI thread without waiting, with the number appended to a
        /// tel: URI as given. NewTask lets the activity start from a context that is not itself an
        /// activity.
        /// </summary>
        void AndroidPhoneIntent(string tel, string callOrDial)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                var intent = new Intent(callOrDial, Android.Net.Uri.Parse("tel:" + tel)); 
                intent.AddFlags(ActivityFlags.NewTask);
                this.StartActivity(intent);
            });
        }

        #endregion

        #region IUrlOpener implementation

        void IUrlOpener.Open(string url)
        {
            AndroidUrlIntent(url, Intent.ActionView);
        }

        /// <summary>
        /// Same pattern as AndroidPhoneIntent, with the URL parsed as is.
        /// </summary>
        void AndroidUrlIntent(string url, string view)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                var intent = new Intent(view, Android.Net.Uri.Parse(url));
                intent.AddFlags(ActivityFlags.NewTask);
                this.StartActivity(intent);
            });
        }

        #endregion

        #endregion

        #region IMainForm implementation

        /// <summary>
        /// License manager events map onto the form's own events, so handlers added here fire with
        /// them.
        /// </summary>
        event System.Action<XmlDocument> LicenseManager.IMainForm.OnReadConfig
        {
            add { OnReadConfig += value; }
            remove { OnReadConfig -= value; }
        }

        event System.Action LicenseManager.IMainForm.OnInitApplicationStarted
        {
            add { OnInitApplicationStarted += value; }
            remove { OnInitApplicationStarted -= value; }
        }

        /// <summary>
        /// The setter writes through _pm only when the value changes, so a repeated value causes no
        /// write.
        /// </summary>
        string LicenseManager.IMainForm.LicenseInfo
        {
            get { return _licenseInfo; }
            set
            {
                if (_licenseInfo != value)
                {
                    _licenseInfo = value;
                    _pm.SetPersistedValue(value, "_licenseInfo");
                }
            }
        }

        /// <summary>
        /// Write-only: the license manager sets the flag and the form reads _mustShowCannotWork
        /// itself.
        /// </summary>
        bool LicenseManager.IMainForm.MustShowPanelCannotWork
        {
            set { _mustShowCannotWork = value; }
        }

        void LicenseManager.IMainForm.LockLicense()
        {
        }

        void LicenseManager.IMainForm.UnlockLicense()
        {
        }

        string LicenseManager.IMainForm.GetDeviceSerial()
        {
            return GetDeviceSerial();
        }

        string LicenseManager.IMainForm.GetProjectName()
        {
            return _projectName;
        }

        DataMessage LicenseManager.IMainForm.GetAckDataMsg(string category, object[] data)
        {
            return GetAckDataMsg(category, data);
        }

        /// <summary>
        /// Builds the three license screens around one show delegate, which shows a panel unlocked
        /// and visible, plus HidePanel and the shared panel container. The checking panel is only a
        /// waiting label wrapped by an adapter.
        /// </summary>
        void LicenseManager.IMainForm.CreateLicensePanels(out LicenseManager.IPanel checkingLicensePanel, out LicenseManager.ILicenseRequestForm requestForm, out LicenseManager.IWaitingLicensePanel waitingLicensePanel)
        {
            System.Action<Panel> showPanel = pn => ShowPanel(pn, true, LockScreenType.ScreenUnlocked, LockType.Visible);
            ControlContainer container = ServiceLocator.ControlContainer.PanelContainer;

            Label waitingLabel = new Label() { Name = "msgWaitingValidation", Text = "Waiting for validation…" };
            // The label is registered for translation under its name msgWaitingValidation.
            Utility.AddControlForTranslation(waitingLabel);

            Panel checkingPanel = new Panel();
            checkingPanel.Content = waitingLabel;

            checkingLicensePanel = new LicenseManagement.PanelAdapter(checkingPanel, showPanel, HidePanel, container);
            requestForm = new LicenseManagement.LicenseRequestForm(showPanel, HidePanel, container, this);
            waitingLicensePanel = new LicenseManagement.WaitingLicensePanel(showPanel, HidePanel, container, this);
        }

        void LicenseManager.IMainForm.ForceLogOffIfLogged()
        {
            // Does nothing when no user is logged in.
            if (IsLogged)
            {
                DoLogOff(true, false);
            }
        }

        bool LicenseManager.IMainForm.MessengerSynchroEnabled
        {
            // Ignored unless the T&T messenger is active; otherwise it enables or disables the
            // synchro named by _tAndTMessengerSyncName.
            set
            {
                if (IsTAndTMessengerActive())
                {
                    if (value)
                        EnableSynchro(_tAndTMessengerSyncName);
                    else
                        DisableSynchro(_tAndTMessengerSyncName);
                }
            }
        }

        void LicenseManager.IMainForm.CloseApp()
        {
            Shutdown();
        }

        #endregion

        #region IUser implementation

        /// <summary>
        /// The base. calls are non-virtual, so the base form's ManageSyncEvent runs even if a
        /// derived class overrides it.
        /// </summary>
        void CompactModuleManager.ModuleBase.IUser.ManageSyncEvent(CompactUtilities.MethodCallInvoker method, string callingMethodName)
        {
            base.ManageSyncEvent(method, callingMethodName);
        }

        void CompactModuleManager.ModuleBase.IUser.ManageSyncEvent(CompactUtilities.MethodCallInvoker method, object[] parameters, string callingMethodName)
        {
            base.ManageSyncEvent(method, parameters, callingMethodName);
        }

        void CompactModuleManager.ModuleBase.IUser.ManageSyncEvent(ConfirmFormCallInvoker method, string callingMethodName)
        {
            base.ManageSyncEvent(method, callingMethodName);
        }

        #endregion

        /// <summary>
        /// Routes IDisposable to the base class Dispose.
        /// </summary>
        void IDisposable.Dispose()
        {
            base.Dispose();
        }
       
        #region MessageBox'methods

#pragma warning disable 168
		/// <summary>
		/// Catch all unhandled exception.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void HandleUnhandledException(object sender, Android.Runtime.RaiseThrowableEventArgs args)
		{
            // Android supplies the throwable on its event args, and only its text reaches
            // ManageUnhandledException.
            ManageUnhandledException("UnhandledException : " + args.Exception.ToString());
		}

		private void HandleAppDomainUnhandledException(object s, UnhandledExceptionEventArgs e)
		{
			try
			{
                // ExceptionObject is typed as object, so the cast can fail for a non-Exception
                // value. The catch below still reports through ManageUnhandledException and
                // appends the cast error.
                Exception exception = (Exception)e.ExceptionObject;
                ManageUnhandledException("UnhandledException : " + exception.ToString());
			}
			catch (Exception eex)
			{
                ManageUnhandledException("UnhandledException : " + e.ToString() + " + error : " + eex.ToString());
			}
		}

		#endregion MessageBox'methods

		#region Service de synchronisation

		private void ShowDialog(Panel pn)
		{
			// Uses the same unlocked, visible settings as the license show delegate.
			ShowPanel(pn, true, LockScreenType.ScreenUnlocked, LockType.Visible);
		}

		#endregion Service de synchronisation
    }
}
