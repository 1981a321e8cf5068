/*
 * Defines the string keys for job data as public constants, with two nested static classes for
 * packaging requirement and specification names. The keys cover job and phase identity, addresses,
 * shipments, goods, payments, packaging, anomalies, scans and proof-of-delivery fields. Nothing
 * here runs: callers and derived classes read the constants by name. C# const values are copied
 * into each caller at compile time, so changing a value means rebuilding every assembly that uses
 * it. Several constants hold the same string, so code that compares only the string cannot tell
 * those constants apart.
 */
namespace CompactJobManager
{
	/// <summary>
	/// Contains the definition of the key names used in classes that are
	/// derived from JobKeysBase. 
	/// </summary>
	public class JobKeysBase
	{
		public const string _loadingJobNameKey = "LOADING";
		public const string _unloadingJobNameKey = "UNLOADING";
		/// <summary>
		/// These two direction keys use hyphens where most keys use underscores, so any match has
		/// to use these exact strings.
		/// </summary>
		public const string _obcToNvtKey = "OBC-TO-NVT";
		public const string _nvtToObcKey = "NVT-TO-OBC";
		
		public const string _infoXmlSourceKey = "XML_SOURCE";
		public const string _debugInfoKey = "DEBUG_INFO";
		public const string _infoKey = "INFO";
		public const string _infoIdKey = "INFOID";
		public const string _userKey = "USER";
		/// <summary>
		/// DATETIME is the info date-time key. Actions use STARTDATETIME, STARTACTIVITYDATETIME and
		/// ENDDATETIME, which are separate strings.
		/// </summary>
		public const string _infoDatetimeKey = "DATETIME";
		public const string _projectIdKey = "PROJECTID";
		public const string _terminalKey = "TERMINAL";
		
		/// <summary>
		/// Reference keys end in _REF and identifier keys end in _ID. The proof-of-delivery keys
		/// further down use DEVICE_REFERENCE, JOB_PRINCIPAL_REFERENCE and
		/// JOB_PRINCIPAL_JOB_REFERENCE, which do not match these.
		/// </summary>
		public const string _deviceRefKey = "DEVICE_REF";
		public const string _driverRefKey = "DRIVER_REF";
		public const string _vehicleRefKey = "VEHICLE_REF";
		public const string _trailerRefKey = "TRAILER_REF";
		public const string _planningRefKey = "PLANNING_REF";
		
		public const string _deviceIdKey = "DEVICE_ID";
		public const string _driverIdKey = "DRIVER_ID";
		public const string _vehicleIdKey = "VEHICLE_ID";
		public const string _trailerIdKey = "TRAILER_ID";
		
		public const string _instructionsKey = "INSTRUCTIONS";
		/// <summary>
		/// _instructionTextKey and _instructionValueKey below both hold TEXT, so they are
		/// interchangeable wherever only the string is compared.
		/// </summary>
		public const string _instructionTextKey = "TEXT";
		
		// XmlIn
		public const string _instructionKey = "INSTRUCTION";
		public const string _instructionValueKey = "TEXT";
		
		public const string _actionsKey = "ACTIONS";
		public const string _actionKey = "ACTION";
		public const string _actionIdKey = "ACTIONID";
		public const string _nvtidValueKey = "NVTID";
		
		public const string _principalValueKey = "PRINCIPAL";
		public const string _principalRefKey = "PRINCIPAL_REF";
		public const string _principalJobRefKey = "PRINCIPAL_JOB_REF";
		
		
		public const string _actionNameKey = "ACTIONNAME";
		public const string _actionStatusKey = "ACTIONSTATUS";
		public const string _startDatetimeKey = "STARTDATETIME";
		public const string _startActivityDatetimeKey = "STARTACTIVITYDATETIME";
		public const string _endDatetimeKey = "ENDDATETIME";
		public const string _actionIndexKey = "INDEX";
		public const string _actionSignatureKey = "SIGNATURE";
		public const string _actionBarcodeKey = "ACTION_BARCODE";
		
