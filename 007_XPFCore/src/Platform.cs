/*
 * Holds the single IPlatform for the app; it must be assigned before first use.
 */
using System;

namespace XPFCore
{
    public static class Platform
    {
        static IPlatform _instance;
        public static IPlatform Instance {
            get
            {
                if (_instance!=null)return _instance;
                // Reading before assignment, or after setting null, throws instead of returning
                // null.
                throw new Exception("Platform is not set");
            }
            set
            {
                _instance = value;
            }
        }
    }
}
