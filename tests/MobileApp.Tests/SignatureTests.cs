using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using MobileProject;
using CompactFormManager;
using CompactModuleManager;
using OpenNETCF.Windows.Forms;
using Xunit;
using static MobileApp.Tests.InProcessProgram;

namespace MobileApp.Tests
{
    /// <summary>The planned unload to be signed, signed on the signature screen, goes with its job done; a page's signature
    /// dialog answers the page.</summary>
    [Collection("InProcessProgram")]
    public class SignatureTests
    {
        readonly InProcessProgram _p;
        // what the page is asked to evaluate, in the program's domain
        static string _script;

        public SignatureTests(InProcessProgram p)
        {
            _p = p;
            Thread.Sleep(1000);
        }

        [Fact]
        public void ThePlannedUnloadIsSignedOnItsScreenAndTheSignatureIsSentWithTheJobDone()
        {
            _p.Run(LogIn); // a login of its own first (see JobsBehindTheLicenceTests)
            Thread.Sleep(1500);
            // 106, an unload to sign (job_to_sign), comes last in the planning
            _p.StartOutOfOrder(() => StartPlanned(106));
            _p.Run(() =>
            {
                Assert.Equal("106 DRIVE", Current());
                Form.OnForwardCommand(); // arrived: unloading or waiting?
            });
            _p.AnswerShown("msgUnloadOrWaiting", "pbNO");
            Thread.Sleep(1500);
            _p.Run(() =>
            {
                Assert.Equal("106 WAITLOADUNLOAD", Current());
                Form.OnForwardCommand();
                Assert.Equal("106 UNLOAD", Current());
                Form.OnForwardCommand(); // unloaded: the signature
                Assert.Equal(JobSubmodule.Signature, Get<JobSubmodule>(Form, "_currentJobSubmodule"));
                Get<System.Windows.Forms.TextBox>(Get<object>(Form, "SignatureModule"), "tbSignatureComment").Text = "2 pallets";
                // the details show the comment; their Sign comes back
                TapShown("pbSignatureDetails");
                Assert.Equal(JobSubmodule.SignatureDetails, Get<JobSubmodule>(Form, "_currentJobSubmodule"));
                Assert.Contains("2 pallets :", Get<System.Windows.Forms.TextBox>(Get<object>(Form, "SignatureDetailsModule"), "tbSignatureDetails").Text);
                TapShown("bSignatureDetailsSign");
                Assert.Equal(JobSubmodule.Signature, Get<JobSubmodule>(Form, "_currentJobSubmodule"));
                var pad = Views(Shown()).OfType<Signature>().Single();
                pad.AddPoint(10, 10, true);
                pad.AddPoint(40, 25, false);
                TapShown("pbSignatureFwd"); // no contact: refused
            });
            Thread.Sleep(1500);
            _p.Run(() =>
            {
                Answer("msgSignatureContactEmpty", "pbOK");
                Get<System.Windows.Forms.TextBox>(Get<object>(Form, "SignatureModule"), "tbSignatureContact").Text = "J. Smith";
                TapShown("pbSignatureFwd");
            });
            _p.AnswerShown("FinishJob", "pbYES");

            // its output carries the signee's name, the signature and the comment
            Assert.True(_p.WaitFor(() => Regex.IsMatch(_p.BackOffice.ToString(), "> JobDone \\[\"\\w+\", \\[-?\\d+, 106, \"UNLOADING\".*\"SIGNEE_NAME\", \"J. Smith\""), 30), _p.BackOffice.ToString());
            string done = Regex.Match(_p.BackOffice.ToString(), "> JobDone .*, 106, .*").Value;
            Assert.Contains("\"SIGNATURE\", \"10,10 40,25\"", done);
            Assert.Contains("\"SIGNATURE_COMMENT\", \"2 pallets\"", done);
            Assert.True(_p.Until(() => Current() == "-1 UNDEFINED"), "not back on the undefined job");

            // a page's signature dialog (JS ShowSignatureForm, from the job details page): signed there, answered to the page with the dialog page's fields
            _p.Run(() =>
            {
                Browser(Get<object>(Form, "wbPlanningDetails")).EvalRequested += (sender, e) => _script = e.Script;
                Browser(Get<object>(Form, "wbPlanningDetails")).CallCS("<call><action>ShowSignatureForm</action><arg><signee>J. Smith</signee><mandatory>true</mandatory></arg><callback>cb1</callback><guid>g1</guid></call>");
            });
            Thread.Sleep(1500);
            _p.Run(() =>
            {
                var dialog = Get<ArrayList>(typeof(ConfirmForm), "_confirmFormList").Cast<ConfirmFormElement>().Last(d => d.Type == ConfirmForm.ConfirmType.SIGNATURE);
                Get<Signature>(dialog, "sgnSignature").AddPoint(5, 5, true);
                Get<Signature>(dialog, "sgnSignature").AddPoint(9, 9, false);
                Tap(dialog, "pbYesSignature");
                Browser(Get<object>(dialog, "wbSignature")).CallCS("<call><action>SignatureResponse</action><arg>delivered=complete</arg><callback>cb2</callback><guid>g2</guid></call>");
            });
            Thread.Sleep(1500);
            _p.Run(() =>
            {
                foreach (string field in new[] { "cb1", "Signee", "J. Smith", "Signature", "5,5 9,9", "Response", "delivered=complete" })
                    Assert.Contains(field, _script);
            });
        }
    }
}