		public const string _addressKey = "ADDRESS";
		public const string _addressNameKey = "ADDRESSNAME";
		/// <summary>
		/// The street lines map to ADDRESS1 and ADDRESS2 and the house number to HOUSENO. The
		/// proof-of-delivery address keys below use STREET, NO and ZIP instead, while COUNTRY and
		/// CITY are the same strings in both sets.
		/// </summary>
		public const string _addressStreetKey = "ADDRESS1";
		public const string _addressStreet2Key = "ADDRESS2";
		public const string _addressNoKey = "HOUSENO";
		public const string _addressCountryKey = "COUNTRY";
		public const string _addressZipKey = "POSTALCODE";
		public const string _addressCityKey = "CITY";
		
		// Address information descriptions.
		public const string _contactPersonKey = "CONTACTPERSON";
		/// <summary>
		/// The type and value keys here are repeated unchanged by the sender block. VALUE is also
		/// the string used by the amount and goods value keys.
		/// </summary>
		public const string _communicationsKey = "COMMUNICATIONS";
		public const string _communicationKey = "COMMUNICATION";
		public const string _communicationTypeKey = "COMMUNICATIONTYPE";
		public const string _communicationValueKey = "VALUE";
		
		// COORDINATE and OPENING_HOURS are part of address information section.
		public const string _addressInformationsKey = "ADDRESS_INFORMATIONS";
		public const string _addressInformationKey = "ADDRESS_INFORMATION";
		public const string _coordinateKey = "COORDINATE";
		public const string _coordinateTypeKey = "COORDINATETYPE";
		/// <summary>
		/// These coordinate keys contain hyphens. The proof-of-delivery section uses plain X and Y
		/// keys, so the two sets are not interchangeable.
		/// </summary>
		public const string _coordinateXKey = "X-COORDINATE";
		public const string _coordinateYKey = "Y-COORDINATE";
		
		public const string _openingHoursKey = "OPENING_HOURS";
		/// <summary>
		/// The opening hours use a morning from/to pair and an afternoon from/to pair, four keys in
		/// all.
		/// </summary>
		public const string _openAMFromKey = "AMFROM";
		public const string _openAMToKey = "AMTO";
		public const string _openPMFromKey = "PMFROM";
		public const string _openPMToKey = "PMTO";
		
		
		// SenderAddress descriptions are optional.
		public const string _senderAddressKey = "SENDER_ADDRESS";
		/// <summary>
		/// Sender keys carry a SENDER_ prefix, which keeps them apart from the plain address keys.
		/// The communication type and value keys below are the exception: they hold exactly the
		/// same strings as the plain ones.
		/// </summary>
		public const string _senderNameKey = "SENDER_NAME";
		public const string _senderAddressNameKey = "SENDER_ADDRESSNAME";
		public const string _senderAddressStreetKey = "SENDER_ADDRESS1";
		public const string _senderAddressStreet2Key = "SENDER_ADDRESS2";
		public const string _senderAddressNoKey = "SENDER_HOUSENO";
		public const string _senderAddressCountryKey = "SENDER_COUNTRY";
		public const string _senderAddressZipKey = "SENDER_POSTALCODE";
		public const string _senderAddressCityKey = "SENDER_CITY";
		
		// Sender Address information descriptions.
		public const string _senderContactPersonKey = "SENDER_CONTACTPERSON";
		public const string _senderCommunicationsKey = "SENDER_COMMUNICATIONS";
		public const string _senderCommunicationKey = "SENDER_COMMUNICATION";
		public const string _senderCommunicationTypeKey = "COMMUNICATIONTYPE";
		public const string _senderCommunicationValueKey = "VALUE";
		
		// COORDINATE and OPENING_HOURS are part of address information section.
		public const string _senderAddressInformationsKey = "SENDER_ADDRESS_INFORMATIONS";
		/// <summary>
		/// Only the section and item names get sender variants. There are no sender-specific
		/// coordinate or opening-hours keys in this class.
		/// </summary>
		public const string _senderAddressInformationKey = "SENDER_ADDRESS_INFORMATION";
		
		/// <summary>
		/// Shipments follow the pattern used throughout: a plural key for the collection, a
		/// singular key for each entry, and field keys inside it.
		/// </summary>
		public const string _shipmentsKey = "SHIPMENTS";
		public const string _shipmentKey = "SHIPMENT";
		public const string _shipmentIdKey = "SHIPMENTID";
		public const string _shipmentNoKey = "SHIPMENTNO";
		
