/*
 * Builds a read-only job-manager configuration from an XML settings node.
 * JobManagerConfig.GetConfig reads the root attributes and the child elements extraScreens, scan,
 * qgAddress, payment, packaging, checkList and automaticMessages into locals, and checks the two
 * validity values. It then calls the private constructor, which groups the flags into small
 * per-feature objects such as CheckListConfig, AutomaticMessageConfig and LoadCapactityConfig, and
 * afterwards sets the few fields that the constructor does not take. GetConfig never sets the time
 * limits: they exist only after UpdateTimeConfig, so MaxUndefinedTime and its siblings must be
 * read after that call. JobEntityConfig is separate and checks entity ids against the flags that
 * link a planning to an entity.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CompactUtilities;
using ModuleLib.Modules;

namespace CompactJobManager {

/// <summary>
/// Holds PlanningCountry as a nested enum, so outside code refers to it as
/// JobMgrEnums.PlanningCountry.
/// </summary>
public class JobMgrEnums {

public enum PlanningCountry { BE, FR, NL }

} // class JobMgrEnums

/// <summary>
/// Manages exceptions throws by JobMgr class.
/// </summary>
public class JobMgrException : Exception {

	#region Methods
	
	/// <summary>
	/// Leaves the exception message at the base class default.
	/// </summary>
	public JobMgrException() {
		
	} //Constructor

	/// <summary>
	/// GetConfig uses this form, passing the key trail and the full text of the inner exception as
	/// the message.
	/// </summary>
	public JobMgrException(string message)
		: base(message) {
		
	} //Exception

	#endregion Methods
	
} //JobMgrException

/// <summary>
/// Holds three phase flags that are fixed when the object is built. The constructor and getters are
/// internal, so code outside this assembly sees these flags only through the MessageBefore
/// properties of JobManagerConfig.
/// </summary>
public class AutomaticMessageConfig {
	private bool					_beforeDrivePhase;
	private bool					_beforeWaitPhase;
	private bool					_beforeActivityPhase;

	internal AutomaticMessageConfig(bool beforeDrivePhase, bool beforeWaitPhase, bool beforeActivityPhase) {
		_beforeDrivePhase		= beforeDrivePhase;
		_beforeWaitPhase		= beforeWaitPhase;
		_beforeActivityPhase	= beforeActivityPhase;
	}

	internal bool BeforeDrivePhase{
		get{ return _beforeDrivePhase; }
	}

	internal bool BeforeWaitPhase{
		get{ return _beforeWaitPhase; }
	}

	internal bool BeforeActivityPhase{
		get{ return _beforeActivityPhase; }
	}

}

/// <summary>
/// Holds the check-list settings. The first three flags are fixed at construction. The last four
/// can be set through public setters, which GetConfig uses after the main constructor has run.
/// </summary>
public class CheckListConfig {
	private bool					_enabled;
	private bool					_forcedAtLogin;
	private bool					_forcedAtCoupling;
	private bool _requestAddInfo;
	private bool _takePictures;
	private int _maxNoPics;
	private bool					_showOutstandingProblems;
	
	/// <summary>
	/// Only four fields are set here. RequestAddInfo, InfoWithPictures and MaxAllowedPictures keep
	/// their defaults (false, false, 0) until something assigns them. JobManagerConfig always
	/// passes false for showOutstandingProblems at this point.
	/// </summary>
	internal CheckListConfig(bool enabled, bool forcedAtLogin, bool forcedAtCoupling, bool showOutstandingProblems = false) {
		_enabled				= enabled;
		_forcedAtLogin			= forcedAtLogin;
		_forcedAtCoupling		= forcedAtCoupling;
		_showOutstandingProblems = showOutstandingProblems;
	}
	
	internal bool Enabled{
		get{ return _enabled; }
	}

	internal bool ForcedAtLogin{
		get{ return _forcedAtLogin; }
	}

	internal bool ForcedAtCoupling{
		get{ return _forcedAtCoupling; }
	}

	/// <summary>
	/// GetConfig sets this only when the check list is enabled. When it is false, the picture
	/// settings are left unread.
	/// </summary>
	public bool RequestAddInfo{
		get{ return _requestAddInfo; }
		set{ _requestAddInfo = value; }
	}

	public bool InfoWithPictures{
		get{ return _takePictures; }
		set { _takePictures = value; }
	}

	/// <summary>
	/// Stays 0 unless GetConfig reads the max_allowed_pictures attribute while RequestAddInfo is
	/// true.
	/// </summary>
	public int MaxAllowedPictures{
		get{ return _maxNoPics; }
		set{ _maxNoPics = value; }
	}

	/// <summary>
	/// GetConfig stores this only after ANDing it with CheckListEntityEnabled, so it is false
	/// whenever no entity id mode was configured.
	/// </summary>
	public bool ShowOutstandingProblems{
		get{ return _showOutstandingProblems; }
		set{ _showOutstandingProblems = value; }
	}
}

/// <summary>
/// Wraps one enabled flag that is fixed at construction.
/// </summary>
public class FreePaymentConfig {
	private bool					_enabled;
	
	internal FreePaymentConfig(bool enabled) {
		_enabled				= enabled;
	}

	internal bool Enabled{
		get{ return _enabled; }
	}
}

/// <summary>
/// Records which entities (device, driver, vehicle, trailer, customer id) a planning is tied to.
/// CheckEntities uses these flags to reject ids that are missing.
/// </summary>
public class JobEntityConfig{
	private bool					_planningLinkedToDevice;
	private bool					_planningLinkedToDriver;
	private bool					_planningLinkedToVehicle;
	private bool					_planningLinkedToTrailer;
	private bool					_planningLinkedToCustomerId;
		
	public JobEntityConfig(bool planningLinkedToDevice, 
							bool planningLinkedToDriver, 
							bool planningLinkedToVehicle,
							bool planningLinkedToTrailer,
							bool planningLinkedToCustomerId){
	
		_planningLinkedToDevice					= planningLinkedToDevice;
		_planningLinkedToDriver					= planningLinkedToDriver;
		_planningLinkedToVehicle				= planningLinkedToVehicle;
		_planningLinkedToTrailer				= planningLinkedToTrailer;
		_planningLinkedToCustomerId				= planningLinkedToCustomerId;
	}
	
	
	/// <summary>
	/// True when at least one link flag is set. With all five false it returns false, meaning no
	/// entity ties the planning.
	/// </summary>
	public bool IsCorrectlyConfigured{
		get{ return PlanningLinkedToDevice || PlanningLinkedToDriver || PlanningLinkedToVehicle || PlanningLinkedToTrailer || PlanningLinkedToCustomerId ; }
	}
	
	public bool PlanningLinkedToDevice {
		get{ return _planningLinkedToDevice; }
	}

	public bool PlanningLinkedToDriver {
		get{ return _planningLinkedToDriver; }
	}

	public bool PlanningLinkedToVehicle {
		get{ return _planningLinkedToVehicle; }
	}

	public bool PlanningLinkedToTrailer {
		get{ return _planningLinkedToTrailer; }
	}

	public bool PlanningLinkedToCustomerId {
		get{ return _planningLinkedToCustomerId; }
	}
	
	/// <summary>
	/// Treats -1 as a missing numeric id and String.Empty as a missing customer id. A check only
	/// applies when its link flag is set: with only PlanningLinkedToDriver true, driverId -1
	/// throws, while deviceId -1 passes. The checks run in field order, so the first failing one is
	/// reported.
	/// </summary>
	public void CheckEntities(int deviceId, int driverId, int vehicleId, int trailerId, string planningCustomerId) {
		try {
			if (PlanningLinkedToDevice && (deviceId == -1))
				throw new ApplicationException("deviceId cannot be equals to -1 in case PlanningLinkedToDevice is enabled!");
	
			if (PlanningLinkedToDriver && (driverId == -1))
				throw new ApplicationException("driverId cannot be equals to -1 in case PlanningLinkedToDriver is enabled!");
	
			if (PlanningLinkedToVehicle && (vehicleId == -1))
				throw new ApplicationException("vehicleId cannot be equals to -1 in case PlanningLinkedToVehicle is enabled!");
	
			if (PlanningLinkedToTrailer && (trailerId == -1))
				throw new ApplicationException("trailerId cannot be equals to -1 in case PlanningLinkedToTrailer is enabled!");
	
			// The test compares against String.Empty only. A null customer id is not equal to it,
			// so null passes this check.
			if (PlanningLinkedToCustomerId && (planningCustomerId == String.Empty))
				throw new ApplicationException("planningCustomerId cannot be empty in case PlanningLinkedToCustomerId is enabled!");
		}
		catch (Exception ex){
			// Each failure is rewrapped, so the caller gets an ApplicationException whose message
			// starts with this prefix followed by the inner exception's type, message and stack
			// trace.
			throw new ApplicationException("JobEntityConfig - CheckEntities() : " + ex.ToString());
		}
	}

}

/// <summary>
/// Instances come only from GetConfig because the constructor is private. All properties are
/// read-only, except that CheckListConfig exposes a mutable object and the Update methods replace
/// or change time and payment values.
/// </summary>
public class JobManagerConfig {

	public const string _UNDEFINED		= "UNDEFINED";

	/// <summary>
	/// These constants are seconds, matching the minute notes: 300 = 5 min, 60 = 1 min, 180 = 3
	/// min.
	/// </summary>
	public const int _MAX_UNDEFINED_TIME		= 300; //5 min
	public const int _MAX_INACTIVITY_TIME		= 60;  //1 min
	public const int _MAX_POSMGR_INACTIVITY_TIME = 180;  //3 min

	public const int _MAX_BADSTATE_TIME		= 300; //5 min
	
	/// <summary>
	/// Config for Wait Info screen.
	/// default : false
	/// </summary>
	private bool					_jobStayInPlanningEnabled;
	/// <summary>
	/// Config for Position Screen and Can Screen.
	/// </summary>
	private ValidityConfig			_validityConfig;
	/// <summary>
	/// Config for allowing presaved planning.
	/// default : false
	/// </summary>
	private bool					_presavedPlanningEnabled;
	/// <summary>
	/// Allow to automatically going to new planning.
	/// default : false
	/// </summary>
	private bool					_autoGoToNewPlanning;
	/// <summary>
	/// Display or not planning update messages.
	/// </summary>
	private bool					_showPlanningUpdates;
	/// <summary>
	/// Config for the Check Screen.
	/// </summary>
	private CheckListConfig _checkListConfig;
	/// <summary>
	/// Allow driver to do a wrong order.
	/// default : false
	/// </summary>
	private PlanningWrongOrderConfig _planningWrongOrderConfig;
	/// <summary>
	/// Config for all Scan Screen.
	/// </summary>
	private ScanConfig				_scanConfig;
	/// <summary>
	/// Config for the Payment Screen.
	/// </summary>
	private PaymentConfig			_paymentConfig;
	/// <summary>
	/// Config for the Packaging Screen.
	/// </summary>
	private PackagingConfig			_packagingConfig;
	/// <summary>
	/// Config for the Package List.
	/// </summary>
	private Dictionary<string, double>_packagingPrices = new Dictionary<string, double>();
	/// <summary>
	/// Config for all Load Capacity Screen.
	/// </summary>
	private LoadCapactityConfig		_loadCapactityConfig;
	/// <summary>
	/// Config for the Signature Screen.
	/// </summary>
	private SignatureConfig			_signatureConfig;
	/// <summary>
	/// Config for the Parking Screen.
	/// </summary>
	private bool					_parkingEnabled;
	/// <summary>
	/// Allow driver to cancel the current job.
	/// default : false
	/// </summary>
	private bool					_canCancelCurrentJob;
	/// <summary>
	/// Allow driver to cancel a job in the planning.
	/// default : true
	/// </summary>
	private bool					_canCancelJobInPlanning = true;
	/// <summary>
	/// Is Scan Job Barcode enabled.
	/// </summary>
	private bool					_scanJobBarcodeEnabled;
	/// <summary>
	/// QG Address.
	/// </summary>
	private JobAddress				_qgAddress;
	/// <summary>
	/// Config for displaying a message to the user when driving/waiting.
	/// default : false
	/// </summary>
	private AutomaticMessageConfig	_automaticMessageConfig;
	/// <summary>
	/// Config for the max time allowed to some states.
	/// </summary>
	private TimeConfig				_timeConfig;
	/// <summary>
	/// Config for the loading warehouse.
	/// </summary>
	private bool					_loadingWarehouseEnabled;
	/// <summary>
	/// Config for scanning the loading warehouse.
	/// </summary>
	private bool					_scanLoadingWarehouseEnabled;
	/// <summary>
	/// Config for the unloading warehouse.
	/// </summary>
	private bool					_unloadingWarehouseEnabled;
	/// <summary>
	/// Config for scanning the unloading warehouse.
	/// </summary>
	private bool					_scanUnloadingWarehouseEnabled;
	/// <summary>
	/// Config for tracking good copied from a non scannable item.
	/// </summary>
	private bool					_goodToNonScannableItem;
	
	/// <summary>
	/// Has no access modifier, so it is private and GetConfig is the only caller. The warehouse
	/// flags other than loading, the scan warehouse flags and _showPlanningUpdates are not
	/// parameters. They keep false until GetConfig sets them on the new instance.
	/// </summary>
	JobManagerConfig(
		bool jobStayInPlanningEnabled, 
		int positionValidity, 
		int canValidity, 
		bool presavedPlanningEnabled,
		bool autoGoToNewPlanning,
		bool planningWrongOrderConfigEnabled,
		bool scanAtLoadingEnabled,
		bool scanAtUnloadingEnabled,
		bool paymentEnabled,
		bool freePaymentEnabled,
		bool packagingAtLoadingEnabled,
		bool packagingAtUnloadingEnabled,
		bool packagingAbsoluteMode,
		bool packagingForcedEncoding,
		bool loadCapacityAtLoadingEnabled,
		bool loadCapacityAtUnloadingEnabled,
		bool signatureAtLoadingEnabled,
		bool signatureAtUnloadingEnabled,
		bool parkingEnabled,
		JobAddress qgAddress,
		bool messageBeforeDrivePhase,
		bool messageBeforeWaitPhase,
		bool messageBeforeActivityPhase,
		int paymentMaxDigits,
		double paymentMaxAmount,
		bool paymentChargePackaging,
		bool paymentCheckReceivedAmount,
		bool paymentDiscountPackaging,
		Dictionary<string,double> packagingPrices,
		bool scanJobBarcodeEnabled,
		bool loadingWarehouseEnabled,
		bool checkListEnabled,
		bool checkListForcedAtLogin,
		bool checkListForcedAtCoupling,
		bool goodToNonScannableItem,
		bool canCancelJobInPlanning,
		bool canCancelCurrentJob) {
			
		_jobStayInPlanningEnabled		= jobStayInPlanningEnabled;
		// PositionValidity and CanValidity are later read back from this object. GetConfig has
		// already rejected values of 0 or below.
		_validityConfig					= new ValidityConfig(positionValidity, canValidity);
		_presavedPlanningEnabled		= presavedPlanningEnabled;
		_autoGoToNewPlanning			= autoGoToNewPlanning;

		// False is passed here because showOutstandingProblems depends on CheckListEntityMode, and
		// that is only known after construction.
		_checkListConfig			= new CheckListConfig(checkListEnabled, checkListForcedAtLogin, checkListForcedAtCoupling, false);
		
		_planningWrongOrderConfig	= new PlanningWrongOrderConfig(planningWrongOrderConfigEnabled);
		
		_scanConfig					= new ScanConfig(scanAtLoadingEnabled, scanAtUnloadingEnabled);
		_paymentConfig				= new PaymentConfig(paymentEnabled, freePaymentEnabled, paymentMaxDigits, paymentMaxAmount, paymentChargePackaging, paymentCheckReceivedAmount, paymentDiscountPackaging);
		_packagingConfig			= new PackagingConfig(packagingAtLoadingEnabled, packagingAtUnloadingEnabled, packagingAbsoluteMode, packagingForcedEncoding);
		_loadCapactityConfig		= new LoadCapactityConfig(loadCapacityAtLoadingEnabled, loadCapacityAtUnloadingEnabled);
		_signatureConfig			= new SignatureConfig(signatureAtLoadingEnabled, signatureAtUnloadingEnabled);
		_parkingEnabled				= parkingEnabled;
		
		_qgAddress						= qgAddress;
		
		_automaticMessageConfig		= new AutomaticMessageConfig(messageBeforeDrivePhase, messageBeforeWaitPhase, messageBeforeActivityPhase);
		// Stores the caller's dictionary itself rather than a copy, replacing the empty one from
		// the field initializer.
		_packagingPrices			= packagingPrices;
		_scanJobBarcodeEnabled		= scanJobBarcodeEnabled;
		_loadingWarehouseEnabled	= loadingWarehouseEnabled;
		_goodToNonScannableItem		= goodToNonScannableItem;
		// Always overwrites the true initializer, because GetConfig reads canCancelJobInPlanning
		// as a required attribute.
		_canCancelJobInPlanning		= canCancelJobInPlanning;
		_canCancelCurrentJob		= canCancelCurrentJob;
	}

	#region Public Properties
	/// <summary>
	/// Config for Wait Info screen.
	/// </summary>
	public bool JobStayInPlanningEnabled {
		get{ return _jobStayInPlanningEnabled; }
	}

	/// <summary>
	/// Config for Position Screen.
	/// </summary>
	public int PositionValidity {
		get{ return _validityConfig.PositionValidity; }
	}
		
	/// <summary>
	/// Config for Can Screen.
	/// </summary>
	public int CanValidity {
		get{ return _validityConfig.CanValidity; }
	}
	/// <summary>
	/// Allow driver to have presaved planning.
	/// </summary>
	public bool PresavedPlanningEnabled {
		get{ return _presavedPlanningEnabled; }
	}
	/// <summary>
	/// Allow driver to goes automatically to new planning.
	/// </summary>
	public bool AutoGoToNewPlanning {
		get{ return _autoGoToNewPlanning; }
	}
	/// <summary>
	/// Display or not planning update messages.
	/// </summary>
	public bool ShowPlanningUpdates {
		// Its backing field is set by GetConfig after construction, not by the constructor.
		get{ return _showPlanningUpdates; }
	}
	/// <summary>
	/// Is Check Screen enabled.
	/// </summary>
	public bool CheckListEnabled {
		get{ return _checkListConfig.Enabled; }
	}
	/// <summary>
	/// Config for Check Screen.
	/// </summary>
	public CheckListConfig CheckListConfig {
		// Returns the shared object, so setting RequestAddInfo or the picture values through it
		// changes this configuration.
		get{ return _checkListConfig; }
	}
	/// <summary>
	/// Is Check Screen forced at login.
	/// </summary>
	public bool CheckListForcedAtLogin {
		get{ return _checkListConfig.ForcedAtLogin; }
	}
	/// <summary>
	/// Is Check Screen forced at coupling.
	/// </summary>
	public bool CheckListForcedAtCoupling {
		get{ return _checkListConfig.ForcedAtCoupling; }
	}
	/// <summary>
	/// Allow driver to do a wrong order.
	/// </summary>
	public bool PlanningWrongOrderEnabled {
		get{ return _planningWrongOrderConfig.Enabled; }
	}
	/// <summary>
	/// Config for activating Scan Screen at loading.
	/// </summary>
	public bool ScanAtLoadingEnabled {
		get{ return _scanConfig.ScanAtLoadingEnabled; }
	}
	/// <summary>
	/// Config for activating Scan Screen at unloading.
	/// </summary>
	public bool ScanAtUnloadingEnabled {
		get{ return _scanConfig.ScanAtUnloadingEnabled; }
	}
	/// <summary>
	/// Config for the maximum number of digits.
	/// </summary>
	public int PaymentMaxDigits {
		get{ return _paymentConfig.MaxDigits; }
	}
	/// <summary>
	/// Config for the maximum amount.
	/// </summary>
	public double PaymentMaxAmount {
		get{ return _paymentConfig.MaxAmount; }
	}
	/// <summary>
	/// Config for activating Payment Screen.
	/// </summary>
	public bool PaymentEnabled {
		get{ return _paymentConfig.Enabled; }
	}
	/// <summary>
	/// Config for activating Free Payment Screen.
	/// </summary>
	public bool FreePaymentEnabled {
		get{ return _paymentConfig.FreePaymentEnabled; }
	}
	/// <summary>
	/// Config for controlling received amount by driver.
	/// </summary>
	public bool PaymentCheckReceivedAmount {
		get{ return _paymentConfig.CheckReceivedAmount; }
	}
	/// <summary>
	/// Config for if packaging costs applied on payment amount.
	/// </summary>
	public bool PaymentChargePackaging {
		get{ return _paymentConfig.ChargePackaging; }
	}
	/// <summary>
	/// Config for if packaging count on payment amount is done as positive discount.
	/// </summary>
	public bool PaymentDiscountPackaging {
		get{ return _paymentConfig.DiscountPackaging; }
	}
	/// <summary>
	/// Config for activating Packaging Screen at loading.
	/// </summary>
	public bool PackagingAtLoadingEnabled {
		get{ return _packagingConfig.PackagingAtLoadingEnabled; }
	}
	/// <summary>
	/// Config for activating Packaging Screen at unloading.
	/// </summary>
	public bool PackagingAtUnloadingEnabled {
		get{ return _packagingConfig.PackagingAtUnloadingEnabled; }
	}
	/// <summary>
	/// Is Packaging Screen enabled?.
	/// </summary>
	public bool PackagingEnabled {
		// True if packaging is on at loading, at unloading or both.
		get{ return PackagingAtLoadingEnabled || PackagingAtUnloadingEnabled; }
	}
	/// <summary>
	/// Define if packaging is absolute or relative (in the case of going back in the sequence)
	/// </summary>
	public bool PackagingAbsoluteMode{
		get{ return _packagingConfig.PackagingAbsoluteMode; }
	}

	/// <summary>
	/// Config for activating Packaging Screen encoding.
	/// </summary>
	public bool PackagingForcedEncoding {
		get{ return _packagingConfig.PackagingForcedEncoding; }
	}
	/// <summary>
	/// Config for activating Load Capactity Screen at loading.
	/// </summary>
	public bool LoadCapactityAtLoadingEnabled {
		get{ return _loadCapactityConfig.LoadCapactityAtLoadingEnabled; }
	}
	/// <summary>
	/// Config for activating Load Capactity Screen at unloading.
	/// </summary>
	public bool LoadCapactityAtUnloadingEnabled {
		get{ return _loadCapactityConfig.LoadCapactityAtUnloadingEnabled; }
	}
	/// <summary>
	/// Config for activating Signature Screen at loading.
	/// </summary>
	public bool SignatureAtLoadingEnabled {
		get{ return _signatureConfig.SignatureAtLoadingEnabled; }
	}
	/// <summary>
	/// Config for activating Signature Screen at unloading.
	/// </summary>
	public bool SignatureAtUnloadingEnabled {
		get{ return _signatureConfig.SignatureAtUnloadingEnabled; }
	}
	/// <summary>
	/// Config for activating Parking Screen.
	/// </summary>
	public bool ParkingEnabled {
		get{ return _parkingEnabled; }
	}
	/// <summary>
	/// QG Address.
	/// </summary>
	public JobAddress QGAddress {
		get{ return _qgAddress; }
	}
	/// <summary>
	/// Config for displaying message.
	/// </summary>
	public bool MessageBeforeDrivePhase{
		get{ return _automaticMessageConfig.BeforeDrivePhase; }
	}

	public bool MessageBeforeWaitPhase{
		get{ return _automaticMessageConfig.BeforeWaitPhase; }
	}

	public bool MessageBeforeActivityPhase{
		get{ return _automaticMessageConfig.BeforeActivityPhase; }
	}
	
	public Dictionary<string, double> PackagingPrices{
		// Returns the stored dictionary, so changes made by a caller are seen by every reader of
		// this config. It is empty unless payment is enabled with chargePackaging true and a
		// packaging element exists.
		get{ return _packagingPrices; }
	}
	
	public int MaxUndefinedTime{
		// Reads _timeConfig, which only UpdateTimeConfig assigns. GetConfig leaves it unset.
		get { return _timeConfig.MaxUndefined; }
	}

	public int MaxInactivityTime{
		get { return _timeConfig.MaxInactivity; }
	}
	
    public int MaxPosMgrInactivityTime{
        get { return _timeConfig.MaxPosMgrInactivity; }
    }

    public int MaxBadStateTime{
		get { return _timeConfig.MaxBadState; }
	}

	public bool ScanJobBarcodeEnabled {
		get{ return _scanJobBarcodeEnabled; }
	}
	public bool LoadingWarehouseEnabled {
		get{ return _loadingWarehouseEnabled; }
	}

	/// <summary>
	/// Already ANDed with LoadingWarehouseEnabled in GetConfig, so it can only be true when the
	/// loading warehouse is enabled.
	/// </summary>
	public bool ScanLoadingWarehouseEnabled {
		get{ return _scanLoadingWarehouseEnabled; }
	}
	public bool UnloadingWarehouseEnabled {
		get{ return _unloadingWarehouseEnabled; }
	}

	public bool ScanUnloadingWarehouseEnabled {
		get{ return _scanUnloadingWarehouseEnabled; }
	}

	public bool GoodToNonScannableItem {
		get{ return _goodToNonScannableItem; }
	}
	public bool CanCancelJobInPlanning {
		get{ return _canCancelJobInPlanning; }
	}

	public bool CanCancelCurrentJob {
		get{ return _canCancelCurrentJob; }
	}
	
    #endregion Public Properties
    
	#region Public Methods		

	/// <summary>
	/// Reads every setting in a fixed order and wraps any failure in JobMgrException. Missing
	/// required attributes or elements surface as a NullReferenceException, because
	/// XmlAttributeCollection's indexer and SelectSingleNode return null for absent items.
	/// Unparsable text surfaces as a FormatException from Convert. Values with no XML source keep
	/// the defaults declared below.
	/// </summary>
	static public JobManagerConfig GetConfig(XmlNode configNode) {
		JobManagerConfig config	= null;
		
		// Grows by one name before each read, so its last word names the value being read when
		// something fails. Example: if canValidity is missing, the message shows KEY = '
		// positionValidity canValidity'.
		string key = string.Empty;
		try {
			// These are the values used when the XML is silent. Numeric settings start at -1,
			// which the validity checks below reject for positionValidity and canValidity. The
			// payment limits keep -1 when payment is off.
			bool jobStayInPlanningEnabled	= false;
			int positionValidity			= -1;
			int canValidity					= -1;
			bool presavedPlanningEnabled	= false;
			bool autoGoToNewPlanning		= false;
			bool planningWrongOrderEnabled	= false;
			
			bool scanAtLoadingEnabled		= false;
			bool scanAtUnloadingEnabled		= false;
			
			bool paymentEnabled				= false;
			bool packagingAtLoadingEnabled	= false;
			bool packagingAtUnloadingEnabled= false;
			
			bool loadCapacityAtLoadingEnabled = false;
			bool loadCapacityAtUnloadingEnabled = false;
			bool signatureAtLoadingEnabled	= false;
			bool signatureAtUnloadingEnabled= false;
			bool parkingEnabled				= false;
			
			int paymentMaxDigits			= -1;
			double paymentMaxAmount			= -1;
			bool paymentChargePackaging		= false;
			bool paymentCheckReceivedAmount	= false;
			bool paymentDiscountPackaging	= false;
			bool freePaymentEnabled			= false;
			
			JobAddress qgAddress			= null;
			
			bool messageBeforeDrivePhase	= false;
			bool messageBeforeWaitPhase		= false;
			bool messageBeforeActivityPhase	= false;
			
			Dictionary<string,double> packagingPrices = new Dictionary<string,double>();
			
			bool scanJobBarcodeEnabled	= false;

			bool loadingWarehouseEnabled	= false;
			bool scanLoadingWarehouseEnabled = false;
			bool unloadingWarehouseEnabled	= false;
			bool scanUnloadingWarehouseEnabled = false;

            bool checkListEnabled	= false;
            bool checkListForcedAtLogin = false;
            bool checkListForcedAtCoupling = false;
			
			bool goodToNonScannableItem		= false;
			bool canCancelJobInPlanning		= false;
			bool canCancelCurrentJob		= false;
			
			bool showPlanningUpdates		= false;

			key += " positionValidity";
			positionValidity				= System.Convert.ToInt32(configNode.Attributes["positionValidity"].Value);
			key += " canValidity";
			canValidity						= System.Convert.ToInt32(configNode.Attributes["canValidity"].Value);
			key += " jobStayInPlanningEnabled";
			jobStayInPlanningEnabled		= System.Convert.ToBoolean(configNode.Attributes["jobStayInPlanningEnabled"].Value);
			
			key += " showPlanningUpdates";
			// The XML attribute is named showCustomPlanningUpdates, even though the key trail and
			// the field say showPlanningUpdates.
			showPlanningUpdates			= System.Convert.ToBoolean(configNode.Attributes["showCustomPlanningUpdates"].Value);
			
			key += " presavedPlanningEnabled";
			presavedPlanningEnabled			= System.Convert.ToBoolean(configNode.Attributes["presavedPlanningEnabled"].Value);
			key += " autoGoToNewPlanning";
			autoGoToNewPlanning				= System.Convert.ToBoolean(configNode.Attributes["autoGoToNewPlanning"].Value);
			key += " planningWrongOrder";
			planningWrongOrderEnabled		= System.Convert.ToBoolean(configNode.Attributes["planningWrongOrder"].Value);
			
			key += " canCancelJobInPlanning";
			canCancelJobInPlanning			= System.Convert.ToBoolean(configNode.Attributes["canCancelJobInPlanning"].Value);
			key += " canCancelCurrentJob";
			canCancelCurrentJob				= System.Convert.ToBoolean(configNode.Attributes["canCancelCurrentJob"].Value);

			key += " - extraScreens";
			// extraScreens is required. Its scan, payment, packaging, loadCapacity, signature and
			// parking attributes are read directly and must all be present, and Convert.ToBoolean
			// accepts only true or false text in any case.
			XmlNode node					= configNode.SelectSingleNode("extraScreens");
			key += " scanAtLoading";
			scanAtLoadingEnabled			= System.Convert.ToBoolean(node.Attributes["scanAtLoading"].Value);
			key += " scanAtUnloading";
			scanAtUnloadingEnabled			= System.Convert.ToBoolean(node.Attributes["scanAtUnloading"].Value);
			
			key += " payment";
			paymentEnabled					= System.Convert.ToBoolean(node.Attributes["payment"].Value);
			key += " packagingAtLoading";
			packagingAtLoadingEnabled		= System.Convert.ToBoolean(node.Attributes["packagingAtLoading"].Value);
			key += " packagingAtUnloading";
			packagingAtUnloadingEnabled		= System.Convert.ToBoolean(node.Attributes["packagingAtUnloading"].Value);
			
			key += " loadCapacityAtLoading";
			loadCapacityAtLoadingEnabled	= System.Convert.ToBoolean(node.Attributes["loadCapacityAtLoading"].Value);
			key += " loadCapacityAtUnloading";
			loadCapacityAtUnloadingEnabled	= System.Convert.ToBoolean(node.Attributes["loadCapacityAtUnloading"].Value);
			key += " signatureAtLoading";
			signatureAtLoadingEnabled		= System.Convert.ToBoolean(node.Attributes["signatureAtLoading"].Value);
			key += " signatureAtUnloading";
			signatureAtUnloadingEnabled		= System.Convert.ToBoolean(node.Attributes["signatureAtUnloading"].Value);
			key += " parking";
			parkingEnabled					= System.Convert.ToBoolean(node.Attributes["parking"].Value);
						
			key += " scanJobBarcode";
			// The warehouse and scanJobBarcode attributes go through the helper with a ref local,
			// so each keeps its false default unless the helper assigns it.
			XmlHelper.ConvertAttributeValue<bool>(node, "scanJobBarcode", Convert.ToBoolean, ref scanJobBarcodeEnabled);
			
			key += " loadingWarehouse";
			XmlHelper.ConvertAttributeValue<bool>(node, "loadingWarehouse", Convert.ToBoolean, ref loadingWarehouseEnabled);

			key += " scanLoadingWarehouse";
			XmlHelper.ConvertAttributeValue<bool>(node, "scanLoadingWarehouse", Convert.ToBoolean, ref scanLoadingWarehouseEnabled);

			key += " unloadingWarehouse";
			XmlHelper.ConvertAttributeValue<bool>(node, "unloadingWarehouse", Convert.ToBoolean, ref unloadingWarehouseEnabled);

			key += " scanUnloadingWarehouse";
			XmlHelper.ConvertAttributeValue<bool>(node, "scanUnloadingWarehouse", Convert.ToBoolean, ref scanUnloadingWarehouseEnabled);

			key += " freePayment";
			freePaymentEnabled				= System.Convert.ToBoolean(node.Attributes["freePayment"].Value);
			
			key += " - scan";
			// The scan element is optional. When it is absent, goodToNonScannableItem stays false.
			node							= XmlHelper.SelectSingleNode(configNode, "scan");
			if (node != null){
				key += " goodToNonScannableItem";
				goodToNonScannableItem			= System.Convert.ToBoolean(XmlHelper.SelectSingleNodeText(node, "goodToNonScannableItem"));
			}
			
			key += " - qgAddress";
			// qgAddress is required, and all eight of its attributes are read directly.
			node							= configNode.SelectSingleNode("qgAddress");
			key += " name";
			string name						= System.Convert.ToString(node.Attributes["name"].Value);
			key += " street";
			string street					= System.Convert.ToString(node.Attributes["street"].Value);
			key += " number";
			string number					= System.Convert.ToString(node.Attributes["number"].Value);
			key += " zipcode";
			string zipcode					= System.Convert.ToString(node.Attributes["zipcode"].Value);
			key += " city";
			string city						= System.Convert.ToString(node.Attributes["city"].Value);
			key += " country";
			string country					= System.Convert.ToString(node.Attributes["country"].Value);
			key += " longitude";
			// Coordinates are parsed as Int32, so text with a decimal point, such as 4.35, throws
			// a FormatException.
			int longitude					= System.Convert.ToInt32(node.Attributes["longitude"].Value);
			key += " latitude";
			int latitude					= System.Convert.ToInt32(node.Attributes["latitude"].Value);
			// The constructor argument order places country before zipcode and city, which differs
			// from the order the values are read in.
			qgAddress								= new JobAddress(name, street, number, country, zipcode, city, longitude, latitude);
			
			XmlNode paymentNode				= configNode.SelectSingleNode("payment");
			// The payment element is only read when payment is enabled. Otherwise maxDigits and
			// maxAmount stay -1 and the payment flags stay false. These payment reads do not
			// extend the key trail, so a failure here reports a trail ending in latitude.
			if (paymentEnabled && (paymentNode != null)) {
				int paymentDigits;
				XmlHelper.ConvertSingleNodeText<int>(paymentNode, "maxDigits", Convert.ToInt32, out paymentDigits);
				paymentMaxDigits	= paymentDigits;
				
				XmlHelper.ConvertSingleNodeText<double>(paymentNode, "maxAmount", JobMgr.ConvertPaymentAmountToDouble, out paymentMaxAmount);
				
				XmlHelper.ConvertSingleNodeText<bool>(paymentNode, "chargePackaging", Convert.ToBoolean, out paymentChargePackaging);
				XmlHelper.ConvertSingleNodeText<bool>(paymentNode, "checkReceivedAmount", Convert.ToBoolean, out paymentCheckReceivedAmount);
				
				XmlHelper.ConvertOptionalNodeText<bool>(paymentNode, "discountPackaging", Convert.ToBoolean, ref paymentDiscountPackaging);
			}

			XmlNode packagingListNode		= configNode.SelectSingleNode("packaging");
			// Prices are loaded only when chargePackaging was read as true, which in turn requires
			// payment to be enabled. Each package element must have name and price attributes.
			if(paymentChargePackaging && (packagingListNode != null)){
				packagingPrices.Clear();
				foreach(XmlNode packageNode in XmlHelper.SelectNodeList(packagingListNode, "package")){
					string name2			= Convert.ToString(packageNode.Attributes["name"].Value);
					double price			= JobMgr.ConvertPaymentAmountToDouble(Convert.ToString(packageNode.Attributes["price"].Value));
					
					// A repeated package name makes Add throw an ArgumentException. Because the
					// wrapper below tests for that exact type, the key trail is then left out of
					// the message.
					packagingPrices.Add(name2, price);
				}
			}
			
			// Assignment rather than append restarts the trail, so failures from here on show only
			// the check-list or automatic-message names.
			key = "checkList";
			node							= configNode.SelectSingleNode("checkList");
			if (node != null) {
				key += " enabled";
				checkListEnabled			= Convert.ToBoolean(node.Attributes["enabled"].Value);
				key += " - forcedAtLogin";
				XmlHelper.ConvertSingleNodeText<bool>(node, "forcedAtLogin", Convert.ToBoolean, out checkListForcedAtLogin);
				key += " - forcedAtCoupling";
				XmlHelper.ConvertSingleNodeText<bool>(node, "forcedAtCoupling", Convert.ToBoolean, out checkListForcedAtCoupling);
			}
			
			key = "automaticMessages";
			// automaticMessages is required, and all three of its attributes must be present.
			node							= configNode.SelectSingleNode("automaticMessages");
			key += " beforeDrivePhase";
			messageBeforeDrivePhase			= Convert.ToBoolean(node.Attributes["beforeDrivePhase"].Value);
			key += " beforeWaitPhase";
			messageBeforeWaitPhase			= Convert.ToBoolean(node.Attributes["beforeWaitPhase"].Value);
			key += " beforeActivityPhase";
			messageBeforeActivityPhase		= Convert.ToBoolean(node.Attributes["beforeActivityPhase"].Value);
			
			// These checks run after all parsing, so a missing attribute is reported before a bad
			// value. Example: canValidity="0" throws an ArgumentException, and its message carries
			// no key trail.
			if (canValidity <= 0)
				throw new ArgumentException("canValidity <= 0 (check your configuration!)");
			if (positionValidity <= 0)
				throw new ArgumentException("positionValidity <= 0 (check your configuration!)");
			
			bool packagingAbsoluteMode		= false;
			// absoluteMode is read as the optional text of packaging/absoluteMode, defaulting to
			// false. This read does not depend on payment settings.
			XmlHelper.ConvertOptionalNodeText<bool>(configNode, "packaging/absoluteMode", Convert.ToBoolean, ref packagingAbsoluteMode);

            bool packagingForcedEncoding    = false;
            // forceEncoding is an attribute on the same packaging/absoluteMode element, defaulting
            // to false.
            XmlHelper.ConvertOptionalNodeAttribute<bool>(configNode, "packaging/absoluteMode", "forceEncoding", Convert.ToBoolean, ref packagingForcedEncoding);
            
			// ### new config object
			config = new JobManagerConfig(jobStayInPlanningEnabled, positionValidity, canValidity, presavedPlanningEnabled, autoGoToNewPlanning, planningWrongOrderEnabled,
										  scanAtLoadingEnabled, scanAtUnloadingEnabled, paymentEnabled, freePaymentEnabled, packagingAtLoadingEnabled, packagingAtUnloadingEnabled, 
					packagingAbsoluteMode, packagingForcedEncoding,
					loadCapacityAtLoadingEnabled, loadCapacityAtUnloadingEnabled, signatureAtLoadingEnabled, signatureAtUnloadingEnabled, parkingEnabled, qgAddress,
					messageBeforeDrivePhase, messageBeforeWaitPhase, messageBeforeActivityPhase, paymentMaxDigits, paymentMaxAmount, paymentChargePackaging,
					paymentCheckReceivedAmount, paymentDiscountPackaging, packagingPrices, scanJobBarcodeEnabled, loadingWarehouseEnabled, checkListEnabled, checkListForcedAtLogin,
					checkListForcedAtCoupling, goodToNonScannableItem, canCancelJobInPlanning, canCancelCurrentJob);
					
			// A scan warehouse flag counts only when its warehouse flag is also set. Example:
			// scanLoadingWarehouse true with loadingWarehouse false stores false.
			config._scanLoadingWarehouseEnabled 	= (scanLoadingWarehouseEnabled && loadingWarehouseEnabled);
			config._unloadingWarehouseEnabled = unloadingWarehouseEnabled;
			config._scanUnloadingWarehouseEnabled = (scanUnloadingWarehouseEnabled && unloadingWarehouseEnabled);
			config._showPlanningUpdates = showPlanningUpdates;

			// Everything in this block depends on CheckListEnabled. When the check list is off,
			// CheckListEntityMode stays null and the extra check-list settings keep their
			// defaults.
			if (config.CheckListEnabled) {
				EntityIdModuleMode? checkListEntityMode = null;
				// Blank or whitespace text maps to null. Any other text must exactly match an
				// EntityIdModuleMode name, because Enum.Parse is case-sensitive here, and an
				// unknown name throws an ArgumentException.
				XmlHelper.ConvertOptionalNodeText<EntityIdModuleMode?>(configNode, "checkList/entityIdMode", value => string.IsNullOrWhiteSpace(value) ? default(EntityIdModuleMode?) : (EntityIdModuleMode)Enum.Parse(typeof(EntityIdModuleMode), value), ref checkListEntityMode);
				config.CheckListEntityMode = checkListEntityMode;
                config.CheckListConfig.RequestAddInfo = XmlHelper.ConvertSingleNodeText<bool>(configNode, "checkList/requestAddCheckInfo", Convert.ToBoolean);
                // The camera and picture-limit attributes sit on the requestAddCheckInfo element
                // and are read only when it is true. Otherwise they stay false and 0.
                if (config.CheckListConfig.RequestAddInfo) {
                    bool takePictures = false;
                	XmlHelper.ConvertOptionalNodeAttribute<bool>(configNode, "checkList/requestAddCheckInfo", "enable_camera", Convert.ToBoolean, ref takePictures);
                    config.CheckListConfig.InfoWithPictures = takePictures; 
                    int maxNoPics = 0;
                	XmlHelper.ConvertOptionalNodeAttribute<int>(configNode, "checkList/requestAddCheckInfo", "max_allowed_pictures", Convert.ToInt32, ref maxNoPics);
                    config.CheckListConfig.MaxAllowedPictures = maxNoPics;
                }
                bool showOutstandingProblems = false;
                XmlHelper.ConvertOptionalNodeAttribute<bool>(configNode, "checkList", "showOutstandingProblems", Convert.ToBoolean, ref showOutstandingProblems);
                // Example: showOutstandingProblems="true" with no entityIdMode stores false,
                // because CheckListEntityEnabled is false.
                config.CheckListConfig.ShowOutstandingProblems = showOutstandingProblems && config.CheckListEntityEnabled;
            }
		}
		catch (Exception ex) {
			// Compares the exact type, so only a plain ArgumentException (the validity checks, a
			// duplicate package name, an unknown enum name) drops the KEY part. Subclasses such as
			// ArgumentNullException still include it. The full inner exception text follows after
			// a line break.
			throw new JobMgrException("GetConfig()" + (!(ex.GetType() == typeof(ArgumentException)) ? " - KEY = '" + key + "'" : string.Empty) + "\r\n" + ex.ToString());
		}
		
		return config;
	}
    #endregion Public Methods
    
	#region Private Methods
	/// <summary>
	/// Set only inside GetConfig, and only when the check list is enabled. Null means no entity id
	/// mode was given.
	/// </summary>
	public EntityIdModuleMode? CheckListEntityMode { get; private set; }

	public bool CheckListEntityEnabled {
		get { return this.CheckListEntityMode != null; }
	}

	/// <summary>
	/// Replaces the whole time configuration with a new object. Until this runs, the Max time
	/// properties have no source set by GetConfig.
	/// </summary>
	public void UpdateTimeConfig(int maxUndefined, int maxInactivity, int maxPosMgrInactivity, int maxBadState){
		_timeConfig 				= new TimeConfig(maxUndefined, maxInactivity, maxPosMgrInactivity, maxBadState);
	}

	/// <summary>
	/// Overrides the maxDigits value read from the payment element, including the -1 default that
	/// is kept when payment was off.
	/// </summary>
	public void UpdatePaymentMaxDigitsConfig(int paymentMaxDigits){
		_paymentConfig.MaxDigits 	= paymentMaxDigits;
	}
	
	public void UpdatePaymentMaxAmountConfig(double paymentMaxAmount){
		_paymentConfig.MaxAmount 	= paymentMaxAmount;
	}
	#endregion Private Methods
}

/// <summary>
/// Holds two load-capacity flags fixed at construction. Outside this assembly they are read through
/// the LoadCapactityAt properties of JobManagerConfig.
/// </summary>
public class LoadCapactityConfig {
	private bool					_loadCapactityAtLoadingEnabled;
	private bool					_loadCapactityAtUnloadingEnabled;
	
	internal LoadCapactityConfig(bool loadCapactityAtLoadingEnabled, bool loadCapactityAtUnloadingEnabled) {
		_loadCapactityAtLoadingEnabled			= loadCapactityAtLoadingEnabled;
		_loadCapactityAtUnloadingEnabled		= loadCapactityAtUnloadingEnabled;
	}
	
	internal bool LoadCapactityAtLoadingEnabled{
		get{ return _loadCapactityAtLoadingEnabled; }
	}

	internal bool LoadCapactityAtUnloadingEnabled{
		get{ return _loadCapactityAtUnloadingEnabled; }
	}
}

} //namespace CompactJobManager
