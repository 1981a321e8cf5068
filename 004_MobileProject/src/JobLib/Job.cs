/*
 * Represents one job record whose XML content describes shipments, goods, instructions, opening
 * hours and cash-on-delivery entries, and builds on JobBase. It converts job type strings to and
 * from the JobType enum and rebuilds jobs from serialized object tables. It also reads the base
 * class's ActionNode, XmlContent, Content and WelrodexAddOnXmlNode to produce display texts,
 * parcel and barcode lists, payment amounts and phase types. Many of these readers send any
 * exception to ManageError and return whatever they had built so far. Parcel, packaging and
 * barcode data stay empty until LoadCustomData has run, while JobBarcode and ScanDisabled parse on
 * first read and then cache.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

using CompactJobManager;

namespace JobLib
{
    /// <summary>
    /// The job type is stored in the base as a string. The constructors taking a JobType or routing
    /// through ToType normalise aliases. The constructors taking a type string with a phase list
    /// pass that string on unchanged.
    /// </summary>
    public class Job : JobBase
    {
        /// <summary>
        /// Child element of the add-on node that JobBarcode reads once and caches.
        /// </summary>
        public const string _JOB_BARCODE_KEY = "job_single_barcode";
        /// <summary>
        /// Child element of the add-on node that ScanDisabled reads once and converts with
        /// Convert.ToBoolean.
        /// </summary>
        public const string _SCAN_DISABLED_NODE = "scan_disabled";

        /// <summary>
        /// Every member has a case in both ToType and TypeToString. A new member needs a case in
        /// each, or those methods throw ApplicationException for it.
        /// </summary>
        public enum JobType
        {
            NONE,
            UNDEFINED,
            LOAD,
            UNLOAD,
            TANKUP,        
            REST,
            SLEEP,
            PRIVATE,
            WAIT,
            DRIVETOQG,
            LOADQG,
            GARAGEQG,
            COUPLE,
            OTHER,
            POLICECUSTOMS,            
            LOADING_WAREHOUSE,
            UNLOADING_WAREHOUSE,
            BREAKDOWN,
            UPLOAD_PICTURES,
            COUPLING,
            UNCOUPLING,
            CHECKLIST
        }

        /// <summary>
        /// Constant texts equal to the names of the later enum members and to the strings ToType
        /// accepts for them, so callers can compare against the base Type string without spelling
        /// them out.
        /// </summary>
        public static class TypeStrings
        {
            public const string LOADING_WAREHOUSE = "LOADING_WAREHOUSE";
            public const string UNLOADING_WAREHOUSE = "UNLOADING_WAREHOUSE";
            public const string BREAKDOWN = "BREAKDOWN";
            public const string UPLOAD_PICTURES = "UPLOAD_PICTURES";
            public const string COUPLING = "COUPLING";
            public const string UNCOUPLING = "UNCOUPLING";
            public const string CHECKLIST = "CHECKLIST";
        }

        /// <summary>
        /// Sum of all numeric QUANTITY values of the goods, filled by LoadCustomData through
        /// GetQuantityParcels; 0 until then.
        /// </summary>
        int _quantityParcels;
        /// <summary>
        /// Maps each UNITTYPE text to the summed quantity for that unit. GetQuantityParcels only
        /// adds to it and never clears it, so its counts add up across repeated loads.
        /// </summary>
        Hashtable _packagingList = new Hashtable();
        /// <summary>
        /// Each read builds a fresh CultureInfo from _cultureXMLPlanningTxt. Amount parsing first
        /// turns commas into dots, so with the default en-US culture, whose decimal separator is a
        /// dot, "12,50" reads as 12.5.
        /// </summary>
        CultureInfo _cultureXMLPlanning { get { return new CultureInfo(_cultureXMLPlanningTxt); } set { _cultureXMLPlanningTxt = value.DisplayName; } }
        string _cultureXMLPlanningTxt = "en-US";
        /// <summary>
        /// Barcodes the job expects to be scanned. This stays the empty list from the initializer
        /// until LoadCustomData replaces it with the result of GetBarcodes.
        /// </summary>
        ScanList _barcodes = new ScanList();
        /// <summary>
        /// _jobBarcode and its flag cache JobBarcode. The flag turns true after the first lookup
        /// even when nothing was found, so the node is read at most once per instance.
        /// </summary>
        string _jobBarcode = string.Empty;
        bool _jobBarcodeParsed = false;
        /// <summary>
        /// Same caching for ScanDisabled; _scanDisabled keeps its false default unless the
        /// conversion helper assigns it.
        /// </summary>
        bool _scanDisabledParsed = false;
        bool _scanDisabled = false;

        #region Constructors

        public Job() { }

        public Job(string planningCustomerId, int planningDriverId, int planningVehicleId, int planningTrailerId, string customerId, string type, string content, string deviceRef, int deviceId, DateTime startDate, JobAddress address, string shortDesc, string longDesc, int index, bool toSign)
            : this(-1, planningCustomerId, planningDriverId, planningVehicleId, planningTrailerId, customerId, ToType(type), string.Empty, string.Empty, false, DateTime.MinValue, JobBase.StatusCode.Todo, TimeZoneHelper.TimeZoneHelper.DateTimeNow(), null, new PhaseList(), false, false, false, false, false, string.Empty, true, content, deviceRef, deviceId, -1, address, startDate, shortDesc, longDesc, false, index, toSign)
        { }

        /// <summary>
        /// Passes the type string to the base untouched, with no validation and no alias mapping. A
        /// type ToType does not know makes TypeEnum and the phase-type methods throw later.
        /// </summary>
        public Job(string type, string name, string description, PhaseList phases)
            : base(type, name, description, false, phases)
        { }
        /// <summary>
        /// CreateUnplannedJob builds jobs through this constructor. Like the constructor above, it
        /// hands the type string to the base unchanged.
        /// </summary>
        public Job(string type, string name, PhaseList phases, string status, DateTime statusDate, bool executed, bool cancelled, bool anomaly, bool aborted, int driverId)
            : base(type, name, phases, status, statusDate, executed, cancelled, anomaly, aborted, driverId)
        { }

        /// <summary>
        /// Rebuilds a job from stored planning fields. shortDesc and longDesc fill both the
        /// name/description pair and the short/long description pair. Device reference, device id
        /// and driver id get empty or -1 defaults, and anomaly, aborted and partial start false.
        /// The type string is validated and normalised through ToType.
        /// </summary>
        public Job(
            int id,
            string planningCustomerId,
            int planningDriverId,
            int planningVehicleId,
            int planningTrailerId,
            string customerId,
            string type,
            StatusCode status,
            bool executed,
            bool canceled,
            string content,
            JobAddress address,
            DateTime startDate,
            string shortDesc,
            string longDesc,
            int index,
            PhaseList phases,
            bool toSign)
            : this(id, planningCustomerId, planningDriverId, planningVehicleId, planningTrailerId,  customerId, ToType(type), shortDesc, longDesc, false, DateTime.MinValue, status, TimeZoneHelper.TimeZoneHelper.DateTimeNow(), null, phases, executed, canceled, false, false, false, string.Empty, true, content, string.Empty, -1, -1, address, startDate, shortDesc, longDesc, false, index, toSign)
        { }

        /// <summary>
        /// The constructors at the top of the region and ObjectTableToJob end here. It converts the
        /// enum with TypeToString and forwards everything in the base's own order, which differs
        /// from this list: customerId moves after isPlanned and the four planning values move to
        /// the end.
        /// </summary>
        public Job(
            int id,
            string planningCustomerId,
            int planningDriverId,
            int planningVehicleId,
            int planningTrailerId,
            string customerId,
            JobType type,
            string name,
            string description,
            bool showPanelDone,
            DateTime date,
            StatusCode status,
            DateTime statusDate,
            Phase currentPhase,
            PhaseList phases,
            bool executed,
            bool cancelled,
            bool anomaly,
            bool aborted,
            bool isPartial,
            string category,
            bool isPlanned,
            string content,
            string deviceRef,
            int deviceId,
            int driverId,
            JobAddress address,
            DateTime startDate,
            string shortDesc,
            string longDesc,
            bool deleted,
            int index,
            bool toSign)
            : base(id, TypeToString(type), name, description, showPanelDone, date, status, statusDate, currentPhase, phases, executed, cancelled, anomaly, aborted, isPartial, category, isPlanned, customerId, content, deviceRef, deviceId, driverId, address, startDate, shortDesc, longDesc, deleted, index, toSign, planningCustomerId, planningDriverId, planningVehicleId, planningTrailerId)
        { }

        #endregion Constructors

        #region Overrides

        /// <summary>
        /// Fills parcel count, packaging list and barcode list from the job XML. QuantityParcels,
        /// PackagingList, Barcodes, IsScanNeeded and GetNeededScanCode give empty values until this
        /// has run.
        /// </summary>
        protected override void LoadCustomData()
        {
            _quantityParcels = GetQuantityParcels();
            _barcodes = GetBarcodes();
        }

        #endregion Overrides

        #region Properties

        /// <summary>
        /// Converted on every read, so it throws ApplicationException when the stored type string
        /// is not one ToType knows.
        /// </summary>
        public JobType TypeEnum { get { return ToType(Type); } }
        public int QuantityParcels { get { return _quantityParcels; } }
        public Hashtable PackagingList { get { return _packagingList; } }
        public ScanList Barcodes { get { return _barcodes; } }
        /// <summary>
        /// On first access, reads the single job barcode text from the add-on node and caches it,
        /// including an empty result.
        /// </summary>
        public string JobBarcode
        {
            get
            {
                if (!_jobBarcodeParsed)
                {
                    _jobBarcode = CompactUtilities.XmlHelper.SelectSingleNodeText(WelrodexAddOnXmlNode, _JOB_BARCODE_KEY, false);
                    _jobBarcodeParsed = true;
                }
                return _jobBarcode;
            }
        }
        /// <summary>
        /// Converts the optional scan-disabled flag on first access. Later changes to the add-on
        /// node are not seen because the result is cached.
        /// </summary>
        public bool ScanDisabled
        {
            get
            {
                if (!_scanDisabledParsed)
                {
                    CompactUtilities.XmlHelper.ConvertOptionalNodeText(WelrodexAddOnXmlNode, _SCAN_DISABLED_NODE, Convert.ToBoolean, ref _scanDisabled);
                    _scanDisabledParsed = true;
                }
                return _scanDisabled;
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Wraps the base table as the single element of the outer array; ObjectTableToJob expects
        /// this shape and reads the base table back from o[0].
        /// </summary>
        public override object[] ToObjectTable() { return new object[] { (object[])BaseToObjectTable() }; }
        public override object ObjectTableToObject(object[] o) { return ObjectTableToJob(o); }
        public override object Clone() { throw new Exception("The method or operation is not implemented."); }
        /// <summary>
        /// Builds a Job through the constructor that keeps the type string as given, so no alias
        /// mapping or validation happens on this path.
        /// </summary>
        public override JobBase CreateUnplannedJob(string type, string name, PhaseList phases, string status, DateTime statusDate, bool executed, bool cancelled, bool anomaly, bool aborted, int driverId)
        {
            return new Job(type, name, phases, status, statusDate, executed, cancelled, anomaly, aborted, driverId);
        }

        // Convert a string to JobType
        public static Job.JobType ToType(string typeStr)
        {
            Job.JobType type = JobType.NONE;

            // Matching is exact and case-sensitive. Eight names also accept a second spelling that
            // maps to the same member. Any other string, including an empty one, throws
            // ApplicationException. A null string reaches the default branch too, since it matches
            // no case.
            switch (typeStr)
            {
                case "NONE":
                    type = Job.JobType.NONE;
                    break;
                case "UNDEFINED":
                    type = Job.JobType.UNDEFINED;
                    break;
                // An alias and the canonical name share one case. TypeToString only writes
                // canonical names, so a round trip turns "LADEN" into "LOAD".
                case "LADEN":
                case "LOAD":
                    type = Job.JobType.LOAD;
                    break;
                case "LOSSEN":
                case "UNLOAD":
                    type = Job.JobType.UNLOAD;
                    break;
                case "TANK":
                case "TANKUP":
                    type = Job.JobType.TANKUP;
                    break;
                case "REST":
                    type = Job.JobType.REST;
                    break;
                case "SLEEP":
                    type = Job.JobType.SLEEP;
                    break;
                case "PRIVATE":
                    type = Job.JobType.PRIVATE;
                    break;
                case "WAIT":
                    type = Job.JobType.WAIT;
                    break;
                case "TOQG":
                case "DRIVETOQG":
                    type = Job.JobType.DRIVETOQG;
                    break;
                case "LADENQG":
                case "LOADQG":
                    type = Job.JobType.LOADQG;
                    break;
                case "GARAGEQG":
                    type = Job.JobType.GARAGEQG;
                    break;
                case "AANAFKOPPELEN":
                case "COUPLE":
                    type = Job.JobType.COUPLE;
                    break;
                case "ANDERE":
                case "OTHER":
                    type = Job.JobType.OTHER;
                    break;
                case "POLITIEDOUANE":
                case "POLICECUSTOMS":
                    type = Job.JobType.POLICECUSTOMS;
                    break;
                case "LOADING_WAREHOUSE":
                    type = Job.JobType.LOADING_WAREHOUSE;
                    break;
                case "UNLOADING_WAREHOUSE":
                    type = Job.JobType.UNLOADING_WAREHOUSE;
                    break;
                case "BREAKDOWN":
                    type = Job.JobType.BREAKDOWN;
                    break;
                case "UPLOAD_PICTURES":
                    type = Job.JobType.UPLOAD_PICTURES;
                    break;
                case "COUPLING":
                    type = Job.JobType.COUPLING;
                    break;
                case "UNCOUPLING":
                    type = Job.JobType.UNCOUPLING;
                    break;
                case "CHECKLIST":
                    type = Job.JobType.CHECKLIST;
                    break;
                default:
                    throw new ApplicationException("JobLib.Job.ToType('" + typeStr + "') : unhandled job type string");
            }
            return type;
        }

        // Convert a JobType to String
        public static string TypeToString(Job.JobType type)
        {
            string typeStr = String.Empty;

            // The inverse of ToType, producing only canonical names, so ToType(TypeToString(t))
            // gives back t for every member. A value outside the enum, such as a cast integer,
            // throws ApplicationException.
            switch (type)
            {
                case Job.JobType.NONE:
                    typeStr = "NONE";
                    break;
                case Job.JobType.UNDEFINED:
                    typeStr = "UNDEFINED";
                    break;
                case Job.JobType.LOAD:
                    typeStr = "LOAD";
                    break;
                case Job.JobType.UNLOAD:
                    typeStr = "UNLOAD";
                    break;
                case Job.JobType.TANKUP:
                    typeStr = "TANKUP";
                    break;                
                case Job.JobType.REST:
                    typeStr = "REST";
                    break;
                case Job.JobType.SLEEP:
                    typeStr = "SLEEP";
                    break;
                case Job.JobType.PRIVATE:
                    typeStr = "PRIVATE";
                    break;
                case Job.JobType.WAIT:
                    typeStr = "WAIT";
                    break;
                case Job.JobType.DRIVETOQG:
                    typeStr = "DRIVETOQG";
                    break;
                case Job.JobType.LOADQG:
                    typeStr = "LOADQG";
                    break;
                case Job.JobType.GARAGEQG:
                    typeStr = "GARAGEQG";
                    break;
                case Job.JobType.COUPLE:
                    typeStr = "COUPLE";
                    break;
                case Job.JobType.OTHER:
                    typeStr = "OTHER";
                    break;
                case Job.JobType.POLICECUSTOMS:
                    typeStr = "POLICECUSTOMS";
                    break;
                case Job.JobType.LOADING_WAREHOUSE:
                    typeStr = "LOADING_WAREHOUSE";
                    break;
                case Job.JobType.UNLOADING_WAREHOUSE:
                    typeStr = "UNLOADING_WAREHOUSE";
                    break;
                case Job.JobType.BREAKDOWN:
                    typeStr = "BREAKDOWN";
                    break;
                case Job.JobType.UPLOAD_PICTURES:
                    typeStr = "UPLOAD_PICTURES";
                    break;
                case Job.JobType.COUPLING:
                    typeStr = "COUPLING";
                    break;
                case Job.JobType.UNCOUPLING:
                    typeStr = "UNCOUPLING";
                    break;
                case Job.JobType.CHECKLIST:
                    typeStr = "CHECKLIST";
                    break;
                default:
                    throw new ApplicationException("JobLib.Job.TypeToString('" + type + "') : unhandled job type");
            }
            return typeStr;
        }

        // convert an object table to a Job object
        public static Job ObjectTableToJob(object[] o)
        {
            // A null table gives a null job instead of throwing.
            if (o == null)
                return null;
            object[] baseJobObjectTable = BaseObjectTableToJobObjectTable((object[])o[0]);
            // Indexes follow the base table layout: 0 id, 1 type string, 2 name, 3 description,
            // then dates, status and phases. The type string goes through ToType and throws if
            // unknown.
            int id = (int)baseJobObjectTable[0];
            JobType type = ToType((string)baseJobObjectTable[1]);
            string name = (string)baseJobObjectTable[2];
            string description = (string)baseJobObjectTable[3];
            DateTime date = (DateTime)baseJobObjectTable[4];
            StatusCode status = (StatusCode)baseJobObjectTable[5];
            DateTime statusDate = (DateTime)baseJobObjectTable[6];
            Phase currentPhase = Phase.ObjectTableToPhase((object[])baseJobObjectTable[7]);
            PhaseList phases = new PhaseList();

            // Rebuilds each phase. When a phase's Type equals that of the separately stored
            // current phase, currentPhase is swapped for that list element, so the job's current
            // phase is the same instance as the one in its phase list. With duplicate types, the
            // last match wins.
            foreach (object phase in (System.Collections.ArrayList)baseJobObjectTable[8])
            {
                Phase p = Phase.ObjectTableToPhase((object[])phase);
                if (currentPhase.Type == p.Type)
                    currentPhase = p;
                phases.Add(p);
            }
            bool executed = (bool)baseJobObjectTable[9];
            bool cancelled = (bool)baseJobObjectTable[10];
            bool aborted = (bool)baseJobObjectTable[11];
            bool partial = (bool)baseJobObjectTable[12]; ;
            bool isPlanned = (bool)baseJobObjectTable[15];
            string category = (string)baseJobObjectTable[16];
            bool showPanelDone = (bool)baseJobObjectTable[17];
            bool anomaly = (bool)baseJobObjectTable[18];
            // Tables with at least 34 entries carry every remaining field in the base table;
            // shorter ones are handled in the else branch.
            if (baseJobObjectTable.Length >= 34)
            {
                JobAddress address = (JobAddress)baseJobObjectTable[19];
                string customerId = (string)baseJobObjectTable[20];
                string content = (string)baseJobObjectTable[21];
                string deviceRef = (string)baseJobObjectTable[22];
                int deviceId = (int)baseJobObjectTable[23];
                int driverId = (int)baseJobObjectTable[24];
                DateTime startDate = (DateTime)baseJobObjectTable[25];
                string shortDesc = (string)baseJobObjectTable[26];
                string longDesc = (string)baseJobObjectTable[27];
                bool deleted = (bool)baseJobObjectTable[28];
                int index = (int)baseJobObjectTable[29];
                bool toSign = (bool)baseJobObjectTable[30];
                string planningCustomerId = (string)baseJobObjectTable[31];
                int planningDriverId = (int)baseJobObjectTable[32];
                int planningVehicleId = (int)baseJobObjectTable[33];
                // For backwards compatibility
                int planningTrailerId = -1;
                // A 34-entry table has no trailer id and leaves it at -1; only a 35th entry sets
                // it.
                if (baseJobObjectTable.Length >= 35)
                {
                    planningTrailerId = (int)baseJobObjectTable[34];
                }
                return new Job(
                    id,
                    planningCustomerId,
                    planningDriverId,
                    planningVehicleId,
                    planningTrailerId,
                    customerId,
                    type,
                    name,
                    description,
                    showPanelDone,
                    date,
                    status,
                    statusDate,
                    currentPhase,
                    phases,
                    executed,
                    cancelled,
                    anomaly,
                    aborted,
                    partial,
                    category,
                    isPlanned,
                    content,
                    deviceRef,
                    deviceId,
                    driverId,
                    address,
                    startDate,
                    shortDesc,
                    longDesc,
                    deleted,
                    index,
                    toSign);
            }
            else
            {
                // Shorter base tables take the remaining fields from the outer array o instead,
                // with the address as its own object table in o[1]. The planning customer id is
                // empty and the planning driver, vehicle and trailer ids are -1.
                return new Job(
                   id,
                   string.Empty,
                   -1, //   planningDriverId,
                   -1, //    planningVehicleId,
                   -1, //    planningTrailerId,
                   (string)o[2],        // customerId,
                   type,                // type,
                   name,                // name,
                   description,         // description,
                   showPanelDone,       // showPanelDone,
                   date,                // date,
                   status,              // status,
                   statusDate,          // statusDate,
                   currentPhase,        // currentPhase,
                   phases,              // phases,
                   executed,            // executed,
                   cancelled,           // cancelled,
                   anomaly,             // anomaly,
                   aborted,             // aborted,
                   partial,             // isPartial,
                   category,            // category,
                   isPlanned,           // isPlanned,
                   (string)o[3],        // content,
                   (string)o[4],        // deviceRef,
                   (int)o[5],           // deviceId,
                   (int)o[6],           // driverId,
                   JobAddress.ObjectTableToJobAddress((object[])o[1]), // address,
                   (DateTime)o[7],      // startDate,
                   (string)o[8],        // shortDesc,
                   (string)o[9],        // longDesc,
                   (bool)o[10],         // deleted,
                   (int)o[11],          // index,
                   (bool)o[13]);        // toSign);
            }
        }

        #endregion Public Methods

        #region Planning methods

        /// <summary>
        /// No job type is linked to another here, whatever the argument.
        /// </summary>
        public override bool TypeIsLinkedTo(string type) { return false; }

        /// <summary>
        /// The three string variants format the Phase.PhaseType results of the methods below with
        /// Phase.TypeToString.
        /// </summary>
        public override string GetDrivingPhaseTypeStr() { return Phase.TypeToString(GetDrivingPhaseType()); }
        public override string GetWaitingPhaseTypeStr() { return Phase.TypeToString(GetWaitingPhaseType()); }
        public override string GetActivityPhaseTypeStr() { return Phase.TypeToString(GetActivityPhaseType()); }

        /// <summary>
        /// Only LOAD and UNLOAD jobs get a DRIVE phase; every other type yields NONE. ToType throws
        /// first if the stored type string is unknown.
        /// </summary>
        public Phase.PhaseType GetDrivingPhaseType()
        {
            Phase.PhaseType result = Phase.PhaseType.NONE;
            switch (ToType(Type))
            {
                case JobType.LOAD:
                case JobType.UNLOAD:
                    result = Phase.PhaseType.DRIVE;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Same split as the driving phase: LOAD and UNLOAD wait in WAITLOADUNLOAD, and every other
        /// type gets NONE.
        /// </summary>
        public Phase.PhaseType GetWaitingPhaseType()
        {
            Phase.PhaseType result = Phase.PhaseType.NONE;
            switch (ToType(Type))
            {
                case JobType.LOAD:
                case JobType.UNLOAD:
                    result = Phase.PhaseType.WAITLOADUNLOAD;
                    break;
            }
            return result;
        }

        /// <summary>
        /// LOAD, UNLOAD and LOADING_WAREHOUSE each map to the phase type of the same name.
        /// UNLOADING_WAREHOUSE and every other type give NONE.
        /// </summary>
        public Phase.PhaseType GetActivityPhaseType()
        {
            Phase.PhaseType result = Phase.PhaseType.NONE;
            switch (ToType(Type))
            {
                case JobType.LOAD:
                    result = Phase.PhaseType.LOAD;
                    break;
                case JobType.UNLOAD:
                    result = Phase.PhaseType.UNLOAD;
                    break;
                case JobType.LOADING_WAREHOUSE:
                    result = Phase.PhaseType.LOADING_WAREHOUSE;
                    break;
            }
            return result;
        }

        /// <summary>
        /// True only for the three job types GetActivityPhaseType maps to a phase.
        /// </summary>
        public override bool HasActivityPhase()
        {
            return GetActivityPhaseType() != Phase.PhaseType.NONE;
        }

        /// <summary>
        /// Builds one block per SHIPMENT under ActionNode that has at least one INSTRUCTION. Each
        /// block has an optional "Shipment no ... :" header, then each non-empty TEXT on its own
        /// line. Shipments without instructions add nothing, and the trailing line break is kept.
        /// </summary>
        protected override string GetInstructionText()
        {
            string text = string.Empty;
            try
            {
                XmlNode nodeExecuteXmlContent = CompactUtilities.XmlHelper.SelectSingleNode(ActionNode, "SHIPMENTS", false);
                if (nodeExecuteXmlContent != null)
                {
                    XmlNodeList shipmentNodeList = CompactUtilities.XmlHelper.SelectNodeList(nodeExecuteXmlContent, "SHIPMENT");
                    foreach (XmlNode shipmentNode in shipmentNodeList)
                    {
                        XmlNode nodeInstructions = CompactUtilities.XmlHelper.SelectSingleNode(shipmentNode, "INSTRUCTIONS", false);
                        if (nodeInstructions != null)
                        {
                            XmlNodeList lstWaypoints = CompactUtilities.XmlHelper.SelectNodeList(nodeInstructions, "INSTRUCTION");
                            if (lstWaypoints.Count > 0)
                            {
                                // Separates a block from the previous one. Two shipments "1" and
                                // "2" with one instruction each give "Shipment no 1
                                // :\r\nA\r\n\r\nShipment no 2 :\r\nB\r\n".
                                if (text != String.Empty)
                                    text += "\r\n";
                                string shipmentNo = CompactUtilities.XmlHelper.SelectSingleNodeText(shipmentNode, "SHIPMENTNO", false);
                                if (!string.IsNullOrEmpty(shipmentNo))
                                    text += "Shipment no " + shipmentNo + " :\r\n";
                                foreach (XmlNode waypointNode in lstWaypoints)
                                {
                                    string instruction = CompactUtilities.XmlHelper.SelectSingleNodeText(waypointNode, "TEXT", false);
                                    if (instruction != String.Empty)
                                        text += instruction + "\r\n";
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ManageError(ex, "GetInstructionText");
            }
            return text;
        }

        /// <summary>
        /// Concatenates, in this order, opening hours, contact person, communications, extra
        /// address information and per-good details read from ActionNode, each item ending in a
        /// line break. A missing node leaves its section out, and one trailing break is stripped at
        /// the end.
        /// </summary>
        protected override string GetContentText()
        {
            string text = string.Empty;
            try
            {
                XmlNode openingHoursNode = CompactUtilities.XmlHelper.SelectSingleNode(ActionNode, "OPENING_HOURS", false);
                if (openingHoursNode != null)
                {
                    string amFromText = CompactUtilities.XmlHelper.SelectSingleNodeText(openingHoursNode, "AMFROM", false);
                    string amToText = CompactUtilities.XmlHelper.SelectSingleNodeText(openingHoursNode, "AMTO", false);
                    // A half-day is shown only when both its start and end are present. For
                    // example, AMFROM 08:00 and AMTO 12:00 give "Open AM : 08:00-12:00".
                    if (amFromText != String.Empty && amToText != String.Empty)
                        text += "Open AM : " + amFromText + "-" + amToText + "\r\n";
                    string pmFromText = CompactUtilities.XmlHelper.SelectSingleNodeText(openingHoursNode, "PMFROM", false);
                    string pmToText = CompactUtilities.XmlHelper.SelectSingleNodeText(openingHoursNode, "PMTO", false);
                    if (pmFromText != String.Empty && pmToText != String.Empty)
                        text += "Open PM : " + pmFromText + "-" + pmToText + "\r\n";


                }
                XmlNode addressNode = CompactUtilities.XmlHelper.SelectSingleNode(ActionNode, "ADDRESS", false);
                if (addressNode != null)
                {
                    string contactPersonText = CompactUtilities.XmlHelper.SelectSingleNodeText(addressNode, "CONTACTPERSON", false);
                    if (contactPersonText != String.Empty)
                        text += "Contact : " + contactPersonText + "\r\n";
                    XmlNode comsNode = CompactUtilities.XmlHelper.SelectSingleNode(addressNode, "COMMUNICATIONS", false);
                    if (comsNode != null)
                    {
                        XmlNodeList comNodes = CompactUtilities.XmlHelper.SelectNodeList(comsNode, "COMMUNICATION");
                        foreach (XmlNode comNode in comNodes)
                        {
                            bool wordAdded = false;

                            // A type with a value gives "Phone : 123", and a value alone gives
                            // "Com. : 123". A type alone is written without a line break, so the
                            // next entry follows it on the same line.
                            string comTypeText = CompactUtilities.XmlHelper.SelectSingleNodeText(comNode, "COMMUNICATIONTYPE", false);
                            if (comTypeText != String.Empty)
                            {
                                text += comTypeText;
                                wordAdded = true;
                            }
                            string valueText = CompactUtilities.XmlHelper.SelectSingleNodeText(comNode, "VALUE", false);
                            if (valueText != String.Empty)
                            {
                                if (wordAdded)
                                    text += " : " + valueText + "\r\n";
                                else
                                    text += "Com. : " + valueText + "\r\n";
                            }
                        }
                    }
                    // Each non-empty ADDRESS_INFORMATION TEXT becomes its own "Extra info : ..."
                    // line.
                    XmlNode additionalInfosNode = CompactUtilities.XmlHelper.SelectSingleNode(addressNode, "ADDRESS_INFORMATIONS", false);
                    if (additionalInfosNode != null)
                    {
                        XmlNodeList additionnalInfoNodes = CompactUtilities.XmlHelper.SelectNodeList(additionalInfosNode, "ADDRESS_INFORMATION");
                        foreach (XmlNode additionalInfoNode in additionnalInfoNodes)
                        {
                            string additionalInfoText = CompactUtilities.XmlHelper.SelectSingleNodeText(additionalInfoNode, "TEXT", false);
                            if (additionalInfoText != String.Empty)
                                text += "Extra info : " + additionalInfoText + "\r\n";
                        }
                    }

                }

                // Goods come last, after all address details, walking SHIPMENT/GOODS/GOOD like
                // GetQuantityParcels.
                XmlNode nodeExecuteXmlContent = CompactUtilities.XmlHelper.SelectSingleNode(ActionNode, "SHIPMENTS", false);
                if (nodeExecuteXmlContent != null)
                {
                    XmlNodeList shipmentNodeList = CompactUtilities.XmlHelper.SelectNodeList(nodeExecuteXmlContent, "SHIPMENT");
                    foreach (XmlNode shipmentNode in shipmentNodeList)
                    {
                        XmlNode nodeGoods = CompactUtilities.XmlHelper.SelectSingleNode(shipmentNode, "GOODS", false);
                        if (nodeGoods != null)
                        {
                            XmlNodeList goodNodeList = CompactUtilities.XmlHelper.SelectNodeList(nodeGoods, "GOOD");
                            foreach (XmlNode goodNode in goodNodeList)
                            {
                                // For each good: a name line, a "Qty :" line with an optional
                                // unit, a "Value :" line with an optional currency, then one line
                                // per measure.
                                string goodNameText = CompactUtilities.XmlHelper.SelectSingleNodeText(goodNode, "NAME", false);
                                if (goodNameText != String.Empty)
                                    text += goodNameText + "\r\n";

                                bool wordAdded = false;

                                string quantityText = CompactUtilities.XmlHelper.SelectSingleNodeText(goodNode, "QUANTITY", false);
                                if (quantityText != String.Empty)
                                {
                                    text += "Qty :" + quantityText;
                                    wordAdded = true;
                                }
                                // The unit is read only once a quantity was written, so a unit
                                // without a quantity is dropped. QUANTITY 5 with UNITTYPE PAL
                                // gives "Qty :5 PAL".
                                if (wordAdded)
                                {
                                    string measureTypeText = CompactUtilities.XmlHelper.SelectSingleNodeText(goodNode, "UNITTYPE", false);
                                    if (measureTypeText != String.Empty)
                                        text += " " + measureTypeText + "\r\n";
                                    else
                                        text += "\r\n";
                                }

                                // Reset so that writing the value line does not depend on whether
                                // the quantity line was written.
                                wordAdded = false;

                                string valueText = CompactUtilities.XmlHelper.SelectSingleNodeText(goodNode, "VALUE", false);
                                if (valueText != String.Empty)
                                {
                                    text += "Value :" + valueText;
                                    wordAdded = true;
                                }
                                // A value line is written only when VALUE is present. Its currency
                                // is optional and the line always ends with a break, e.g. "Value
                                // :250 EUR".
                                if (wordAdded)
                                {
                                    string currencyText = CompactUtilities.XmlHelper.SelectSingleNodeText(goodNode, "CURRENCY", false);
                                    if (currencyText != String.Empty)
                                        text += " " + currencyText;
                                    text += "\r\n";
                                }


                                XmlNode measuresNode = CompactUtilities.XmlHelper.SelectSingleNode(goodNode, "MEASURES", false);
                                if (measuresNode != null)
                                {
                                    XmlNodeList measureNodeList = CompactUtilities.XmlHelper.SelectNodeList(measuresNode, "MEASURE");
                                    foreach (XmlNode measureNode in measureNodeList)
                                    {
                                        // A measure line needs MEASURETYPE; without it the value
                                        // and unit are skipped. Value and unit are each optional:
                                        // WEIGHT, 1200 and KG give "WEIGHT :1200 KG".
                                        wordAdded = false;

                                        string measureNameText = CompactUtilities.XmlHelper.SelectSingleNodeText(measureNode, "MEASURETYPE", false);
                                        if (measureNameText != String.Empty)
                                        {
                                            text += measureNameText + " :";
                                            wordAdded = true;
                                        }

                                        if (wordAdded)
                                        {
                                            string measureValueText = CompactUtilities.XmlHelper.SelectSingleNodeText(measureNode, "MEASUREVALUE", false);
                                            if (measureValueText != String.Empty)
                                                text += measureValueText;
                                            string measureUnitText = CompactUtilities.XmlHelper.SelectSingleNodeText(measureNode, "MEASUREUNITTYPE", false);
                                            if (measureUnitText != String.Empty)
                                                text += " " + measureUnitText;
                                            text += "\r\n";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ManageError(ex, "GetContentText");
            }

            // EndsWith has matched, so LastIndexOf finds the break at the very end and only that
            // one is removed. "a\r\n\r\n" becomes "a\r\n". This also runs on text left partial by
            // a caught exception.
            if (text.EndsWith("\r\n"))
                text = text.Remove(text.LastIndexOf("\r\n"), "\r\n".Length);

            return text;
        }
        /// <summary>
        /// Four lines: name, "street, no", "zip - city", country. Depot, Main St, 5, 1000, City, BE
        /// give "Depot\r\nMain St, 5\r\n1000 - City\r\nBE". A null or empty address gives an empty
        /// string; empty parts are not skipped, so their separators remain.
        /// </summary>
        protected override string GetAddressText()
        {
            if (Address == null || Address.IsEmpty)
                return String.Empty;
            return Address.Name + "\r\n" + Address.Street + ", " + Address.No + "\r\n" + Address.Zip + " - " + Address.City + "\r\n" + Address.Country;
        }
        /// <summary>
        /// Reads keys from the raw Content with GetUniqueKeyText. The first part is NVTID, or
        /// CustomerId when NVTID is empty, followed by " - " and SENDER_NAME if present. A
        /// PRINCIPAL adds a "Principal : ..." line, and for LOAD jobs the sender address follows
        /// under an "Addressee :" heading.
        /// </summary>
        protected override string GetSenderText()
        {
            string sender = string.Empty;
            string senderName = string.Empty;
            string nvtid = CompactUtilities.XmlHelper.GetUniqueKeyText("NVTID", Content);
            if (nvtid != string.Empty)
                sender = nvtid;
            else
                sender = CustomerId;
            senderName = CompactUtilities.XmlHelper.GetUniqueKeyText("SENDER_NAME", Content);
            string principal = CompactUtilities.XmlHelper.GetUniqueKeyText("PRINCIPAL", Content);
            string addressee = string.Empty;
            // Compares the stored type string, not TypeEnum. A job stored under an alias such as
            // "LADEN" through a constructor that keeps the string therefore gets no addressee
            // block.
            if (base.Type == TypeToString(JobType.LOAD))
            {
                string senderAddressee = CompactUtilities.XmlHelper.GetUniqueKeyText("SENDER_NAME", Content);
                string senderAddressName = CompactUtilities.XmlHelper.GetUniqueKeyText("SENDER_ADDRESSNAME", Content);
                string address1 = CompactUtilities.XmlHelper.GetUniqueKeyText("SENDER_ADDRESS1", Content);
                string address2 = CompactUtilities.XmlHelper.GetUniqueKeyText("SENDER_ADDRESS2", Content);
                string houseNo = CompactUtilities.XmlHelper.GetUniqueKeyText("SENDER_HOUSENO", Content);
                string country = CompactUtilities.XmlHelper.GetUniqueKeyText("SENDER_COUNTRY", Content);
                string postalCode = CompactUtilities.XmlHelper.GetUniqueKeyText("SENDER_POSTALCODE", Content);
                string city = CompactUtilities.XmlHelper.GetUniqueKeyText("SENDER_CITY", Content);
                // Non-empty parts are joined with single spaces after "name -". Depot, Main St, 5,
                // BE, 1000, City give "Depot - Main St 5 BE 1000 City". With no name, the result
                // starts with a space.
                addressee = (senderAddressee != string.Empty ? senderAddressee + " -" : string.Empty)
                    + (senderAddressName != string.Empty ? " " + senderAddressName : string.Empty)
                    + (address1 != string.Empty ? " " + address1 : string.Empty)
                    + (address2 != string.Empty ? " " + address2 : string.Empty)
                    + (houseNo != string.Empty ? " " + houseNo : string.Empty)
                    + (country != string.Empty ? " " + country : string.Empty)
                    + (postalCode != string.Empty ? " " + postalCode : string.Empty)
                    + (city != string.Empty ? " " + city : string.Empty);
            }
            return sender + (senderName != string.Empty ? " - " + senderName : string.Empty) + (principal != string.Empty ? "\r\nPrincipal : " + principal : string.Empty) + (addressee != string.Empty ? "\r\nAddressee :\r\n" + addressee : string.Empty);
        }
        /// <summary>
        /// Scanning is needed exactly when the barcode list filled by LoadCustomData is non-empty.
        /// </summary>
        protected override bool IsScanNeeded()
        {
            return Barcodes.Count > 0;
        }
        /// <summary>
        /// Reads NEEDSIGNATURE from XmlContent, not ActionNode. Only the exact text "TRUE" gives
        /// true, so "true", "1", an empty value or any other text give false. A caught exception
        /// also leaves false.
        /// </summary>
        protected override bool IsToSign()
        {
            bool available = false;
            try
            {
                string needsSignatureText = CompactUtilities.XmlHelper.SelectSingleNodeText(XmlContent, "NEEDSIGNATURE", false);
                if (needsSignatureText != string.Empty)
                    available = (needsSignatureText == "TRUE");
            }
            catch (Exception ex)
            {
                ManageError(ex, "IsToSign");
            }
            return available;
        }
        protected override ScanList GetNeededScanCode()
        {
            return Barcodes;
        }
        /// <summary>
        /// Index 0 totals every COD VALUE under all shipments. Indexes 1, 2 and 3 total only the
        /// GOODS, TRANSPORT and THIRDPARTY types, and other types count in the total alone. GOODS
        /// "10,5" and TRANSPORT "4" give {14.5, 10.5, 4, 0}. A value that fails to parse throws,
        /// and the sums reached so far are returned.
        /// </summary>
        protected override double[] GetDetailsRefund()
        {
            double[] details = new double[4];
            try
            {
                XmlNode nodeExecuteXmlContent = CompactUtilities.XmlHelper.SelectSingleNode(ActionNode, "SHIPMENTS", false);
                if (nodeExecuteXmlContent != null)
                {
                    XmlNodeList shipmentNodeList = CompactUtilities.XmlHelper.SelectNodeList(nodeExecuteXmlContent, "SHIPMENT");
                    foreach (XmlNode shipmentNode in shipmentNodeList)
                    {
                        XmlNode nodeExecuteXmlContent2 = CompactUtilities.XmlHelper.SelectSingleNode(shipmentNode, "CODS", false);
                        if (nodeExecuteXmlContent2 != null)
                        {
                            XmlNodeList codNodeList = CompactUtilities.XmlHelper.SelectNodeList(nodeExecuteXmlContent2, "COD");
                            foreach (XmlNode codNode in codNodeList)
                            {
                                string type = CompactUtilities.XmlHelper.SelectSingleNodeText(codNode, "CODTYPE", false);
                                string value = CompactUtilities.XmlHelper.SelectSingleNodeText(codNode, "VALUE", false);
                                if (value != string.Empty)
                                {
                                    switch (type)
                                    {
                                        case "GOODS":
                                            details[1] += Convert.ToDouble(value.Replace(',', '.'), _cultureXMLPlanning);
                                            break;
                                        case "TRANSPORT" :
                                            details[2] += Convert.ToDouble(value.Replace(',', '.'), _cultureXMLPlanning);
                                            break;
                                        case "THIRDPARTY":
                                            details[3] += Convert.ToDouble(value.Replace(',', '.'), _cultureXMLPlanning);
                                            break;
                                    }
                                    details[0] += Convert.ToDouble(value.Replace(',', '.'), _cultureXMLPlanning);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ManageError(ex, "GetDetailsRefund");
            }
            return details;
        }

        /// <summary>
        /// Sums COD values by matching a regular expression against the raw Content rather than
        /// walking ActionNode, and only when the text contains "CODS" at all. Each match takes the
        /// first VALUE after a COD tag, ignoring case. Without RegexOptions.Singleline the dot
        /// stops at line breaks, so both tags must sit on one line to match.
        /// </summary>
        protected override double GetTotalRefund()
        {
            double totalRefund = 0;

            if (Content.IndexOf(@"CODS") > -1)
            {
                try
                {
                    string pattern = @"<COD>.*?<VALUE>(?'value'.*?)</VALUE>";

                    MatchCollection matches = (new Regex(pattern, RegexOptions.IgnoreCase)).Matches(Content);
                    foreach (Match match in matches)
                    {
                        string refund = match.Groups["value"].Value;
                        if (refund != string.Empty)
                        {
                            // A parse failure ends the loop; the catch hands it to ManageError and
                            // the sum reached so far is returned.
                            totalRefund += Convert.ToDouble(refund.Replace(',', '.'), _cultureXMLPlanning);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ManageError(ex, "GetTotalRefund");
                }
            }
            return totalRefund;
        }
        /// <summary>
        /// Adds one Payment per COD entry under every shipment, holding CODTYPE, CURRENCY, the
        /// parsed amount and DateTime.MinValue as its date. A parse failure stops the walk and
        /// returns the payments added so far.
        /// </summary>
        protected override PaymentList GetPaymentList()
        {
            PaymentList paiements = new PaymentList();
            try
            {
                XmlNode nodeExecuteXmlContent = CompactUtilities.XmlHelper.SelectSingleNode(ActionNode, "SHIPMENTS", false);
                if (nodeExecuteXmlContent != null)
                {
                    XmlNodeList shipmentlNodeList = CompactUtilities.XmlHelper.SelectNodeList(nodeExecuteXmlContent, "SHIPMENT");
                    foreach (XmlNode shipmentNode in shipmentlNodeList)
                    {
                        XmlNode nodeExecuteXmlContent2 = CompactUtilities.XmlHelper.SelectSingleNode(shipmentNode, "CODS", false);
                        if (nodeExecuteXmlContent2 != null)
                        {
                            XmlNodeList nodeList = CompactUtilities.XmlHelper.SelectNodeList(nodeExecuteXmlContent2, "COD");
                            foreach (XmlNode node in nodeList)
                            {
                                string codType = CompactUtilities.XmlHelper.SelectSingleNodeText(node, "CODTYPE", false);
                                string refundText = CompactUtilities.XmlHelper.SelectSingleNodeText(node, "VALUE", false);
                                // Commas are turned into dots before parsing with the planning
                                // culture, as in GetDetailsRefund and GetTotalRefund. An empty
                                // VALUE still adds a payment with amount 0.
                                double refund = (refundText == string.Empty ? 0 : Convert.ToDouble(refundText.Replace(',', '.'), _cultureXMLPlanning));
                                string currency = CompactUtilities.XmlHelper.SelectSingleNodeText(node, "CURRENCY", false);
                                paiements.Add(new CompactJobManager.Payment(codType, currency, refund, DateTime.MinValue));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ManageError(ex, "GetPaymentList");
            }
            return paiements;
        }
        /// <summary>
        /// A plain case-sensitive substring test on the raw Content, so the text counts wherever it
        /// appears, not only as an element name.
        /// </summary>
        protected override bool IsThereADRInfo()
        {
            return Content.IndexOf(@"ADRINFO") > -1;
        }

        /// <summary>
        /// Ignores the parameters and returns the XML of the add-on node as it stands in
        /// XmlContent.
        /// </summary>
        protected override string GetUpdatedWelrodexAddOnContent(object[] parameters)
        {
            return CompactUtilities.XmlHelper.SelectSingleNodeXml(XmlContent, "WELRODEX_ADD_ON");
        }

        protected override string GetExecutionSummary()
        {
            throw new Exception("GetExecutionSummary() is not implemented.");
        }

        /// <summary>
        /// Compact one-line form of the opening hours, e.g. "AM:08:00-12:00; PM:13:00-17:00". A
        /// half-day appears only when both its times are present, and "; " only when both halves
        /// are. Without an OPENING_HOURS node the result is empty.
        /// </summary>
        protected override string GetOpeningHours()
        {
            string text = string.Empty;
            try
            {
                XmlNode openingHoursNode = CompactUtilities.XmlHelper.SelectSingleNode(ActionNode, "OPENING_HOURS", false);
                if (openingHoursNode != null)
                {
                    string amFrom = CompactUtilities.XmlHelper.SelectSingleNodeText(openingHoursNode, "AMFROM");
                    string amTo = CompactUtilities.XmlHelper.SelectSingleNodeText(openingHoursNode, "AMTO");
                    string pmFrom = CompactUtilities.XmlHelper.SelectSingleNodeText(openingHoursNode, "PMFROM");
                    string pmTo = CompactUtilities.XmlHelper.SelectSingleNodeText(openingHoursNode, "PMTO");
                    bool morning = (amFrom != string.Empty && amTo != string.Empty);
                    bool evening = (pmFrom != string.Empty && pmTo != string.Empty);
                    text = (morning ? "AM:" + amFrom + "-" + amTo : string.Empty) +
                        (morning && evening ? "; " : string.Empty) +
                        (evening ? "PM:" + pmFrom + "-" + pmTo : string.Empty);
                }
            }
            catch (Exception ex)
            {
                ManageError(ex, "GetOpeningHours");
            }
            return text;
        }

        /// <summary>
        /// Unlike GetInstructionText, reads the INSTRUCTIONS node directly under ActionNode and
        /// only its INSTRUCTION_BEFORE_DRIVE_PHASE children. Each non-empty TEXT goes on its own
        /// line, and the trailing line break is kept.
        /// </summary>
        protected override string GetInstructionTextAtStartDrivePhase()
        {
            string text = string.Empty;
            try
            {
                XmlNode nodeExecuteXmlContent = CompactUtilities.XmlHelper.SelectSingleNode(ActionNode, "INSTRUCTIONS", false);
                if (nodeExecuteXmlContent != null)
                {
                    XmlNodeList lstWaypoints = CompactUtilities.XmlHelper.SelectNodeList(nodeExecuteXmlContent, "INSTRUCTION_BEFORE_DRIVE_PHASE");
                    if (lstWaypoints.Count > 0)
                    {
                        if (text != String.Empty)
                            text += "\r\n";
                        foreach (XmlNode waypointNode in lstWaypoints)
                        {
                            string instruction = CompactUtilities.XmlHelper.SelectSingleNodeText(waypointNode, "TEXT", false);
                            if (instruction != String.Empty)
                                text += instruction + "\r\n";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ManageError(ex, "GetInstructionTextAtStartDrivePhase");
            }
            return text;
        }
        /// <summary>
        /// Same as the drive-phase text, taking the INSTRUCTION_BEFORE_WAIT_PHASE children instead.
        /// </summary>
        protected override string GetInstructionTextAtStartWaitPhase()
        {
            string text = string.Empty;
            try
            {
                XmlNode nodeExecuteXmlContent = CompactUtilities.XmlHelper.SelectSingleNode(ActionNode, "INSTRUCTIONS", false);
                if (nodeExecuteXmlContent != null)
                {
                    XmlNodeList lstWaypoints = CompactUtilities.XmlHelper.SelectNodeList(nodeExecuteXmlContent, "INSTRUCTION_BEFORE_WAIT_PHASE");
                    if (lstWaypoints.Count > 0)
                    {
                        if (text != String.Empty)
                            text += "\r\n";
                        foreach (XmlNode waypointNode in lstWaypoints)
                        {
                            string instruction = CompactUtilities.XmlHelper.SelectSingleNodeText(waypointNode, "TEXT", false);
                            if (instruction != String.Empty)
                                text += instruction + "\r\n";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ManageError(ex, "GetInstructionTextAtStartWaitingPhase");
            }
            return text;
        }
        /// <summary>
        /// Same again with the INSTRUCTION_BEFORE_ACTIVITY_PHASE children.
        /// </summary>
        protected override string GetInstructionTextAtStartActivityPhase()
        {
            string text = string.Empty;
            try
            {
                XmlNode nodeExecuteXmlContent = CompactUtilities.XmlHelper.SelectSingleNode(ActionNode, "INSTRUCTIONS", false);
                if (nodeExecuteXmlContent != null)
                {
                    XmlNodeList lstWaypoints = CompactUtilities.XmlHelper.SelectNodeList(nodeExecuteXmlContent, "INSTRUCTION_BEFORE_ACTIVITY_PHASE");
                    if (lstWaypoints.Count > 0)
                    {
                        if (text != String.Empty)
                            text += "\r\n";
                        foreach (XmlNode waypointNode in lstWaypoints)
                        {
                            string instruction = CompactUtilities.XmlHelper.SelectSingleNodeText(waypointNode, "TEXT", false);
                            if (instruction != String.Empty)
                                text += instruction + "\r\n";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ManageError(ex, "GetInstructionTextAtStartActivityPhase");
            }
            return text;
        }
        #endregion Planning methods


        #region Specific methods

        /// <summary>
        /// Reads the same PRINCIPAL key from the raw Content that GetSenderText shows.
        /// </summary>
        public string GetPrincipal()
        {
            return CompactUtilities.XmlHelper.GetUniqueKeyText("PRINCIPAL", Content);
        }

        #endregion Specific methods

        #region Private methods

        // Get Quantity Parcels from Executed Xml Content
        private int GetQuantityParcels()
        {
            int quantity = 0;
            try
            {
                // Walks SHIPMENT/GOODS/GOOD under ActionNode. A QUANTITY that is non-empty and
                // passes IsNumber adds to the returned total and to the PackagingList entry for
                // its UNITTYPE: goods 3 PAL, 2 PAL and 4 BOX give 9, with PAL=5 and BOX=4. Other
                // quantities are skipped. An exception ends the walk, returning the count and
                // packaging list reached so far.
                XmlNode nodeexecuteXmlContent = CompactUtilities.XmlHelper.SelectSingleNode(ActionNode, "SHIPMENTS", false);
                if (nodeexecuteXmlContent != null)
                {
                    XmlNodeList shipmentNodeList = CompactUtilities.XmlHelper.SelectNodeList(nodeexecuteXmlContent, "SHIPMENT");
                    foreach (XmlNode shipmentNode in shipmentNodeList)
                    {
                        XmlNode nodeExecuteXmlContent2 = CompactUtilities.XmlHelper.SelectSingleNode(shipmentNode, "GOODS", false);
                        if (nodeExecuteXmlContent2 != null)
                        {
                            XmlNodeList goodNodeList = CompactUtilities.XmlHelper.SelectNodeList(nodeExecuteXmlContent2, "GOOD");
                            foreach (XmlNode goodNode in goodNodeList)
                            {
                                string quantityText = CompactUtilities.XmlHelper.SelectSingleNodeText(goodNode, "QUANTITY", false);
                                if (quantityText != string.Empty && CompactUtilities.Utility.IsNumber(quantityText))
                                {
                                    quantity += Convert.ToInt32(quantityText);
                                    string packagingType = CompactUtilities.XmlHelper.SelectSingleNodeText(goodNode, "UNITTYPE", false);
                                    // Hashtable values come back as object, hence Convert.ToInt32
                                    // before adding the new quantity.
                                    if (_packagingList.ContainsKey(packagingType))
                                    {
                                        int packagingQty = Convert.ToInt32(_packagingList[packagingType]);
                                        _packagingList[packagingType] = packagingQty + Convert.ToInt32(quantityText);
                                    }
                                    else
                                    {
                                        _packagingList.Add(packagingType, Convert.ToInt32(quantityText));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ManageError(ex, "GetQuantityParcels");
            }
            return quantity;
        }

        // Get Barcodes Array from Executed Xml Content
        private ScanList GetBarcodes()
        {
            // Splits the add-on BARCODES text on ';' and drops empty pieces, so "A1;;B2;" yields
            // A1 and B2. A caught exception returns the list built so far.
            ScanList res = new ScanList();
            try
            {
                string barcodeText = CompactUtilities.XmlHelper.SelectSingleNodeText(WelrodexAddOnXmlNode, "BARCODES");
                string[] tabBarcode = barcodeText.Split(';');
                foreach (string str in tabBarcode)
                {
                    if (str != string.Empty)
                        res.Add(str);
                }
            }
            catch (Exception ex)
            {
                ManageError(ex, "GetBarcodes");
            }
            return res;
        }

        protected override void LogFullFramework(string error)
        {
            
        }
        #endregion Private methods

        #region Static helpers methods

        /// <summary>
        /// Joins the Barcode of each Scan in the list's Values with ';' and no trailing separator,
        /// so scans A, B, C give "A;B;C" and an empty list gives an empty string. Order follows the
        /// Values enumeration, and the output has the form GetBarcodes splits.
        /// </summary>
        public static string GetBarecodesString(ScanList alBarcodes)
        {
            const string separator = ";";
            string str = string.Empty;
            int index = 0;
            string sep = separator;
            foreach (Scan scan in alBarcodes.Values)
            {
                sep = (index == alBarcodes.Count - 1 ? string.Empty : separator);
                str += scan.Barcode + sep;
                index++;
            }
            return str;
        }

        #endregion Static helpers methods
    }
}
