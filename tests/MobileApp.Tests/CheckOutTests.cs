using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using Android.OS;
using CompactConnectionManager;
using CompactDatabaseManager;
using CompactFormManager;
using CompactInternetManager;
using CompactRebootManager;
using MobileProject;
using Moq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Job 27: the check-out behind the licence screen, through MainFormBase's own code. Its restart kills the
    /// app's process, so the app runs in an application domain of its own; the test (its host) goes on. The inactivity
    /// message on the job form.</summary>
    [Collection("ConnectionMgr")]
    public class CheckOutTests
    {
        [Fact]
        public void ADriverLeftIdlePastTheSyncedInactivityTimeGetsTheInactivityMessage()
        {
            var f = new JobForm();
            // the back office's parameters (data.json) stored as the parameter synchro stores them, then read again as it does
            var rows = (JArray)JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json")))["synchros"]["R"]["tables"]["parameters"]["rows"];
            foreach (JArray row in rows)
                f.Db.ExecuteNonQuery("INSERT INTO parameters (param_id, param_name, param_value) VALUES (?, ?, ?)", DBTools.GetParameterList((int)row[0], (string)row[1], (string)row[2]));
            f.Call("GetDeviceParameters", true);
            int maxInactivity = int.Parse((string)rows.Single(r => (string)r[1] == "maxInactivityTime")[2]);

            // a login ends as InitJobManagerApplicationStarted ends it: the inactivity watch starts, the undefined job lands on
            // the menu (the parking panel hidden, as InitializeComponent leaves it); the driver leaves the device, the general
            // timer ticks
            ((System.Windows.Forms.Panel)f.Get("pnParking")).Visible = false;
            var idle = Stopwatch.StartNew();
            f.Call("StartInactivityTimer");
            f.Call("GoToJobScreen");
            Assert.True(SpinWait.SpinUntil(() => { f.Call("JobManagerGeneralTimerTick"); Thread.Sleep(1000); return JobForm.Shown("BigInactivity"); }, 30000));
            Assert.InRange(idle.Elapsed.TotalSeconds, maxInactivity, 30);
        }

        [Fact]
        public void ACheckOutIsQueuedAndTheRestartEndsTheAppButNotItsHost()
        {
            AppDomain app = AppDomain.CreateDomain("checkout", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                app.DoCallBack(CheckOutAndRestart);

                Assert.Equal(1, app.GetData("queued"));
                Assert.EndsWith("Restart : Check Out : LogOff", (string)app.GetData("reason"));
                Assert.Equal(true, app.GetData("closed"));
            }
            finally
            {
                AppDomain.Unload(app);
            }
        }

        static void CheckOutAndRestart()
        {
            Xamarin.Forms.Forms.Init(null, null);
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "checkout-tests-" + Guid.NewGuid())).FullName, db = Path.Combine(dir, "conmgr.db");
            File.Delete(RebootMgr.GetRebootFileName());
            // the form as InvokableForm's constructor and MainService's binder set it up: its invoker, shared with the
            // reboot manager, and the service and activity, which the restart closes
            var form = (MainFormBase)FormatterServices.GetUninitializedObject(typeof(MainFormBase));
            var invoker = new ControlInvoker(form);
            typeof(InvokableForm).GetField("_controlInvoker", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, invoker);
            RebootMgr.GetRebootMgr(invoker);
            var service = new Mock<IBindableService>();
            var activity = new Mock<IBindableActivity>();
            form.MainBinder = new MainBinder(service.Object) { Activity = activity.Object };
            typeof(MainFormBase).GetField("_checkoutCategoryName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, "CheckOut_V2");
            ConnectionMgr conMgr = null;
            var made = new ManualResetEvent(false);
            new Handler(Looper.MainLooper).Post(() =>
            {
                conMgr = ConnectionMgr.GetConnectionMgr("127.0.0.1", "127.0.0.1", LicenceMgrTests.FreePort(), new Apn("test", "test", "internet", "", ""),
                    "Data Source = " + db + ";temp file directory=" + dir, "SQLITE", db, 10000, 30000, 10000, 5000, 1, 0, -1, -1, 3, 0, 0, dir);
                made.Set();
            });
            made.WaitOne();
            RebootMgr.GetRebootMgr().BeforeRebootNotifier += o => AppDomain.CurrentDomain.SetData("queued", conMgr.RemainingNbMessages(new[] { "CheckOut_V2" }));

            typeof(MainFormBase).GetMethod("CheckOut", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null).Invoke(form, new object[] { "LogOff" });

            // the app's main loop ends with the kill; the host would end a moment later if the restart went on to exit
            for (int i = 0; i < 300 && new Handler(Looper.MainLooper).Post(() => { }); i++)
                Thread.Sleep(100);
            Thread.Sleep(1000);
            AppDomain.CurrentDomain.SetData("reason", File.Exists(RebootMgr.GetRebootFileName()) ? File.ReadAllText(RebootMgr.GetRebootFileName()) : null);
            AppDomain.CurrentDomain.SetData("closed", service.Invocations.Any(c => c.Method.Name == "Close") && activity.Invocations.Any(c => c.Method.Name == "Close"));
        }
    }
}
