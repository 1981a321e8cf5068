/*
 * Records a status for a device at a date, with a note and eight logo strings from LogoN to
 * LogoNO, and maps the status between its enum value and its text form. Both text-taking
 * constructors parse the description through GetStatusDescription, so unknown text becomes OFFLINE
 * without any error. DescriptionToString is the reverse mapping and writes NOGPS as "NO GPS" with
 * a space.
 */
using System;

namespace JobLib
{
    public class Status
    {
        /// <summary>
        /// OFFLINE starts at 1 and the others follow, so DRIVING is 2, STOPPED 3, ONLINE 4 and
        /// NOGPS 5. No member has the value 0, so default(StatusDescription) matches none of them,
        /// and DescriptionToString returns an empty string for it.
        /// </summary>
        public enum StatusDescription { OFFLINE = 1, DRIVING, STOPPED, ONLINE, NOGPS };
        private int _id = -1;
        /// <summary>
        /// The parameterless constructor leaves the status OFFLINE, both ids at -1, the date at
        /// MinValue and every string empty.
        /// </summary>
        private StatusDescription _description = StatusDescription.OFFLINE;
        private DateTime _date = DateTime.MinValue;
        private int _deviceId = -1;
        private string _note = string.Empty;
        private string _logoN = String.Empty;
        private string _logoNE = String.Empty;
        private string _logoE = String.Empty;
        private string _logoSE = String.Empty;
        private string _logoS = String.Empty;
        private string _logoSO = String.Empty;
        private string _logoO = String.Empty;
        private string _logoNO = String.Empty;
        public Status()
        {}

        /// <summary>
        /// Same as the full constructor with all eight logos empty.
        /// </summary>
        public Status(int id, string description, DateTime date, int deviceId, string note): this (id, description, date, deviceId, note, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty)
        { }

        public Status(int id, string description, DateTime date, int deviceId, string note, string logoN, string logoNE, string logoE, string logoSE, string logoS, string logoSO, string logoO, string logoNO)
        {
            _id = id;
            // Any text outside the four recognised strings, including null, empty or lower-case
            // "driving", is stored as OFFLINE rather than rejected.
            _description = GetStatusDescription(description);
            _date = date;
            _deviceId = deviceId;
            _note = note;
            _logoN = logoN;
            _logoNE = logoNE;
            _logoE = logoE;
            _logoSE = logoSE;
            _logoS = logoS;
            _logoSO = logoSO;
            _logoO = logoO;
            _logoNO = logoNO;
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

        public StatusDescription Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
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

        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                _note = value;
            }
        }

        public string LogoN
        {
            get
            {
                return _logoN;
            }
            set {
                _logoN = value;
            }
        }

        public string LogoNE
        {
            get
            {
                return _logoNE;
            }
            set
            {
                _logoNE = value;
            }
        }

        public string LogoE
        {
            get
            {
                return _logoE;
            }
            set
            {
                _logoE = value;
            }
        }

        public string LogoSE
        {
            get
            {
                return _logoSE;
            }
            set
            {
                _logoSE = value;
            }
        }

        public string LogoS
        {
            get
            {
                return _logoS;
            }
            set
            {
                _logoS = value;
            }
        }

       

        public string LogoSO
        {
            get
            {
                return _logoSO;
            }
            set
            {
                _logoSO = value;
            }
        }

        public string LogoO
        {
            get
            {
                return _logoO;
            }
            set
            {
                _logoO = value;
            }
        }

        public string LogoNO
        {
            get
            {
                return _logoNO;
            }
            set
            {
                _logoNO = value;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive. "STOPPED" gives STOPPED (3), while "NOGPS" without
        /// the space and "OFFLINE" itself both fall to the default and give OFFLINE.
        /// </summary>
        public static StatusDescription GetStatusDescription(string descritpion)
        {
            StatusDescription toReturn = StatusDescription.OFFLINE;
            switch (descritpion)
            {
                case "DRIVING":
                    toReturn = StatusDescription.DRIVING;
                    break;
                case "STOPPED":
                    toReturn = StatusDescription.STOPPED;
                    break;
                case "ONLINE":
                    toReturn = StatusDescription.ONLINE;
                    break;
                case "NO GPS":
                    toReturn = StatusDescription.NOGPS;
                    break;
                default:
                    break;
            }

            return toReturn;
        }

        /// <summary>
        /// Each of the five members maps to a string that GetStatusDescription turns back into the
        /// same member; for example, NOGPS gives "NO GPS" and that parses back to NOGPS. Values
        /// outside 1 to 5 give an empty string, which parses back as OFFLINE.
        /// </summary>
        public static string DescriptionToString(StatusDescription statusDescription)
        {
            string toReturn = string.Empty;
            switch (statusDescription)
            {
                case StatusDescription.OFFLINE:
                    toReturn="OFFLINE";
                    break;
                case StatusDescription.DRIVING:
                    toReturn = "DRIVING";
                    break;
                case StatusDescription.STOPPED:
                    toReturn="STOPPED";
                    break;
                case StatusDescription.ONLINE:
                    toReturn="ONLINE";
                    break;
                case StatusDescription.NOGPS:
                    toReturn="NO GPS";
                    break;
                default:
                    break;
            }

            return toReturn;
        }
    }
}
