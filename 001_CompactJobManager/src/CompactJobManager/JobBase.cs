/*
 * Holds the state and behaviour shared by every job: identity and planning ids, outcome flags, a
 * status with its date, an ordered phase list with one current phase, and an XML content string.
 * Subclasses supply the text, signing, scan, refund, payment and ADR rules through abstract
 * members. LoadData caches the parsed refund, payment, ADR and goods values; the full constructor
 * calls it when Utility.IsFullFramework() is false, and Refresh calls it too. Lifecycle calls such
 * as Start, Suspend, Finish and SetNextPhase forward to the current phase. BaseToObjectTable
 * flattens the fields into a positional array, and BaseObjectTableToJobObjectTable turns stored
 * arrays of several lengths back into a table that subclasses read.
 */
using System;
using System.Collections.Generic;
using CompactPersistenceManager;
using static CompactPositionManager.PositionMgr;
using CompactUtilities;
using System.Xml;
using TimeZoneHelper;
using System.Text.RegularExpressions;

namespace CompactJobManager
{
    /// <summary>
    /// Implements IPersistentObject through the abstract ToObjectTable, ObjectTableToObject and
    /// Clone. Subclasses are expected to build on BaseToObjectTable and
    /// BaseObjectTableToJobObjectTable so the base positions stay in one place.
    /// </summary>
    public abstract class JobBase : IPersistentObject
    {
        /// <summary>
        /// Name of the element that WelrodexAddOnXmlNode selects from the parsed Content of a
        /// planned job. Its children feed NeededScanCount and PackagingRequirements.
        /// </summary>
        public const string _welrodexAddOnKey = "WELRODEX_ADD_ON";

        /// <summary>
        /// The numeric values are spaced by ten, and BaseToObjectTable stores the numeric value.
        /// StatusCodeToString and ToStatusCode map each member to and from its upper-case text.
        /// </summary>
        public enum StatusCode : int
        {
            Todo = 0,
            Current = 10,
            Waiting = 20,
            Done = 30
        }

        /// <summary>
        /// Parsed from upper-case text by ToActionStatus. That method throws for any text that is
        /// not exactly one of these four names.
        /// </summary>
        public enum ActionStatus : int
        {
            NEW = 0,
            FORCE_NEW = 1,
            MOD = 2,
            DEL = 3
        }

        protected const bool _THROW_ERROR = true;

        /// <summary>
        /// Stays -1 until a constructor or SetId supplies an identifier. BaseToObjectTable writes
        /// it at position 0.
        /// </summary>
        private int _id = -1;
        private string _type = String.Empty;
        private string _name = String.Empty;
        private string _description = String.Empty;
        private bool _showPanelDone = false;
        /// <summary>
        /// When the parameterless constructor is used, both dates hold the time of construction
        /// from TimeZoneHelper. The full constructor overwrites both with the values it is given.
        /// </summary>
        private DateTime _date = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
        private StatusCode _status = StatusCode.Todo;
        private DateTime _statusDate = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
        /// <summary>
        /// Stays null until the full constructor, SetCurrentPhase or SetNextPhase assigns a phase,
        /// and Clear sets it back to null. While it is null, Start, Restart, Recover, SplitFromTo,
        /// Suspend and Finish return false without doing anything.
        /// </summary>
        private PhaseBase _currentPhase = null;
        /// <summary>
        /// Starts as an empty list, but the full constructor replaces it with whatever list it is
        /// given.
        /// </summary>
        private PhaseList _phases = new PhaseList();
        /// <summary>
        /// The five outcome flags are set together by SetProblem, SetAnomaly, SetPartial and Clear,
        /// and ChangeStatus also sets _executed. They move as a group: for example, a cancel sets
        /// both executed and cancelled to true.
        /// </summary>
        private bool _executed = false;
        private bool _cancelled = false;
        private bool _anomaly = false;
        private bool _aborted = false;
        private bool _isPartial = false;
        private string _category = String.Empty;
        private bool _isPlanned = false;
        private string _customerId = String.Empty;
        /// <summary>
        /// Backing text for Content. It is written in the full constructor and through the Content
        /// setter, which also drops the cached XML documents.
        /// </summary>
        private string _content_ONLY_TO_SET_IN_CTOR = String.Empty;
        private string _devRef = String.Empty;
        /// <summary>
        /// -1 is the value the shorter constructors pass for the device and driver ids when none is
        /// known.
        /// </summary>
        private int _deviceId = -1;
        private int _driverId = -1;
        private JobAddress _address;
        /// <summary>
        /// DateTime.MinValue is the value the shorter constructors pass when no start date is
        /// given.
        /// </summary>
        private DateTime _startDate = DateTime.MinValue;
        private string _shortDesc = String.Empty;
        private string _longDesc = String.Empty;
        private bool _deleted = false;
        private int _index = 0;
        private bool _toSign = false;
        private string _planningCustomerId = String.Empty;
        /// <summary>
        /// Each planning id is -1 when a shorter constructor builds the job. BaseToObjectTable
        /// stores the trailer id last, at position 34.
        /// </summary>
        private int _planningDriverId = -1;
        private int _planningVehicleId = -1;
        private int _planningTrailerId = -1;

        /// <summary>
        /// LoadData fills these values from the subclass parsers and GetGoods. They keep these
        /// empty defaults while Content is empty or when LoadData has not run.
        /// </summary>
        private double _totalRefund = 0;
        private double[] _detailsRefund = new double[0];
        private PaymentList _paymentList = new PaymentList();
        private bool _isThereAdr = false;
        private GoodList _goods = new GoodList();

        /// <summary>
        /// Lazy caches for XmlContent and WelrodexAddOnXmlNode. The Content setter clears both, so
        /// the next read parses the current text.
        /// </summary>
        private XmlDocument _xmlDoc = null;
        private XmlNode _welrodexAddonXmlNode = null;

        /// <summary>
        /// Leaves every field at its initializer value and does not call LoadData. The refund,
        /// payment, ADR and goods fields therefore stay at their defaults.
        /// </summary>
        public JobBase()
        { }

        public JobBase(string type, string name, string description, bool showPanelDone, PhaseList phases)
            : this(-1, type, name, description, showPanelDone,
                TimeZoneHelper.TimeZoneHelper.DateTimeNow(), StatusCode.Todo, TimeZoneHelper.TimeZoneHelper.DateTimeNow(),
                null, phases, false, false, false, false, false, String.Empty, false, String.Empty, String.Empty, String.Empty,
                -1, -1, null, DateTime.MinValue, String.Empty, String.Empty, 
                false, 0, false,
                string.Empty, -1, -1, -1)
        { }

        /// <summary>
        /// JobBase ctor for unplanned jobs.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="name"></param>
        /// <param name="phases"></param>
        /// <param name="executed"></param>
        /// <param name="cancelled"></param>
        /// <param name="anomaly"></param>
        /// <param name="aborted"></param>
        /// <param name="driverId"></param>
        [Obsolete("JobBase(string type, string name, PhaseList phases, bool executed, bool cancelled, bool anomaly, bool aborted, int driverId) ctor is obsolete. Use JobBase(string type, string name, PhaseList phases, string status, DateTime statusDate, bool executed, bool cancelled, bool anomaly, bool aborted, int driverId) instead.", true)]
        public JobBase(string type, string name, PhaseList phases, bool executed, bool cancelled, bool anomaly, bool aborted, int driverId)
        { }

        /// <summary>
        /// JobBase ctor for unplanned jobs.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="name"></param>
        /// <param name="phases"></param>
        /// <param name="status"></param>
        /// <param name="statusDate"></param>
        /// <param name="executed"></param>
        /// <param name="cancelled"></param>
        /// <param name="anomaly"></param>
        /// <param name="aborted"></param>
        /// <param name="driverId"></param>
        public JobBase(string type, string name, PhaseList phases, string status, DateTime statusDate,
            bool executed, bool cancelled, bool anomaly, bool aborted, int driverId)
            : this(-1, type, name, String.Empty, false,
                TimeZoneHelper.TimeZoneHelper.DateTimeNow(), ToStatusCode(status), statusDate,
                null, phases, executed, cancelled, anomaly, aborted, false, String.Empty, false, String.Empty, String.Empty, String.Empty,
                -1, driverId, null, DateTime.MinValue, String.Empty, String.Empty, 
                false, 0, false,
                string.Empty, -1, -1, -1)
        { }

