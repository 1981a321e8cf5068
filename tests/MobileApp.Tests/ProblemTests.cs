using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CompactJobManager;
using CompactListManager;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Job 13: problems, cancelled driving and wrong order reach the back office with their reason.</summary>
    [Collection("ConnectionMgr")]
    public class ProblemTests
    {
        [Fact]
        public void AProblemGoesWithTheJobAndABlockingOneEndsIt()
        {
            var f = new JobForm();
            JobBase job = f.Launch(101);
            var description = (TextBox)f.Call("GetTextBoxProblem");

            // a non-blocking problem (Param1): noted on the job, the driver goes on waiting
            f.Set("_selectedProblemElt", new MobileListElement(7, 4, "LATE", false, true, false, null));
            description.Text = "Road works";
            f.Call("ProblemDone");
            Assert.Equal("LoadingWaitingScreen", f.GoneTo.Last());

            // a blocking one ends the job once the driver confirms
            f.Set("_selectedProblemElt", new MobileListElement(8, 4, "CLOSED", false, false, false, null));
            description.Text = "";
            JobForm.Answer("pbYES");
            f.Call("ProblemDone");
            string done = f.WaitSent("JobDone", "|101|LOADING|");
            Assert.Contains("NON_BLOCKING_ANOMALY_CODE|LATE", done);
            Assert.Contains("NON_BLOCKING_ANOMALY_DESCRIPTION|Road works", done);
            Assert.Contains("ANOMALY_CODE|CLOSED", done);
        }
    }
}