		public const string _codsKey = "CODS";
		public const string _codKey = "COD";
		public const string _codIdKey = "CODID";
		public const string _codTypeValueKey = "CODTYPE";
		/// <summary>
		/// VALUE here equals the communication and goods value keys, and CURRENCY equals the goods
		/// currency key.
		/// </summary>
		public const string _amountValueKey = "VALUE";
		public const string _paymentCurrencyKey = "CURRENCY";
		
		public const string _goodsAndScanKey = "GOODS_AND_SCAN";
		public const string _goodsKey = "GOODS";
		public const string _goodKey = "GOOD";
		public const string _goodIdKey = "GOODID";
		public const string _goodNameKey = "NAME";
		/// <summary>
		/// DATE is shared by seven constants in this class, and NAME by this key and the
		/// proof-of-delivery address name key.
		/// </summary>
		public const string _goodDateKey = "DATE";
		
		public const string _quantityKey = "QUANTITY";
		public const string _goodUnitTypeKey = "UNITTYPE";
		public const string _goodValueKey = "VALUE";
		public const string _goodCurrencyKey = "CURRENCY";
		
		public const string _measuresKey = "MEASURES"; // used by request and for both send and receive for ObcData class 
		public const string _measureKey = "MEASURE";
		public const string _measureTypeKey = "MEASURETYPE";
		public const string _measureValueKey = "MEASUREVALUE";
		public const string _measureUnitTypeKey = "MEASUREUNITTYPE";
		
		public const string _ADRInfoKey = "ADRINFO";
		
		// Note: These two sections are used only when request goes out from DM.
		public const string _barcodesKey = "BARCODES";
		/// <summary>
		/// _barcodesKey above and _addOnBarcodesKey below both hold BARCODES, so the key alone does
		/// not say which of the two lists is meant.
		/// </summary>
		public const string _barcodeKey = "BARCODE";
		public const string _barcodeDate = "DATE";
		public const string _barcodesCountKey = "BARCODES_COUNT";
		
		// Note: For OBC data acceptance of new jobs, instruction before drive, wait and activity
		// is sent to DM.
		public const string _instructionBeforeDrivePhaseKey = "INSTRUCTION_BEFORE_DRIVE_PHASE";
		public const string _instructionBeforeWaitPhaseKey = "INSTRUCTION_BEFORE_WAIT_PHASE";
		public const string _instructionBeforeActivityPhaseKey = "INSTRUCTION_BEFORE_ACTIVITY_PHASE";
		
		// Note: AddOnBarcodes data is sent only by OBC.
		public const string _addOnBarcodesKey = "BARCODES";	// OBC will use this key for sending AddOnBarcodes list.
		
		public const string _needScanKey = "NEEDSCAN";
		public const string _needSignatureKey = "NEEDSIGNATURE";
		
		// Note: Shows how many scanning is needed to accomplish one pickup or delivery.
		// This is useful when pickup or delievery shipment needs more than one scan.
		public const string _neededScanCountKey = "NEEDED_SCAN_COUNT";
		
		/// <summary>
		/// SCAN_DISABLED, NEEDSCAN and NEEDED_SCAN_COUNT are three distinct keys, so setting one
		/// says nothing about the others.
		/// </summary>
		public const string _scanDisabledKey = "SCAN_DISABLED";
		
		//Note: Set by OBC
		public const string _actionSyncIdKey = "ACTIONSYNCID";
		public const string _actionHistoryIdKey = "ACTIONHISTORYID";
		public const string _actionTypeKey = "ACTIONTYPE";
		
		public const string _trafficJamKey = "TRAFFIC_JAM";
		
		/// <summary>
		/// EXECUTED, ABORTED and CANCELLED are three separate keys, distinct from the ACTIONSTATUS
		/// and JOB_STATUS keys in this class.
		/// </summary>
		public const string _executedKey = "EXECUTED";
		public const string _abortedKey = "ABORTED";
		public const string _cancelledKey = "CANCELLED";
		
