/*
 * Holds one device's identity, phone and SIM numbers, status flags, version strings, and its group
 * and project membership. Four constructors funnel into the sixteen-argument one, each filling the
 * parameters it lacks with empty strings and fixed flags, while the parameterless and id-only
 * forms bypass it and keep the field defaults. The version properties combine three stored strings
 * into one display value through the static GetMobileVersionInfo, and the two update methods
 * recompute that value after changing a part.
 */
namespace JobLib
{
    using System;

    public class Device
    {
        private bool _canDrive;
        /// <summary>
        /// True only for the parameterless and id-only constructors; every chained constructor sets
        /// it explicitly, and the four-, five- and ten-argument forms pass false.
        /// </summary>
        private bool _isActive = true;
        private bool _isDeleted;

        private int _id = -1;
        private int _lastPosition = -1;

        private string _serial = string.Empty;
        private string _pinCode = string.Empty;
        private string _imei = string.Empty;
        private string _name = string.Empty;
        private string _reference = string.Empty;
        private string _gsmNumber = string.Empty;
        private string _simNumber = string.Empty;
        private string _mobileVersion = string.Empty;
        private string _mobileFwk = string.Empty;
        private string _versionInfo = string.Empty;
        private string _dbbName = string.Empty;

        private DateTime _lastHeard = DateTime.MinValue;

        /// <summary>
        /// Keeps the project given to the constructor, while _projectIds starts with that same
        /// value as its only element; later additions through ProjectIds change only the list, so
        /// the two can differ. The parameterless and id-only forms leave this at -1 with the list
        /// empty.
        /// </summary>
        private int _projectId = -1;

        private System.Collections.ArrayList _listOfGroups = new System.Collections.ArrayList();
        private System.Collections.ArrayList _projectIds = new System.Collections.ArrayList();

        public Device() { }
        public Device(int id)
        {
            _id = id;
        }

        /// <summary>
        /// Fills the status and version fields; name, reference, pin, IMEI and the numbers stay
        /// empty and CanDrive is false.
        /// </summary>
        public Device(int id, string serial, bool isActive, string mobileVersion, string mobileFwk, string versionInfo, bool isDeleted, int projectId, string dbbName)
            : this(id, serial, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, false, projectId, isActive, mobileVersion, mobileFwk, versionInfo, isDeleted, dbbName)
        { }

        /// <summary>
        /// Leaves pin, IMEI and numbers empty, sets CanDrive and IsActive to false, and records -1
        /// as the project, which also lands in ProjectIds.
        /// </summary>
        public Device(int id, string serial, string deviceName, string reference)
            : this(id, serial, deviceName, reference, string.Empty, string.Empty, string.Empty, string.Empty, false, -1, false, string.Empty, string.Empty, string.Empty, false, string.Empty)
        { }

        /// <summary>
        /// Same as the four-argument form except that CanDrive is true and the given project id is
        /// recorded.
        /// </summary>
        public Device(int id, string serial, string deviceName, string reference, int projectId)
            : this(id, serial, deviceName, reference, string.Empty, string.Empty, string.Empty, string.Empty, true, projectId, false, string.Empty, string.Empty, string.Empty, false, string.Empty)
        { }

        public Device(int id, string serial, string deviceName, string reference, string pinCode, string imei, string gsmNumber, string simNumber, bool canDrive, int projectId)
        : this(id, serial, deviceName, reference, pinCode, imei, gsmNumber, simNumber, canDrive, projectId, false, string.Empty, string.Empty, string.Empty, false, string.Empty)
        { }

