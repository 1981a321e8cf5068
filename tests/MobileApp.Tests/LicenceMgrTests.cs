using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Handler = Android.OS.Handler;
using Looper = Android.OS.Looper;
using CompactConnectionManager;
using CompactFormManager;
using CompactInternetManager;
using CrossPlatformModule.Controls;
using Xunit;
using static MobileApp.Tests.InProcessProgram;

namespace MobileApp.Tests
{
    /// <summary>Job 4 on the in-process program: the licence refused at its start (or its service not there), it shows its
    /// request form.</summary>
    [Collection("InProcessProgram")]
    public class LicenceMgrTests
    {
        readonly InProcessProgram _p;

        public LicenceMgrTests(InProcessProgram p)
        {
            _p = p;
        }

        [Fact]
        public void OkOnTheRequestFormWantsBothFieldsThenSendsLicenseApplicationAndResendSendsItAgain()
        {
            _p.Run(() =>
            {
                object form = Get<object>(Get<object>(Form, "_licenseMgr"), "_requestForm");
                Get<IText>(form, "_deviceName").Text = "Truck 12";
                Get<IText>(form, "_deviceReference").Text = "";
                Tap(Get<object>(form, "_okButton"), "_button");
            });
            Thread.Sleep(1500); // the program shows its message once the main thread is free
            _p.Run(() =>
            {
                Tap(Get<ArrayList>(typeof(ConfirmForm), "_confirmFormList").Cast<ConfirmFormElement>().Last(d => d.Message.Contains("FillInInfoAsked")), "pbOK");
                object form = Get<object>(Get<object>(Form, "_licenseMgr"), "_requestForm");
                Get<IText>(form, "_deviceName").Text = "Truck 12";
                Get<IText>(form, "_deviceReference").Text = "REF-12";
                Tap(Get<object>(form, "_okButton"), "_button");
                Tap(Get<object>(Get<object>(Get<object>(Form, "_licenseMgr"), "_waitingLicensePanel"), "_bResend"), "_button");
            });

            // what the driver typed, the device's serial, the project and the licence type; the refused OK sent nothing
            Assert.True(_p.WaitFor(() => Regex.Matches(_p.BackOffice.ToString(), "> LicenseApplication ").Count == 2), _p.BackOffice.ToString());
            Assert.Equal(2, Regex.Matches(_p.BackOffice.ToString(), "> LicenseApplication \\[.*\\[\"Truck 12\", \"REF-12\", \"[^\"]+\", \"MobileProject\", \"DRIVER_APP\"\\]").Count);
        }

        static ConnectionMgr _conMgr;

        /// <summary>The connection manager as the program makes it (not started: nothing is sent, messages stay queued).</summary>
        internal static ConnectionMgr ConnectionManager()
        {
            if (_conMgr == null)
            {
                string dir = Path.Combine(Path.GetTempPath(), "licence-tests");
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
                Directory.CreateDirectory(dir);
                string db = Path.Combine(dir, "conmgr.db");
                // made by the main form (InvokableForm) before the connection manager; no reboot happens here
                CompactRebootManager.RebootMgr.GetRebootMgr(new CompactFormManager.ControlInvoker(null));
                // made on the main thread, as the program does: its phone-state listener is called back there once it exists
                var made = new ManualResetEvent(false);
                new Handler(Looper.MainLooper).Post(() =>
                {
                    _conMgr = ConnectionMgr.GetConnectionMgr("127.0.0.1", "127.0.0.1", FreePort(), new Apn("test", "test", "internet", "", ""),
                        "Data Source = " + db + ";temp file directory=" + dir, "SQLITE", db, 10000, 30000, 10000, 5000, 1, 0, -1, -1, 3, 0, 0, dir);
                    made.Set();
                });
                made.WaitOne();
            }
            return _conMgr;
        }

        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
