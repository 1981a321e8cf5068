using System;

namespace CompactJobManager
{
    /// <summary>
    /// Address of a job (or of the QG). Latitude and longitude are in millionths of a degree.
    /// </summary>
    public class JobAddress
    {
        private string _name;
        private string _street;
        private string _no;
        private string _country;
        private string _zip;
        private string _city;
        private int _longitude;
        private int _latitude;

        public JobAddress(string name, string street, string no, string country, string zip, string city, int longitude, int latitude)
        {
            _name = name;
            _street = street;
            _no = no;
            _country = country;
            _zip = zip;
            _city = city;
            _longitude = longitude;
            _latitude = latitude;
        }

        public string Name { get { return _name; } }
        public string Street { get { return _street; } }
        public string No { get { return _no; } }
        public string Country { get { return _country; } }
        public string Zip { get { return _zip; } }
        public string City { get { return _city; } }
        public int Longitude { get { return _longitude; } }
        public int Latitude { get { return _latitude; } }

        /// <summary>
        /// True when the address has no text to show (the coordinates are not looked at).
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return String.IsNullOrEmpty(_name) && String.IsNullOrEmpty(_street) && String.IsNullOrEmpty(_no)
                    && String.IsNullOrEmpty(_zip) && String.IsNullOrEmpty(_city) && String.IsNullOrEmpty(_country);
            }
        }

        /// <summary>
        /// The fields in the constructor's order, as ObjectTableToJobAddress reads them.
        /// </summary>
        public object[] ToObjectTable()
        {
            return new object[] { _name, _street, _no, _country, _zip, _city, _longitude, _latitude };
        }

        /// <summary>
        /// A null table (a job stored without address) gives null.
        /// </summary>
        public static JobAddress ObjectTableToJobAddress(object[] o)
        {
            if (o == null)
            {
                return null;
            }
            return new JobAddress((string)o[0], (string)o[1], (string)o[2], (string)o[3], (string)o[4], (string)o[5], (int)o[6], (int)o[7]);
        }
    }
}