		/// <summary>
		/// The scan keys here are SCANDATETIME and SCANCODE. The proof-of-delivery scan keys below
		/// are plain DATE and CODE.
		/// </summary>
		public const string _problemCodeKey = "PROBLEMCODE";
		public const string _phaseNameKey = "PHASENAME";
		public const string _scanDateTimeKey = "SCANDATETIME";
		public const string _scanCodeKey = "SCANCODE";

		/// <summary>
		/// Quantities here are QTYUNLOAD and QTYRETURN under EMBALLAGES/EMBALLAGE. The
		/// proof-of-delivery packaging block uses PACKAGINGS/PACKAGING, DELIVERED_AMOUNT and
		/// BACK_AMOUNT, so the two sets do not match.
		/// </summary>
		public const string _packagingsKey = "EMBALLAGES";
		public const string _packagingKey = "EMBALLAGE";
		
		/// <summary>
		/// DESCRIPTION is also the anomaly description key and the proof-of-delivery packaging
		/// description key.
		/// </summary>
		public const string _packageDescriptionKey = "DESCRIPTION";
		public const string _packageQtyDeliveredKey = "QTYUNLOAD";
		public const string _packageQtyTakenKey = "QTYRETURN";
		public const string _packageDateKey = "DATE";
		
		public const string _anomaliesKey = "ANOMALIES";
		public const string _anomalyKey = "ANOMALY";
		/// <summary>
		/// The anomaly code is plain CODE, the same string as the proof-of-delivery scan code key.
		/// The proof-of-delivery set adds a separate PARCEL_NUMBER key next to NUMBER.
		/// </summary>
		public const string _anomalyCodeKey = "CODE";
		public const string _anomalyNumberKey = "NUMBER";
		public const string _anomalyDescriptionKey = "DESCRIPTION";
		public const string _anomalyDateKey = "DATE";
		
		public const string _paymentAmountKey = "AMOUNT";
		/// <summary>
		/// The payment method is PAYMENTMETHOD here but METHOD in the proof-of-delivery set.
		/// </summary>
		public const string _paymentMethodKey = "PAYMENTMETHOD";
		public const string _paymentDateKey = "DATE";
		
		// POD RELATED KEYS GO HERE.
		public const string _jobEventKey = "JOB_EVENT";
		/// <summary>
		/// TIMESTAMP and DEVICE_REFERENCE are different strings from the DATETIME and DEVICE_REF
		/// keys defined earlier.
		/// </summary>
		public const string _timestampKey = "TIMESTAMP";
		public const string _deviceReferenceKey = "DEVICE_REFERENCE";
		public const string _jobKey = "JOB";
		
		// This specifies POD job.
		public const string _jobCustomerIdKey = "JOB_CUSTOMER_ID";
		public const string _jobPrincipalRefKey = "JOB_PRINCIPAL_REFERENCE";
		public const string _jobPrincipalJobRefKey = "JOB_PRINCIPAL_JOB_REFERENCE";
		/// <summary>
		/// JOB_TYPE, START_DATE and END_DATE are underscored, unlike the action keys STARTDATETIME
		/// and ENDDATETIME.
		/// </summary>
		public const string _jobTypeKey = "JOB_TYPE";
		public const string _startDateKey = "START_DATE";
		public const string _endDateKey = "END_DATE";
		
		// ADDRESS is common with other address related classes.

		// Each address is specified by following coordinates.
		public const string _podAddressNameKey = "NAME";
		public const string _podAddressStreetKey = "STREET";
		public const string _podAddressNoKey = "NO";
		public const string _podAddressCountryKey = "COUNTRY";
		public const string _podAddressZipKey = "ZIP";
		public const string _podAddressCityKey = "CITY";
		public const string _podCoordinateXKey = "X";
		public const string _podCoordinateYKey = "Y";
		
		public const string _driverLoginKey = "DRIVER_LOGIN";
		
		// This indicates refunds.
		public const string _refundsKey = "REFUNDS";
		public const string _refundKey = "REFUND";
		
		public const string _podPaymentMethodKey = "METHOD";
		public const string _anomalyParcelNumberKey = "PARCEL_NUMBER";
		
		public const string _podPackagingsKey = "PACKAGINGS";
		public const string _podPackagingKey = "PACKAGING";
		public const string _packagingDescriptionKey = "DESCRIPTION";
		public const string _packagingDeliveredAmountKey = "DELIVERED_AMOUNT";
		public const string _packagingBackAmountKey = "BACK_AMOUNT";
		public const string _packagingDateKey = "DATE";
		
