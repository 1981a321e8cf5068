using System.Reflection;
using System.Threading;
using OpenNETCF.Windows.Forms;
using System.Windows.Forms;
using CompactFormManager;
using CompactModuleManager;
using CrossPlatformModule.Utils.JsApi;
using MobileProject;
using XPFAndroidModules.ControlAdapters;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Job 11: the proof of delivery signed on the signature screen goes with the job done; a page's signature dialog answers the page.</summary>
    [Collection("ConnectionMgr")]
    public class SignatureTests
    {
        [Fact]
        public void TheSignatureIsTakenAndSentWithTheJob()
        {
            var f = new JobForm();
            // the unload of job 102, to be signed: finishing it goes to the signature screen
            f.Launch(102, "UNLOAD");
            f.Call("FinishPhase");
            Assert.Equal(JobSubmodule.Signature, f.Get("_currentJobSubmodule"));
            var module = (SignatureModule)f.Call("get_SignatureModule");

            // the details screen shows the comment, its sign button comes back
            Field<TextBox>(module, "tbSignatureComment").Text = "2 pallets";
            Tap(module, "pbSignatureDetails");
            Assert.Equal(JobSubmodule.SignatureDetails, f.Get("_currentJobSubmodule"));
            Assert.Contains("2 pallets :", Field<TextBox>(f.Call("get_SignatureDetailsModule"), "tbSignatureDetails").Text);
            JobForm.OnMain(() => { Field<Button>(f.Call("get_SignatureDetailsModule"), "bSignatureDetailsSign").Click(null, null); return 0; });
            Assert.Equal(JobSubmodule.Signature, f.Get("_currentJobSubmodule"));

            // signed without a name: refused; with one: the job is done, signature and name sent
            JobForm.OnMain(() => { module.Signature.AddPoint(10, 10, true); module.Signature.AddPoint(40, 25, false); return 0; });
            Tap(module, "pbSignatureFwd");
            Assert.True(JobForm.Shown("msgSignatureContactEmpty"));
            Field<TextBox>(module, "tbSignatureContact").Text = "J. Smith";
            JobForm.Answer("pbYES");
            Tap(module, "pbSignatureFwd");
            string done = f.WaitSent("JobDone", "SIGNEE_NAME|J. Smith");
            Assert.Contains("|102|UNLOADING|", done);
            Assert.Contains("SIGNATURE|10,10 40,25|", done);
            Assert.Contains("SIGNATURE_COMMENT|2 pallets|", done);

            // a page's signature dialog (JS ShowSignatureForm): signed there, answered to the page with the dialog page's fields
            ConfirmFormElement dialog = null;
            var shown = new ManualResetEvent(false);
            ConfirmForm.ShowConfirmFormElementNotifier += d => { if (d.Type == ConfirmForm.ConfirmType.SIGNATURE) { dialog = d; shown.Set(); } };
            var page = new WebBrowser();
            string answer = null;
            page.EvalRequested += (sender, e) => answer = e.Script;
            JobForm.OnMain(() => new JavascriptApi(new WebBrowserAdapter(page), "wbPage"));
            page.CallCS("<call><action>ShowSignatureForm</action><arg><signee>J. Smith</signee><mandatory>true</mandatory></arg><callback>cb1</callback><guid>g1</guid></call>");
            Assert.True(shown.WaitOne(10000));
            Thread.Sleep(500);
            JobForm.OnMain(() => { Field<Signature>(dialog, "sgnSignature").AddPoint(5, 5, true); Field<Signature>(dialog, "sgnSignature").AddPoint(9, 9, false); return 0; });
            Tap(dialog, "pbYesSignature");
            var dialogPage = Field<WebBrowser>(Field<object>(Field<JavascriptApi>(dialog, "wbSignature"), "_wb"), "_wb");
            dialogPage.CallCS("<call><action>SignatureResponse</action><arg>delivered=complete</arg><callback>cb2</callback><guid>g2</guid></call>");
            Assert.True(SpinWait.SpinUntil(() => answer != null && answer.Contains("cb1"), 10000), answer);
            foreach (string field in new[] { "Signee", "J. Smith", "Signature", "5,5 9,9", "Response", "delivered=complete" })
                Assert.Contains(field, answer);
        }

        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

        static void Tap(object module, string picture) => JobForm.OnMain(() => { var p = Field<PictureBox>(module, picture); p.Click(p, null); return 0; });
    }
}
