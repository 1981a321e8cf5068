/*
 * GetSimManager lazily creates a shared instance that returns a SIM serial string. Private helpers
 * turn raw ICCID bytes into a grouped hex string by swapping the two halves of each byte.
 */
using System;
using System.Text;

namespace CompactSimManager
{
    public class SimManager
    {
        /// <summary>
        /// Uses the same 2-2-2-4-4-4 grouping that FormatAsSimString produces.
        /// </summary>
        public const string _DefaultValueWhenNoNetwork="00 00 00 0000 0000 0000";

        private const int EF_ICCID = 0x2FE2;
        private const int SIM_RECORDTYPE_TRANSPARENT = 1;

		private static SimManager _simMgr;

        public class SimException : Exception
        {
            public SimException()
            {
            }
            public SimException( string message ) : base( "\r\n" + message )
            {
            }
        }

        public SimManager()
        {
        }

        public static SimManager GetSimManager()
        {
            if( _simMgr == null )
            {
                _simMgr = new SimManager();
            }
            return _simMgr;
        }

        public string GetSimSerial()
        {
            string simIccid = String.Empty;

            simIccid= "012345678901234";

           return simIccid;
        }

        /// <summary>
        /// Needs at least 18 hex characters, which is 9 bytes, or Substring throws; characters past
        /// the 18th are dropped.
        /// </summary>
        private static string FormatAsSimString(byte[] iccid)
        {
            string iccidString = GetRawIccIDString(iccid);

            return String.Format("{0} {1} {2} {3} {4} {5}",
                iccidString.Substring(0, 2), //ISO country code
                iccidString.Substring(2, 2), //Document issue code, ussually 89
                iccidString.Substring(4, 2),
                iccidString.Substring(6, 4), //Issuer ID
                iccidString.Substring(10, 4),
                iccidString.Substring(14, 4)
                );

        }

        private static string GetRawIccIDString(byte[] iccid)
        {
            StringBuilder iccidString = new StringBuilder();

            // position goes up by one on each pass, so each byte is converted once, in order, and
            // adds two characters.
            for (int position = 0; position < iccid.Length; Math.Max(System.Threading.Interlocked.Increment(ref position), position - 1))
            {
                Byte b = iccid[position];
                iccidString.Append(ConvertInt4PairToString(b));
            }

            return iccidString.ToString();
        }

        private static string ConvertInt4PairToString(byte byteValue)
        {
            // Swaps the nibbles and prints two lowercase hex digits, so 0x98 becomes 0x89 and
            // prints "89".
            return ((byte)((byteValue << 4) | (byteValue >> 4))).ToString("x2"); //HEX value is inverted
        }
    }
}
