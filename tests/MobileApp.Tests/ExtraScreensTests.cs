using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using static MobileApp.Tests.InProcessProgram;

namespace MobileApp.Tests
{
    /// <summary>Tanking up at an organisation of the synced list, the km checked, km and litres sent with the job done.</summary>
    [Collection("InProcessProgram")]
    public class ExtraScreensTests
    {
        readonly InProcessProgram _p;

        public ExtraScreensTests(InProcessProgram p) { _p = p; Thread.Sleep(1000); }

        [Fact]
        public void TankingUpRefusesKmThatIsNoNumberAndSendsOrganisationKmAndLitres()
        {
            _p.Run(LogIn); // the first login starts the undefined job
            Thread.Sleep(1500);
            _p.Run(() =>
            {
                // a stop (TANKUP is no planned job type), from the stops menu
                LogIn();
                Tap(Form, "btnMenuStop");
                TapStop("TANKUP");
                Assert.Equal("-1 TANKUP", Current());
                Choose(Form, "lbTankingUpOrganization", "SHELL");
                Get<System.Windows.Forms.TextBox>(Form, "tbTankUpKm").Text = "12a";
                Get<System.Windows.Forms.TextBox>(Form, "tbTankUpLiters").Text = "45";
                Form.OnForwardCommand();
            });
            Thread.Sleep(1500);
            _p.Run(() =>
            {
                Answer("NoKms", "pbOK");
                Assert.Equal("-1 TANKUP", Current());
                Get<System.Windows.Forms.TextBox>(Form, "tbTankUpKm").Text = "123456";
                Form.OnForwardCommand();
            });
            _p.AnswerShown("FinishJob", "pbYES");

            // the organisation chosen, the litres and the km, with the stop done; the refused km never left
            Assert.True(_p.WaitFor(() => Regex.IsMatch(_p.BackOffice.ToString(), "> JobDone \\[\"\\w+\", \\[-?\\d+, -1, \"TANKING UP\".*\\[-1, \"TANKING_UP_ORGANISATION\", \"\\[SHELL\\]\", [-0-9T:]+\\], "
                + "\\[-1, \"TANKING_UP_LITERS\", \"45\", [-0-9T:]+\\], \\[-1, \"TANKING_UP_KM\", \"123456\", "), 30), _p.BackOffice.ToString());
            Assert.DoesNotContain("\"12a\"", _p.BackOffice.ToString());
            Assert.True(_p.Until(() => Current() == "-1 UNDEFINED"), "not back on the undefined job");
        }
    }
}
