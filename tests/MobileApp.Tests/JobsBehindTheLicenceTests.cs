using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using CompactFormManager;
using CompactJobManager;
using CompactModuleManager;
using MobileProject;
using OpenNETCF.Windows.Forms;
using Xunit;
using static MobileApp.Tests.InProcessProgram;

namespace MobileApp.Tests
{
    /// <summary>The jobs behind the licence lock, done on the in-process program as the driver does them; the back office's
    /// log shows what reached it.</summary>
    [Collection("InProcessProgram")]
    public class JobsBehindTheLicenceTests
    {
        /// <summary>
        /// The collection's fixture: the program, its device folder and the back office's output
        /// live on from one test to the next.
        /// </summary>
        readonly InProcessProgram _p;

        public JobsBehindTheLicenceTests(InProcessProgram p)
        {
            _p = p;
            // lets the program finish what the test before started (a picture also takes one tap per half second)
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Four Run blocks, each a separate post to the main thread, so the forward picture's
        /// half-second throttle and the program's own reactions can pass between them.
        /// </summary>
        [Fact]
        public void ASyncedDriverLogsInWithVehicleTrailerAndKmAWrongCodeIsRefusedLogOffIsSent()
        {
            _p.Run(() =>
            {
                // Code "0000" is refused: IsLogged stays false and no Login_V5 with these values
                // is sent, which the Single assertion below relies on.
                EnterLogin("0000", "T-001");
                Assert.False(Get<bool>(Form, "IsLogged"));
            });
            Thread.Sleep(600); // the forward picture takes one tap per half second
            _p.Run(() =>
            {
                // Only the code changes; driver, vehicle and trailer "T-001" stay as EnterLogin
                // left them, so this login is the one matched with trailer id 1 and km 123456.
                Get<LoginModule>(Form, "_loginModule").TbLoginDriverPasswd.Text = "1234";
                Tap(Get<LoginModule>(Form, "_loginModule"), "pbLoginFwd");
                EnterKm("123456");
                Assert.True(Get<bool>(Form, "IsLogged"));
                // before the licence check that follows every start of the application logs the driver off; he says where
                // the truck is left first, among the back office's parking places
                Tap(Form, "bLogoff");
                // Logoff first asks for a parking place; the rows come from the back office's
                // synced list, in the order checked here.
                var parking = Get<ListBox2Derived>(Form, "lbParking");
                Assert.Collection(parking.Items.Cast<ListItemDerived>(), i => Assert.Contains("DEPOT_NORTH", i.Text), i => Assert.Contains("DEPOT_SOUTH", i.Text));
                // Index 1 is the second row, DEPOT_SOUTH, which the Parking regex below expects in
                // the message sent.
                parking.SelectedIndex = 1;
                parking.Click(parking, System.EventArgs.Empty);
                Tap(Form, "pbParkingFwd");
                Assert.False(Get<bool>(Form, "IsLogged"));
            });
            Thread.Sleep(600);
            _p.Run(() =>
            {
                // again: the km refused, the trailer taken off the login screen
                EnterLogin("1234", "T-001");
                // "12x" is no number, so the km screen refuses it and the driver stays logged off,
                // still on that screen.
                EnterKm("12x");
                Assert.False(Get<bool>(Form, "IsLogged"));
            });
            Thread.Sleep(600);
            _p.Run(() =>
            {
                // Back returns to the login screen with its fields kept, so only the trailer needs
                // emptying before going forward again.
                Tap(Get<VehicleKmModule>(Form, "_vehicleKmModule"), "pbVehicleKmBack");
                // An empty trailer field is sent as trailer id -1 and reference "", as the last
                // regex below checks with km 654321.
                Get<LoginModule>(Form, "_loginModule").TbLoginTrailer.Text = "";
                Tap(Get<LoginModule>(Form, "_loginModule"), "pbLoginFwd");
                EnterKm("654321");
                Assert.True(Get<bool>(Form, "IsLogged"));
                Tap(Form, "bLogoff");
            });

            // driver, vehicle, trailer id and reference, km; the parking chosen
            Assert.True(_p.WaitFor(() => Regex.IsMatch(_p.BackOffice.ToString(), "> LogOff_V3 \\[\"\\w+\", \\[1, 1, 1, \"T-001\", ")), _p.BackOffice.ToString());
            // WaitFor polls the log for up to 60 seconds, since the messages arrive asynchronously
            // after the Run blocks return.
            Assert.True(_p.WaitFor(() => Regex.IsMatch(_p.BackOffice.ToString(), "> Parking \\[\"\\w+\", \\[\"[^\"]*DEPOT_SOUTH[^\"]*\", ")), _p.BackOffice.ToString());
            // the refused code sent nothing
            Assert.Single(Regex.Matches(_p.BackOffice.ToString(), "> Login_V5 \\[\"\\w+\", \\[1, 1, 1, \"T-001\", 123456, ").Cast<Match>());
            // no trailer once its field is emptied
            Assert.True(_p.WaitFor(() => Regex.IsMatch(_p.BackOffice.ToString(), "> Login_V5 \\[\"\\w+\", \\[1, 1, -1, \"\", 654321, ")), _p.BackOffice.ToString());
        }

        [Fact]
        public void TheBackOfficesJobsLandInTheJobTableAndThePlanningIsAcknowledged()
        {
            // Waiting for the first JobEvent before matching, because the acknowledgement arrives
            // after synchronisation and Assert.Matches checks a single snapshot.
            Assert.True(_p.WaitFor(() => _p.BackOffice.ToString().Contains("> JobEvent ")), _p.BackOffice.ToString());
            // The ending [,\\]] accepts the id list either closing after 106 or going on with more
            // ids.
            Assert.Matches("> JobEvent \\[\"\\w+\", \\[\"PLANNING_RECEIVED\", [-0-9T:]+, \\[101, 102, 103, 104, 105, 106[,\\]]", _p.BackOffice.ToString());
            // The COUNT(*) scalar is compared as a long (6L); the six ids are the ones the
            // acknowledgement listed.
            _p.Run(() => Assert.Equal(6L, Get<DbHelperFwk>(Form, "_dbMobile").ExecuteScalar("SELECT COUNT(*) FROM job WHERE job_id IN (101, 102, 103, 104, 105, 106)")));
        }

        [Fact]
        public void ThePlanningListsTheJobsThroughTheSyncedXslAndAJobsDetailsShow()
        {
            _p.Run(() =>
            {
                LogIn();
                Tap(Form, "btnMenuPlanning");
                // planning_head_xsl and planning_body_xsl, the back office's parameters, over the planned jobs' list
                string page = Html(PlanningPage());
                Assert.Contains("<title>Planning</title>", page);
                var planned = Get<JobList>(Form, "PlannedJobs").Cast<JobBase>().Select(j => j.Id).ToList();
                // Each row is keyed by the hash code of its text; the page's li ids must be the
                // same numbers in the same order, as the next assertions check.
                var rows = Get<ListBox2Derived>(Form, "lbPlanning").Items.Cast<ListItemDerived>().Select(i => i.Text.GetHashCode()).ToList();
                // Assert.Subset takes the superset first: 102 and 103 must both be among the
                // planned ids.
                Assert.Subset(new HashSet<int>(planned), new HashSet<int> { 102, 103 });
                Assert.Equal(rows, Regex.Matches(page, "<li id=\"(-?\\d+)\">").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)));
                // each job's name and city, from the job's XML
                Assert.Contains("Customer yard<br>Vilvoorde", page);
                Assert.Contains("Fuel station<br>Zaventem", page);
                // the page's script sends the id of the row tapped
                PlanningPage().CallCS("<call><action>ItemSelected</action><arg>" + rows[planned.IndexOf(102)] + "</arg><callback>cb1</callback><guid>g1</guid></call>");
            });
            // The selection is handled after this Run's body, so the details are checked in the
            // next one.
            Thread.Sleep(1000);
            _p.Run(() =>
            {
                Assert.Equal(102, Get<JobBase>(Form, "SelectedJobBase").Id);
                Assert.Equal(JobSubmodule.DetailsPlanning, Get<JobSubmodule>(Form, "_currentJobSubmodule"));
                string details = Html(Get<object>(Form, "wbPlanningDetails"));
                Assert.Contains("Industrieweg, 5", details);
                Assert.Contains("1800 - Vilvoorde", details);
            });
            // the rows and the page were first built with the planning's synchro, before any login, the XSL synced before it
            string logs = string.Concat(Directory.GetFiles(_p.Dir, "*.txt", SearchOption.AllDirectories).Select(f =>
                new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)).ReadToEnd()));
            Assert.DoesNotContain("Init job list item error", logs);
            Assert.DoesNotContain("lbPlanning.OnRefresh error", logs);
        }

        [Fact]
        public void APlannedJobRunsThroughDriveWaitAndLoadToDoneAndEachStepIsSent()
        {
            // a login of its own first: the first one starts the undefined job, handled before a job replaces it
            _p.Run(LogIn);
            Thread.Sleep(1500);
            _p.Run(() =>
            {
                LogIn();
                Tap(Form, "btnMenuPlanning");
                Choose(Form, "lbPlanning", "Main depot");
                // Starting the details' job puts it on its first phase, DRIVE.
                Form.OnForwardCommand(); // details: start the job
                Assert.Equal("101 DRIVE", Current());
                Form.OnForwardCommand(); // arrived: loading or waiting?
            });
            // NO on loading-or-waiting leads to WAITLOADUNLOAD; a forward from there reaches LOAD.
            _p.AnswerShown("msgLoadOrWaiting", "pbNO");
            Thread.Sleep(1500);
            _p.Run(() =>
            {
                Assert.Equal("101 WAITLOADUNLOAD", Current());
                Form.OnForwardCommand();
                Assert.Equal("101 LOAD", Current());
                Form.OnForwardCommand(); // loaded: how full is the truck?
                Assert.Equal(JobSubmodule.LoadCapacity, Get<JobSubmodule>(Form, "_currentJobSubmodule"));
                ((Xamarin.Forms.IButtonController)Button(Get<System.Windows.Forms.Panel>(Form, "pnLoadCapacity"), "75%")).SendClicked();
                Form.OnForwardCommand(); // finish the job?
            });
            _p.AnswerShown("FinishJob", "pbYES");

            Assert.True(_p.WaitFor(() => Regex.IsMatch(_p.BackOffice.ToString(), "> JobDone \\[\"\\w+\", \\[-?\\d+, 101, \"LOADING\""), 30), _p.BackOffice.ToString());
            Assert.True(_p.WaitFor(() => Regex.IsMatch(_p.BackOffice.ToString(), "> LoadCapacity \\[\"\\w+\", \\[75, "), 30), _p.BackOffice.ToString());
            string log = _p.BackOffice.ToString();
            // Each phase the job went through must show as a JobStatusChanged for job 101 of type
            // LOADING.
            foreach (string phase in new[] { "DRIVE", "WAITLOADUNLOAD", "LOAD" })
                Assert.Matches("> JobStatusChanged \\[\"\\w+\", \\[101, \"LOADING\", \"" + phase + "\", ", log);
            // Until re-runs the condition on the main thread until the finished job gives way to
            // the undefined job.
            Assert.True(_p.Until(() => Current() == "-1 UNDEFINED"), "not back on the undefined job");
        }

        [Fact]
        public void PlannedWarehouseJobsShowTheirActivityForwardEndsThemAProblemGoesBackToWaitingAndIsSentWithTheJobDone()
        {
            _p.Run(LogIn); // as above
            Thread.Sleep(1500);
            // Job 104 is not the first planned job, so StartOutOfOrder confirms, gives a synced
            // reason and starts it.
            _p.StartOutOfOrder(() => StartPlanned(104));
            _p.Run(() =>
            {
                Assert.Equal("104 LOADING_WAREHOUSE", Current());
                var activity = Get<LoadingWarehouseActivityModule>(Form, "_loadingWarehouseActivity").Module;
                Assert.Equal(JobSubmodule.LoadingWarehouseActivity, Get<JobSubmodule>(Form, "_currentJobSubmodule"));
                Assert.Equal("ORD-104", activity.Sender);
                Assert.Contains("Havenlaan, 2", activity.Address);
                Assert.Equal("Contact : Jan Peeters", activity.Content);
                Assert.Contains("Dock 3", activity.Instruction);
                TapShown("pbActivityOverviewFwd"); // the Forward of the screen shown
            });
            _p.AnswerShown("FinishJob", "pbYES");
            Assert.True(_p.WaitFor(() => Regex.IsMatch(_p.BackOffice.ToString(), "> JobDone \\[\"\\w+\", \\[-?\\d+, 104, \"LOADING AT WAREHOUSE\""), 30), _p.BackOffice.ToString());

            _p.StartOutOfOrder(() => StartPlanned(105));
            _p.Run(() =>
            {
                Assert.Equal("105 UNLOADING_WAREHOUSE", Current());
                var activity = Get<ActivityOverviewModule>(Form, "UnloadingWarehouseActivity");
                Assert.Equal(JobSubmodule.UnloadingWarehouseActivity, Get<JobSubmodule>(Form, "_currentJobSubmodule"));
                Assert.Contains("Bergensesteenweg, 40", activity.Address);
                Assert.Equal("Contact : Els Maes", activity.Content);
                TapShown("pbActivityOverviewFwd"); // the Forward of the screen shown
            });
            // NO leaves job 105 open on its activity, so a problem can still be raised.
            _p.AnswerShown("FinishJob", "pbNO");
            Thread.Sleep(1500);
            _p.Run(() =>
            {
                // the activity's problem: back to waiting, on the problem screen
                Form.OnActivityProblem();
                Assert.Equal("105 WAITLOADUNLOAD", Current());
                Assert.Equal(JobSubmodule.Problem, Get<JobSubmodule>(Form, "_currentJobSubmodule"));
                // Back without a problem asks CancelPhase; YES restores UNLOADING_WAREHOUSE, which
                // the Until below checks.
                Form.OnBackCommand();
            });
            _p.AnswerShown("CancelPhase", "pbYES");
            Assert.True(_p.Until(() => Current() == "105 UNLOADING_WAREHOUSE"), "Back without a problem: not on the activity again");
            _p.Run(() =>
            {
                Assert.Equal(JobSubmodule.UnloadingWarehouseActivity, Get<JobSubmodule>(Form, "_currentJobSubmodule"));
                Form.OnActivityProblem();
                // This time a problem is chosen, so forward asks FinishJobBlockingAnomaly, and
                // DAMAGED_GOODS goes out with the JobDone.
                Choose(Form, "lbProblem", "DAMAGED_GOODS");
                Form.OnForwardCommand();
            });
            _p.AnswerShown("FinishJobBlockingAnomaly", "pbYES");

            Assert.True(_p.WaitFor(() => Regex.IsMatch(_p.BackOffice.ToString(), "> JobDone \\[\"\\w+\", \\[-?\\d+, 105, \"UNLOADING AT WAREHOUSE\".*DAMAGED_GOODS"), 30), _p.BackOffice.ToString());
            string log = _p.BackOffice.ToString();
            Assert.Matches("> JobStatusChanged \\[\"\\w+\", \\[104, \"LOADING AT WAREHOUSE\", \"LOADING_WAREHOUSE\", ", log);
            // Both phases of job 105, the activity and the wait after the first problem, must be
            // sent as status changes.
            foreach (string phase in new[] { "UNLOADING_WAREHOUSE", "WAITLOADUNLOAD" })
                Assert.Matches("> JobStatusChanged \\[\"\\w+\", \\[105, \"UNLOADING AT WAREHOUSE\", \"" + phase + "\", ", log);
            Assert.True(_p.Until(() => Current() == "-1 UNDEFINED"), "not back on the undefined job");
        }

        [Fact]
        public void ARestStopStartsEndsAndIsSent()
        {
            _p.Run(LogIn); // as above
            Thread.Sleep(1500);
            _p.Run(() =>
            {
                LogIn();
                // A stop is no planned job, so it runs with id -1 and the REST phase.
                TapStop("REST");
                Assert.Equal("-1 REST", Current());
            });
            Thread.Sleep(1500);
            // The stop's done button asks FinishJob, answered YES; the stop is then sent as a
            // RESTING JobDone.
            _p.Run(() => Tap(Get<StopModule>(Form, "StopModule"), "bStopDone"));
            _p.AnswerShown("FinishJob", "pbYES");

            Assert.True(_p.WaitFor(() => Regex.IsMatch(_p.BackOffice.ToString(), "> JobDone \\[\"\\w+\", \\[-?\\d+, -1, \"RESTING\""), 30), _p.BackOffice.ToString());
            Assert.Matches("> JobStatusChanged \\[\"\\w+\", \\[-1, \"RESTING\", \"REST\", [-0-9T:]+, \"CURRENT\"", _p.BackOffice.ToString());
            Assert.True(_p.Until(() => Current() == "-1 UNDEFINED"), "not back on the undefined job");
        }
    }
}
