/*
 * Records one status entry for a device: an id, a description with its numeric id, a date and the
 * device id, all freely settable.
 */
namespace JobLib
{
    using System;

    public class ApplicationStatus
    {
        private int _id;
        private int _descriptionId;
        private int _deviceId;
        private string _description = string.Empty;
        private DateTime _date = DateTime.MinValue;

        /// <summary>
        /// The int fields have no initializer, so their values come only from this constructor; a
        /// null description replaces the empty default.
        /// </summary>
        public ApplicationStatus(int id, int descriptionId, string description, DateTime date, int deviceId)
        {
            _id = id;
            _descriptionId = descriptionId;
            _description = description;
            _date = date;
            _deviceId = deviceId;
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int DescriptionId
        {
            get { return _descriptionId; }
            set { _descriptionId = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public int DeviceId
        {
            get { return _deviceId; }
            set { _deviceId = value; }
        }
    }
}
