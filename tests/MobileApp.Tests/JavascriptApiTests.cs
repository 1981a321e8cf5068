using System;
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
    }
}
