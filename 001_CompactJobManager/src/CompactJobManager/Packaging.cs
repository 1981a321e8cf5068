/*
 * Records one packaging line: a package code, a package text, counts delivered, taken and seen, a
 * date and an optional unique id. The counts are writable so that list code can accumulate totals
 * into an entry. The date and unique id are fixed at construction. IsSet tells whether any count
 * is positive, and the constant code marks entries that PackagingList handles specially.
 */
using System;
using TimeZoneHelper;


namespace CompactJobManager
{
    public class Packaging
    {
        /// <summary>
        /// PackagingList compares codes against this by exact text. Entries with this code are left
        /// out of cumulated totals, and they only make HasPackages true when one of their counts is
        /// positive.
        /// </summary>
        public const string _notApplicablePackageCode = "NIETVANTOEPASSING";


        private string _packageCode = string.Empty;
        private string _package = string.Empty;
        private int _delivered = 0;
        private int _taken = 0;
        private int _seen = 0;
        private DateTime _date = DateTime.MinValue;
        private string _uniqueId = string.Empty;


        public Packaging()
        { }


        /// <summary>
        /// Chains to the full constructor with an empty unique id.
        /// </summary>
        public Packaging(string packageCode, string package, int delivered, int taken, int seen, DateTime date)
            : this(packageCode, package, delivered, taken, seen, date, string.Empty)
        { }


        public Packaging(string packageCode, string package, int delivered, int taken, int seen, DateTime date, string uniqueId)
        {
            _packageCode = packageCode;
            _package = package;
            _delivered = delivered;
            _taken = taken;
            _seen = seen;
            _date = date;
            _uniqueId = uniqueId;
        }


        public string PackageCode
        {
            get { return _packageCode; }
            set { _packageCode = value; }
        }
        public string Package
        {
            get { return _package; }
            set { _package = value; }
        }
        public int Delivered
        {
            get { return _delivered; }
            set { _delivered = value; }
        }
        public int Taken
        {
            get { return _taken; }
            set { _taken = value; }
        }
        public int Seen
        {
            get { return _seen; }
            set { _seen = value; }
        }
        public DateTime Date
        {
            get { return _date; }
        }
        public string UniqueId
        {
            get { return _uniqueId; }
        }


        /// <summary>
        /// Marked obsolete with error set to true, so calls from non-obsolete code fail to compile.
        /// </summary>
        [Obsolete("public object[] ToObjectTable() is obsolete. It was not replaced by another method. Normally we do not need it anymore.", true)]
        public object[] ToObjectTable()
        {
            return new object[] { _packageCode, _package, _delivered, _taken, _seen, _date };
        }


        [Obsolete("public static Anomaly ObjectTableToPackaging(object[] o) is obsolete. It was not replaced by another method. Normally we do not need it anymore.", true)]
        public static Packaging ObjectTableToPackaging(object[] o)
        {
            if (o == null)
            {
                return null;
            }
            else if (o.Length >= 6)
            {
                // With six or more items the order is code, package, delivered, taken, seen, date,
                // and any extra items are ignored.
                return new Packaging((string)o[0], (string)o[1], (int)o[2], (int)o[3], (int)o[4], (DateTime)o[5]);
            }
            else if (o.Length >= 5)
            {
                // Five items come in two layouts, told apart by the type of item 1. A string there
                // means the code comes first; otherwise item 0 is the package and the code sits
                // last at item 4. The date is left at DateTime.MinValue.
                if (o[1].GetType() == typeof(string))
                {
                    return new Packaging((string)o[0], (string)o[1], (int)o[2], (int)o[3], (int)o[4], DateTime.MinValue);
                }
                else
                {
                    return new Packaging((string)o[4], (string)o[0], (int)o[1], (int)o[2], (int)o[3], DateTime.MinValue);
                }
            }
            else
            {
                // With fewer than five items, only package, delivered and taken are read, and the
                // code is set empty and seen to 0.
                return new Packaging(string.Empty, (string)o[0], (int)o[1], (int)o[2], 0, DateTime.MinValue);
            }
        }


        public string ToString()
        {
            // Produces two lines, the package text and then the delivered and taken counts; seen
            // is not shown.
            return _package + "\r\nDelivered : " + _delivered + "          Taken : " + _taken;
        }


        public bool IsSet
        {
            get
            {
                // True when any count is positive, so 0 delivered, 0 taken and 1 seen gives true,
                // while all zeros gives false.
                return Delivered > 0 || Taken > 0 || Seen > 0;
            }
        }
    }
}
