using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using Handler = Android.OS.Handler;
using Looper = Android.OS.Looper;
using CompactConnectionManager;
using CompactDataTransfer;
using CompactInternetManager;
using CrossPlatformModule.Controls;
using LicenseManager;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>The licence web service stand-in (stubs/LicenseService, always refuses), run as a child process.</summary>
    public sealed class LicenseServiceProcess : IDisposable
    {
        readonly Process _process;
        public string Url { get; }

        public LicenseServiceProcess()
        {
            int port = LicenceMgrTests.FreePort();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LicenseService.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            _process = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + port) { UseShellExecute = false, RedirectStandardOutput = true });
            _process.StandardOutput.ReadLine(); // written once it listens
            Url = "http://127.0.0.1:" + port + "/TrackAndTraceData.asmx";
        }

        public void Dispose()
        {
            _process.Kill();
            _process.Dispose();
        }
    }

    [Collection("ConnectionMgr")]
    public class LicenceMgrTests : IClassFixture<LicenseServiceProcess>
    {
        readonly LicenseServiceProcess _service;

        public LicenceMgrTests(LicenseServiceProcess service)
        {
            _service = service;
            // the platform the checker's timer runs on (Xamarin.Forms' Device on the main Looper)
            Xamarin.Forms.Forms.Init(null, null);
        }

        [Fact]
        public void ARefusalLocksTheAppAndShowsTheRequestForm()
        {
            var form = ConfiguredForm(_service.Url, null);
            form.ApplicationStarted();

            Assert.True(form.Locked);
            Assert.False(form.SynchroEnabled);
            Assert.True(form.RequestForm.Shown);
            Assert.Equal("SN : SERIAL-1", form.RequestForm.DeviceSerial.Text);
            Assert.Contains("licensed=\"false\"", form.LicenseInfo);
        }

        [Fact]
        public void OkOnTheRequestFormQueuesLicenseApplication()
        {
            ConnectionMgr conMgr = ConnectionManager();
            var form = ConfiguredForm(_service.Url, null);
            form.ApplicationStarted();
            int queued = conMgr.DataMessageCount;

            form.RequestForm.DeviceName.Text = "Truck 12";
            form.RequestForm.DeviceReference.Text = "REF-12";
            form.RequestForm.OkButton.Tap();

            Assert.Equal(queued + 1, conMgr.DataMessageCount);
            Assert.Equal("LicenseApplication", form.SentMessage.CategoryName);
            Assert.Equal(new object[] { "Truck 12", "REF-12", "SERIAL-1", "MobileProject", "DRIVER" }, ((object[])form.SentMessage.Content)[1]);
            Assert.True(form.WaitingPanel.Shown);
            Assert.True(form.Locked);
        }

        [Fact]
        public void WithTheServiceUnreachableTheStoredLicenceDecidesUntilValidityDaysRunOut()
        {
            // a licence received validityDays (1) ago, less 2 seconds; the checker asks the service at every tick
            DateTime expiry = DateTime.UtcNow.AddSeconds(2);
            string stored = "<license licensed=\"true\" datetime=\"" + XmlConvert.ToString(expiry.AddDays(-1), XmlDateTimeSerializationMode.Utc) + "\" />";
            var form = ConfiguredForm("http://127.0.0.1:" + FreePort() + "/TrackAndTraceData.asmx", stored);
            // the program starts on its main thread, where the checker's timer ticks
            new Handler(Looper.MainLooper).Post(form.ApplicationStarted);

            Assert.True(form.RequestForm.Showing.WaitOne(TimeSpan.FromSeconds(30)));
            Assert.True(form.Locked);
            Assert.InRange(form.LockTime, expiry, expiry.AddSeconds(5));
            Assert.InRange(form.SerialAsked, 2, int.MaxValue);
            Assert.Equal(stored, form.LicenseInfo);
        }

        /// <summary>A main form with its LicenceMgr, configured as the program reads MobileCfg (validity 1 day).</summary>
        static LicenceTestMainForm ConfiguredForm(string url, string storedLicence)
        {
            var form = new LicenceTestMainForm { LicenseInfo = storedLicence };
            new LicenceMgr(form);
            var config = new XmlDocument();
            config.LoadXml("<config><licenseMgr><enabled>true</enabled><validityDays>1</validityDays>"
                + "<checkFrequencyLicensedMinutes>0</checkFrequencyLicensedMinutes><checkFrequencyNotLicensedSeconds>3600</checkFrequencyNotLicensedSeconds>"
                + "<webserviceUrl>" + url + "</webserviceUrl><webserviceUsername>device</webserviceUsername><webservicePassword>secret</webservicePassword>"
                + "<licenseType>DRIVER</licenseType></licenseMgr></config>");
            form.ReadConfig(config);
            return form;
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

    /// <summary>The main form's side of LicenceMgr (LicenseManager.IMainForm), as MainFormBase joins it, recording what it is asked.</summary>
    sealed class LicenceTestMainForm : IMainForm
    {
        public event Action<XmlDocument> OnReadConfig;
        public event Action OnInitApplicationStarted;

        public string LicenseInfo { get; set; }
        public bool MustShowPanelCannotWork { set { } }
        public bool SynchroEnabled = true;
        public bool MessengerSynchroEnabled { set { SynchroEnabled = value; } }
        public bool Locked;
        public DateTime LockTime;
        public int SerialAsked;
        public readonly TestPanel RequestForm = new TestPanel(), WaitingPanel = new TestPanel();
        public DataMessage SentMessage;

        // MainFormBase.ReadConfigBase gives the whole config document, InitApplicationStartedBase raises the start
        public void ReadConfig(XmlDocument config) => OnReadConfig?.Invoke(config);
        public void ApplicationStarted() => OnInitApplicationStarted?.Invoke();

        public void LockLicense()
        {
            Locked = true;
            LockTime = DateTime.UtcNow;
        }

        public void UnlockLicense() => Locked = false;
        public void ForceLogOffIfLogged() { }
        public void CloseApp() { }
        public string GetDeviceSerial() { Interlocked.Increment(ref SerialAsked); return "SERIAL-1"; }
        public string GetProjectName() => "MobileProject";

        public DataMessage GetAckDataMsg(string category, object[] data) => SentMessage = DataMessage.GetAckDataMsg("PDA-1", category, data);

        public void CreateLicensePanels(out IPanel checkingLicensePanel, out ILicenseRequestForm requestForm, out IWaitingLicensePanel waitingLicensePanel)
        {
            checkingLicensePanel = new TestPanel();
            requestForm = RequestForm;
            waitingLicensePanel = WaitingPanel;
        }
    }

    sealed class TestPanel : ILicenseRequestForm, IWaitingLicensePanel
    {
        public readonly ManualResetEvent Showing = new ManualResetEvent(false);
        public bool Shown => Showing.WaitOne(0);
        public void Show() => Showing.Set();
        public void Hide() => Showing.Reset();
        IButton ILicenseRequestForm.OkButton => OkButton;
        IButton ILicenseRequestForm.bClose => Close;
        IButton IWaitingLicensePanel.bClose => Close;
        IButton IWaitingLicensePanel.bResend => Resend;
        IButton IWaitingLicensePanel.bBack => Back;
        IText ILicenseRequestForm.DeviceSerial => DeviceSerial;
        IText ILicenseRequestForm.DeviceName => DeviceName;
        IText ILicenseRequestForm.DeviceReference => DeviceReference;
        public readonly TestButton OkButton = new TestButton(), Close = new TestButton(), Resend = new TestButton(), Back = new TestButton();
        public readonly TestText DeviceSerial = new TestText(), DeviceName = new TestText(), DeviceReference = new TestText();
    }

    sealed class TestButton : IButton
    {
        public event EventHandler Click;
        public void Tap() => Click?.Invoke(this, EventArgs.Empty);
    }

    sealed class TestText : IText
    {
        public string Text { get; set; }
    }
}
