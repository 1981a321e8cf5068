/*
 * Tracks one data message by its GUID string and category name, with an id, an executed flag and a
 * timestamp, all settable.
 */
namespace JobLib
{
    using System;

    public class DataMsgStatus
    {
        /// <summary>
        /// -1 is the id of instances from the parameterless and three-argument constructors until a
        /// caller sets Id.
        /// </summary>
        private int _id = -1;
        /// <summary>
        /// Kept as text; nothing here parses or checks its format, so any string, null included, is
        /// accepted.
        /// </summary>
        private string _guidString = string.Empty;
        private bool _executed;
        private string _categoryName = string.Empty;
        private DateTime _timestamp = DateTime.MinValue;

        public DataMsgStatus() { }
        /// <summary>
        /// Sets the id to -1 and Executed to false and keeps the guid, category and timestamp as
        /// given.
        /// </summary>
        public DataMsgStatus(string guidString, string categoryName, DateTime timestamp) : this(-1, guidString, false, categoryName, timestamp) { }
        public DataMsgStatus(int id, string guidString, bool executed, string categoryName, DateTime timestamp)
        {
            _id = id;
            _guidString = guidString;
            _executed = executed;
            _categoryName = categoryName;
            _timestamp = timestamp;
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string GuidString
        {
            get { return _guidString; }
            set { _guidString = value; }
        }

        public bool Executed
        {
            get { return _executed; }
            set { _executed = value; }
        }

        public string CategoryName
        {
            get { return _categoryName; }
            set { _categoryName = value; }
        }

        public DateTime Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }
    }
}