        /// <summary>
        /// Obsolete with error set to true, so any call is a compile-time error. Its body assigns
        /// no field.
        /// </summary>
        [Obsolete("JobBase(int id, string type, string name, string description, bool showPanelDone, DateTime date, StatusCode status, DateTime statusDate, PhaseBase currentPhase, PhaseList phases, bool executed, bool cancelled, bool anomaly, bool aborted, string information, bool isPartial, string category, bool isPlanned, string customerId, string content, string devRef, int deviceId, int driverId, JobAddress address, DateTime startDate, string shortDesc, string longDesc, bool deleted, int index, bool toSign, string planningCustomerId, int planningDriverId, int planningVehicleId) is obsolete. Use JobBase(int id, string type, string name, string description, bool showPanelDone, DateTime date, StatusCode status, DateTime statusDate, PhaseBase currentPhase, PhaseList phases, bool executed, bool cancelled, bool anomaly, bool aborted, bool isPartial, string category, bool isPlanned, string customerId, string content, string devRef, int deviceId, int driverId, JobAddress address, DateTime startDate, string shortDesc, string longDesc, bool deleted, int index, bool toSign, string planningCustomerId, int planningDriverId, int planningVehicleId) instead.", true)]
        public JobBase(int id, string type, string name, string description, bool showPanelDone, DateTime date, StatusCode status, DateTime statusDate,
            PhaseBase currentPhase, PhaseList phases,
            bool executed, bool cancelled, bool anomaly, bool aborted, string information, bool isPartial, string category, bool isPlanned,
            string customerId, string content, string devRef, int deviceId, int driverId, JobAddress address, DateTime startDate, 
            string shortDesc, string longDesc, bool deleted, int index, bool toSign,
            string planningCustomerId, int planningDriverId, int planningVehicleId)
        { }

        /// <summary>
        /// Also obsolete at error level; it differs from the full constructor only by the missing
        /// trailer id. Its empty body would leave every field at its initializer.
        /// </summary>
        [Obsolete("JobBase(int id, string type, string name, string description, bool showPanelDone, DateTime date, StatusCode status, DateTime statusDate, PhaseBase currentPhase, PhaseList phases, bool executed, bool cancelled, bool anomaly, bool aborted, bool isPartial, string category, bool isPlanned, string customerId, string content, string devRef, int deviceId, int driverId, JobAddress address, DateTime startDate, string shortDesc, string longDesc, bool deleted, int index, bool toSign, string planningCustomerId, int planningDriverId, int planningVehicleId) is obsolete. Use JobBase(int id, string type, string name, string description, bool showPanelDone, DateTime date, StatusCode status, DateTime statusDate, PhaseBase currentPhase, PhaseList phases, bool executed, bool cancelled, bool anomaly, bool aborted, bool isPartial, string category, bool isPlanned, string customerId, string content, string devRef, int deviceId, int driverId, JobAddress address, DateTime startDate, string shortDesc, string longDesc, bool deleted, int index, bool toSign, string planningCustomerId, int planningDriverId, int planningVehicleId, int planningTrailerId) instead.", true)]
        public JobBase(int id, string type, string name, string description, bool showPanelDone, DateTime date, StatusCode status, DateTime statusDate,
            PhaseBase currentPhase, PhaseList phases,
            bool executed, bool cancelled, bool anomaly, bool aborted, bool isPartial, string category, bool isPlanned,
            string customerId, string content, string devRef, int deviceId, int driverId, JobAddress address, DateTime startDate,
            string shortDesc, string longDesc, bool deleted, int index, bool toSign,
            string planningCustomerId, int planningDriverId, int planningVehicleId)
        { }
        /// <summary>
        /// Full constructor. Every constructor that stores values chains here. Fields are stored as
        /// given, with no null checks. After the assignments it calls LoadData only when
        /// Utility.IsFullFramework() returns false. Otherwise the refund, payment, ADR and goods
        /// fields keep their defaults until Refresh runs.
        /// </summary>
        public JobBase(int id, string type, string name, string description, bool showPanelDone, DateTime date, StatusCode status, DateTime statusDate,
            PhaseBase currentPhase, PhaseList phases,
            bool executed, bool cancelled, bool anomaly, bool aborted, bool isPartial, string category, bool isPlanned,
            string customerId, string content, string devRef, int deviceId, int driverId, JobAddress address, DateTime startDate,
            string shortDesc, string longDesc, bool deleted, int index, bool toSign,
            string planningCustomerId, int planningDriverId, int planningVehicleId, int planningTrailerId)
        {
            _id = id;
            _type = type;
            _name = name;
            _description = description;
            _showPanelDone = showPanelDone;
            _date = date;
            _status = status;
            _statusDate = statusDate;
            _currentPhase = currentPhase;
            _phases = phases;
            _executed = executed;
            _cancelled = cancelled;
            _anomaly = anomaly;
            _aborted = aborted;
            _isPartial = isPartial;
            _category = category;
            _isPlanned = isPlanned;
            _customerId = customerId;
            // Written to the field rather than through the Content setter. The XML caches are
            // still null at this point, so they need no reset.
            _content_ONLY_TO_SET_IN_CTOR = content;
            _devRef = devRef;
            _deviceId = deviceId;
            _driverId = driverId;
            _address = address;
            _startDate = startDate;
            _shortDesc = shortDesc;
            _longDesc = longDesc;
            _deleted = deleted;
            _index = index;
            _toSign = toSign;
            _planningCustomerId = planningCustomerId;
            _planningDriverId = planningDriverId;
            _planningVehicleId = planningVehicleId;
            _planningTrailerId = planningTrailerId;

            // Si ce code est executé en mode Xamarin
            // on peut charger les donnees custom
            if( ! Utility.IsFullFramework() )
            {
                // Must follow every assignment above, because GetGoods reads IsPlanned and Content
                // through ActionNode. The abstract overrides called from here run before any
                // derived constructor body. They can rely only on the base fields and on derived
                // field initializers.
                LoadData();
            }
        }

        /// <summary>
        /// Does nothing while Content is empty, so jobs built without content keep the field
        /// defaults. Otherwise it stores the subclass results for the total refund, the refund
        /// details, payments and ADR, and parses the goods. LoadCustomData runs last, so the
        /// subclass can use the base values already set.
        /// </summary>
        private void LoadData()
        {
            if( this.Content != String.Empty )
            {
                _totalRefund = GetTotalRefund();
                _detailsRefund = GetDetailsRefund();
                _paymentList = GetPaymentList();
                _isThereAdr = IsThereADRInfo();
                _goods = GetGoods();

                this.LoadCustomData();
            }
        }

        /// <summary>
        /// Called only at the end of LoadData, and only when Content is non-empty.
        /// </summary>
        protected abstract void LoadCustomData();

        /// <summary>
        /// Receives the formatted text from ManageError, and only when Utility.IsFullFramework()
        /// returns true.
        /// </summary>
        protected abstract void LogFullFramework(String error);

