/*
 * Holds the string constants used as JobInfo keys. JobInfoList matches keys with ordinal,
 * case-sensitive string equality, so lookups only succeed with these exact values.
 */
namespace CompactJobManager
{
	/// <summary>
	/// Represent possible actions or events for the jobs.
	/// </summary>
	public class JobInfoKeys
	{
		public const string _GOOD_SCAN_AT_LOADING				= "GOOD_SCAN_AT_LOADING"; 
		public const string _GOOD_SCAN_AT_UNLOADING				= "GOOD_SCAN_AT_UNLOADING";
		public const string _GOOD_NOT_SCAN_AT_LOADING			= "GOOD_NOT_SCAN_AT_LOADING"; 
		public const string _GOOD_NOT_SCAN_AT_UNLOADING			= "GOOD_NOT_SCAN_AT_UNLOADING";
		/// <summary>
		/// The stored value carries a _V2 suffix that the constant name lacks, so the string
		/// without the suffix does not match this key.
		/// </summary>
		public const string _SCAN_AT_LOADING					= "SCAN_AT_LOADING_V2";
		public const string _SCAN_AT_UNLOADING					= "SCAN_AT_UNLOADING_V2";
		public const string _NOT_SCAN_AT_LOADING				= "NOT_SCAN_AT_LOADING_V2";
		public const string _NOT_SCAN_AT_UNLOADING				= "NOT_SCAN_AT_UNLOADING_V2";
		public const string _NOT_SCANNED_COUNT					= "NOT_SCANNED_COUNT";
		public const string _ANOMALY_CODE						= "ANOMALY_CODE";
		public const string _ANOMALY_DESCRIPTION				= "ANOMALY_DESCRIPTION";
		/// <summary>
		/// Non-blocking and partial anomaly codes have keys separate from ANOMALY_CODE, so a lookup
		/// on one of these keys returns none of the others.
		/// </summary>
		public const string _NON_BLOCKING_ANOMALY_CODE			= "NON_BLOCKING_ANOMALY_CODE";
		public const string _NON_BLOCKING_ANOMALY_DESCRIPTION	= "NON_BLOCKING_ANOMALY_DESCRIPTION";
		public const string _PACKAGING							= "PACKAGING";
		public const string _PAYMENTS							= "PAYMENTS";
		public const string _NEW_GPS_DATA						= "NEW_GPS_DATA";
		public const string _VERSION							= "VERSION";
		public const string _LATITUDE							= "LATITUDE";
		public const string _LONGITUDE							= "LONGITUDE";
		public const string _DRIVING_CANCELED_CODE				= "DRIVING_CANCELED_CODE";
		public const string _DRIVING_CANCELED_DESCRIPTION		= "DRIVING_CANCELED_DESCRIPTION";
		public const string _TRAFFIC_JAM						= "TRAFFIC_JAM";
		public const string _PARTIAL_ANOMALY_CODE				= "PARTIAL_ANOMALY_CODE";
		public const string _PARTIAL_ANOMALY_NB_PARCEL			= "PARTIAL_ANOMALY_NB_PARCEL";
		public const string _PARTIAL_ANOMALY_DESCRIPTION		= "PARTIAL_ANOMALY_DESCRIPTION";
		public const string _SIGNEE_NAME						= "SIGNEE_NAME";
		public const string _SIGNATURE							= "SIGNATURE";
		public const string _SIGNATURE_COMMENT					= "SIGNATURE_COMMENT";
		public const string _WAITING_REASON_CODE				= "WAITING_REASON_CODE";
		public const string _WAITING_REASON_TEXT				= "WAITING_REASON_TEXT";
		public const string _TANKING_UP_ORGANISATION			= "TANKING_UP_ORGANISATION";
		public const string _TANKING_UP_LITERS					= "TANKING_UP_LITERS";
		public const string _TANKING_UP_KM						= "TANKING_UP_KM";
		public const string _OTHER_TEXT							= "OTHER_TEXT";
		public const string _PICTURE							= "PICTURE";
		/// <summary>
		/// The stored value likewise carries a _V3 suffix.
		/// </summary>
		public const string _CHECKLIST							= "CHECKLIST_V3";
		public const string _POD_DATA							= "POD_DATA";
		public const string _POD_CRITERIA						= "POD_CRITERIA";
		/// <summary>
		/// These three begin with the POD_CRITERIA text, yet a lookup with key POD_CRITERIA does
		/// not return them, because the key must match exactly and only the value supports partial
		/// matching.
		/// </summary>
		public const string _POD_CRITERIA_ORDER_ID				= "POD_CRITERIA_orderID";
		public const string _POD_CRITERIA_CLIENT				= "POD_CRITERIA_client";
		public const string _POD_CRITERIA_DATE					= "POD_CRITERIA_info_date";

	}
}
