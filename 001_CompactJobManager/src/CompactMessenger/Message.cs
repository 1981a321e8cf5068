/*
 * Holds a message record: identifiers, user fields, content, and stamp, sent and read times. The
 * content may start with a marker. "$ADD$" is followed by five ';'-separated address fields, and
 * "$PMM$" or "$PMS$" is followed by a presaved code. The Get methods strip the marker and parse
 * the rest. The many constructors chain into two full ones, and fields they leave out keep their
 * defaults of -1, an empty string or DateTime.MinValue. Messages sort by sent time, then by read
 * time.
 */
using JobLib;
using System;

namespace CompactMessenger
{
    public class Message : IComparable
    {
        #region Attributs
        private bool _fromDevice;
        /// <summary>
        /// Filled by the first successful parse in GetAddressFromContent. It is not cleared when
        /// Content changes later, so GetAddress keeps returning the old address.
        /// </summary>
        private GpsAddress _address;
        private char[] _addressSeparator = { ';' };
        private const string _addressPrefix = "$ADD$";
        private const string _presavedMobilePrefix = "$PMM$";
        private const string _presavedServerPrefix = "$PMS$";
        /// <summary>
        /// Identifiers start at -1 and stay there unless a constructor or setter supplies them.
        /// </summary>
        private int _id = -1;
        private int _serverId = -1;
        private int _deviceId = -1;
        private int _userId = -1;
        private string _userRef = string.Empty;
        private string _userName = string.Empty;
        private string _content = string.Empty;
        /// <summary>
        /// MinValue marks an unset time. Read treats a ReadTime of MinValue as unread.
        /// </summary>
        private DateTime _stamp = DateTime.MinValue;
        private DateTime _sentTime = DateTime.MinValue;
        private DateTime _readTime = DateTime.MinValue;
        private string _readUserName = string.Empty;
        private int _replyId = -1;
        #endregion

        #region Constructeurs
        public Message()
        {
        }

        /// <summary>
        /// sentTime and readTime are stored as given by this overload.
        /// </summary>
        public Message(int id, int deviceId, string content, DateTime stamp, DateTime sentTime, DateTime readTime) :
            this(id, -1, deviceId, false, string.Empty, string.Empty, content, stamp, sentTime, readTime, string.Empty, -1)
        {
        }

        /// <summary>
        /// Sets only identifiers and read data. Content stays empty, and stamp and sent time are
        /// MinValue.
        /// </summary>
        public Message(int id, int serverId, int deviceId, DateTime readTime, string readUserName) :
            this(id, serverId, deviceId, false, string.Empty, string.Empty, string.Empty, System.DateTime.MinValue, System.DateTime.MinValue, readTime, readUserName, -1)
        {
        }

        /// <summary>
        /// serverId stays -1, and stamp and readTime are MinValue, so Read is false.
        /// </summary>
        public Message(int id, int deviceId, bool fromDevice, string content, DateTime sentTime, int replyId) :
            this(id, -1, deviceId, fromDevice, string.Empty, string.Empty, content, System.DateTime.MinValue, sentTime, System.DateTime.MinValue, string.Empty, replyId)
        {

        }

        public Message(int id, int deviceId, bool fromDevice, string userRef, string userName, string content, DateTime sentTime, int replyId) :
            this(id, -1, deviceId, fromDevice, userRef, userName, content, System.DateTime.MinValue, sentTime, System.DateTime.MinValue, string.Empty, replyId)
        {
        }

        /// <summary>
        /// Full constructor that sets every field except the cached address.
        /// </summary>
        public Message(int id, int serverId, int deviceId, bool fromDevice, string userRef, string userName, string content, DateTime stamp, DateTime sentTime, DateTime readTime, string readUserName, int replyId)
        {
            _id = id;
            _serverId = serverId;
            _deviceId = deviceId;
            _fromDevice = fromDevice;
            _userRef = userRef;
            _userName = userName;
            _content = content;
            _stamp = stamp;
            _sentTime = sentTime;
            _readTime = readTime;
            _readUserName = readUserName;
            _replyId = replyId;
        }

        /// <summary>
        /// Chains to the nine-argument constructor with id and serverId -1, an empty user name and
        /// readTime MinValue, so Read is false.
        /// </summary>
        public Message(bool fromDevice, string content, DateTime sentTime, int replyId) :
            this(-1, -1, fromDevice, string.Empty, content, sentTime, System.DateTime.MinValue, string.Empty, replyId)
        {
        }

        /// <param name="sentTime">Date envoi</param>
        /// <param name="readTime">Date lecteur</param>
        public Message(int id, int serverId, bool fromDevice, string userName, string content, DateTime sentTime, DateTime readTime, string readUserName) :
            this(id, serverId, fromDevice, userName, content, sentTime, readTime, readUserName, -1)
        {
        }

