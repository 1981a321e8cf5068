/*
 * Keeps a single scanner manager per process, tied to the IScanner callback object given the first
 * time it is requested. Setup runs through Initialize, which turns on managed scanning and then
 * prepares the barcode reader; if preparing the reader throws, the IScanner is told and a
 * ScannerException reaches the caller. Flags record whether scans are managed, forwarded, and sent
 * automatically. Subscribers learn of reads and failures through two events. A reboot notification
 * registered in the constructor disposes the instance.
 */
using System;
using CompactLogManager;
using CompactRebootManager;

namespace CompactScannerManager
{
    public class ScannerMgr : IDisposable
    {
        public const bool _FORWARDED = true;
        public const bool _MANAGED = true;
        public const bool _AUTOSEND_SCAN = true;

        /// <summary>
        /// Set by EnableForwardedScan and cleared by DisableForwardedScan, which also resets
        /// _autoSendScan.
        /// </summary>
        bool _forwardedScan;
        bool _autoSendScan;
        bool _managedScan;
        /// <summary>
        /// Static, so every caller shares this one instance; it stays null until the private
        /// constructor completes without throwing.
        /// </summary>
        static ScannerMgr _scannerMgr = null;
        /// <summary>
        /// Static and assigned only in the constructor.
        /// </summary>
        static IScanner _iScanner;

        #region CTORs, Dispose
        public class ScannerException : Exception
        {
            public ScannerException() { }
            /// <summary>
            /// The message gets a line break and a prefix, so "x" becomes "\r\nScannerMgr - x".
            /// </summary>
            public ScannerException(string message) : base("\r\nScannerMgr - " + message) { }
        }

        /// <summary>
        /// Any failure, including a null iScanner, is rethrown as a ScannerException that carries
        /// the original exception only as text from ToString.
        /// </summary>
        private ScannerMgr(IScanner iScanner)
        {
            try
            {
                if (iScanner == null)
                {
                    throw new ApplicationException("iScanner must be defined");
                }

                _iScanner = iScanner;

                // This runs after _iScanner is assigned, and from then on a reboot notification
                // calls Dispose on this instance.
                RebootMgr.GetRebootMgr().RebootNotifier += new CompactNotifyManager.Notifier(OnRebootEvent);
            }
            catch(Exception ex)
            {
                throw new ScannerException("ctor ERROR : " + ex.ToString());
            }
        }

        /// <summary>
        /// Only the first call uses its argument; later calls return the existing instance and
        /// ignore the IScanner passed in.
        /// </summary>
        public static ScannerMgr GetScannerMgr(IScanner iScanner)
        {
            if (_scannerMgr == null)
            {
                _scannerMgr = new ScannerMgr(iScanner);
            }
            return _scannerMgr;
        }

