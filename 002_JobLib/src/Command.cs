/*
 * Turns a one-byte command code, plus an id and a text payload, into a typed command and back.
 * GetType maps a byte to a Type member, GetValue maps a Type back to its byte, and TypeToString
 * gives the member's name, so the three switches must be kept in step by hand. The constructor
 * runs GetType, so an unknown byte makes construction fail with an ApplicationException instead of
 * yielding NONE. The enum's numbers and the bytes differ, so the switches, not casts, define the
 * encoding.
 */
namespace JobLib
{
    using System;

    public class Command
    {
        #region enum Command
        /// <summary>
        /// These are the command kinds the rest of the program works with; their numbers are not
        /// the command bytes, which are fixed only by the switches below.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// NONE (0) has no byte: GetType never returns it, and TypeToString and GetValue throw
            /// when given it.
            /// </summary>
            NONE = 0, SYNCHRO_NEEDED = 1, EXECUTE_SCRIPT = 2, FORCE_POLL = 3, REBOOT = 4, SENDLOG = 5, SHOW_MSG = 6,
            FORCE_SYNCHRO = 7, ENABLE_TRACE = 8, DISABLE_TRACE = 9, EXECUTE_QUERY = 10, SYNCHRO_STATUS_NEEDED = 11, SYNCHRO_STATUS_CONTENT = 12,
            TEXT_FILE_CONTENT = 13, DIRECTORY_LISTING = 14, FILE_DELETION = 15, FILE_DELETION_AND_REBOOT = 16, DIRECTORY_DELETION = 17, ALL_SYNCALL = 18,
            REBOOT_AND_FILE_DELETION = 19, EXECUTE_NON_QUERY = 20, EXECUTE_QUERY_PERSISTENCE = 21, EXECUTE_NON_QUERY_PERSISTENCE = 22, GET_DATETIME_INFO = 23, UPDATE_REGISTRY_VALUES = 24,
            ENABLE_GPS_LOG = 25, DISABLE_GPS_LOG = 26, ENABLE_LOG_DEBUG = 27, DISABLE_LOG_DEBUG = 28, DUMP_MEM = 29, ENVIRONMENT_AND_DEVICE_INFO = 30,
            /// <summary>
            /// From ENABLE_LOCK_LOGGING to REBOOT_AND_MOVE_FILE the members take implicit numbers
            /// after DISABLE_ALL_SPECIFIC_LOG = 33, so they run 34 to 44. Inserting a member into
            /// this run would push REBOOT_AND_MOVE_FILE to 45, the value of ENABLE_SYNCHRO_BY_NAME,
            /// and the switches below would then fail to compile with duplicate case labels.
            /// </summary>
            ENABLE_SPECIFIC_LOG = 31, DISABLE_SPECIFIC_LOG = 32, DISABLE_ALL_SPECIFIC_LOG = 33, ENABLE_LOCK_LOGGING, DISABLE_LOCK_LOGGING, ENABLE_MUTEX_LOGGING, DISABLE_MUTEX_LOGGING,
            ENABLE_LOG_ONLY_WHEN_FLUSH, DISABLE_LOG_ONLY_WHEN_FLUSH, FLUSH_SPECIFIC_LOG, SET_AUTOSENDLOG_INTERVAL, SET_POLL_DEBUG_INTERVAL, MOVE_FILE, REBOOT_AND_MOVE_FILE,
            /// <summary>
            /// The explicit 45 follows straight after the implicit 44, so the numbering has no gap
            /// and no overlap.
            /// </summary>
            ENABLE_SYNCHRO_BY_NAME = 45, DISABLE_SYNCHRO_BY_NAME = 46, FORCE_CHECK_UPDATES = 47
        }
        #endregion

        /// <summary>
        /// Set once from the byte in the constructor; with no setter, a command's type never
        /// changes after construction.
        /// </summary>
        private Command.Type _type;
        /// <summary>
        /// -1 is only the field's default; the constructor always overwrites it with the caller's
        /// id.
        /// </summary>
        private int _id = -1;
        private string _content = string.Empty;