        /// <summary>
        /// The only constructor that adds to _projectIds; every chained form reaches it, so each
        /// such device starts with exactly one project id in the list, even when that id is -1.
        /// </summary>
        public Device(int id, string serial, string deviceName, string reference, string pinCode, string imei, string gsmNumber, string simNumber, bool canDrive, int projectId, bool isActive, string mobileVersion, string mobileFwk, string versionInfo, bool isDeleted, string dbbName)
        {
            _id = id;
            _serial = serial;
            _name = deviceName;
            _reference = reference;

            _pinCode = pinCode;
            _imei = imei;
            _simNumber = simNumber;
            _gsmNumber = gsmNumber;
            _canDrive = canDrive;
            _projectIds.Add(projectId);

            _isActive = isActive;
            _mobileVersion = mobileVersion;
            _mobileFwk = mobileFwk;
            _versionInfo = versionInfo;
            _isDeleted = isDeleted;
            _projectId = projectId;
            _dbbName = dbbName;
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Serial
        {
            get { return _serial; }
            set { _serial = value; }
        }

        public string PinCode
        {
            get { return _pinCode; }
            set { _pinCode = value; }
        }

        public string Imei
        {
            get { return _imei; }
            set { _imei = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Reference
        {
            get { return _reference; }
            set { _reference = value; }
        }

        public string GsmNumber
        {
            get { return _gsmNumber; }
            set { _gsmNumber = value; }
        }

        public string SimNumber
        {
            get { return _simNumber; }
            set { _simNumber = value; }
        }

        public bool CanDrive
        {
            get { return _canDrive; }
            set { _canDrive = value; }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        public int LastPosition
        {
            get { return _lastPosition; }
            set { _lastPosition = value; }
        }

        public DateTime LastHeard
        {
            get { return _lastHeard; }
            set { _lastHeard = value; }
        }

        /// <summary>
        /// The getter hands out the live list, so a caller's changes affect this device; the setter
        /// replaces the whole list, and AddGroup then appends to the replacement.
        /// </summary>
        public System.Collections.ArrayList ListOfGroups
        {
            get { return _listOfGroups; }
            set { _listOfGroups = value; }
        }

        /// <summary>
        /// There is no setter, but the returned ArrayList is the live one, so callers can still add
        /// or remove ids.
        /// </summary>
        public System.Collections.ArrayList ProjectIds
        {
            get { return _projectIds; }
        }


        /// <summary>
        /// Recomputed on each read from the three version parts, so it reflects the latest update
        /// call.
        /// </summary>
        public string MobileVersionInfo
        {
            get { return GetMobileVersionInfo(); }
        }
        public string MobileVersion
        {
            get { return _mobileVersion; }
        }
        public string MobileFwk
        {
            get { return _mobileFwk; }
        }
        public bool IsDeleted
        {
            get { return _isDeleted; }
        }
        public int ProjectId
        {
            get { return _projectId; }
        }
        public string DbbName
        {
            get { return _dbbName; }
        }

        public void AddGroup(DeviceGroup group)
        {
            _listOfGroups.Add(group);
        }

        private string GetMobileVersionInfo()
        {
            return GetMobileVersionInfo(_mobileVersion, _mobileFwk, _versionInfo);
        }
        /// <summary>
        /// Returns versionInfo alone when both mobileVersion and mobileFwk equal the empty string,
        /// and the full form otherwise. Example: ("", "", "1.0") gives "1.0", while ("2", "",
        /// "1.0") gives "M:2_FWK__1.0". A null part does not equal string.Empty, so it takes the
        /// full path and is concatenated as empty text.
        /// </summary>
        public static string GetMobileVersionInfo(string mobileVersion, string mobileFwk, string versionInfo)
        {
            string mobileVersionInfo = string.Empty;
            if (mobileVersion == string.Empty && mobileFwk == string.Empty)
                mobileVersionInfo = versionInfo;
            else
                mobileVersionInfo = GetFullMobileVersionInfo(mobileVersion, mobileFwk, versionInfo);
            return mobileVersionInfo;
        }

        /// <summary>
        /// Replaces only the trailing version text and returns the recombined display string, so
        /// callers need no second read.
        /// </summary>
        public string UpdateVersionInfo(string versionInfo)
        {
            _versionInfo = versionInfo;
            return MobileVersionInfo;
        }

        /// <summary>
        /// Sets both mobile parts together; passing two empty strings makes MobileVersionInfo fall
        /// back to the bare versionInfo.
        /// </summary>
        public string UpdateMobileVersionAndFwk(string mobileVersion, string mobileFwk)
        {
            _mobileVersion = mobileVersion;
            _mobileFwk = mobileFwk;
            return MobileVersionInfo;
        }

        /// <summary>
        /// Always uses the full pattern, even when both parts are empty: ("", "", "x") gives
        /// "M:_FWK__x".
        /// </summary>
        public static string GetFullMobileVersionInfo(string mobileVersion, string mobileFwk, string versionInfo)
        {
            return "M:" + mobileVersion + "_FWK_" + mobileFwk + "_" + versionInfo;
        }

    }
}