        /// <summary>
        /// The second full constructor. It leaves deviceId, userId, userRef and stamp at their
        /// defaults.
        /// </summary>
        public Message(int id, int serverId, bool fromDevice, string userName, string content, DateTime sentTime, DateTime readTime, string readUserName, int replyId)
        {
            _id = id;
            _serverId = serverId;
            _fromDevice = fromDevice;
            _userName = userName;
            _content = content;
            _sentTime = sentTime;
            _readTime = readTime;
            _readUserName = readUserName;
            _replyId = replyId;
        }
        /// <summary>
        /// Sets only these four fields. fromDevice stays false and readTime stays MinValue.
        /// </summary>
        public Message(int userId, string content, DateTime sentTime, int deviceId)
        {

            _userId = userId;
            _content = content;
            _sentTime = sentTime;
            _deviceId = deviceId;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Checked against the current Content on each call. A null Content makes StartsWith throw
        /// NullReferenceException.
        /// </summary>
        public bool IsAddress
        {
            get
            {
                return _content.StartsWith(_addressPrefix);
            }
        }
        public bool IsPresaved
        {
            get
            {
                return _content.StartsWith(_presavedMobilePrefix) || _content.StartsWith(_presavedServerPrefix);
            }
        }
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        public int ServerId
        {
            get
            {
                return _serverId;
            }
            set
            {
                _serverId = value;
            }
        }
        public int DeviceId
        {
            get
            {
                return _deviceId;
            }
            set
            {
                _deviceId = value;
            }
        }
        public bool FromDevice
        {
            get
            {
                return _fromDevice;
            }
            set
            {
                _fromDevice = value;
            }
        }
        public int UserId
        {
            get
            {
                return _userId;
            }
            set
            {
                _userId = value;
            }
        }
        public string UserRef
        {
            get
            {
                return _userRef;
            }
            set
            {
                _userRef = value;
            }
        }
        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
            }
        }
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
            }
        }
        public DateTime Stamp
        {
            get
            {
                return _stamp;
            }
            set
            {
                _stamp = value;
            }
        }
        public DateTime SentTime
        {
            get
            {
                return _sentTime;
            }
            set
            {
                _sentTime = value;
            }
        }
        public DateTime ReadTime
        {
            get
            {
                return _readTime;
            }
            set
            {
                _readTime = value;
            }
        }
        public string ReadUserName
        {
            get
            {
                return _readUserName;
            }
            set
            {
                _readUserName = value;
            }
        }
        /// <summary>
        /// True once ReadTime holds any value other than DateTime.MinValue.
        /// </summary>
        public bool Read
        {
            get
            {
                return _readTime != System.DateTime.MinValue;
            }
        }
        public int ReplyId
        {
            get
            {
                return _replyId;
            }
            set
            {
                _replyId = value;
            }
        }
        #endregion

        #region Methodes publiques
        public static string GetPresavedMobilePrefix()
        {
            return _presavedMobilePrefix;
        }

        /// <summary>
        /// Returns the address cached from an earlier parse. Otherwise it parses Content, which
        /// throws if Content is not an address.
        /// </summary>
        public GpsAddress GetAddress()
        {
            if (_address != null)
                return _address;

            return GetAddressFromContent();
        }

        private GpsAddress GetAddressFromContent()
        {
            if (IsAddress)
            {
                // For example, "$ADD$a;b;c;d;e" splits into five parts. A trailing ';' produces a
                // sixth, empty part and the exception below.
                string[] infos = _content.Remove(0, _addressPrefix.Length).Split(_addressSeparator);
                if (infos.Length == 5)
                    _address = new GpsAddress(infos[0], infos[1], infos[2], infos[3], infos[4]);
                else
                    throw new ApplicationException("JobLibFramework - Message - GetAddressFromContent() ERROR : the content is not an address. It must have 5 parameters separated by '" + _addressSeparator[0] + "'");
            }
            else
            {
                throw new ApplicationException("JobLibFramework - Message - GetAddressFromContent() ERROR : the content is not an address. It must begin with '$ADD$'.");
            }
            return _address;
        }

        public string GetPresavedMobileCode()
        {
            return GetPresavedCodeFromContent(_presavedMobilePrefix);
        }
        public string GetPresavedServerCode()
        {
            return GetPresavedCodeFromContent(_presavedServerPrefix);
        }
        /// <summary>
        /// IsPresaved accepts either prefix, and the length of the given prefix is what gets
        /// removed. Both prefixes are five characters, so "$PMS$12" yields "12" from either getter.
        /// Content without a prefix throws.
        /// </summary>
        private string GetPresavedCodeFromContent(string presavedPrefix)
        {
            string code = string.Empty;
            if (IsPresaved)
            {
                code = _content.Remove(0, presavedPrefix.Length);
            }
            else
            {
                throw new ApplicationException("JobLibFramework - Message - GetPresavedCodeFromContent() ERROR : the content is not a presaved message. It must begin with '" + presavedPrefix + "'.");
            }
            return code;
        }

        #region IComparable Membres

        /// <summary>
        /// Sent/Read time order
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // A null argument also fails the is check, so comparing with null throws instead of
            // ordering null first.
            if (!(obj is Message))
                throw new InvalidCastException("This object is not of type Message");

            Message m = (Message)obj;

            // For example, with equal SentTime, a message whose ReadTime is MinValue sorts before
            // one that has been read.
            int compare = this.SentTime.CompareTo(m.SentTime);
            if (compare == 0)
                return this.ReadTime.CompareTo(m.ReadTime);

            return compare;
        }

        #endregion
        #endregion
    }
}