        /// <summary>
        /// typeByte is the command byte, not the enum number. GetType runs during construction and
        /// throws for an unmapped byte, so no Command is returned for such a byte. Example:
        /// typeByte 0x03 gives CommandType REBOOT, whose enum number is 4.
        /// </summary>
        public Command(int id, byte typeByte, string content) 
        {
            _id = id;
            _type = GetType(typeByte);
            _content = content;
        }

        public int Id
        {
            get { return _id; }
        }

        public Command.Type CommandType
        {
            get { return _type; }
        }

        /// <summary>
        /// Holds the payload exactly as passed; this class gives it no format or meaning for any
        /// type.
        /// </summary>
        public string Content
        {
            get { return _content; }
        }

        /// <summary>
        /// Decodes a byte into a Type through an explicit switch. For codes 0x00 through 0x2B the
        /// member's number is the byte plus one (0x0A gives SYNCHRO_STATUS_NEEDED, number 11),
        /// while 0x2E and 0x2F give members numbered 45 and 46, so no single offset or cast
        /// reproduces this table. Bytes without a case, such as 0x2C, 0x2D or anything above 0x2F,
        /// reach the default and throw. Because it takes a byte, this static method is an overload
        /// beside object.GetType(), and GetType() with no argument still returns the runtime
        /// System.Type.
        /// </summary>
        public static Command.Type GetType(byte value)
        {
            // NONE is only a starting value: every case assigns another member and the default
            // throws, so NONE is never returned.
            Command.Type myType = Command.Type.NONE;
            switch (value)
            {
                // Each case byte must match the byte GetValue produces for the same member, so
                // that GetValue(GetType(b)) returns b; changing a byte here requires the same
                // change there.
                case 0x00:
                    myType = Command.Type.SYNCHRO_NEEDED;
                    break;
                case 0x01:
                    myType = Command.Type.EXECUTE_SCRIPT;
                    break;
                case 0x02:
                    myType = Command.Type.FORCE_POLL;
                    break;
                case 0x03:
                    myType = Command.Type.REBOOT;
                    break;
                case 0x04:
                    myType = Command.Type.SENDLOG;
                    break;
                case 0x05:
                    myType = Command.Type.SHOW_MSG;
                    break;
                case 0x06:
                    myType = Command.Type.FORCE_SYNCHRO;
                    break;
                case 0x07:
                    myType = Command.Type.ENABLE_TRACE;
                    break;
                case 0x08:
                    myType = Command.Type.DISABLE_TRACE;
                    break;
                case 0x09:
                    myType = Command.Type.EXECUTE_QUERY;
                    break;
                case 0x0A:
                    myType = Command.Type.SYNCHRO_STATUS_NEEDED;
                    break;
                case 0x0B:
                    myType = Command.Type.SYNCHRO_STATUS_CONTENT;
                    break;
                case 0x0C:
                    myType = Command.Type.TEXT_FILE_CONTENT;
                    break;
                case 0x0D:
                    myType = Command.Type.DIRECTORY_LISTING;
                    break;
                case 0x0E:
                    myType = Command.Type.FILE_DELETION;
                    break;
                case 0x0F:
                    myType = Command.Type.FILE_DELETION_AND_REBOOT;
                    break;
                case 0x10:
                    myType = Command.Type.DIRECTORY_DELETION;
                    break;
                case 0x11:
                    myType = Command.Type.ALL_SYNCALL;
                    break;
                case 0x12:
                    myType = Command.Type.REBOOT_AND_FILE_DELETION;
                    break;
                case 0x13:
                    myType = Command.Type.EXECUTE_NON_QUERY;
                    break;
                case 0x14:
                    myType = Command.Type.EXECUTE_QUERY_PERSISTENCE;
                    break;
                case 0x15:
                    myType = Command.Type.EXECUTE_NON_QUERY_PERSISTENCE;
                    break;
                case 0x16:
                    myType = Command.Type.GET_DATETIME_INFO;
                    break;
                case 0x17:
                    myType = Command.Type.UPDATE_REGISTRY_VALUES;
                    break;
                case 0x18:
                    myType = Command.Type.ENABLE_GPS_LOG;
                    break;
                case 0x19:
                    myType = Command.Type.DISABLE_GPS_LOG;
                    break;
                case 0x1A:
                    myType = Command.Type.ENABLE_LOG_DEBUG;
                    break;
                case 0x1B:
                    myType = Command.Type.DISABLE_LOG_DEBUG;
                    break;
                case 0x1C:
                    myType = Command.Type.DUMP_MEM;
                    break;
                case 0x1D:
                    myType = Command.Type.ENVIRONMENT_AND_DEVICE_INFO;
                    break;
                case 0x1E:
                    myType = Command.Type.ENABLE_SPECIFIC_LOG;
                    break;
                case 0x1F:
                    myType = Command.Type.DISABLE_SPECIFIC_LOG;
                    break;
                case 0x20:
                    myType = Command.Type.DISABLE_ALL_SPECIFIC_LOG;
                    break;
                case 0x21:
                    myType = Command.Type.ENABLE_LOCK_LOGGING;
                    break;
                case 0x22:
                    myType = Command.Type.DISABLE_LOCK_LOGGING;
                    break;
                case 0x23:
                    myType = Command.Type.ENABLE_MUTEX_LOGGING;
                    break;
                case 0x24:
                    myType = Command.Type.DISABLE_MUTEX_LOGGING;
                    break;
                case 0x25:
                    myType = Command.Type.ENABLE_LOG_ONLY_WHEN_FLUSH;
                    break;
                case 0x26:
                    myType = Command.Type.DISABLE_LOG_ONLY_WHEN_FLUSH;
                    break;
                case 0x27:
                    myType = Command.Type.FLUSH_SPECIFIC_LOG;
                    break;
                case 0x28:
                    myType = Command.Type.SET_AUTOSENDLOG_INTERVAL;
                    break;
                case 0x29:
                    myType = Command.Type.SET_POLL_DEBUG_INTERVAL;
                    break;
                case 0x2A:
                    myType = Command.Type.MOVE_FILE;
                    break;
                case 0x2B:
                    myType = Command.Type.REBOOT_AND_MOVE_FILE;
                    break;
                // Here the relation between byte and number flips: 0x2E, which is 46, maps to
                // ENABLE_SYNCHRO_BY_NAME, numbered 45.
                case 0x2E:
                    myType = Command.Type.ENABLE_SYNCHRO_BY_NAME;
                    break;
                case 0x2F:
                    myType = Command.Type.DISABLE_SYNCHRO_BY_NAME;
                    break;
                // Concatenating the byte into the string formats it in decimal, so an unmapped
                // 0x2C appears in the message as '44'.
                default:
                    throw new System.ApplicationException("Command - GetType('" + value + "') ERROR : this type is not yet managed");

            }
            return myType;
        }

