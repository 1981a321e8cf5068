using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Android.Locations;
using CompactFormManager;
using MobileProject;
using OpenNETCF.Windows.Forms;
using Xunit;
using static MobileApp.Tests.InProcessProgram;

namespace MobileApp.Tests
{
    /// <summary>On the in-process program: a wrong order, a bad state, problems, a cancelled drive or job reach the
    /// back office with their reason. And the general timer's inactivity message. The licence's log off stopped that
    /// timer, so the tests tick it on the main thread as it would.</summary>
    [Collection("InProcessProgram")]
    public class ProblemTests
    {
        readonly InProcessProgram _p;

        public ProblemTests(InProcessProgram p)
        {
            _p = p;
            Thread.Sleep(1000);
        }

        static void Tick() => typeof(MainFormBase).GetMethod("JobManagerGeneralTimerTick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form, null);

        void Sent(string pattern) => Assert.True(_p.WaitFor(() => Regex.IsMatch(_p.BackOffice.ToString(), pattern, RegexOptions.Singleline), 30), _p.BackOffice.ToString());

        [Fact]
        public void AWrongOrderABadStateProblemsAndCancelsAreSentWithTheirReason()
        {
            _p.Run(LogIn);
            Thread.Sleep(1500);

            // a planned job started out of order; on its drive the GPS gives a fix at speed 0, the general timer ticks past
            // the synced maxUndefinedTime (3 s)
            _p.StartOutOfOrder(() => StartPlanned(132));
            Sent("> ApplicationEvent \\[\"\\w+\", \\[\"PLANNING_WRONG_ORDER\", \"CUSTOMER_REQUEST-\"");
            _p.Run(() => ((LocationManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.LocationService))
                .SetTestProviderLocation(LocationManager.GpsProvider, new Location(LocationManager.GpsProvider) { Latitude = 50.85, Longitude = 4.26 }));
            for (int i = 0; i < 6; i++)
            {
                Thread.Sleep(1000);
                _p.Run(Tick);
                if (i == 2)
                    _p.Run(() => Assert.Equal("132 DRIVE", Current()));
            }
            // the undefined screen: the driver answers its message and gives a traffic jam, the first reason; the drive goes
            // on, then he cancels it with a reason that wants his words
            _p.Run(() =>
            {
                Assert.Equal("-1 UNDEFINED", Current());
                Assert.Equal(JobSubmodule.Undefined, Get<JobSubmodule>(Form, "_currentJobSubmodule"));
                Answer("ShouldBeDriving", "pbOK");
                var reasons = Get<ListBox2Derived>(Form, "lbUndefinedReason");
                reasons.SelectedIndex = 0;
                reasons.Click(reasons, System.EventArgs.Empty);
                Tap(Form, "pbUndefinedFwd");
                Assert.Equal("132 DRIVE", Current());
                Tap(Form, "pbLoadingPh1CancelJob");
                Choose(Form, "lbCancelDrivingReason", "ROAD_CLOSED");
                Get<System.Windows.Forms.TextBox>(Form, "tbCancelDrivingOther").Text = "Bridge closed";
                Tap(Form, "pbCancelDrivingFwd");
            });
            _p.AnswerShown("CancelDriving", "pbYES");
            Sent("> ApplicationEvent \\[\"\\w+\", \\[\"BadState\", .*\\[\"TrafficJam\", .*\\[\"EndTrafficJam\", .*\\[\"EndBadState\", ");
            Sent("> JobDone \\[\"\\w+\", \\[-?\\d+, 132, \"LOADING\"[^\\n]*\"DRIVING_CANCELED_DESCRIPTION\", \"Bridge closed\"");

            // a warehouse job's problems: a non-blocking one is noted and the driver stays, a blocking one ends the job
            _p.StartOutOfOrder(() => StartPlanned(131));
            _p.Run(() =>
            {
                Form.OnActivityProblem();
                Choose(Form, "lbProblem", "LATE");
                Get<System.Windows.Forms.TextBox>(Form, "tbProblem").Text = "Road works";
                Form.OnForwardCommand();
                Assert.Equal("131 WAITLOADUNLOAD", Current());
                Choose(Form, "lbProblem", "DAMAGED_GOODS");
                Form.OnForwardCommand();
            });
            _p.AnswerShown("FinishJobBlockingAnomaly", "pbYES");
            Sent("> JobDone \\[\"\\w+\", \\[-?\\d+, 131, [^\\n]*\"NON_BLOCKING_ANOMALY_CODE\", \"LATE\", [^\\n]*\"NON_BLOCKING_ANOMALY_DESCRIPTION\", \"Road works\", [^\\n]*\"ANOMALY_CODE\", \"DAMAGED_GOODS\"");

            // a planned job cancelled from its details, with a reason that wants his words
            _p.Run(() =>
            {
                LogIn();
                SelectPlanned(133);
                Tap(Form, "pbDetailsPlanningCancelJob");
                Choose(Form, "lbCancelPlannedJob", "NOT_NEEDED");
                Get<System.Windows.Forms.TextBox>(Form, "tbCancelPlannedJobDescription").Text = "Tank full";
                Tap(Form, "pbCancelPlannedJobFwd");
            });
            _p.AnswerShown("CancelPlannedJob", "pbYES");
            Sent("> JobDone \\[\"\\w+\", \\[-?\\d+, 133, \"TANKING UP\"[^\\n]*\"NOT_NEEDED\", \"\\[NOT_NEEDED\\] - Tank full\"");
            // the undefined job it interrupted is current again, and said so
            Sent("> JobDone \\[\"\\w+\", \\[-?\\d+, 133, .*> JobStatusChanged \\[\"\\w+\", \\[-1, ");
            Assert.True(_p.Until(() => Current() == "-1 UNDEFINED"), "not back on the undefined job");
        }

        [Fact]
        public void ADriverLeftIdlePastTheSyncedInactivityTimeGetsTheInactivityMessage()
        {
            _p.Run(LogIn);
            Thread.Sleep(1500);
            // the menu reached from another module starts the inactivity watch on the undefined job; the driver leaves
            _p.Run(() =>
            {
                Assert.Equal("-1 UNDEFINED", Current());
                Tap(Form, "btnMenuOptions");
                Tap(Form, "btnMenu");
            });
            int max = int.Parse(Regex.Match(File.ReadAllText(_p.DataFile), "\"maxInactivityTime\", \"(\\d+)\"").Groups[1].Value);
            for (int i = 1; i <= max + 2; i++)
            {
                Thread.Sleep(1000);
                _p.Run(Tick);
                if (i == max - 1)
                    _p.Run(() => Assert.False(Shown("BigInactivity")));
            }
            _p.Run(() =>
            {
                Assert.True(Shown("BigInactivity"));
                Answer("BigInactivity", "pbOK");
            });
        }

        [Fact]
        public void ARestartCountdownThatEndsUnderAQuestionLeavesTheQuestionShown()
        {
            // the restart's countdown, from its own thread as RebootMgr shows it; a question from another thread covers it
            _p.Run(() => new Thread(() => AppDomain.CurrentDomain.SetData("restart", ConfirmForm.ShowDialog("RestartCountdown", ConfirmForm.ConfirmType.REBOOT, 3, false, "Now", ""))).Start());
            Assert.True(_p.Until(() => Shown("RestartCountdown")));
            _p.Run(() => new Thread(() => AppDomain.CurrentDomain.SetData("question", ConfirmForm.ShowDialog("CoveringQuestion", ConfirmForm.ConfirmType.YESNO))).Start());
            Assert.True(_p.Until(() => AppDomain.CurrentDomain.GetData("restart") != null), "the countdown did not end");
            _p.Run(() =>
            {
                Assert.False(Shown("RestartCountdown"));
                Assert.True(Shown("CoveringQuestion"));
            });
            _p.AnswerShown("CoveringQuestion", "pbYES");
            Assert.True(_p.Until(() => System.Windows.Forms.DialogResult.Yes.Equals(AppDomain.CurrentDomain.GetData("question"))));
        }
    }
}
