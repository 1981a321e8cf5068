using System;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using CrossPlatformModule.Utils.JsApi;
using JsonLib;
using ServiceLocation;
using ServiceLocation.Services;
using XPFAndroidModules.ControlAdapters;
using Xunit;

namespace MobileApp.Tests
{
    // The main form is the parameters provider; this one has no parameter set, so defaults apply.
    public class JavascriptApiTests : IParametersProvider
    {
        public string GetProjectParameterString(string key) { return null; }
        public string GetLongParameterString(string key) { return null; }
        public string GetDeviceParameterString(string key) { return null; }
        public event Action<bool> OnGetParameters { add { } remove { } }
        public event Action<bool> OnGetDeviceParameters { add { } remove { } }

        [Fact]
        public void AnActionFromThePageIsAnsweredThroughItsCallback()
        {
            ServiceLocator.Parameters.SetProvider(this);
            WebBrowser wb = new WebBrowser();
            string script = null;
            wb.EvalRequested += (sender, e) => script = e.Script;
            JavascriptApi api = new JavascriptApi(new WebBrowserAdapter(wb), "wbTest");
            api.RegisterCallHandler("Echo", (XmlObject arg) => new JSONString(arg["text"].AsString + "!"));

            // What the page's JS2CS.CallCS bridge hands over.
            wb.CallCS("<call><action>Echo</action><arg><text>hi</text></arg><callback>cb7</callback><guid>g1</guid></call>");

            Assert.Equal("(function(arg){if(window.__welrodexClientCodeCallBackHandler){window.__welrodexClientCodeCallBackHandler(arg);}})"
                + "(" + JSONObject.Stringify("{\"callback\":\"cb7\",\"arg\":\"hi!\",\"docGuid\":\"g1\"}") + ")", script);
        }

        [Fact]
        public void DialPhoneNumberRaisesTheDialIntentWithTheNumber()
        {
            Xamarin.Forms.Forms.Init(null, null);
            ServiceLocator.Parameters.SetProvider(this);
            // The main form is the phone manager (MainFormBase.RegisterServicesBase).
            ServiceLocator.PhoneManager = (MobileProject.MainFormBase)FormatterServices.GetUninitializedObject(typeof(MobileProject.MainFormBase));
            WebBrowser wb = new WebBrowser();
            JavascriptApi api = new JavascriptApi(new WebBrowserAdapter(wb), "wbTest");
            // The host logs each intent it is asked to start (Android.Util.Log, on standard error).
            TextWriter stderr = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(TextWriter.Synchronized(log));
            try
            {
                wb.CallCS("<call><action>DialPhoneNumber</action><callback>cb1</callback><guid>g1</guid><arg>+32 470 12 34 56</arg></call>");
                for (int i = 0; i < 50 && !log.ToString().Contains("START Intent"); i++)
                    System.Threading.Thread.Sleep(100);
            }
            finally
            {
                Console.SetError(stderr);
            }
            Assert.Contains("START Intent { act=android.intent.action.DIAL dat=tel:+32 470 12 34 56 ", log.ToString());
        }
    }
}