        /// <summary>
        /// Shortcut to the static overload for this command's own type; since the constructor
        /// admits only bytes that GetType maps, and TypeToString has a case for each of those
        /// members, this call does not reach the default throw.
        /// </summary>
        public string TypeToString()
        {
            return TypeToString(_type);
        }

        /// <summary>
        /// Returns the member's own identifier, so for each handled type the text equals
        /// type.ToString(). A member without a case, such as NONE, throws an ApplicationException
        /// instead of returning text.
        /// </summary>
        public static string TypeToString(Command.Type type)
        {
            // Starts empty, but every path either assigns a name or throws, so an empty string is
            // never returned.
            string str = string.Empty;
            switch (type)
            {
                // Each literal must match its member name exactly; renaming a member leaves this
                // text unchanged unless it is edited along with it.
                case Command.Type.SYNCHRO_NEEDED:
                    str = "SYNCHRO_NEEDED";
                    break;
                case Command.Type.EXECUTE_SCRIPT:
                    str = "EXECUTE_SCRIPT";
                    break;
                case Command.Type.FORCE_POLL:
                    str = "FORCE_POLL";
                    break;
                case Command.Type.REBOOT:
                    str = "REBOOT";
                    break;
                case Command.Type.SENDLOG:
                    str = "SENDLOG";
                    break;
                case Command.Type.SHOW_MSG:
                    str = "SHOW_MSG";
                    break;
                case Command.Type.FORCE_SYNCHRO:
                    str = "FORCE_SYNCHRO";
                    break;
                case Command.Type.ENABLE_TRACE:
                    str = "ENABLE_TRACE";
                    break;
                case Command.Type.DISABLE_TRACE:
                    str = "DISABLE_TRACE";
                    break;
                case Command.Type.EXECUTE_QUERY:
                    str = "EXECUTE_QUERY";
                    break;
                case Command.Type.SYNCHRO_STATUS_NEEDED:
                    str = "SYNCHRO_STATUS_NEEDED";
                    break;
                case Command.Type.SYNCHRO_STATUS_CONTENT:
                    str = "SYNCHRO_STATUS_CONTENT";
                    break;
                case Command.Type.TEXT_FILE_CONTENT:
                    str = "TEXT_FILE_CONTENT";
                    break;
                case Command.Type.DIRECTORY_LISTING:
                    str = "DIRECTORY_LISTING";
                    break;
                case Command.Type.FILE_DELETION:
                    str = "FILE_DELETION";
                    break;
                case Command.Type.FILE_DELETION_AND_REBOOT:
                    str = "FILE_DELETION_AND_REBOOT";
                    break;
                case Command.Type.DIRECTORY_DELETION:
                    str = "DIRECTORY_DELETION";
                    break;
                case Command.Type.ALL_SYNCALL:
                    str = "ALL_SYNCALL";
                    break;
                case Command.Type.REBOOT_AND_FILE_DELETION:
                    str = "REBOOT_AND_FILE_DELETION";
                    break;
                case Command.Type.EXECUTE_NON_QUERY:
                    str = "EXECUTE_NON_QUERY";
                    break;
                case Command.Type.EXECUTE_QUERY_PERSISTENCE:
                    str = "EXECUTE_QUERY_PERSISTENCE";
                    break;
                case Command.Type.EXECUTE_NON_QUERY_PERSISTENCE:
                    str = "EXECUTE_NON_QUERY_PERSISTENCE";
                    break;
                case Command.Type.GET_DATETIME_INFO:
                    str = "GET_DATETIME_INFO";
                    break;
                case Command.Type.UPDATE_REGISTRY_VALUES:
                    str = "UPDATE_REGISTRY_VALUES";
                    break;
                case Command.Type.ENABLE_GPS_LOG:
                    str = "ENABLE_GPS_LOG";
                    break;
                case Command.Type.DISABLE_GPS_LOG:
                    str = "DISABLE_GPS_LOG";
                    break;
                case Command.Type.ENABLE_LOG_DEBUG:
                    str = "ENABLE_LOG_DEBUG";
                    break;
                case Command.Type.DISABLE_LOG_DEBUG:
                    str = "DISABLE_LOG_DEBUG";
                    break;
                case Command.Type.DUMP_MEM:
                    str = "DUMP_MEM";
                    break;
                case Command.Type.ENVIRONMENT_AND_DEVICE_INFO:
                    str = "ENVIRONMENT_AND_DEVICE_INFO";
                    break;
                case Command.Type.ENABLE_SPECIFIC_LOG:
                    str = "ENABLE_SPECIFIC_LOG";
                    break;
                case Command.Type.DISABLE_SPECIFIC_LOG:
                    str = "DISABLE_SPECIFIC_LOG";
                    break;
                case Command.Type.DISABLE_ALL_SPECIFIC_LOG:
                    str = "DISABLE_ALL_SPECIFIC_LOG";
                    break;
                case Command.Type.ENABLE_LOCK_LOGGING:
                    str = "ENABLE_LOCK_LOGGING";
                    break;
                case Command.Type.DISABLE_LOCK_LOGGING:
                    str = "DISABLE_LOCK_LOGGING";
                    break;
                case Command.Type.ENABLE_MUTEX_LOGGING:
                    str = "ENABLE_MUTEX_LOGGING";
                    break;
                case Command.Type.DISABLE_MUTEX_LOGGING:
                    str = "DISABLE_MUTEX_LOGGING";
                    break;
                case Command.Type.ENABLE_LOG_ONLY_WHEN_FLUSH:
                    str = "ENABLE_LOG_ONLY_WHEN_FLUSH";
                    break;
                case Command.Type.DISABLE_LOG_ONLY_WHEN_FLUSH:
                    str = "DISABLE_LOG_ONLY_WHEN_FLUSH";
                    break;
                case Command.Type.FLUSH_SPECIFIC_LOG:
                    str = "FLUSH_SPECIFIC_LOG";
                    break;
                case Command.Type.SET_AUTOSENDLOG_INTERVAL:
                    str = "SET_AUTOSENDLOG_INTERVAL";
                    break;
                case Command.Type.SET_POLL_DEBUG_INTERVAL:
                    str = "SET_POLL_DEBUG_INTERVAL";
                    break;
                case Command.Type.MOVE_FILE:
                    str = "MOVE_FILE";
                    break;
                case Command.Type.REBOOT_AND_MOVE_FILE:
                    str = "REBOOT_AND_MOVE_FILE";
                    break;
                case Command.Type.ENABLE_SYNCHRO_BY_NAME:
                    str = "ENABLE_SYNCHRO_BY_NAME";
                    break;
                case Command.Type.DISABLE_SYNCHRO_BY_NAME:
                    str = "DISABLE_SYNCHRO_BY_NAME";
                    break;
                default:
                    // The enum is formatted with its ToString, so an unhandled member shows by
                    // name, and a number that is no defined member shows as that number.
                    throw new System.ApplicationException("Command - TypeToString('" + type + "') ERROR : this type is not yet managed");
            }
            return str;
        }

