using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using CompactFormManager;
using CrossPlatformModule.Controls;
using Xunit;
using static MobileApp.Tests.InProcessProgram;

namespace MobileApp.Tests
{
    /// <summary>On the in-process program: the licence refused at its start (or its service not there), it shows its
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