        /// <summary>
        /// Throws until the other overload has built the instance, so this overload needs that call
        /// first.
        /// </summary>
        public static ScannerMgr GetScannerMgr()
        {
            if (_scannerMgr == null)
            {
                throw new ScannerException("You must call GetScannerMgr(IScanner iScanner) the first time");
            }
            return _scannerMgr;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion

        #region Configuration
        /// <summary>
        /// The true argument makes any call to this method a compile error rather than a warning.
        /// </summary>
        [Obsolete("void EnableScanner() is obsolete. Use void Initialize() instead", true)]
        public void EnableScanner()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The managed flag is set before the reader is prepared, so it stays true even when
        /// InitBarCodeReader throws.
        /// </summary>
        public void Initialize()
        {
            SpecificLogger.Debug(SpecificLogger.Type.Scan, "Initialize");
            {
                EnableManagedScan();
                InitBarCodeReader();
            }
        }

        private void InitBarCodeReader()
        {
            try
            {
                SpecificLogger.Debug(SpecificLogger.Type.Scan, "InitBarCodeReader");

                throw new ApplicationException("InitBarCodeReader() ERROR : the scanner is not yet implemented for your device");
            }
            catch (Exception ex)
            {
                // The nested try means an exception from the callback is only logged, and the
                // caller still gets the original error wrapped in a ScannerException.
                try
                {
                    _iScanner.OnInitBarcodeReaderFailed();
                }
                catch(Exception exi)
                {
                    Logger.Error("OnInitBarcodeReaderFailed() ERROR : " + exi.ToString());
                }

                throw new ScannerException("InitBarCodeReader() ERROR : " + ex.ToString());
            }
        }

        void ManageSymbologies()
        {
            throw new ApplicationException("ManageSymbologies() ERROR : the scanner is not yet implemented for your device");
        }
        #endregion

        #region Event handling
        /// <summary>
        /// Handlers receive the scanned code as a string together with the event args.
        /// </summary>
        public event BarcodeReadEventHandler BarcodeReadNotifier;

        // Wrap event invocations inside a protected virtual method
        // to allow derived classes to override the event invocation behavior
        protected virtual void OnBarcodeRead(string currentScannedCode, EventArgs ea)
        {
            // Invoke the event notifier, if any
            if (BarcodeReadNotifier != null)
            {
                BarcodeReadNotifier(currentScannedCode, ea);
            }
        }
        public event ScanFailedEventHandler ScanFailedNotifier;

        // Wrap event invocations inside a protected virtual method
        // to allow derived classes to override the event invocation behavior
        protected virtual void OnScanFailed()
        {
            // Invoke the event notifier, if any
            if (ScanFailedNotifier != null)
            {
                ScanFailedNotifier();
            }
        }
        #endregion

        #region State modifications

        #region SCAN
        #region MANAGED
        public void EnableManagedScan()
        {
            Logger.Debug("EnableManagedScanInSoft");
            _managedScan = true;
        }

        public void DisableManagedScan()
        {
            Logger.Debug("DisableManagedScan");
            _managedScan = false;
        }
        #endregion

        #region FORWARDED
        public void EnableForwardedScan()
        {
            EnableForwardedScan(false);
        }

        /// <summary>
        /// The parameterless overload passes false, so auto-send is on only when it is asked for
        /// explicitly.
        /// </summary>
        public void EnableForwardedScan(bool autoSendScan)
        {
            Logger.Debug("EnableForwardedScan(" + autoSendScan.ToString() + ")");
            _forwardedScan = true;
            _autoSendScan = autoSendScan;
        }

        public void DisableForwardedScan()
        {
            Logger.Debug("DisableForwardedScan");
            // Auto-send is cleared with forwarding, so enabling forwarding again does not bring
            // back an earlier auto-send choice.
            _forwardedScan = false;
            _autoSendScan = false;
        }
        #endregion
        #endregion

        /// <summary>
        /// The notifier's argument is not used; each reboot notification runs Dispose.
        /// </summary>
        void OnRebootEvent(object obj)
        {
            SpecificLogger.Debug(SpecificLogger.Type.Reboot, "ScannerMgr - OnRebootEvent - BEGIN");
            Dispose();
            SpecificLogger.Debug(SpecificLogger.Type.Reboot, "ScannerMgr - OnRebootEvent - END");
        }

        public enum Symbology
        {
            EAN128 = 0
        }

        /// <summary>
        /// Returns true for EAN128. Any other value, such as (Symbology)5, throws
        /// NotImplementedException, which is wrapped in a ScannerException, so the method never
        /// returns false.
        /// </summary>
        public bool EnableSymbology(Symbology symbology)
        {
            bool isEnabled = false;
            try
            {
                switch (symbology)
                {
                    case Symbology.EAN128:
                        {
                            isEnabled = true;
                            break;
                        }
                    default:
                        {
                            throw new NotImplementedException("The provided symbology '" + symbology.ToString() + "' is not yet managed.");
                        }
                }
            }
            catch (Exception ex)
            {
                throw new ScannerException("EnableSymbology() ERROR : " + ex.ToString());
            }

            return isEnabled;
        }
        #endregion

        #region other public functions
        /// <summary>
        /// Returns false if the constructor threw, because _scannerMgr is assigned only after
        /// construction succeeds.
        /// </summary>
        internal static bool IsInitialized()
        {
            return _scannerMgr != null;
        }
        #endregion

        #region HOOK
        public class KeyBoardInfo
        {
            public int vkCode; // [in] Specifies a virtual-key code. 
            // The code must be a value in the range 1 to 254.
            public int scanCode; // [in] Specifies a hardware scan code for the key.
            public int flags; // [in] Specifies the extended-key flag, event-injected flag, context code, 
            // and transition-state flag.
            public int time; // [in] Specifies the time stamp for this message.

            public KeyBoardInfo() { }
        }

        /// <summary>
        /// Holds a hook code and two pointer-sized message parameters, kept as raw IntPtr values.
        /// </summary>
        public class HookEventArgs : EventArgs
        {
            public int Code;
            public IntPtr wParam;
            public IntPtr lParam;

            public HookEventArgs() { }
        }

        public void ManageScannerButton(HookEventArgs evt, KeyBoardInfo kbi)
        {
        }
        #endregion
    }
}