        /// <summary>
        /// Re-encodes this command's type as its byte; since _type came from GetType and each pair
        /// of cases matches, this returns the byte the constructor received.
        /// </summary>
        public byte GetValue()
        {
            return GetValue(_type);
        }

        /// <summary>
        /// Encodes a type as its command byte, the inverse of GetType for each type GetType can
        /// produce. Example: DIRECTORY_LISTING, numbered 14, encodes as 0x0D (13), and
        /// ENABLE_SYNCHRO_BY_NAME, numbered 45, encodes as 0x2E (46).
        /// </summary>
        public static byte GetValue(Command.Type type)
        {
            byte b = 0x2D;
            switch (type)
            {
                // Each byte here must equal the case byte in GetType for the same member; REBOOT,
                // for example, is 0x03 in both.
                case Command.Type.SYNCHRO_NEEDED:
                    b = 0x00;
                    break;
                case Command.Type.EXECUTE_SCRIPT:
                    b = 0x01;
                    break;
                case Command.Type.FORCE_POLL:
                    b = 0x02;
                    break;
                case Command.Type.REBOOT:
                    b = 0x03;
                    break;
                case Command.Type.SENDLOG:
                    b = 0x04;
                    break;
                case Command.Type.SHOW_MSG:
                    b = 0x05;
                    break;
                case Command.Type.FORCE_SYNCHRO:
                    b = 0x06;
                    break;
                case Command.Type.ENABLE_TRACE:
                    b = 0x07;
                    break;
                case Command.Type.DISABLE_TRACE:
                    b = 0x08;
                    break;
                case Command.Type.EXECUTE_QUERY:
                    b = 0x09;
                    break;
                case Command.Type.SYNCHRO_STATUS_NEEDED:
                    b = 0x0A;
                    break;
                case Command.Type.SYNCHRO_STATUS_CONTENT:
                    b = 0x0B;
                    break;
                case Command.Type.TEXT_FILE_CONTENT:
                    b = 0x0C;
                    break;
                case Command.Type.DIRECTORY_LISTING:
                    b = 0x0D;
                    break;
                case Command.Type.FILE_DELETION:
                    b = 0x0E;
                    break;
                case Command.Type.FILE_DELETION_AND_REBOOT:
                    b = 0x0F;
                    break;
                case Command.Type.DIRECTORY_DELETION:
                    b = 0x10;
                    break;
                case Command.Type.ALL_SYNCALL:
                    b = 0x11;
                    break;
                case Command.Type.REBOOT_AND_FILE_DELETION:
                    b = 0x12;
                    break;
                case Command.Type.EXECUTE_NON_QUERY:
                    b = 0x13;
                    break;
                case Command.Type.EXECUTE_QUERY_PERSISTENCE:
                    b = 0x14;
                    break;
                case Command.Type.EXECUTE_NON_QUERY_PERSISTENCE:
                    b = 0x15;
                    break;
                case Command.Type.GET_DATETIME_INFO:
                    b = 0x16;
                    break;
                case Command.Type.UPDATE_REGISTRY_VALUES:
                    b = 0x17;
                    break;
                case Command.Type.ENABLE_GPS_LOG:
                    b = 0x18;
                    break;
                case Command.Type.DISABLE_GPS_LOG:
                    b = 0x19;
                    break;
                case Command.Type.ENABLE_LOG_DEBUG:
                    b = 0x1A;
                    break;
                case Command.Type.DISABLE_LOG_DEBUG:
                    b = 0x1B;
                    break;
                case Command.Type.DUMP_MEM:
                    b = 0x1C;
                    break;
                case Command.Type.ENVIRONMENT_AND_DEVICE_INFO:
                    b = 0x1D;
                    break;
                case Command.Type.ENABLE_SPECIFIC_LOG:
                    b = 0x1E;
                    break;
                case Command.Type.DISABLE_SPECIFIC_LOG:
                    b = 0x1F;
                    break;
                case Command.Type.DISABLE_ALL_SPECIFIC_LOG:
                    b = 0x20;
                    break;
                case Command.Type.ENABLE_LOCK_LOGGING:
                    b = 0x21;
                    break;
                case Command.Type.DISABLE_LOCK_LOGGING:
                    b = 0x22;
                    break;
                case Command.Type.ENABLE_MUTEX_LOGGING:
                    b = 0x23;
                    break;
                case Command.Type.DISABLE_MUTEX_LOGGING:
                    b = 0x24;
                    break;
                case Command.Type.ENABLE_LOG_ONLY_WHEN_FLUSH:
                    b = 0x25;
                    break;
                case Command.Type.DISABLE_LOG_ONLY_WHEN_FLUSH:
                    b = 0x26;
                    break;
                case Command.Type.FLUSH_SPECIFIC_LOG:
                    b = 0x27;
                    break;
                case Command.Type.SET_AUTOSENDLOG_INTERVAL:
                    b = 0x28;
                    break;
                case Command.Type.SET_POLL_DEBUG_INTERVAL:
                    b = 0x29;
                    break;
                case Command.Type.MOVE_FILE:
                    b = 0x2A;
                    break;
                case Command.Type.REBOOT_AND_MOVE_FILE:
                    b = 0x2B;
                    break;
                case Command.Type.ENABLE_SYNCHRO_BY_NAME:
                    b = 0x2E;
                    break;
                case Command.Type.DISABLE_SYNCHRO_BY_NAME:
                    b = 0x2F;
                    break;
                // A member without a case, such as NONE, throws, so GetValue cannot produce a byte
                // for it.
                default:
                    throw new System.ApplicationException("Command - GetValue('" + type + "') ERROR : this type is not yet managed");
            }
            return b;
        }
    }
}