        public int Id
        {
            get { return _id; }
        }
        public string Type
        {
            get { return _type; }
        }
        public string Name
        {
            get { return _name; }
        }
        public string Description
        {
            get { return _description; }
        }
        public bool ShowPanelDone
        {
            get { return _showPanelDone; }
        }
        public DateTime Date
        {
            get { return _date; }
        }
        /// <summary>
        /// The constructor sets it, and afterwards only ChangeStatus changes it, either directly or
        /// through SetProblem.
        /// </summary>
        public StatusCode Status
        {
            get { return _status; }
        }
        public DateTime StatusDate
        {
            get { return _statusDate; }
        }
        public PhaseBase CurrentPhase
        {
            get { return _currentPhase; }
        }
        public PhaseList Phases
        {
            get { return _phases; }
        }
        public bool Executed
        {
            get { return _executed; }
        }
        public bool Cancelled
        {
            get { return _cancelled; }
        }
        public bool Anomaly
        {
            get { return _anomaly; }
        }
        public bool Aborted
        {
            get { return _aborted; }
        }
        [Obsolete("Information is obsolete. Information about a job are managed via JobInfo", true)]
        public string Information
        {
            get { throw new NotSupportedException(); }
        }
        public bool IsPartial
        {
            get { return _isPartial; }
        }
        public string Category
        {
            get { return _category; }
        }
        public bool IsPlanned
        {
            get { return _isPlanned; }
        }
        /// <summary>
        /// Follows the chain from the current phase to its CurrentFromTo and then to that FromTo's
        /// From point. It requires a current phase whose CurrentFromTo is set.
        /// </summary>
        public CompactPositionManager.PositionMgr.PositionState CurrentGpsState
        {
            get { return _currentPhase.CurrentFromTo.From.GpsState; }
        }
        public string CustomerId
        {
            get { return _customerId; }
            set { _customerId = value; }
        }
        /// <summary>
        /// The setter is protected, so outside code replaces the content through SetContent,
        /// UpdateWelrodexAddOnContent or Refresh.
        /// </summary>
        public string Content
        {
            get
            {
                return _content_ONLY_TO_SET_IN_CTOR;
            }
            // Resetting both cached XML fields forces XmlContent and WelrodexAddOnXmlNode to parse
            // the new text on next access. Without this they would keep returning the old
            // document.
            protected set
            {
                _content_ONLY_TO_SET_IN_CTOR = value;
                // on est oblige de resetter le document car il n'est pas regenere
                // sinon le document reste avec l'ancienne valeur (sinon trop utile)
                _xmlDoc = null;
                _welrodexAddonXmlNode = null;
            }
        }
        public string DevRef
        {
            get { return _devRef; }
            set { _devRef = value; }
        }
        public int DeviceId
        {
            get { return _deviceId; }
        }
        public int DriverId
        {
            get { return _driverId; }
            set { _driverId = value; }
        }
        public JobAddress Address
        {
            get { return _address; }
            set { _address = value; }
        }
        public DateTime StartDate
        {
            get { return _startDate; }
        }
        public string ShortDesc
        {
            get { return _shortDesc; }
        }
        public string LongDesc
        {
            get { return _longDesc; }
        }
        public bool Deleted
        {
            get { return _deleted; }
        }
        public int Index
        {
            get { return _index; }
        }
        public bool ToSign
        {
            // True when either the stored flag or the subclass rule IsToSign says so. The flag is
            // set by the constructor, Refresh or SetToSign. Because || short-circuits, IsToSign
            // runs only when the stored flag is false.
            get { return _toSign || this.IsToSign(); }
        }
        public string PlanningCustomerId
        {
            get { return _planningCustomerId; }
        }
        public int PlanningDriverId
        {
            get { return _planningDriverId; }
        }
        public int PlanningVehicleId
        {
            get { return _planningVehicleId; }
        }
        public int PlanningTrailerId
        {
            get { return _planningTrailerId; }
        }

        /// <summary>
        /// Value cached by LoadData. It stays 0 when Content is empty or LoadData has not run.
        /// </summary>
        public double TotalRefund
        {
            get { return _totalRefund; }
        }
        /// <summary>
        /// Calls the subclass parser on every read instead of returning _detailsRefund, so the
        /// result follows the current Content.
        /// </summary>
        public double[] DetailsRefund
        {
            get
            {
                return this.GetDetailsRefund();
            }
        }
        public PaymentList PaymentList
        {
            get { return _paymentList; }
        }
        /// <summary>
        /// Derived from the cached total, so any total of 0 or below gives false. For example, a
        /// job with empty Content has a total of 0 and reports no refund.
        /// </summary>
        public bool IsThereRefund
        {
            get { return _totalRefund > 0; }
        }
        public bool IsThereAdr
        {
            get { return _isThereAdr; }
        }

        /// <summary>
        /// The attribute only warns, so existing callers still compile. The result comes straight
        /// from PackagingList.GetPackagingCharge with the same arguments.
        /// </summary>
        [Obsolete("You should use PackagingList.GetPackagingCharge instead.", false)]
        public double GetPackagingAmount(IEnumerable<Packaging> packagingList, Dictionary<string, double> packagingPrices)
        {
            return PackagingList.GetPackagingCharge(packagingList, packagingPrices);
        }

        /// <summary>
        /// Parses Content on the first read and keeps the document until the Content setter clears
        /// it. Repeated reads return the same XmlDocument instance, so edits made to it are visible
        /// to later readers until Content changes.
        /// </summary>
        public XmlDocument XmlContent
        {
            get
            {
                if (_xmlDoc == null)
                {
                    _xmlDoc = XmlHelper.LoadXmlString(this.Content);
                }

                return _xmlDoc;
            }
        }

        /// <summary>
        /// For a planned job, selects the add-on element from XmlContent. For an unplanned job, it
        /// uses the document element of XmlHelper.LoadXmlString(string.Empty) and does not read
        /// Content at all. The result is cached and cleared together with XmlContent.
        /// </summary>
        public XmlNode WelrodexAddOnXmlNode
        {
            get
            {
                if (_welrodexAddonXmlNode == null)
                {
                    _welrodexAddonXmlNode = (this.IsPlanned) ?
                                           XmlHelper.SelectSingleNode(this.XmlContent, _welrodexAddOnKey) :
                                           XmlHelper.LoadXmlString(string.Empty).DocumentElement;
                }

                return _welrodexAddonXmlNode;
            }
        }

        public FromTo FirstFromTo
        {
            get { return Phases.FirstFromTo; }
        }
        public FromTo LastFromTo
        {
            get { return Phases.LastFromTo; }
        }
        public PhaseBase LastPhase
        {
            get { return _phases.LastPhase; }
        }

        public string InstructionText
        {
            get { return GetInstructionText(); }
        }

        public string ContentText
        {
            get { return GetContentText(); }
        }

        public string AddressText
        {
            get { return GetAddressText(); }
        }
        public string SenderText
        {
            get { return GetSenderText(); }
        }

        public bool NeedScan
        {
            get { return this.IsScanNeeded(); }
        }

        public CompactJobManager.ScanList NeededScanCode
        {
            get { return this.GetNeededScanCode().Clone(); }
        }

        public bool NeedGood
        {
            get { return this.IsGoodNeeded(); }
        }

        public GoodList NeededGoods
        {
            get { return this.Goods; }
        }

        /// <summary>
        /// Matches only strings made entirely of digits, so signs, spaces and decimal points fall
        /// back to -1. A digit string larger than Int32.MaxValue still matches, and Convert.ToInt32
        /// then throws OverflowException.
        /// </summary>
        private static Regex _neededScanCountRe = new Regex(@"^\d+$");
        /// <summary>
        /// Reads the NEEDED_SCAN_COUNT text from the add-on node on every access. For example, "5"
        /// gives 5, while "" or "5a" gives -1. It is virtual so a subclass can read the count
        /// another way.
        /// </summary>
        public virtual int NeededScanCount
        {
            get
            {
                int retVal = -1;
                string neededScanCountText = XmlHelper.SelectSingleNodeText(this.WelrodexAddOnXmlNode, "NEEDED_SCAN_COUNT", false);

                if (_neededScanCountRe.IsMatch(neededScanCountText))
                {
                    retVal = Convert.ToInt32(neededScanCountText);
                }

                return retVal;
            }
        }

        public string ExecutionSummary
        {
            get { return this.GetExecutionSummary(); }
        }

        public string OpeningHours
        {
            get { return this.GetOpeningHours(); }
        }

        public string InstructionTextAtStartDrivePhase
        {
            get { return this.GetInstructionTextAtStartDrivePhase(); }
        }
        public string InstructionTextAtStartWaitPhase
        {
            get { return this.GetInstructionTextAtStartWaitPhase(); }
        }
        public string InstructionTextAtStartActivityPhase
        {
            get { return this.GetInstructionTextAtStartActivityPhase(); }
        }

        /// <summary>
        /// Built once from PackagingRequirements as a map from code to unit price, then returned
        /// from the cache on later reads.
        /// </summary>
        public Dictionary<string, double> PackagingPrices
        {
            get
            {
                if (_packagingPrices == null)
                {
                    _packagingPrices = new Dictionary<string, double>();
                    foreach (PackagingRequirement pr in this.PackagingRequirements)
                    {
                        // Assigning through the indexer means a repeated code replaces the earlier
                        // price instead of throwing as Add would. For example, A at 1.5 followed
                        // by A at 2.0 leaves A at 2.0.
                        _packagingPrices[pr.Code] = pr.UnitPrice;
                    }
                }

                return _packagingPrices;
            }
        }