		/// <summary>
		/// The scan keys form a grid of eight distinct strings: scan or NOT_ scan, with or without
		/// GOOD, at loading or unloading.
		/// </summary>
		public const string _scanAtLoadingKey = "SCAN_AT_LOADING";
		public const string _scanAtUnloadingKey = "SCAN_AT_UNLOADING";
		
		public const string _notScanAtLoadingKey = "NOT_SCAN_AT_LOADING";
		public const string _notScanAtUnloadingKey = "NOT_SCAN_AT_UNLOADING";
		
		public const string _scanGoodAtLoadingKey = "SCAN_GOOD_AT_LOADING";
		public const string _scanGoodAtUnloadingKey = "SCAN_GOOD_AT_UNLOADING";
		
		public const string _notScanGoodAtLoadingKey = "NOT_SCAN_GOOD_AT_LOADING";
		public const string _notScanGoodAtUnloadingKey = "NOT_SCAN_GOOD_AT_UNLOADING";
		
		public const string _scanKey = "SCAN";
		
		public const string _podScanCodeKey = "CODE";
		public const string _podScanDateTimeKey = "DATE";
		
		// This specifies necessity of signature at each job.
		public const string _proofOfDeliveryKey = "PROOF_OF_DELIVERY";
		/// <summary>
		/// SIGNATURE_DATE is a separate key from the SIGNATURE action key.
		/// </summary>
		public const string _signatureDateKey = "SIGNATURE_DATE";
		
		/// <summary>
		/// PHASES/PHASE and FROMTOS/FROMTO are list and item pairs. PHASE_TYPE is a different key
		/// from PHASENAME.
		/// </summary>
		public const string _phasesKey = "PHASES";
		public const string _phaseKey = "PHASE";
		public const string _phaseTypeKey = "PHASE_TYPE";
		public const string _fromTosKey = "FROMTOS";
		public const string _fromToKey = "FROMTO";
		
		/// <summary>
		/// JOB_STATUS is separate from the ACTIONSTATUS key used for actions.
		/// </summary>
		public const string _jobStatusKey = "JOB_STATUS";


		/// <summary>
		/// Unlike the uppercase top-level constants, these nested values are lowercase, so a
		/// case-sensitive match against an uppercase spelling fails.
		/// </summary>
		public static class WelrodexAddon
		{
			/// <summary>
			/// All eight values are string-for-string identical to XmlIn.PackagingRequirement
			/// below. Only two member names differ (List/Item versus
			/// RequirementsList/RequirementItem), so either class yields the same key.
			/// </summary>
			public static class PackagingRequirement
			{
				public const string List = "packaging_requirements";
				public const string Item = "requirement";
				public const string Code = "code";
				public const string UnitPrice = "unit_price";
				public const string Balance = "balance";
				public const string BarcodesToLoad = "to_load";
				public const string BarcodesToUnload = "to_unload";
				public const string Barcode = "barcode";
			}
		}

		/// <summary>
		/// Holds a lowercase requirement set and an uppercase specification set, so callers must
		/// keep the casing exactly as shown.
		/// </summary>
		public static class XmlIn
		{
			public static class PackagingRequirement
			{
				public const string RequirementsList = "packaging_requirements";
				public const string RequirementItem = "requirement"; 
				public const string Code = "code";
				public const string UnitPrice = "unit_price";
				public const string Balance = "balance";
				public const string BarcodesToLoad = "to_load";
				public const string BarcodesToUnload = "to_unload";
				public const string Barcode = "barcode";
			}
			public static class PackagingSpecifications
			{
				/// <summary>
				/// EMPTIES/EMPTY are the list and item keys. BALANCE and PRICE_PER_UNIT differ from
				/// the requirement set's balance and unit_price under case-sensitive comparison.
				/// </summary>
				public const string List = "EMPTIES";
				public const string Item = "EMPTY";
				public const string Category = "CATEGORY";
				public const string UniqueId = "UNIQUE_ID";
				public const string Balance = "BALANCE";
				public const string UnitPrice = "PRICE_PER_UNIT";
			}
		}
	}
}
