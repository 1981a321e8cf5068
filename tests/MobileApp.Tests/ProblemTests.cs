using System.Linq;
using System.Windows.Forms;
using CompactJobManager;
using CompactListManager;
using MobileProject;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Job 13: problems, a cancelled drive or job and a wrong order reach the back office with their reason.</summary>
    [Collection("ConnectionMgr")]
    public class ProblemTests
    {
        [Fact]
        public void ProblemsCancelsAndAWrongOrderAreSentWithTheirReason()
        {
            var f = new JobForm();
            f.Launch(101);
            var description = (TextBox)f.Call("GetTextBoxProblem");

            // a non-blocking problem (Param1): noted on the job, the driver goes on waiting
            f.Set("_selectedProblemElt", new MobileListElement(7, 4, "LATE", false, true, false, null));
            description.Text = "Road works";
            f.Call("ProblemDone");
            Assert.Equal(JobSubmodule.LoadingPh2, f.Get("_currentJobSubmodule"));

            // a blocking one ends the job once the driver confirms
            f.Set("_selectedProblemElt", new MobileListElement(8, 4, "CLOSED", false, false, false, null));
            description.Text = "";
            JobForm.Answer("pbYES");
            f.Call("ProblemDone");
            string done = f.WaitSent("JobDone", "ANOMALY_CODE|CLOSED");
            Assert.Contains("|101|LOADING|", done);
            Assert.Contains("NON_BLOCKING_ANOMALY_CODE|LATE", done);
            Assert.Contains("NON_BLOCKING_ANOMALY_DESCRIPTION|Road works", done);

            // driving cancelled with its reason: the job is aborted
            f.Launch(102);
            f.Set("_selectedCancelDrivingElt", new MobileListElement(3, 7, "ROAD_CLOSED", true, false, false, null));
            ((TextBox)f.Call("GetTextBoxCancelDrivingOther")).Text = "Bridge closed";
            JobForm.Answer("pbYES");
            f.Call("CancelDrivingDone");
            Assert.Contains("|102|UNLOADING|", f.WaitSent("JobDone", "Bridge closed"));

            // a planned job cancelled with its reason
            f.Set("_selectedJob", f.JobMgr.PlannedJobs.Cast<JobBase>().Single(j => j.Id == 103));
            f.Set("_selectedCancelPlannedJobElt", new MobileListElement(5, 8, "NOT_NEEDED", true, false, false, null));
            ((TextBox)f.Call("GetTextBoxCancelPlannedJobDescription")).Text = "Tank full";
            JobForm.Answer("pbYES");
            f.Call("CancelPlannedJobDone");
            Assert.Contains("|103|TANKING UP|", f.WaitSent("JobDone", "[NOT_NEEDED] - Tank full"));

            // a planned job taken out of order, with its reason
            f.Set("_selectedJob", f.JobMgr.PlannedJobs.Cast<JobBase>().Single(j => j.Id == 103));
            f.Call("ManagePlanningWrongOrder", "NEAREST", "closer first");
            Assert.Contains("[PLANNING_WRONG_ORDER|NEAREST-closer first|", f.WaitSent("ApplicationEvent", "PLANNING_WRONG_ORDER"));
        }
    }
}