        public GoodList Goods
        {
            get { return _goods; }
        }

        /// <summary>
        /// Source node for GetGoods. For a planned job it is the ACTION element of the parsed
        /// content. For an unplanned job it is an ACTION element appended to a new empty document.
        /// It is virtual so a subclass can point elsewhere.
        /// </summary>
        protected virtual XmlNode ActionNode
        {
            get
            {
                XmlNode actionNode = null;

                if (this.IsPlanned)
                {
                    actionNode = XmlHelper.SelectSingleNode(this.XmlContent, "ACTION", true);
                }
                else
                {
                    // A new document is built on every read for unplanned jobs. Nothing appended
                    // under the returned node persists, and nothing from Content is used.
                    XmlDocument updatedXmlDoc = new XmlDocument();
                    actionNode = XmlHelper.AppendChild(updatedXmlDoc, "ACTION");
                }

                return actionNode;
            }
        }


        /// <summary>
        /// Rafraichit le contenu modifiable du Job courant a partir des valeurs contenues dans le job mis a jour
        ///  - Type
        ///  - Name
        ///  - Description
        ///  - ShowPanelDone
        ///  - Category
        ///  - CustomerId
        ///  - DevRef
        ///  - DeviceId
        ///  - DriverId
        ///  - Address
        ///  - StartDate
        ///  - ShortDesc
        ///  - LongDesc
        ///  - StartDate
        ///  - Index
        ///  - ToSign
        ///  - PlanningCustomerId
        ///  - PlanningDriverId
        ///  - PlanningVehicleId
        ///  - PlanningTrailerId
        ///  - Content
        /// </summary>
        /// <param name="updatedJob"></param>
        public void Refresh(JobBase updatedJob)
        {
            // Copies only the listed fields from the other job. Id, date, status, status date,
            // phases, current phase, isPlanned, deleted and the outcome flags are kept from this
            // job, so progress survives a refresh. Content is assigned last through the setter, so
            // the XML caches are dropped before LoadData parses the new text. The updated job must
            // be non-null.
            _type = updatedJob._type;
            _name = updatedJob._name;
            _description = updatedJob._description;
            _showPanelDone = updatedJob._showPanelDone;
            _category = updatedJob._category;
            _customerId = updatedJob._customerId;
            _devRef = updatedJob._devRef;
            _deviceId = updatedJob._deviceId;
            _driverId = updatedJob._driverId;
            _address = updatedJob._address;
            _startDate = updatedJob._startDate;
            _shortDesc = updatedJob._shortDesc;
            _longDesc = updatedJob._longDesc;
            _index = updatedJob._index;
            _toSign = updatedJob._toSign;
            _planningCustomerId = updatedJob._planningCustomerId;
            _planningDriverId = updatedJob._planningDriverId;
            _planningVehicleId = updatedJob._planningVehicleId;
            _planningTrailerId = updatedJob._planningTrailerId;
            // Mais aussi Content
            this.Content = updatedJob._content_ONLY_TO_SET_IN_CTOR;
            // on recharge les datas
            this.LoadData();
        }

        protected virtual void CustomRefresh()
        {}
        
        /// <summary>
        /// Does nothing when the status is unchanged, so the status date records only real
        /// transitions. Moving to Done also sets the executed flag, but leaving Done does not clear
        /// it.
        /// </summary>
        internal void ChangeStatus( StatusCode statusCode )
        {
            if (Status != statusCode)
            {
                _status = statusCode;

                if (Status == StatusCode.Done)
                {
                    _executed = true;
                }

                // Uses the TimeZoneHelper clock, the same source as the field initializers.
                _statusDate = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
            }
        }

        internal void Abort( string code, string description )
        {
            this.SetProblem(code, description, true );
        }

        internal void Cancel( string code, string description )
        {
            this.SetProblem(code, description, false );
        }
        private void SetProblem( string code, string description, bool abort )
        {
            // Requires a current phase. The phase records the code and description before any job
            // flag changes.
            CurrentPhase.SetProblem(code, description);

            _executed = ! abort; // on veut _executed = false et _cancelled = false si abort = true
            _cancelled = ! abort;
            _anomaly = false;
            if (abort)
                _aborted = true;
            _isPartial = false;

            // Goes through ChangeStatus. A cancel on a job already Done therefore keeps its old
            // status date.
            this.ChangeStatus(abort ? StatusCode.Todo : StatusCode.Done);
        }

        /// <summary>
        /// Unlike the three-argument overload, this overload only records the problem on the
        /// current phase. It changes no job flag or status.
        /// </summary>
        private void SetProblem(string code, string description)
        {
            CurrentPhase.SetProblem(code, description);
        }

        /// <summary>
        /// Marks an anomaly on the current phase without touching the status. Executed and
        /// cancelled both take the given value, and executed false also sets aborted. For example,
        /// executed true gives executed, cancelled and anomaly true and leaves aborted unchanged.
        /// </summary>
        internal void SetAnomaly( string code, string description, bool executed )
        {
            CurrentPhase.SetAnomaly(code, description);

            _executed = executed;
            _cancelled = executed;
            _anomaly = true;
            if( ! executed )
                _aborted = true;

            _isPartial = false;
        }

        /// <summary>
        /// Records the code, parcel count and description on the current phase. It sets executed,
        /// anomaly and partial true and cancelled false. Status and aborted keep their values.
        /// </summary>
        internal void SetPartial( string code, int nbParcel, string description )
        {
            CurrentPhase.SetPartial(code, nbParcel, description);

            _executed = true;
            _cancelled = false;
            _anomaly = true;
            _isPartial = true;
        }

        /// <summary>
        /// Resets the four outcome flags and every phase, then drops the current phase. A phase
        /// must be set again before Start and the other forwarding calls act. Aborted, status and
        /// status date are left unchanged.
        /// </summary>
        public void Clear()
        {
            _executed = false;
            _cancelled = false;
            _anomaly = false;
            _isPartial = false;

            foreach( PhaseBase phase in _phases )
            {
                phase.Reset();
            }

            _currentPhase = null;
        }

        /// <summary>
        /// Either returns true or throws: a null phase raises ApplicationException. The phase is
        /// not checked against Phases.
        /// </summary>
        internal bool SetCurrentPhase( PhaseBase phase )
        {
            if( phase != null )
            {
                _currentPhase = phase;
                return true;
            }
            else
                throw new ApplicationException("JobBase - SetCurrentPhase() : provided phase is null");
        }

