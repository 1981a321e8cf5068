using System;

namespace CompactInfoTraficManager
{
    /// <summary>
    /// One traffic news item, read-only after construction.
    /// </summary>
    public class InfoTrafic
    {
        #region Member variables
        // InfoTrafic key and description
        private int _id = -1;
        private string _code = string.Empty;
        private DateTime _date = DateTime.MinValue;
        private DateTime _lastUpdate = DateTime.MinValue;
        private string _information = string.Empty;
        private string _content = string.Empty;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor - Initializes a new instance of the InfoTrafic class.
        /// </summary>
        public InfoTrafic(int id, string code, DateTime date, DateTime lastUpdate, string information, string content)
        {
            // Values are stored as given; null strings are not replaced by empty strings.
            _id = id;
            _code = code;
            _date = date;
            _lastUpdate = lastUpdate;
            _information = information;
            _content = content;
        }
        #endregion

        #region Accessors

        /// <summary>
        /// Gets the id.
        /// </summary>
        public int Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the code.
        /// </summary>
        public string Code
        {
            get { return _code; }
        }

        /// <summary>
        /// Gets the date.
        /// </summary>
        public DateTime Date
        {
            get { return _date; }
        }

        /// <summary>
        /// Gets the last update.
        /// </summary>
        public DateTime LastUpdate
        {
            get { return _lastUpdate; }
        }

        /// <summary>
        /// Gets the information.
        /// </summary>
        public string Information
        {
            get { return _information; }
        }

        /// <summary>
        /// Gets the content.
        /// </summary>
        public string Content
        {
            get { return _content; }
        }

        #endregion
    }
}
