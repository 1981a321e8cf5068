using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>What the running program and the back office exchange while the app is locked by the licence screen.</summary>
    [Collection("Program")]
    public class BackOfficeExchangeTests
    {
        readonly ProgramFixture _program;

        public BackOfficeExchangeTests(ProgramFixture program)
        {
            _program = program;
        }

        string BackOffice => _program.BackOffice.ToString();

        [Fact]
        public void TheClockSynchIsAnsweredAndTheAnswerHandled()
        {
            Assert.True(_program.WaitFor(() => BackOffice.Contains("> ClockSynch_V2") && _program.Logs().Contains("IN : ClockSynchEvent")), BackOffice);
        }

        [Fact]
        public void APushedQueryRunsAndItsResultIsSentBack()
        {
            Assert.True(_program.WaitFor(() => BackOffice.Contains("-> id ")), BackOffice);
            string serial = Regex.Match(BackOffice, @"new device (\S+) -> id").Groups[1].Value;

            // pushed again while unanswered: the app may be restarting (another test's update) when it is first pushed
            int waited = 0;
            Assert.True(_program.WaitFor(() =>
            {
                if (BackOffice.Split('\n').Any(l => l.Contains("> LogCommand") && l.Contains("SELECT 6*7 AS answer") && l.Contains("'42'")))
                    return true;
                if (waited++ % 20 == 0)
                    _program.Push("cmd " + serial + " 0x09 SELECT 6*7 AS answer");
                return false;
            }, 180), BackOffice);
        }

        [Fact]
        public void TheDeviceReportsItsVersions()
        {
            Assert.True(_program.WaitFor(() => BackOffice.Contains("> VersionInfo") && BackOffice.Contains("> MobileInfo")), BackOffice);
            // the package version with the app's own version (version.xml) beside it
            Assert.Matches(@"> MobileInfo \[""\S+"", \[""[\d.]+ \(\d+\.\d+\.\d+\)""", BackOffice);
        }
    }
}
