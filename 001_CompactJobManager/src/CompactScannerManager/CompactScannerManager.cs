/*
 * Declares scanner callbacks, one passing a scanned code and EventArgs and one without arguments,
 * plus a scanner setup contract.
 */
using System;

using System.Windows.Forms;
using CompactLogManager;

namespace CompactScannerManager
{
    public delegate void BarcodeReadEventHandler(string currentScannedCode, EventArgs ea);
    public delegate void ScanFailedEventHandler();


    public interface IScanner
    {
        void SoundError();
        void InitCustomScanner();
        void OnInitBarcodeReaderFailed();
    }
}
