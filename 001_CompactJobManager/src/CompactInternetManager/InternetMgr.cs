/*
 * Tracks an Internet connection for one access point and one hardware COM port, kept as a single
 * static instance. Connect and Disconnect maintain a connected flag and raise ConnectNotifier or
 * DisconnectNotifier when they change it. Connected compares the reported status with "Connected"
 * and disconnects if they differ while the flag is set. With the status methods as shown returning
 * "Connected", the flag alone decides what callers see.
 */
using System;
using CompactLogManager;
using CompactConnectionManager;

namespace CompactInternetManager
{
    public class InternetMgr
    {
        #region Constantes
        public const string _gprsConnectionName = "WELRODEX";
        #endregion

        #region Attributs
        // static attributs
        private static InternetMgr _internetmgr = null;
        #region Ressources de communications
        private bool _connected = false;
        private Apn _apn = null;
        private bool _configured = false;
        private int _hardComPort = -1;

        #endregion
        #endregion

        #region Constructeur
        private InternetMgr(Apn apn, int hardComPort)
        {
            _apn = apn;
            _hardComPort = hardComPort;
        }
        #endregion

        #region Methodes
        // static method
        public static InternetMgr GetInternetMgr(Apn apn, int hardComPort)
        {
            // The first call fixes the APN and the port. Later calls must pass an Apn whose APN
            // string equals the stored one and the same port, or an exception naming both pairs is
            // thrown. The other Apn fields are not compared.
            if (_internetmgr == null)
            {
                _internetmgr = new InternetMgr(apn, hardComPort);
            }
            else if (!_internetmgr._apn.APN.Equals(apn.APN) || _internetmgr._hardComPort != hardComPort)
            {
                throw new Exception("InternetManager - The specified apn or hardComPort is not correct : APN : " + _internetmgr._apn.APN + " - " + apn.APN + " -- HARDCOMPORT : " + _internetmgr._hardComPort + " - " + hardComPort);
            }
            return _internetmgr;
        }
        public static InternetMgr GetInternetMgr()
        {
            if (_internetmgr == null)
                throw new Exception("InternetManager - The first time, you must use GetInternetMgr(string apn)");
            return _internetmgr;
        }

        #region Properties
        /// <summary>
        /// Connect sets this flag and Disconnect clears it. It holds the last outcome of those
        /// calls rather than a fresh status check.
        /// </summary>
        internal bool InternetConnectedFlag
        {
            get
            {
                return _connected;
            }
            set
            {
                _connected = value;
            }
        }

        // public method
        internal bool Connected
        {
            get
            {
                try
                {
                    // Disconnect runs only when the status differs from "Connected" while the flag
                    // is still true. It clears the flag and raises DisconnectNotifier, and the
                    // getter then returns the updated flag.
                    if (GetInternetStatus() != "Connected" && this.InternetConnectedFlag)
                    {
                        Logger.Debug("InternetStatus : " + GetInternetStatus());
                        this.Disconnect();
                    }
                    return this.InternetConnectedFlag;
                }
                catch (NullReferenceException ex)
                {
                    Logger.Debug("InternetMgr - Connected NullReferenceException!");
                    throw ex;
                }
            }
        }
        internal bool Configured
        {
            get
            {
                return this._configured;
            }
            set
            {
                this._configured = value;
            }
        }
        internal Apn APN
        {
            get
            {
                return this._apn;
            }
            set
            {
                this._apn = value;
            }
        }
        /// <summary>
        /// True only when the APN string is exactly "DBB_GATEWAY", compared case-sensitively.
        /// </summary>
        internal bool IsDbbGateway
        {
            get
            {
                return this._apn.APN == "DBB_GATEWAY";
            }
        }
        internal int HardComPort
        {
            get
            {
                return this._hardComPort;
            }
        }
        #endregion

        #region Events

        public event ConnectEventHandler ConnectNotifier;
        /// <summary>
        /// Raises the event only when there are subscribers. Handlers run synchronously on the
        /// thread that connects.
        /// </summary>
        protected virtual void OnConnect()
        {
            if (ConnectNotifier != null)
                ConnectNotifier();
        }

        public event DisconnectEventHandler DisconnectNotifier;
        protected virtual void OnDisconnect()
        {
            if (DisconnectNotifier != null)
            {
                SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "InternetMgr - DisconnectNotifier");
                DisconnectNotifier();
            }
        }

        internal string GetInternetStatusString()
        {
            string connectionStatus = "NA";
            try
            {
                return "Connected";
            }
            catch (Exception ex)
            {
                Logger.Debug("GetInternetStatusString : " + ex.ToString());
            }
            return connectionStatus;
        }

        internal string GetInternetStatus()
        {
            try
            {
                return "Connected";
            }
            catch (NullReferenceException ex)
            {
                Logger.Debug("GetInternetStatus : " + "NullReferenceException!");
                throw ex;
            }
        }

        internal bool Connect()
        {
            Logger.Debug("InternetManager : Connect");
            // ConfigureConnection runs on every Connect until the Configured property is set to
            // true, because nothing else in this class sets _configured.
            if (!this._configured)
                this.ConfigureConnection();
            // Returns false without touching the flag when ConnectionMgr reports CancelAll.
            if (ConnectionMgr.GetConnectionMgr().CancelAll == true)
            {
                Logger.Debug("CancelAll");
                return false;
            }
            // If the status is not "Connected", the flag is set and ConnectNotifier is raised even
            // when the flag was already set. If the status is "Connected", both happen only when
            // the flag was false. A manager that is already connected therefore returns true
            // without a second notification.
            if (GetInternetStatus() != "Connected")
            {
                InternetConnectedFlag = true;
                this.OnConnect();
            }
            else if (!InternetConnectedFlag)
            {
                InternetConnectedFlag = true;
                this.OnConnect();
            }
            return InternetConnectedFlag;
        }
        private void ConfigureConnection()
        {
        }

        internal void DisconnectNow()
        {
            DisconnectNow(false);
        }
        /// <summary>
        /// Leaves the flag unchanged and acts only when the flag is set and disallowGPRS is
        /// requested.
        /// </summary>
        internal void DisconnectNow(bool disallowGPRS)
        {
            if (this.InternetConnectedFlag)
            {
                if (disallowGPRS) // ex : down GPRS_envoi
                {
                    this.DisallowGPRSConnection();
                }
            }
            else
            {
                Logger.Debug("InternetMgr - DisconnectNow() : already disconnected");
            }
        }
        internal void Disconnect()
        {
            Disconnect(false);
        }
        internal void Disconnect(bool disallowGPRS)
        {
            if (this.InternetConnectedFlag)
            {
                SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "InternetMgr - Disconnect");
                // on deconnecte la ressource de connexion reseau
                this.DisconnectNow(disallowGPRS);
                // The flag is cleared only after DisconnectNow, which checks it and would
                // otherwise treat the call as already disconnected.
                this.InternetConnectedFlag = false;
                this.OnDisconnect();
            }
            else
                Logger.Debug("InternetMgr - Disconnect() : already disconnected");
        }

        // mobile control
        internal bool PowerOnOff()
        {
            // succeed is never changed, so this reports false.
            bool succeed = false;
            return succeed;
        }

        #region GPRSconnection to grant connection to come up
        internal void DisallowGPRSConnection()
        {
        }
        internal void AllowGPRSConnection()
        {
        }
        #endregion
        #endregion
        #endregion
    }
}
