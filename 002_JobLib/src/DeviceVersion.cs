/*
 * Keeps two raw version records as object arrays and formats each one as three numbers separated
 * by " . ".
 */
namespace JobLib
{
    using System;

    public class DeviceVersion
    {
        private object[] _version;
        private object[] _picVersion;

        public DeviceVersion() { }
        public DeviceVersion(object[] version, object[] picVersion)
	    {
		    _version = version;
		    _picVersion = picVersion;
	    }

        public object[] Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public object[] PicVersion
        {
            get { return _picVersion; }
            set { _picVersion = value; }
        }

        /// <summary>
        /// Reads elements 2, 3 and 4 only, converting each with Convert.ToByte, so the array needs
        /// at least five entries and each value must fit 0 to 255. Example: {a, b, 1, 4, 2} gives
        /// "1 . 4 . 2"; a null array gives an empty string.
        /// </summary>
        public string VersionToString()
        {
            string str = string.Empty;
            if (Version != null)
            {
                str = System.Convert.ToByte(Version[2]) + " . " + System.Convert.ToByte(Version[3]) + " . " + System.Convert.ToByte(Version[4]);
            }
            return str;
        }

        /// <summary>
        /// Same layout and rules as VersionToString, applied to PicVersion.
        /// </summary>
        public string PicVersionToString()
        {
            string str = string.Empty;
            if (PicVersion != null)
            {
                str = System.Convert.ToByte(PicVersion[2]) + " . " + System.Convert.ToByte(PicVersion[3]) + " . " + System.Convert.ToByte(PicVersion[4]);
            }
            return str;
        }

    }
}