        /// <summary>
        /// Starts the current phase with an initial time of 0 by delegating to the overload below.
        /// </summary>
        internal bool Start( MomentInfo momentInfo )
        {
            return this.Start(0, momentInfo);
        }
        /// <summary>
        /// Forwards the initial time and moment to the current phase. It returns false without a
        /// current phase; otherwise it returns true whatever the phase does.
        /// </summary>
        internal bool Start( uint initialTime, MomentInfo momentInfo ) // UTC
        {
            if( _currentPhase != null )
            {
                _currentPhase.Start(initialTime, momentInfo);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true after restarting the current phase, or false when there is none.
        /// </summary>
        internal bool Restart(MomentInfo momentInfo)
        {
            if (_currentPhase != null)
            {
                _currentPhase.Restart(momentInfo);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike Start, returns the phase's own result. It returns false without a current phase.
        /// </summary>
        internal bool Recover( DateTime closeTime, MomentInfo momentInfo ) // UTC
        {
            bool worked = false;

            if( _currentPhase != null )
            {
                worked = _currentPhase.Recover(closeTime, momentInfo);
            }

            return worked;
        }

        /// <summary>
        /// Unlike the other forwarding methods, a missing current phase is an error here: it throws
        /// ApplicationException instead of returning false.
        /// </summary>
        internal bool AffectFromToListAndStartCurrentJob( FromToList fromToList, MomentInfo momentInfo ) // UTC
        {
            bool worked = false;

            if( _currentPhase != null )
            {
                worked = _currentPhase.AffectFromToListAndStart(fromToList, momentInfo);
            }
            else
            {
                throw new ApplicationException("AffectFromToListAndStartCurrentJob ERROR : _currentPhase is null");
            }

            return worked;
        }

        /// <summary>
        /// Returns the current phase's own split result, or false when no phase is current.
        /// </summary>
        internal bool SplitFromTo( MomentInfo momentInfo ) // UTC
        {
            bool worked = false;

            if( _currentPhase != null )
            {
                worked = _currentPhase.SplitFromTo(momentInfo);
            }

            return worked;
        }

        /// <summary>
        /// Passes the suspension length in seconds to the current phase and returns its result, or
        /// false without one.
        /// </summary>
        internal bool Suspend( uint seconds, MomentInfo momentInfo ) // UTC
        {
            if( _currentPhase != null )
            {
                return _currentPhase.Suspend(seconds, momentInfo);
            }
            else
                return false;
        }

        /// <summary>
        /// Moves to the next phase with an initial time of 0.
        /// </summary>
        internal bool SetNextPhase( string type, MomentInfo momentInfo ) // UTC
        {
            return this.SetNextPhase( type, 0, momentInfo );
        }

        /// <summary>
        /// Looks up the target phase first. GetPhase throws JobMgrException for an unknown type, so
        /// the phase is non-null whenever the method gets past that call. It then requires a
        /// current phase whose Finish succeeds before the target becomes current. If Finish returns
        /// false, the current phase stays and false is returned. The new phase is not started here.
        /// </summary>
        internal bool SetNextPhase(string type, uint initialTime, MomentInfo momentInfo ) // UTC
        {
            PhaseBase phase = this.GetPhase(type);

            if( phase != null && _currentPhase.Finish(initialTime, momentInfo) )
            {
                _currentPhase = phase;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Never returns null. When Phases has no phase of the requested type, it throws
        /// JobMgrException with the quoted type and the logger's stack text.
        /// </summary>
        internal PhaseBase GetPhase( string type )
        {
            PhaseBase phase = this.Phases.GetPhase(type);

            if( phase == null )
            {
                string error = "Error CONFIG JobMgr : JobBase => GetPhase : no phase of type : '" + type + "'";
                string stack = CompactLogManager.Logger.GetStackInfo();
                throw new JobMgrException(error + "\r\n\r\nSTACK:\r\n" + stack);
            }

            return phase;
        }

        /// <summary>
        /// Finishes the current phase with an initial time of 0.
        /// </summary>
        internal bool Finish( MomentInfo momentInfo ) // UTC
        {
            return this.Finish(0, momentInfo);
        }
        /// <summary>
        /// Returns false without a current phase; otherwise it returns the phase's Finish result.
        /// The phase stays current after it finishes.
        /// </summary>
        internal bool Finish(uint initialTime, MomentInfo momentInfo) // UTC
        {
            return (_currentPhase != null && _currentPhase.Finish(initialTime, momentInfo));
        }

        /// <summary>
        /// Flattens the FromTos of every phase into a new list, in phase order and then FromTo
        /// order. For example, phases with 2 and 3 FromTos give 5 entries, the first phase's pair
        /// first.
        /// </summary>
        internal FromToList GetFromTos()
        {
            FromToList fromTos = new FromToList();

            foreach (PhaseBase phase in _phases)
            {
                foreach( FromTo ft in phase.FromTos )
                {
                    fromTos.Add(ft);
                }
            }

            return fromTos;
        }

        /// <summary>
        /// Returns new DateTime(), which equals DateTime.MinValue, when Phases holds no phase.
        /// </summary>
        internal DateTime GetFirstFrom()
        {
            foreach (PhaseBase phase in _phases)
            {
                if (phase.FromTos.Count > 0)
                {
                    return phase.FromTos[0].From.Date;
                }
                else
                {
                    return _currentPhase.CurrentFromTo.From.Date;
                }
            }

            return new DateTime();
        }

        internal void SetId(int id)
        {
            _id = id;
        }
        internal void SetDate(DateTime date)
        {
            _date = date;
        }
        internal void SetCategory(string category)
        {
            _category = category;
        }

        [Obsolete("SetInformation(string information) is obsolete. Information about a job are managed via JobInfo.", true)]
        public void SetInformation(string information)
        {
            throw new NotSupportedException();
        }

        public string StatusToString()
        {
            return StatusCodeToString(this.Status);
        }

        /// <summary>
        /// Maps each member to its upper-case name. Any other value cast to StatusCode, for example
        /// 5, throws ApplicationException.
        /// </summary>
        public static string StatusCodeToString( StatusCode status )
        {
            string retVal = String.Empty;

            switch (status)
            {
                case StatusCode.Todo:
                    retVal = "TODO";
                    break;
                case StatusCode.Current:
                    retVal = "CURRENT";
                    break;
                case StatusCode.Waiting:
                    retVal = "WAITING";
                    break;
                case StatusCode.Done:
                    retVal = "DONE";
                    break;
                default:
                    throw new ApplicationException("The provided StatusCode '" + status.ToString() + "' is not yet managed");
            }

            return retVal;
        }

        public static StatusCode ToStatusCode(string statusStr)
        {
            StatusCode retVal = StatusCode.Todo;

            switch (statusStr)
            {
                case "TODO":
                    retVal = StatusCode.Todo;
                    break;
                case "CURRENT":
                    retVal = StatusCode.Current;
                    break;
                case "WAITING":
                    retVal = StatusCode.Waiting;
                    break;
                case "DONE":
                    retVal = StatusCode.Done;
                    break;
                default :
                    throw new ApplicationException("The provided string '" + statusStr + "' doesn't correspond to any existing StatusCode");
            }

            return retVal;
        }

        #region Abstracts methods of the JobBase Framework

        public abstract bool TypeIsLinkedTo(string type);

        protected abstract string GetInstructionText();

        protected abstract string GetContentText();

        protected abstract string GetAddressText();

        protected abstract string GetSenderText();

        protected abstract string GetExecutionSummary();

        protected abstract string GetOpeningHours();

        protected abstract string GetInstructionTextAtStartDrivePhase();
        protected abstract string GetInstructionTextAtStartWaitPhase();
        protected abstract string GetInstructionTextAtStartActivityPhase();

        protected abstract bool IsToSign();

        protected abstract bool IsScanNeeded();

        protected abstract ScanList GetNeededScanCode();
        
        protected abstract double[] GetDetailsRefund();

        protected abstract double GetTotalRefund();
        
        protected abstract PaymentList GetPaymentList();

        protected abstract bool IsThereADRInfo();

        /// <summary>
        /// Returns the updated WELRODEX_ADD_ON content depending on the given parameters.
        /// 
        /// Initial xml content for a planned job typically doesn't containt any WELRODEX_ADD_ON node.
        /// In that case this method has to add the node and the needed inner info.
        /// This information can be found in the given parameters.
        /// 
        /// Typically the method can expect the following content for parameters :
        ///  - parameters[0] = Password of the admin user (typically driver's device)
        ///  - parameters[1] = ExecutionStatus
        ///  - parameters[2] = Barcodes (List of scans)
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        protected abstract string GetUpdatedWelrodexAddOnContent(object[] parameters);
        
        /// <summary>
        /// Indique le type de la phase qui permet de comptabiliser le trajet du point de depart au point d'arrivee.
        /// </summary>
        /// <returns></returns>
        public abstract string GetDrivingPhaseTypeStr();

        /// <summary>
        /// Indique le type de la phase concernant un ou plusieurs points de pause (position predefinie) sur le trajet 
        /// ou le conducteur n'execute pas l'action sur laquelle il avait ete planifie.
        /// </summary>
        /// <returns></returns>
        public abstract string GetWaitingPhaseTypeStr();

        /// <summary>
        /// Indique le type de la phase d'action (phase comptabilisant le temps de travail).
        /// </summary>
        /// <returns></returns>
        public abstract string GetActivityPhaseTypeStr();

        public abstract bool HasActivityPhase();

        /// <summary>
        /// Takes the same parameters as the constructor that parses status text, so an override can
        /// pass them straight through.
        /// </summary>
        public abstract JobBase CreateUnplannedJob(string type, string name, PhaseList phases, string status, DateTime statusDate,
            bool executed, bool cancelled, bool anomaly, bool aborted, int driverId);

        #endregion

        #region Packaging stuff

        private List<PackagingRequirement> _packagingRequirements = null;
        private Dictionary<string, double> _packagingPrices = null;
        /// <summary>
        /// Parses every packaging_requirements/requirement under the add-on node on the first read
        /// and caches the list in document order. Each requirement gets its code text, a balance
        /// read with Convert.ToInt32, and a unit price read with Utility.ConvertToDouble. It also
        /// gets the barcodes listed under to_load and to_unload. It is virtual so a subclass can
        /// supply another source.
        /// </summary>
        public virtual IEnumerable<PackagingRequirement> PackagingRequirements
        {
            get
            {
                if (_packagingRequirements == null)
                {
                    _packagingRequirements = new List<PackagingRequirement>();

                    // The XPath is relative, so only requirement elements under a
                    // packaging_requirements child of the add-on node are found.
                    XmlNodeList reqNodeList = this.WelrodexAddOnXmlNode.SelectNodes("packaging_requirements/requirement");
                    foreach (XmlNode reqNode in reqNodeList)
                    {
                        string code = XmlHelper.SelectSingleNodeText(reqNode, "code");
                        XmlHelper.ConvertSingleNodeText<int>(reqNode, "balance", new Converter<string, int>(Convert.ToInt32), out int balance);
                        XmlHelper.ConvertSingleNodeText<double>(reqNode, "unit_price", new Converter<string, double>(Utility.ConvertToDouble), out double unitPrice);
                        PackagingRequirement pr = new PackagingRequirement();
                        pr.Balance = balance;
                        pr.Code = code;
                        pr.UnitPrice = unitPrice;

                        XmlNodeList barcodesToLoadNodeList = reqNode.SelectNodes("to_load/barcode");
                        foreach (XmlNode barcodeNode in barcodesToLoadNodeList)
                        {
                            pr.BarcodesToLoad.Add(barcodeNode.InnerText);
                        }
                        XmlNodeList barcodesToUnloadNodeList = reqNode.SelectNodes("to_unload/barcode");
                        foreach (XmlNode barcodeNode in barcodesToUnloadNodeList)
                        {
                            pr.BarcodesToUnload.Add(barcodeNode.InnerText);
                        }

                        _packagingRequirements.Add(pr);
                    }
                }

                return _packagingRequirements;
            }
        }



        #endregion Packaging stuff

        #region Goods stuff

        /// <summary>
        /// Reports whether the goods list cached by LoadData is non-empty. NeedGood exposes the
        /// result.
        /// </summary>
        protected bool IsGoodNeeded()
        {
            return this.Goods.Count > 0;
        }

        /// <summary>
        /// Walks ACTION, SHIPMENTS, SHIPMENT, GOODS and GOOD, and skips any shipment that has no
        /// GOODS node. Any exception goes to ManageError, and the goods gathered up to that point
        /// are returned. A parse error partway through therefore yields a partial list rather than
        /// an exception.
        /// </summary>
        private GoodList GetGoods()
        {
            GoodList goodList = new GoodList();
            try
            {
                XmlNode shipmentsNode = XmlHelper.SelectSingleNode(this.ActionNode, "SHIPMENTS", false);
                if (shipmentsNode != null)
                {
                    XmlNodeList shipmentsNodeList =  XmlHelper.SelectNodeList(shipmentsNode, "SHIPMENT");
                    foreach (XmlNode shipmentNode in shipmentsNodeList)
                    {
                        XmlNode goodsNode = XmlHelper.SelectSingleNode(shipmentNode, "GOODS", false);
                        if (goodsNode!=null)
                        {
                            XmlNodeList goodsNodeList = XmlHelper.SelectNodeList(goodsNode, "GOOD");
                            foreach (XmlNode goodNode in goodsNodeList)
                            {
                                XmlHelper.SelectSingleNodeText(goodNode, "QUANTITY", false);
                                // Starts at 0 and is passed by ref. It keeps 0 unless
                                // ConvertOptionalNodeText overwrites it.
                                int quantity = 0;

                                XmlHelper.ConvertOptionalNodeText<int>(goodNode, "QUANTITY", new Converter<string, int>(Convert.ToInt32), ref quantity);

                                ScanList scans = GetScanList(goodNode);

                                // Keeps a good when its quantity is above zero or it has at least
                                // one barcode. For example, quantity 0 with two barcodes is kept,
                                // and quantity 0 with none is skipped.
                                if ((quantity>0) || (scans.Count>0))
                                {
                                    string goodId = XmlHelper.SelectSingleNodeText(goodNode, "GOODID", false);
                                    string unitType = XmlHelper.SelectSingleNodeText(goodNode, "UNITTYPE", false);

                                    // The id and unit type are read only for goods that pass the
                                    // filter above.
                                    goodList.Add(goodId, quantity, unitType, scans);
                                }
                            }
                        }
                    }                    
                }                        
            }
            catch (Exception ex)
            {
                this.ManageError(ex, "GetGoods");
            }

            return goodList;
        }

        /// <summary>
        /// Collects the inner text of each BARCODE under the good's BARCODES node, in document
        /// order. A good without BARCODES yields an empty list.
        /// </summary>
        private ScanList GetScanList(XmlNode goodNode)
        {
            ScanList scanList = new ScanList();

            XmlNode barcodesNode = XmlHelper.SelectSingleNode(goodNode, "BARCODES", false);
            if (barcodesNode != null)
            {
                XmlNodeList barcodesNodeList = XmlHelper.SelectNodeList(barcodesNode, "BARCODE");
                foreach (XmlNode barcodeNode in barcodesNodeList)
                {
                    string scan = barcodeNode.InnerText;
                    // Empty BARCODE elements are dropped, so they do not count toward the goods
                    // filter in GetGoods.
                    if (scan!=string.Empty)
                    {
                        scanList.Add(scan);
                    }
                }
            }

            return scanList;
        }

        #endregion

        #region Job Info stuff
        [Obsolete("AddJobInfo(string key, string value) is obsolete. Use AddJobInfo(string key, string value, DateTime date) instead.", true)]
        public void AddJobInfo(string key, string value)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Adds the entry to the current phase, so a current phase must be set.
        /// </summary>
        public void AddJobInfo(string key, string value, DateTime date)
        {
            this.CurrentPhase.AddJobInfo(new JobInfo(key, value, date));
        }

        [Obsolete("AddJobInfoOnLastFromTo(string key, string value) is obsolete. Use AddJobInfoOnLastFromTo(string key, string value, DateTime date) instead.", true)]
        private void AddJobInfoOnLastFromTo(string key, string value)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Adds the entry to the last FromTo of the last phase in the list, which need not be the
        /// current phase.
        /// </summary>
        private void AddJobInfoOnLastFromTo(string key, string value, DateTime date)
        {
            this.LastPhase.LastFromTo.AddJobInfo(new JobInfo(key, value, date));
        }

        [Obsolete("AddUniqueJobInfo(string key, string value) is obsolete. Use AddUniqueJobInfo(string key, string value, DateTime date) instead.", true)]
        public void AddUniqueJobInfo(string key, string value)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Removes the key through Phases and then adds the new entry to the current phase. The
        /// removal must come first, or it could delete the entry just added.
        /// </summary>
        public void AddUniqueJobInfo(string key, string value, DateTime date)
        {
            this.RemoveJobInfo(key);
            this.AddJobInfo(key, value, date);
        }

        [Obsolete("AddUniqueJobInfoOnLastFromTo(string key, string value) is obsolete. Use AddUniqueJobInfoOnLastFromTo(string key, string value, DateTime date) instead.", true)]
        public void AddUniqueJobInfoOnLastFromTo(string key, string value)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Same removal through Phases first, then the entry goes to the last FromTo of the last
        /// phase.
        /// </summary>
        public void AddUniqueJobInfoOnLastFromTo(string key, string value, DateTime date)
        {
            this.RemoveJobInfo(key);
            this.AddJobInfoOnLastFromTo(key, value, date);
        }

        [Obsolete("AddUniqueJobInfoForPhase(string phaseTypeStr, string key, string value) is obsolete. Use AddUniqueJobInfoForPhase(string phaseTypeStr, string key, string value, DateTime date) instead.", true)]
        public void AddUniqueJobInfoForPhase(string phaseTypeStr, string key, string value)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Left entirely to PhaseList, which receives the phase type, key, value and date.
        /// </summary>
        public void AddUniqueJobInfoForPhase(string phaseTypeStr, string key, string value, DateTime date)
        {
            this.Phases.AddUniqueJobInfoForPhase(phaseTypeStr, key, value, date);
        }

        /// <summary>
        /// This and the queries below all delegate to the phase list, so they search the phases
        /// held in Phases.
        /// </summary>
        public void RemoveJobInfo(string key)
        {
            this.Phases.RemoveJobInfo(key);
        }

        public JobInfoList GetJobInfo(string key)
        {
            return this.Phases.GetJobInfo(key);
        }
        public JobInfoList GetJobInfo(string key, string valuePart)
        {
            return this.Phases.GetJobInfo(key, valuePart);
        }
        public JobInfoList GetJobInfo(JobInfoFilter filter)
        {
            return this.Phases.GetJobInfo(filter);
        }
        public JobInfoList GetJobInfoForPhase(string phaseTypeStr, string key)
        {
            return this.Phases.GetJobInfoForPhase(phaseTypeStr, key);
        }
        public JobInfoList GetJobInfoForPhase(string phaseTypeStr, string key, string valuePart)
        {
            return this.Phases.GetJobInfoForPhase(phaseTypeStr, key, valuePart);
        }

        public JobInfo GetLastJobInfo(string key)
        {
            return this.Phases.GetLastJobInfo(key);
        }
        public JobInfo GetLastJobInfo(string key, string valuePart)
        {
            return this.Phases.GetLastJobInfo(key, valuePart);
        }
        public JobInfo GetLastJobInfoForPhase(string phaseTypeStr, string key)
        {
            return this.Phases.GetLastJobInfoForPhase(phaseTypeStr, key);
        }
        public JobInfo GetLastJobInfoForPhase(string phaseTypeStr, string key, string valuePart)
        {
            return this.Phases.GetLastJobInfoForPhase(phaseTypeStr, key, valuePart);
        }

        public JobInfo GetUniqueJobInfo(string key)
        {
            return this.Phases.GetUniqueJobInfo(key);
        }
        public JobInfo GetUniqueJobInfo(string key, string valuePart)
        {
            return this.Phases.GetUniqueJobInfo(key, valuePart);
        }
        public JobInfo GetUniqueJobInfoForPhase(string phaseTypeStr, string key)
        {
            return this.Phases.GetUniqueJobInfoForPhase(phaseTypeStr, key);
        }
        public JobInfo GetUniqueJobInfoForPhase(string phaseTypeStr, string key, string valuePart)
        {
            return this.Phases.GetUniqueJobInfoForPhase(phaseTypeStr, key, valuePart);
        }
        #endregion

        /// <summary>
        /// Sets only the stored flag. ToSign still reports true when the subclass rule IsToSign
        /// does.
        /// </summary>
        public void SetToSign(bool toSign)
        {
            _toSign = toSign;
        }

        /// <summary>
        /// Goes through the Content setter, which drops the cached XML. LoadData is not called, so
        /// the cached refund, payment, ADR and goods values keep describing the previous text until
        /// Refresh runs.
        /// </summary>
        public void SetContent(string content)
        {
            this.Content = content;
        }


        #region IPersistentObject Members
        public abstract object[] ToObjectTable();

        public abstract object ObjectTableToObject(object[] o);

        public abstract object Clone();

        /// <summary>
        /// Builds the 35-entry positional array that BaseObjectTableToJobObjectTable reads back.
        /// Positions matter, so a new field must be appended at the end, as the trailer id is at
        /// 34. Position 13 is always null and 14 always true, which keeps the later positions
        /// fixed. The current phase, phases and address are stored as their own object tables, with
        /// null for a missing phase or address. The status is stored as its int value.
        /// </summary>
        protected object[] BaseToObjectTable()
        {
            object[] jobObjectTable = new object[]
                                      {
                                          _id,
                                          _type,
                                          _name,
                                          _description,
                                          _date,
                                          (int)_status,
                                          _statusDate,
                                          _currentPhase != null ? _currentPhase.ToObjectTable() : null,
                                          _phases.ToObjectTable(),
                                          _executed,
                                          _cancelled,
                                          _anomaly,
                                          _aborted,
                                          null,					// PLUS UTILISE _information,
                                          true,					// PLUS UTILISE _dataCollectAvailable,
                                          _isPartial,
                                          _category,
                                          _isPlanned,
                                          _showPanelDone,
                                          _address != null ? _address.ToObjectTable() : null,
                                          _customerId,
                                          this.Content,
                                          _devRef,
                                          _deviceId,
                                          _driverId,
                                          _startDate,
                                          _shortDesc,
                                          _longDesc,
                                          _deleted,
                                          _index,
                                          _toSign,
                                          _planningCustomerId,
                                          _planningDriverId,
                                          _planningVehicleId,

                                          // VERSION 2 (avec le TrailerId)
                                          _planningTrailerId
                                       };


            return jobObjectTable;
        }

        #region ObjectTableToObjectHelpers

        /// <summary>
        /// Chooses a layout by array length. Lengths 35 and 34 are copied entry by entry, with the
        /// phase list at 8 and the address at 19 converted; 34 simply has no trailer id. Lengths 19
        /// down to 12 yield arrays of the same length. Any other length yields the first nine
        /// entries. Readers must check Length before indexing past the layout they expect.
        /// </summary>
        protected static object[] BaseObjectTableToJobObjectTable( object[] o )
        {
            // A table written by BaseToObjectTable has 35 entries and takes this branch, which
            // returns the trailer id at index 34.
            if (o.Length == 35)
            {
                // VERSION 2 (avec le TrailerId)
                object[] jobObjectTable = new object[]
                                          {
                                              o[0],// _id,
                                              o[1],// _type,
                                              o[2],// _name,
                                              o[3],// _description,
                                              o[4],// _date,
                                              o[5],// (int)_status,
                                              o[6],// _statusDate,
                                              o[7],// _currentPhase,
                                              PhaseList.ObjectTableToObjectTableList((object[])o[8]),// _phases.ToObjectTable(),
                                              o[9],// _executed,
                                              o[10],// _cancelled,
                                              o[11],// _anomaly,
                                              o[12],// _aborted,
                                              o[13],// _information,
                                              o[14],// _dataCollectAvailable,
                                              o[15],// _isPartial,
                                              o[16],// _category,
                                              o[17],// _isPlanned,
                                              o[18],// _showPanelDone,
                                              JobAddress.ObjectTableToJobAddress((object[])o[19]),// _address,
                                              o[20],// _customerId,
                                              o[21],// _content,
                                              o[22],// _devRef,
                                              o[23],// _deviceId,
                                              o[24],// _driverId,       
                                              o[25],// _startDate,
                                              o[26],// _shortDesc,
                                              o[27],// _longDesc,
                                              o[28],// _deleted,
                                              o[29],// _index,
                                              o[30],// _toSign,
                                              o[31],// _planningCustomerId,
                                              o[32],// _planningDriverId,
                                              o[33],// _planningVehicleId

                                              // VERSION 2 (avec le TrailerId)
                                              o[34]// _planningTrailerId
                                          };

                return jobObjectTable;
            }
            else if (o.Length == 34)
            {
                // VERSION 1
                object[] jobObjectTable = new object[]
                                          {
                                              o[0],// _id,
                                              o[1],// _type,
                                              o[2],// _name,
                                              o[3],// _description,
                                              o[4],// _date,
                                              o[5],// (int)_status,
                                              o[6],// _statusDate,
                                              o[7],// _currentPhase,
                                              PhaseList.ObjectTableToObjectTableList((object[])o[8]),// _phases.ToObjectTable(),
                                              o[9],// _executed,
                                              o[10],// _cancelled,
                                              o[11],// _anomaly,
                                              o[12],// _aborted,
                                              o[13],// _information,
                                              o[14],// _dataCollectAvailable,
                                              o[15],// _isPartial,
                                              o[16],// _category,
                                              o[17],// _isPlanned,
                                              o[18],// _showPanelDone,
                                              JobAddress.ObjectTableToJobAddress((object[])o[19]),// _address,
                                              o[20],// _customerId,
                                              o[21],// _content,
                                              o[22],// _devRef,
                                              o[23],// _deviceId,
                                              o[24],// _driverId,       
                                              o[25],// _startDate,
                                              o[26],// _shortDesc,
                                              o[27],// _longDesc,
                                              o[28],// _deleted,
                                              o[29],// _index,
                                              o[30],// _toSign,
                                              o[31],// _planningCustomerId,
                                              o[32],// _planningDriverId
                                              o[33],// _planningVehicleId
                                          };

                return jobObjectTable;
            }
            else
            {
                // For length 19, the dates at 4 and 6 are kept as stored, and only the phase list
                // at 8 is converted.
                if( o.Length == 19 )
                {
                    // CAS PARTICULIER POUR LA BDD COMPACT MOBILE 3.1.0.1
                    return
                        new object[]
                            {
                                o[0],
                                o[1],
                                o[2],
                                o[3],
                                o[4],
                                o[5],
                                o[6],
                                o[7],
                                PhaseList.ObjectTableToObjectTableList( (object[])o[8] ),
                                o[9],
                                o[10],
                                o[11],
                                o[12],
                                o[13],
                                o[14],
                                o[15],
                                o[16],
                                o[17],
                                o[18]
                            };
                }
                // From length 18 down to 12, positions 4 and 6 are rebuilt from nested object
                // tables with DateHelper.ObjectTableToDateTime. The longer layouts keep them as
                // stored DateTime values.
                if (o.Length == 18)
                {
                    // CAS PARTICULIER POUR LA BDD COMPACT MOBILE 2.3.6
                    return
                        new object[]
                            {
                                o[0],
                                o[1],
                                o[2],
                                o[3],
                                DateHelper.ObjectTableToDateTime((object[])o[4]),
                                o[5],
                                DateHelper.ObjectTableToDateTime((object[])o[6]),
                                o[7],
                                PhaseList.ObjectTableToObjectTableList( (object[])o[8]),
                                o[9],
                                o[10],
                                o[11],
                                o[12],
                                o[13],
                                o[14],
                                o[15],
                                o[16],
                                o[17]
                            };
                }
                else if (o.Length == 17)
                {
                    // CAS PARTICULIER POUR LA BDD COMPACT MOBILE 2.3.5 et 2.3.1.29
                    return
                        new object[]
                            {
                                o[0],
                                o[1],
                                o[2],
                                o[3],
                                DateHelper.ObjectTableToDateTime((object[])o[4]),
                                o[5],
                                DateHelper.ObjectTableToDateTime((object[])o[6]),
                                o[7],
                                PhaseList.ObjectTableToObjectTableList( (object[])o[8]),
                                o[9],
                                o[10],
                                o[11],
                                o[12],
                                o[13],
                                o[14],
                                o[15],
                                o[16]
                            };
                }
                else if (o.Length == 16)
                {
                    // CAS PARTICULIER POUR LA BDD COMPACT MOBILE 2.3.4.5 et 2.3.1.28
                    return
                        new object[]
                            {
                                o[0],
                                o[1],
                                o[2],
                                o[3],
                                DateHelper.ObjectTableToDateTime((object[])o[4]),
                                o[5],
                                DateHelper.ObjectTableToDateTime((object[])o[6]),
                                o[7],
                                PhaseList.ObjectTableToObjectTableList( (object[])o[8]),
                                o[9],
                                o[10],
                                o[11],
                                o[12],
                                o[13],
                                o[14],
                                o[15]
                            };
                }
                else if (o.Length == 15)
                {
                    // CAS PARTICULIER POUR LA BDD COMPACT MOBILE 2.3.4.4 et 2.3.3.3 et 2.3.4.1
                    return
                        new object[]
                            {
                                o[0],
                                o[1],
                                o[2],
                                o[3],
                                DateHelper.ObjectTableToDateTime((object[])o[4]),
                                o[5],
                                DateHelper.ObjectTableToDateTime((object[])o[6]),
                                o[7],
                                PhaseList.ObjectTableToObjectTableList( (object[])o[8]),
                                o[9],
                                o[10],
                                o[11],
                                o[12],
                                o[13],
                                o[14]
                            };
                }
                else if (o.Length == 14)
                {
                    // CAS PARTICULIER POUR LA BDD COMPACT MOBILE 2.3.4.2 et 2.3.4.3
                    return
                        new object[]
                            {
                                o[0],
                                o[1],
                                o[2],
                                o[3],
                                DateHelper.ObjectTableToDateTime((object[])o[4]),
                                o[5],
                                DateHelper.ObjectTableToDateTime((object[])o[6]),
                                o[7],
                                PhaseList.ObjectTableToObjectTableList( (object[])o[8]),
                                o[9],
                                o[10],
                                o[11],
                                o[12],
                                o[13]
                            };
                }
                else if (o.Length == 13)
                {
                    // CAS PARTICULIER POUR LA BDD COMPACT MOBILE 2.3.2.25
                    return
                        new object[]
                            {
                                o[0],
                                o[1],
                                o[2],
                                o[3],
                                DateHelper.ObjectTableToDateTime((object[])o[4]),
                                o[5],
                                DateHelper.ObjectTableToDateTime((object[])o[6]),
                                o[7],
                                PhaseList.ObjectTableToObjectTableList( (object[])o[8]),
                                o[9],
                                o[10],
                                o[11],
                                o[12]
                            };
                }
                else if( o.Length == 12 )
                {
                    // CAS PARTICULIER POUR LA BDD COMPACT MOBILE 2.3.2.24
                    return
                        new object[]
                            {
                                o[0],
                                o[1],
                                o[2],
                                o[3],
                                DateHelper.ObjectTableToDateTime( (object[])o[4] ),
                                o[5],
                                DateHelper.ObjectTableToDateTime( (object[])o[6] ),
                                o[7],
                                PhaseList.ObjectTableToObjectTableList( (object[])o[8] ),
                                o[9],
                                o[10],
                                o[11]
                            };
                }
                else
                {
                    // Any length not matched above, including lengths over 35, yields only the
                    // first nine entries, with dates and phase list converted. An array shorter
                    // than nine entries throws IndexOutOfRangeException.
                    return
                        new object[]
                            {
                                o[0],
                                o[1],
                                o[2],
                                o[3],
                                DateHelper.ObjectTableToDateTime( (object[])o[4] ),
                                o[5],
                                DateHelper.ObjectTableToDateTime( (object[])o[6] ),
                                o[7],
                                PhaseList.ObjectTableToObjectTableList( (object[])o[8] )
                            };
                }
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Matches exact upper-case text. Unknown text or null throws JobMgrException, so the NEW
        /// initializer is never returned for unmatched input.
        /// </summary>
        public static ActionStatus ToActionStatus(string actionStatus)
        {
            ActionStatus retVal = ActionStatus.NEW;
            switch( actionStatus )
            {
                case "NEW":
                    retVal = ActionStatus.NEW;
                    break;
                case "FORCE_NEW":
                    retVal = ActionStatus.FORCE_NEW;
                    break;
                case "MOD":
                    retVal = ActionStatus.MOD;
                    break;
                case "DEL":
                    retVal = ActionStatus.DEL;
                    break;
                default :
                    throw new JobMgrException("JobBase - ToActionStatus('" + actionStatus + "') : the provided actionStatus is not managed!");
            }

            return retVal;
        }

        /// <summary>
        /// Replaces Content with the text the subclass builds from the parameters, which drops the
        /// cached XML so the next XmlContent read parses it. LoadData is not rerun, so the cached
        /// goods and refund values stay as they were.
        /// </summary>
        public void UpdateWelrodexAddOnContent(object[] parameters)
        {
            this.Content = this.GetUpdatedWelrodexAddOnContent(parameters);
        }

        /// <summary>
        /// Formats the method name with the full exception text, including the stack. It sends the
        /// result to LogFullFramework when Utility.IsFullFramework() is true, and otherwise to
        /// CompactLogManager.Logger.Error. It never rethrows, so callers such as GetGoods go on
        /// with what they have.
        /// </summary>
        protected void ManageError(Exception ex, string methodName)
        {
            string error = methodName + "() : " + ex.ToString();

            if (Utility.IsFullFramework())
            {
                this.LogFullFramework(error);
            }
            else
            {
                CompactLogManager.Logger.Error(error);
            }
        }
    }
}
