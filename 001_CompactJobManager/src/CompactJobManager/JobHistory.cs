/*
 * Carries one job history record: device, driver, vehicle and trailer ids, a planning id,
 * descriptions, a status with its date, references, a job id, outcome flags and a job type. Values
 * arrive through the full constructor. After that only some properties have setters, so the
 * driver, vehicle and trailer ids, the planning id, the executed, aborted and anomaly flags and
 * the job type can only be set at construction. The parameterless constructor leaves every field
 * at its declared default.
 */
using System;


namespace CompactJobManager
{
    public class JobHistory
    {
        /// <summary>
        /// Leaves all fields at their declared defaults: ids -1, texts empty, dates
        /// DateTime.MinValue and flags false.
        /// </summary>
        public JobHistory()
        { }

        /// <summary>
        /// Copies each argument into its field as given, with no checks. This is the only way to
        /// fill the fields whose properties lack setters.
        /// </summary>
        public JobHistory(int id, int deviceId, int driverId, int vehicleId, int trailerId, string planningId,
            string shortDesc, string longDesc, string status, DateTime statusDate, string reference,
            string externalReference, DateTime date, int jobId, bool cancelled, bool executed,
            bool aborted, bool anomaly, string jobType)
        {
            _id = id;
            _deviceId = deviceId;
            _driverId = driverId;
            _vehicleId = vehicleId;
            _trailerId = trailerId;
            _planningId = planningId;
            _shortDesc = shortDesc;
            _longDesc = longDesc;
            _status = status;
            _statusDate = statusDate;
            _reference = reference;
            _externalReference = externalReference;
            _date = date;
            _jobId = jobId;
            _cancelled = cancelled;
            _executed = executed;
            _aborted = aborted;
            _anomaly = anomaly;
            _jobType = jobType;
        }

        
        /// <summary>
        /// Throughout this class, -1 stands for no id and DateTime.MinValue for no date, so a
        /// default-built record can be told apart from one with real values.
        /// </summary>
        private int    _id = -1;
        private int    _deviceId = -1;
        private int    _driverId = -1;
        private int    _vehicleId = -1;
        private int    _trailerId = -1;
        private string _planningId = string.Empty;
        private string _shortDesc = string.Empty;
        private string _longDesc = string.Empty;
        private string _status = string.Empty;
        private DateTime _statusDate = DateTime.MinValue;
        private string _reference = string.Empty;
        private string _externalReference = string.Empty;
        private DateTime _date = DateTime.MinValue;
        private int _jobId = -1;
        private bool _cancelled = false;
        private bool _executed = false;
        private bool _aborted = false;
        private bool _anomaly = false;
        private string _jobType = string.Empty;


        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public int DeviceId
        {
            get { return _deviceId; }
            set { _deviceId = value; }
        }
        /// <summary>
        /// These are read-only, so the driver, vehicle and trailer ids come only from the full
        /// constructor.
        /// </summary>
        public int DriverId
        {
            get { return _driverId; }
        }
        public int VehicleId
        {
            get { return _vehicleId; }
        }
        public int TrailerId
        {
            get { return _trailerId; }
        }
        public string PlanningId
        {
            get { return _planningId; }
        }
        public string ShortDesc
        {
            get { return _shortDesc; }
            set { _shortDesc = value; }
        }
        public string LongDesc
        {
            get { return _longDesc; }
            set { _longDesc = value; }
        }
        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }
        public DateTime StatusDate
        {
            get { return _statusDate; }
            set { _statusDate = value; }
        }
        public string Reference
        {
            get { return _reference; }
            set { _reference = value; }
        }
        public string ExternalReference
        {
            get { return _externalReference; }
            set { _externalReference = value; }
        }
        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }
        public int JobId
        {
            get { return _jobId; }
            set { _jobId = value; }
        }
        public bool Cancelled
        {
            get { return _cancelled; }
            set { _cancelled = value; }
        }
        /// <summary>
        /// Executed, Aborted and Anomaly are read-only while Cancelled has a setter, so
        /// cancellation is the only outcome flag that can change after construction.
        /// </summary>
        public bool Executed
        {
            get { return _executed; }
        }
        public bool Aborted
        {
            get { return _aborted; }
        }
        public bool Anomaly
        {
            get { return _anomaly; }
        }
        public string JobType
        {
            get { return _jobType; }
        }
    }
}
