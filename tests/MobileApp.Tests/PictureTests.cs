using System;
using System.IO;
using System.Threading;
using CrossPlatformModule.Utils.JsApi;
using MobileProject;
using XPFAndroidModules.ControlAdapters;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Job 16: pictures taken by the host's camera, kept on the device and sent.</summary>
    [Collection("ConnectionMgr")]
    public class PictureTests
    {
        /// <summary>The activity the camera answers (MainActivity's base, as MainActivity.OnCreate sets the platform up).</summary>
        sealed class Activity : XPFCore.Droid.Forms.XPFFormsActivity
        {
            public Activity(string fileProviderAuthority) { OnCreate(null, fileProviderAuthority); }
        }

        [Fact]
        public void APictureIsTakenStoredAndSent()
        {
            var f = new JobForm();
            JobForm.OnMain(() => new Activity(CompactUtilities.Utility.GetUIContext().GetString(2131165230)));

            // the page's CMR picture: its file on the device, answered to the page
            var page = new System.Windows.Forms.WebBrowser();
            string answer = null;
            page.EvalRequested += (sender, e) => answer = e.Script;
            JobForm.OnMain(() => new JavascriptApi(new WebBrowserAdapter(page), "wbPage"));
            page.CallCS("<call><action>TakeCmrPicture</action><arg></arg><callback>cb1</callback><guid>g1</guid></call>");
            Assert.True(SpinWait.SpinUntil(() => answer != null, 10000));
            string path = System.Text.RegularExpressions.Regex.Match(answer, @"Path\\+"":\\+""([^\\""]+)").Groups[1].Value;
            Assert.EndsWith("_welrodexJPG.jpg", path);
            Assert.True(File.Exists(path) && File.Exists(path + "_tb"), answer);
            long length = new FileInfo(path).Length;
            // the page deletes it: the picture and its thumbnail
            answer = null;
            page.CallCS("<call><action>DeletePicture</action><arg>" + path + "</arg><callback>cb2</callback><guid>g2</guid></call>");
            Assert.True(SpinWait.SpinUntil(() => answer != null, 10000));
            Assert.False(File.Exists(path) || File.Exists(path + "_tb"), answer);

            // the menu's picture goes to the back office
            f.Set("_picture", true); // settings@picture of the shipped config
            f.Call("bMenuPicture_Click", null, null);
            Assert.StartsWith("[|[byte[" + length + "]|", f.WaitSent("PictureMsg", "byte["));
        }
    }
}
