/*
 * Exposes the form's state as properties, most of which store a field and, only when the value
 * changes, write it through the persistence manager `_pm` under a string key. Panel arrays and
 * back-navigation state are kept by the module manager `_moduleMgr`, and these properties only
 * forward to it. Job-related accessors go through `JobMgr`, which throws when the job manager is
 * disabled or missing. Product-related accessors go through `ProductConfig`, which calls
 * `CheckProductConfig` first. Feature panels return null when their feature is switched off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CompactConnectionManager;
using CompactFormManager;
using CompactGPSManager;
using CompactInternetManager;
using CompactJobManager;
using CompactLogManager;
using CompactMessenger;
using CompactModuleManager;
using CompactPersistenceManager;
using CompactPersistenceManager.Attributes;
using CompactSynchroManagerClient;
using CompactTranslationManager;
using CompactUpdateManager;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO.Compression;
using CompactZipper;
using CrossPlatformModule.Utils.JsApi;
using JobLib;
using OpenNETCF.Windows.Forms;
using ServiceLocation.Services;

namespace MobileProject
{
	public partial class MainFormBase : InvokableForm, IUpdatable, IConnectable, ISynchronizable, ILoggable, IGeofencingable, IJob, IMessengerable<JavascriptApi>, IModulable, ModuleBase.IUser, ITranslatable, ISignatureDetailsUser, IMobileListManager, IParametersProvider, ICurrentJobProvider, INavigationProvider, ISynchroContainer, IPhoneManager, IUrlOpener, LicenseManager.IMainForm
	{
		#region Accessors

		protected bool NightMode
		{
			get { return _nightMode; }
			set
			{
				// The change check skips persisting when the value is unchanged. The string passed
				// to `SetPersistedValue` is the storage key, so renaming the field without keeping
				// the key changes where the value is stored.
				if (value != _nightMode)
				{
					_nightMode = value;
					_pm.SetPersistedValue(value, "_nightMode");
				}
			}
		}

		protected int DriverId
		{
			get { return _driverId; }
			set
			{
				if (value != _driverId)
				{
					_driverId = value;
					_pm.SetPersistedValue(value, "_driverId");
				}
			}
		}
		protected int VehicleId
		{
			get { return _vehicleId; }
			set
			{
				if (value != _vehicleId)
				{
					_vehicleId = value;
					_pm.SetPersistedValue(value, "_vehicleId");
				}
			}
		}
		protected int Km
		{
			get { return _km; }
			set
			{
				if (value != _km)
				{
					_km = value;
					_pm.SetPersistedValue(value, "_km");
				}
			}
		}

		protected int TrailerId
		{
			get { return _trailerId; }
			set
			{
				if (value != _trailerId)
				{
					_trailerId = value;
					_pm.SetPersistedValue(value, "_trailerId");
				}
			}
		}

		/// <summary>
		/// Persists the trailer reference string under the "_selectedTrailer" key; the trailer
		/// object in `SelectedTrailer` is a separate field and is not persisted.
		/// </summary>
		protected string TrailerRef
		{
			get { return _selectedTrailer; }
			set
			{
				if (value != _selectedTrailer)
				{
					_selectedTrailer = value;
					_pm.SetPersistedValue(value, "_selectedTrailer");
				}
			}
		}

		/// <summary>
		/// Obsolete with error set to true, so any use of this property fails to compile. It shares
		/// `_tripReference` and its key with `PlanningId`, so both views always hold the same
		/// value.
		/// </summary>
		[Obsolete("Use PlanningId instead (issue# #7994)", true)]
		protected string TripReference
		{
			get { return _tripReference; }
			private set
			{
				if (value != _tripReference)
				{
					_tripReference = value;
					_pm.SetPersistedValue(value, "_tripReference");
				}
			}
		}

		/// <summary>
		/// Reads and writes the same field and persistence key as `TripReference`; the private
		/// setter means only this class can change it.
		/// </summary>
		protected string PlanningId
		{
			get { return _tripReference; }
			private set
			{
				if (value != _tripReference)
				{
					_tripReference = value;
					_pm.SetPersistedValue(value, "_tripReference");
				}
			}
		}

		protected int LoadCapacity
		{
			get { return _loadCapacity; }
			set
			{
				if (value != _loadCapacity)
				{
					_loadCapacity = value;
					_pm.SetPersistedValue(value, "_loadCapacity");
				}
			}
		}

		protected int LastWaitingPhaseJobSubmoduleBase
		{
			get { return _lastWaitingPhaseJobSubmodule; }
			set
			{
				if (value != _lastWaitingPhaseJobSubmodule)
				{
					_lastWaitingPhaseJobSubmodule = value;
					_pm.SetPersistedValue(value, "_lastWaitingPhaseJobSubmodule");
				}
			}
		}
		protected int LastWaitJobSubmoduleBase
		{
			get { return _lastWaitJobSubmodule; }
			set
			{
				if (value != _lastWaitJobSubmodule)
				{
					_lastWaitJobSubmodule = value;
					_pm.SetPersistedValue(value, "_lastWaitJobSubmodule");
				}
			}
		}
		protected bool SpecificLogOnlyWhenFlush
		{
			get { return _specificLogOnlyWhenFlush; }
			set
			{
				if (value != _specificLogOnlyWhenFlush)
				{
					_specificLogOnlyWhenFlush = value;
					_pm.SetPersistedValue(value, "_specificLogOnlyWhenFlush");
				}
			}
		}
		protected bool ComingFromLogin
		{
			get { return _comingFromLogin; }
			set
			{
				if (value != _comingFromLogin)
				{
					_comingFromLogin = value;
					_pm.SetPersistedValue(value, "_comingFromLogin");
				}
			}
		}
		protected bool ComingFromCoupling
		{
			get { return _comingFromCoupling; }
			set
			{
				if (value != _comingFromCoupling)
				{
					_comingFromCoupling = value;
					_pm.SetPersistedValue(value, "_comingFromCoupling");
				}
			}
		}

		protected bool IsRoamingUpdateAllowed
		{
			get { return _isRoamingUpdateAllowed; }
			set
			{
				if (value != _isRoamingUpdateAllowed)
				{
					_isRoamingUpdateAllowed = value;
					_pm.SetPersistedValue(value, "_isRoamingUpdateAllowed");
				}
			}
		}

		/// <summary>
		/// Holds no array of its own: reads and assignments go straight to the module manager, so
		/// assigning here replaces the manager's array.
		/// </summary>
		protected Panel[] _modules
		{
			get { return _moduleMgr._modules; }
			set { _moduleMgr._modules = value; }
		}
		protected Panel[] _mainSubmodules
		{
			get { return _moduleMgr._mainSubmodules; }
			set { _moduleMgr._mainSubmodules = value; }
		}
		protected Panel[] _jobSubmodules
		{
			get { return _moduleMgr._jobSubmodules; }
			set { _moduleMgr._jobSubmodules = value; }
		}
		/// <summary>
		/// Not persisted, unlike `TrailerRef`; this value lasts only as long as the form instance.
		/// </summary>
		protected JobLib.Trailer SelectedTrailer
		{
			get { return _selectedTrailerObject; }
			set { _selectedTrailerObject = value; }
		}

		protected bool _isBack
		{
			get { return _moduleMgr._isBack; }
			set { _moduleMgr._isBack = value; }
		}

		protected bool ClockSynched
		{
			// The inverse of `_waitForClockSynch`: true once the form is no longer waiting for
			// clock synchronisation.
			get { return !_waitForClockSynch; }
		}

		protected bool ReplyMode
		{
			// -1 in `_replyMsgId` means no message is being replied to; any other id turns reply
			// mode on.
			get { return _replyMsgId != -1; }
		}

		private Apn CurrentApn
		{
			get
			{
				return _currentApn;
			}
			set
			{
				// Compares references, not contents, so assigning an equal but distinct Apn object
				// still writes the file and pushes it to the connection manager. The field is set
				// first, then stored to file, then applied to the connection manager.
				if (!ReferenceEquals(_currentApn, value))
				{
					_currentApn = value;
					StoreApnInFile(_currentApn);
					ConnectionMgr.GetConnectionMgr().APN = _currentApn;
				}
			}
		}

		protected bool GPSData
		{
			get { return _gpsData; }
			set
			{
				if (value != _gpsData)
				{
					_gpsData = value;
					// Unlike the `_pm`-backed properties, this flag is saved through
					// `UpdateConfig` in the "settings" section as text, for example "True" or
					// "False".
					UpdateConfig("settings", _gpsDataParamName, Convert.ToString(_gpsData));
				}
			}
		}

		protected GeoFencingList GeofencingZones
		{
			get
			{
				// With geofencing disabled, callers get a new empty list instead of the geofencing
				// manager's zones.
				GeoFencingList geoFencingList = new GeoFencingList();
				if (_geofencingEnabled)
				{
					geoFencingList = GeofencingMgr.GetGeofencingMgr().GeofencingZones;
				}

				return geoFencingList;
			}
		}

		protected bool HasNavigator
		{
			get { return false; }
		}

		protected bool GpsButtonEnabled
		{
			get { return false; }
		}

		protected DbHelperFwk DbMobileBase
		{
			get { return _dbMobile; }
		}

		public JobManagerConfig JobMgrConfig
		{
			get { return JobMgr.Config; }
		}

		protected JobMgr JobMgr
		{
			get
			{
				// Throws ApplicationException when the job manager is disabled, and
				// NullReferenceException when it is enabled but `_jobMgr` was never set. Every
				// accessor below that touches `JobMgr` or `JobMgrConfig` inherits these
				// exceptions, so check `JobMgrEnabled` first where that matters.
				if (_jobMgrEnabled)
				{
					if (_jobMgr == null)
					{
						throw new NullReferenceException("_jobMgr is null");
					}

					return _jobMgr;
				}
				else
				{
					throw new ApplicationException("_jobMgr is not enabled");
				}
			}
		}

		public bool JobMgrEnabled
		{
			get { return _jobMgrEnabled; }
		}

		protected bool CheckListForcedAtLogin
		{
			get
			{
				// The && chain short-circuits, so `JobMgrConfig` is not read when the job manager
				// is disabled and no exception is thrown.
				return JobMgrEnabled && JobMgrConfig.CheckListEnabled && JobMgrConfig.CheckListForcedAtLogin;
			}
		}

		protected bool CheckListForcedAtCoupling
		{
			get
			{
				return JobMgrEnabled && JobMgrConfig.CheckListEnabled && JobMgrConfig.CheckListForcedAtCoupling;
			}
		}

		protected JobBase CurrentJobBase
		{
			get { return JobMgr.CurrentJob; }
		}

		protected JobBase LastSuspendedJobBase
		{
			get { return JobMgr.LastSuspendedJob; }
		}

		protected JobBase SelectedJobBase
		{
			get { return _selectedJob; }
			set
			{
				// There is no equality check: each assignment, even of the same job, reloads or
				// resets the selected-job details and then calls `OnSelectedJobSet`.
				_selectedJob = value;

				if (_selectedJob != null)
				{
					GetSelectedJobDetails();
				}
				else
				{
					ResetSelectedJobDetails();
				}

				OnSelectedJobSet();
			}
		}

		/// <summary>
		/// A hook for derived forms that runs after every selected-job assignment; the base version
		/// only logs entry.
		/// </summary>
		protected virtual void OnSelectedJobSet()
		{
			Logger.In("D:\\LocalFileSvn\\EldeTecMobile\\Projects\\CrossPlatformSolution\\MobileProjectFramework\\MainFormBase.cs", "OnSelectedJobSet");
		}

		//JobMgr
		protected bool Undefined
		{
			// Returns the same job manager flag as `IsCurrentJobUndefined`.
			get { return JobMgr.IsCurrentJobUndefined; }
		}

		protected bool HasSuspendedJob
		{
			get { return JobMgr.HasSuspendedJob; }
		}

		protected bool IsCurrentJobUndefined
		{
			get { return JobMgr.IsCurrentJobUndefined; }
		}

		protected JobList PlannedJobs
		{
			get { return JobMgr.PlannedJobs; }
		}

		protected bool PlanningNotYetRead
		{
			// True while at least one planning id remains in the unread list.
			get { return _planningNotYetReadIdList.Count > 0; }
		}

		protected GPSPoint CurrentGpsPoint
		{
			get { return GetCurrentGpsPoint(); }
		}

		protected bool HasSignature
		{
			get
			{
				// True only when signing at loading or at unloading is enabled and the signature
				// module's current signature is blank.
				return (JobMgrConfig.SignatureAtLoadingEnabled
						|| JobMgrConfig.SignatureAtUnloadingEnabled) && SignatureModule.Signature.IsBlank;
			}
		}

		protected bool NeedSignature
		{
			get
			{
				// With the job manager disabled, this returns false without touching `JobMgr`. A
				// load job needs the loading flag, and an unload job needs the unloading flag. Any
				// other job needs only its `ToSign` flag. For example, an unload job with `ToSign`
				// true but unloading signatures disabled gives false, while a job of neither kind
				// with `ToSign` true gives true.
				if (JobMgrEnabled)
				{
					if (CurrentJobIsLoadJob())
					{
						return JobMgrConfig.SignatureAtLoadingEnabled && CurrentJobBase != null
								   && CurrentJobBase.ToSign;
					}
					else if (CurrentJobIsUnloadJob())
					{
						return JobMgrConfig.SignatureAtUnloadingEnabled && CurrentJobBase != null
								   && CurrentJobBase.ToSign;
					}
					else
					{
						return CurrentJobBase != null && CurrentJobBase.ToSign;
					}
				}
				else
				{
					return false;
				}
			}
		}

		public IEnumerable<Scan> NeededScanCodeList
		{
			get { return CurrentJobBase.NeededScanCode.Values; }
		}

		protected bool NeedScan
		{
			// True if the current job itself needs a scan, or if goods may be non-scannable items
			// and the needed list built below is not empty.
			get { return CurrentJobBase.NeedScan || (JobMgrConfig.GoodToNonScannableItem && NeededGoodOrScanList.Count > 0); }
		}

		protected GoodOrScanList NeededGoodOrScanList
		{
			get
			{
				// The config flag selects the conversion: with `GoodToNonScannableItem` set, goods
				// become a mixed good-or-scan list; otherwise they are converted as scans only.
				if (JobMgrConfig.GoodToNonScannableItem)
				{
					return CurrentJobBase.NeededGoods.ToGoodOrScanList();
				}
				else
				{
					return CurrentJobBase.NeededGoods.ToGoodOrScanListAsScanOnly();
				}

			}
		}

		protected bool HasPartialAnomaly
		{
			get { return _anomalyList.Count > 0; }
		}

		protected int LastActivityPhaseJobSubmoduleBase
		{
			get { return _lastActivityPhaseJobSubmodule; }
			// Unlike the other last-submodule properties, this one is not persisted and has no
			// change check.
			set { _lastActivityPhaseJobSubmodule = value; }
		}

		protected Panel PlanningWrongOrderPanel
		{
			get
			{
				// Each feature panel getter returns null when its feature is disabled, so callers
				// must handle a null panel.
				if (JobMgrConfig.PlanningWrongOrderEnabled)
				{
					return PlanningWrongOrderModule.ModulePanel;
				}
				else
				{
					return null;
				}
			}
		}

		protected Panel SignatureDetailsPanel
		{
			get
			{
				if (JobMgrConfig.SignatureAtLoadingEnabled
					|| JobMgrConfig.SignatureAtUnloadingEnabled)
				{
					return SignatureDetailsModule.ModulePanel;
				}
				else
				{
					return null;
				}
			}
		}

		protected SignatureDetailsModule SignatureDetailsModule
		{
			get
			{
				// Throws instead of returning null, so a missing signature-details module fails at
				// the first access.
				if (_signatureDetailsModule == null)
				{
					throw new NullReferenceException("SignatureDetailsModule is not initialized");
				}

				return _signatureDetailsModule;
			}
		}

		protected StopModule StopModule
		{
			get { return _moduleMgr.StopModule; }
		}

		protected CheckListStopModule CheckListStopModule
		{
			get { return _moduleMgr.CheckListStopModule; }
		}

		protected DrivingToQGStopModule DrivingToQGStopModule
		{
			get { return _moduleMgr.DrivingToQGStopModule; }
		}

		protected UserOtherStopModule OtherStopModule
		{
			get { return _moduleMgr.OtherStopModule; }
		}

		protected Panel CheckListPanel
		{
			get
			{
				if (!JobMgrConfig.CheckListEnabled)
				{
					return null;
				}
				else
				{
					// Reads the checklist panel from the module manager only after the checklist
					// feature is confirmed enabled.
					return _moduleMgr.CheckListStopModule.ModulePanel;
				}
			}
		}

		public bool IsProduct
		{
			// Tests the field directly, without the `CheckProductConfig` call that the
			// `ProductConfig` getter makes.
			get { return _productConfig != null; }
		}

		public ProductConfig ProductConfig
		{
			get
			{
				CheckProductConfig();

				return _productConfig;
			}
		}

		protected bool SynchroBasedOnEntity
		{
			get
			{
				// Each flag is compared with true, so entity-based synchronisation is on as soon
				// as any one of the four is set.
				return ProductConfig.SynchroBasedOnDriver == true
					   || ProductConfig.SynchroBasedOnVehicle == true
					   || ProductConfig.SynchroBasedOnTrailer == true
					   || ProductConfig.SynchroBasedOnTrip == true;
			}
		}

		protected bool IsLogged
		{
			get { return DeviceIsLogged(); }
		}
		protected bool WasLogged
		{
			get { return DeviceWasLogged(); }
		}
		protected Panel LoginPanel
		{
			get
			{
				// The login panel is offered if login by at least one entity (driver, trailer,
				// trip or vehicle) is enabled.
				if (ProductConfig.LoginDriverEnabled
					|| ProductConfig.LoginTrailerEnabled
					|| ProductConfig.LoginTripEnabled
					|| ProductConfig.LoginVehicleEnabled)
				{
					return _loginModule.ModulePanel;
				}
				else
				{
					return null;
				}
			}
		}

		protected Panel VehicleKmPanel
		{
			get
			{
				if (ProductConfig.VehicleKmEnabled)
				{
					return _vehicleKmModule.ModulePanel;
				}
				else
				{
					return null;
				}
			}
		}

		public DeviceTypes DeviceType
		{
			// A fixed value: this form always reports itself as an Android device.
			get { return DeviceTypes.ANDROID; }
		}


		public PaymentList PaymentList
		{
			get
			{
				// Throws when payment is disabled, whereas `PaymentMaxDigits` and
				// `PaymentMaxAmount` below read the config without that check.
				if (JobMgrConfig.PaymentEnabled)
				{
					return _paymentList;
				}
				else
				{
					throw new ApplicationException("Payment/FreePayment is/are not enabled");
				}
			}
		}

		public int PaymentMaxDigits
		{
			get
			{
				return JobMgrConfig.PaymentMaxDigits;
			}
		}

		public double PaymentMaxAmount
		{
			get
			{
				return JobMgrConfig.PaymentMaxAmount;
			}
		}

		#endregion
	}
}
