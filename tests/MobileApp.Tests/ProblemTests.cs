using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CompactJobManager;
using CompactListManager;
using CompactModuleManager;
using MobileProject;
using OpenNETCF.Windows.Forms;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Job 13: a wrong order, problems, a cancelled drive or job reach the back office with their reason.</summary>
    [Collection("ConnectionMgr")]
    public class ProblemTests
    {
        [Fact]
        public void AWrongOrderProblemsAndCancelsAreSentWithTheirReason()
        {
            var f = new JobForm();

            // the second planned job taken first: the driver confirms, gives a synced reason (described) and it starts
            f.Call("GoToPlanningScreen");
            var planning = (ListBox2Derived)f.Get("lbPlanning");
            JobForm.OnMain(() => { planning.SelectedIndex = 1; planning.Click(planning, System.EventArgs.Empty); return 0; });
            JobForm.Answer("pbYES");
            f.Call("OnForwardCommand");
            Assert.True(SpinWait.SpinUntil(() => JobSubmodule.PlanningWrongOrder.Equals(f.Get("_currentJobSubmodule")), 20000));
            var wrongOrder = InProcessProgram.Get<PlanningWrongOrderModule>(f.Form, "PlanningWrongOrderModule");
            var reasons = InProcessProgram.Get<ListBox2Derived>(wrongOrder, "lbPlanningWrongOrder");
            Assert.Equal(2, reasons.Items.Count);
            JobForm.OnMain(() =>
            {
                reasons.SelectedIndex = reasons.Items.Cast<ListItemDerived>().ToList().FindIndex(i => i.Text.Contains("NEAREST"));
                reasons.Click(reasons, System.EventArgs.Empty);
                InProcessProgram.Get<TextBox>(wrongOrder, "tbPlanningWrongOrderDescription").Text = "closer first";
                return 0;
            });
            JobForm.Answer("pbYES");
            var forward = InProcessProgram.Get<PictureBox>(wrongOrder, "pbPlanningWrongOrderFwd");
            JobForm.OnMain(() => { forward.Click(forward, System.EventArgs.Empty); return 0; });
            Assert.Contains("[PLANNING_WRONG_ORDER|NEAREST-closer first|", f.WaitSent("ApplicationEvent", "PLANNING_WRONG_ORDER"));
            Assert.True(SpinWait.SpinUntil(() => f.JobMgr.CurrentJob.Id == 102, 20000));

            // driving cancelled with its reason: the job is aborted
            f.Set("_selectedCancelDrivingElt", new MobileListElement(3, 7, "ROAD_CLOSED", true, false, false, null));
            ((TextBox)f.Call("GetTextBoxCancelDrivingOther")).Text = "Bridge closed";
            JobForm.Answer("pbYES");
            f.Call("CancelDrivingDone");
            Assert.Contains("|102|UNLOADING|", f.WaitSent("JobDone", "Bridge closed"));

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

            // a planned job cancelled with its reason
            f.Set("_selectedJob", JobForm.OnMain(() => f.JobMgr.PlannedJobs.Cast<JobBase>().Single(j => j.Id == 103)));
            f.Set("_selectedCancelPlannedJobElt", new MobileListElement(5, 8, "NOT_NEEDED", true, false, false, null));
            ((TextBox)f.Call("GetTextBoxCancelPlannedJobDescription")).Text = "Tank full";
            JobForm.Answer("pbYES");
            f.Call("CancelPlannedJobDone");
            Assert.Contains("|103|TANKING UP|", f.WaitSent("JobDone", "[NOT_NEEDED] - Tank full"));
        }
    }
}
