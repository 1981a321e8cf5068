/*
 * Couples and uncouples a trailer through the stops screen on the in-process program. Done types a
 * trailer reference into the stop's text box, unless given null, and taps the done button. An
 * unknown reference, T-999, brings up msgUnknownTrailer and leaves the COUPLING job current, while
 * T-001 finishes the job. Each finished job is checked in the back office log, the coupling as a
 * Login_V5 and the uncoupling as a LogOff_V3 naming T-001, and the program must end on the
 * undefined job.
 */
using System.Text.RegularExpressions;
using System.Threading;
using CompactModuleManager;
using Xunit;
using static MobileApp.Tests.InProcessProgram;

namespace MobileApp.Tests
{
    /// <summary>A trailer coupled from the stops screen (checked against the synced trailers), uncoupled, and both sent.</summary>
    [Collection("InProcessProgram")]
    public class CouplingTests
    {
        readonly InProcessProgram _p;

        public CouplingTests(InProcessProgram p) { _p = p; Thread.Sleep(1000); }

        static void Done(string trailer)
        {
            // Null leaves the text box as it is, which the uncoupling uses since no reference is
            // typed for it.
            if (trailer != null) Get<System.Windows.Forms.TextBox>(Get<StopModule>(Form, "StopModule"), "tbStop").Text = trailer;
            Tap(Get<StopModule>(Form, "StopModule"), "bStopDone");
        }

        [Fact]
        public void AnUnknownTrailerIsRefusedASyncedOneIsCoupledAndUncoupledAndBothAreSent()
        {
            _p.Run(LogIn);
            Thread.Sleep(1500);
            _p.Run(() =>
            {
                LogIn();
                TapStop("COUPLING");
                Assert.Equal("-1 COUPLING", Current());
                Done("T-999");
            });
            // The refusal dialog is answered outside Run, after the block that raised it has
            // returned.
            _p.AnswerShown("msgUnknownTrailer", "pbOK");
            _p.Run(() =>
            {
                Assert.Equal("-1 COUPLING", Current());
                Done("T-001");
            });
            _p.AnswerShown("FinishJob", "pbYES");
            // the trailer's id and reference (the driver and vehicle as the licence's log off left them)
            Assert.True(_p.WaitFor(() => Regex.IsMatch(_p.BackOffice.ToString(), "> Login_V5 \\[\"\\w+\", \\[-?\\d+, -?\\d+, 1, \"T-001\", "), 30), _p.BackOffice.ToString());
            Thread.Sleep(1500);
            _p.Run(() =>
            {
                // uncoupling it sends its log off
                TapStop("UNCOUPLING");
                Assert.Equal("-1 UNCOUPLING", Current());
                Done(null);
            });
            _p.AnswerShown("FinishJob", "pbYES");
            Assert.True(_p.WaitFor(() => Regex.IsMatch(_p.BackOffice.ToString(), "> LogOff_V3 \\[\"\\w+\", \\[-?\\d+, -?\\d+, 1, \"T-001\", "), 30), _p.BackOffice.ToString());
            Assert.True(_p.Until(() => Current() == "-1 UNDEFINED"), "not back on the undefined job");
        }
    }
}
