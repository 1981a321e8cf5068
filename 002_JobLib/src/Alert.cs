/*
 * Holds one alert as a plain mutable record: a note, a description, a reference, a timestamp and a
 * viewed flag, each read and written through its property with no checks.
 */
namespace JobLib
{
    using System;

    public class Alert
    {
        private bool _viewed;
        private string _note = string.Empty;
        private string _description = string.Empty;
        private string _reference = string.Empty;
        private DateTime _datetime = DateTime.MinValue;

        /// <summary>
        /// Stores each argument as given, so a null string replaces the field's empty-string
        /// default and comes back as null from its property.
        /// </summary>
        public Alert(string note, string description, string reference, DateTime dt, bool viewed)
        {
            _note = note;
            _description = description;
            _reference = reference;
            _datetime = dt;
            _viewed = viewed;
        }

        public string Note
        {
            get { return _note; }
            set { _note = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string Reference
        {
            get { return _reference; }
            set { _reference = value; }
        }

        public DateTime DateTime
        {
            get { return _datetime; }
            set { _datetime = value; }
        }

        public bool Viewed
        {
            get { return _viewed; }
            set { _viewed = value; }
        }
    }
}
