/*
 * Describes a keyed application event with an optional value and a timestamp; once built, every
 * one of its properties is read-only.
 */
namespace JobLib
{
    using System;
    using TimeZoneHelper;

    public class ApplicationEvent
    {
        /// <summary>
        /// Id, DeviceId and Information have no setter and no constructor assigns them, so every
        /// instance built here keeps -1, -1 and an empty string.
        /// </summary>
        private int _id = -1;
        private int _deviceId = -1;
        private string _keyname = string.Empty;
        private string _value = string.Empty;
        private string _information = string.Empty;
        private DateTime _date = DateTime.MinValue;

        /// <summary>
        /// The two shorter constructors chain into the three-argument one with an empty value, and
        /// this one stamps the time returned by TimeZoneHelper.DateTimeNow().
        /// </summary>
        public ApplicationEvent(string keyname) : this(keyname, string.Empty, TimeZoneHelper.DateTimeNow()) { }
        public ApplicationEvent(string keyname, DateTime date) : this(keyname, string.Empty, date) { }
        public ApplicationEvent(string keyname, string value, DateTime date)
        {
            _keyname = keyname;
            _value = value;
            _date = date;
        }

        public int Id
        {
            get { return _id; }
        }

        public int DeviceId
        {
            get { return _deviceId; }
        }

        public string Keyname
        {
            get { return _keyname; }
        }

        public string Value
        {
            get { return _value; }
        }

        public string Information
        {
            get { return _information; }
        }

        public DateTime Date
        {
            get { return _date; }
        }

    }
}
