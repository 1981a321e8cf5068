using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using Android.OS;
using CompactConnectionManager;
using CompactFormManager;
using CompactInternetManager;
using CompactRebootManager;
using MobileProject;
using Moq;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>The check-out behind the licence screen, through MainFormBase's own code. Its restart kills the app's
    /// process, so the app runs in an application domain of its own; the test (its host) goes on.</summary>
    [Collection("ConnectionMgr")]
    public class CheckOutTests
    {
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
