using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using CompactConnectionManager;
using CompactUtilities;
using Xunit;
using Xunit.Sdk;
using static MobileApp.Tests.InProcessProgram;

namespace MobileApp.Tests
{
    /// <summary>On the in-process program's messenger screen. The refused licence disables the messenger synchro
    /// (LicenceMgr's lock), so the back office's message never lands (nor can a read be sent); what the driver writes is
    /// shown, sent, acknowledged and taken off the queue.</summary>
    [Collection("InProcessProgram")]
    public class MessengerTests
    {
        readonly InProcessProgram _p;

        public MessengerTests(InProcessProgram p)
        {
            _p = p;
            Thread.Sleep(1000);
        }

        [Fact]
        public void AWrittenMessageIsShownAndReachesTheBackOfficeNoneLandsWhileTheLicenceLocksTheSynchro()
        {
            _p.Run(() =>
            {
                Form.btnMenuMessaging_Click(null, System.EventArgs.Empty);
                Assert.DoesNotContain("Welcome on board", Html(Get<object>(Form, "_wbMessengerJsApi")));
                Tap(Form, "bMessageKeyb");
            });
            Thread.Sleep(1500); // the keyboard shows once the main thread is free
            _p.Run(() =>
            {
                var keyboard = Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.OfType<KeyboardForm>().Last();
                var entry = Get<Xamarin.Forms.Entry>(keyboard, "_entry");
                entry.Text = "On my way";
                ((Xamarin.Forms.IEntryController)entry).SendCompleted();
            });
            Thread.Sleep(1500);
            _p.Run(() => Assert.Contains("On my way", Html(Get<object>(Form, "_wbMessengerJsApi"))));
            // text, time, the device's id for it, no reply; the messenger synchro was never asked
            Assert.True(_p.WaitFor(() => Regex.IsMatch(_p.BackOffice.ToString(), "> NewMsg_V2 \\[\"\\w+\", \\[\"On my way\", [-0-9T:]+, \\d+, -1\\]\\]")), _p.BackOffice.ToString());
            Assert.DoesNotContain("Synchronization 'S'", _p.BackOffice.ToString());
            // acknowledged by the back office, it leaves the program's queue
            Assert.True(_p.WaitFor(() =>
            {
                try { _p.Run(() => Assert.False(ConnectionMgr.GetConnectionMgr().RemainMessages(new[] { "NewMsg_V2" }))); return true; }
                catch (XunitException) { return false; }
            }), "still queued");
        }

        static string Html(object page) => ((Xamarin.Forms.HtmlWebViewSource)Browser(page).Source).Html;
    }
}
