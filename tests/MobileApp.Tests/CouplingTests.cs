using System;
using System.Reflection;
using System.Windows.Forms;
using CompactModuleManager;
using MobileProject;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Job 15: a trailer coupled (checked against the synced trailers) and uncoupled, and both sent.</summary>
    [Collection("ConnectionMgr")]
    public class CouplingTests
    {
        [Fact]
        public void TheTrailerIsCheckedAndSent()
        {
            var f = new JobForm();
            var stop = (StopModule)f.Call("get_StopModule");
            var trailer = (TextBox)typeof(StopModule).GetField("tbStop", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(stop);

            // coupling, from the stops screen: an unknown trailer is refused, a synced one is coupled
            f.Call("StartStopsJob", "COUPLING", "COUPLING", "AlreadyInterrupted");
            Assert.Equal(JobSubmodule.Coupling, f.Get("_currentJobSubmodule"));
            trailer.Text = "T-999";
            Done(stop);
            Assert.True(JobForm.Shown("msgUnknownTrailer"));
            trailer.Text = "T-001";
            JobForm.Answer("pbYES");
            Done(stop);
            f.WaitSent("JobDone", "|COUPLING|");
            Assert.StartsWith("[|[-1|-1|1|T-001|-1|", f.WaitSent("Login_V5", "T-001"));

            // uncoupling it sends its log off
            f.Call("StartStopsJob", "UNCOUPLING", "UNCOUPLING", "AlreadyInterrupted");
            JobForm.Answer("pbYES");
            Done(stop);
            Assert.StartsWith("[|[-1|-1|1|T-001|", f.WaitSent("LogOff_V3", "T-001"));
        }

        static void Done(StopModule stop) => JobForm.OnMain(() =>
        {
            var done = (Button)typeof(StopModule).GetField("bStopDone", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(stop);
            done.Click(done, EventArgs.Empty);
            return 0;
        });
    }
}
