using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CompactConnectionManager;
using CompactDatabaseManager;
using MobileProject;
using Newtonsoft.Json.Linq;
using Xunit;
using static MobileApp.Tests.InProcessProgram;

namespace MobileApp.Tests
{
    /// <summary>Job 27: the check-out behind the licence screen, through MainFormBase's own code on an in-process program
    /// of its own, since its restart kills the app's process; the test (its host) goes on. The inactivity message on the
    /// job form.</summary>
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
        public void ACheckOutIsQueuedTheRestartEndsTheAppButNotItsHostAndTheNextStartSendsIt()
        {
            // a program of its own, which the restart ends; the driver checks out out of the back office's reach
            var p = new InProcessProgram();
            p.Dispose();
            p.Run(() =>
            {
                typeof(MainFormBase).GetMethod("CheckOut", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null).Invoke(Form, new object[] { "LogOff" });
                Assert.Equal(1, ConnectionMgr.GetConnectionMgr().RemainingNbMessages(new[] { "CheckOut_V2" }));
            });

            // the restart writes its reason and ends the app's main loop; the test, its host, goes on
            Assert.True(p.WaitFor(() => !p.Run(() => { }), 180));
            Assert.EndsWith("Restart : Check Out : LogOff", File.ReadAllText(Directory.GetFiles(p.Dir, "*reboot.txt", SearchOption.AllDirectories).Single()));

            // started again on the same device, the program sends the check-out it queued
            using (var next = new InProcessProgram(p.Dir))
                Assert.True(next.WaitFor(() => next.BackOffice.ToString().Contains("> CheckOut_V2")), next.BackOffice.ToString());
        }
    }
}
