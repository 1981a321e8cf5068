using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using static MobileApp.Tests.InProcessProgram;

namespace MobileApp.Tests
{
    /// <summary>Pictures taken by the host's camera (for the activity MainActivity made), kept on the device and sent.</summary>
    [Collection("InProcessProgram")]
    public class PictureTests
    {
        readonly InProcessProgram _p;

        public PictureTests(InProcessProgram p) { _p = p; Thread.Sleep(1000); }

        [Fact]
        public void TheMenusPictureIsKeptAndSentAPageTakesACmrPictureAndDeletesIt()
        {
            string[] before = Pictures(_p.Dir);
            int sent = Regex.Matches(_p.BackOffice.ToString(), "> PictureMsg ").Count;
            _p.Run(LogIn); // the first login starts the undefined job
            Thread.Sleep(1500);
            _p.Run(() =>
            {
                LogIn();
                Tap(Form, "btnMenu");
                // shown as settings@picture and picture@menuButton of the shipped config ask
                Assert.True(Get<System.Windows.Forms.Button>(Form, "bMenuPicture").Visible);
                Tap(Form, "bMenuPicture");
            });
            Assert.True(_p.WaitFor(() => Regex.Matches(_p.BackOffice.ToString(), "> PictureMsg ").Count > sent, 30), _p.BackOffice.ToString());
            string picture = Pictures(_p.Dir).Except(before).Single();
            Assert.Matches("> PictureMsg \\[\"\\w+\", \\[byte\\[" + new FileInfo(picture).Length + "\\], ", _p.BackOffice.ToString().Split('\n').Last(l => l.Contains("> PictureMsg ")));

            // the job details page's CMR picture, a second later (a picture is named by its second): kept with its thumbnail,
            // then deleted by the page
            Thread.Sleep(1000);
            _p.Run(() => Browser(Get<object>(Form, "wbPlanningDetails")).CallCS("<call><action>TakeCmrPicture</action><arg></arg><callback>cb1</callback><guid>g1</guid></call>"));
            Assert.True(_p.WaitFor(() => Pictures(_p.Dir).Length == before.Length + 2, 10), string.Join(" ", Pictures(_p.Dir)));
            string cmr = Pictures(_p.Dir).Except(before).Single(f => f != picture);
            Assert.True(_p.WaitFor(() => File.Exists(cmr + "_tb"), 10));
            // (the path given in the program's domain: the device's newest picture)
            _p.Run(() => Browser(Get<object>(Form, "wbPlanningDetails")).CallCS("<call><action>DeletePicture</action><arg>"
                + Pictures((string)System.AppDomain.CurrentDomain.GetData("root")).OrderBy(File.GetLastWriteTimeUtc).Last() + "</arg><callback>cb2</callback><guid>g2</guid></call>"));
            Assert.True(_p.WaitFor(() => !File.Exists(cmr) && !File.Exists(cmr + "_tb"), 10));
            Assert.True(File.Exists(picture));
            Assert.True(_p.Until(() => Current() == "-1 UNDEFINED"), "not back on the undefined job");
        }

        static string[] Pictures(string dir) => Directory.GetFiles(dir, "*_welrodexJPG.jpg", SearchOption.AllDirectories).Where(f => f.EndsWith(".jpg")).ToArray();
    }
}
