/*
 * Holds the state of a job: its type text, whether a blocking anomaly exists, whether the delivery
 * was partial, whether the job stays in planning, and a CustomJobState. The two shorter
 * constructors chain to the full one and pass false for every flag they omit.
 */
namespace CompactJobManager
{
    public class JobState
    {
        private bool _isThereBlockingAnomaly;
        private bool _isPartialDelivery;
        private bool _jobStayInPlanning;
        private CustomJobState _customJobState;


        public JobState(string jobTypeStr, CustomJobState customJobState)
            : this(jobTypeStr, false, false, false, customJobState)
        { }


        public JobState(string jobTypeStr, bool isThereBlockingAnomaly, bool isPartialDelivery, CustomJobState customJobState)
            : this(jobTypeStr, isThereBlockingAnomaly, isPartialDelivery, false, customJobState)
        { }


        /// <summary>
        /// Only JobStayInPlanning has a setter afterwards, so the other values are fixed here.
        /// </summary>
        public JobState(string jobTypeStr, bool isThereBlockingAnomaly, bool isPartialDelivery, bool jobStayInPlanning,
            CustomJobState customJobState)
        {
            _jobTypeStr = jobTypeStr;
            _isThereBlockingAnomaly = isThereBlockingAnomaly;
            _isPartialDelivery = isPartialDelivery;
            _jobStayInPlanning = jobStayInPlanning;
            _customJobState = customJobState;
        }


        /// <summary>
        /// Declared after the constructors but initialized before any constructor body runs, so it
        /// is empty only until the assignment in the full constructor.
        /// </summary>
        private string _jobTypeStr = string.Empty;


        public string JobTypeStr
        {
            get { return _jobTypeStr; }
        }
        public bool IsThereBlockingAnomaly
        {
            get { return _isThereBlockingAnomaly; }
        }
        public bool IsPartialDelivery
        {
            get { return _isPartialDelivery; }
        }
        public bool JobStayInPlanning
        {
            get { return _jobStayInPlanning; }
            set { _jobStayInPlanning = value; }
        }
        public CustomJobState CustomJobState
        {
            get { return _customJobState; }
        }
    }
}
