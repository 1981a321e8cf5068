using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CompactFormManager;
using JsonLib;
using Xunit;
using static MobileApp.Tests.InProcessProgram;

namespace MobileApp.Tests
{
    /// <summary>On a page of the in-process program (its job details): the built-in actions answer through their
    /// callbacks, over the program's own storage, synced lists and translations; its phone action dials.</summary>
    [Collection("InProcessProgram")]
    public class ProgramsPageJavascriptApiTests
    {
        readonly InProcessProgram _p;
        // what the page is asked to evaluate, in the program's domain
        static readonly List<string> Scripts = new List<string>();

        public ProgramsPageJavascriptApiTests(InProcessProgram p)
        {
            _p = p;
        }

        static WebBrowser Page() => Browser(Get<object>(InProcessProgram.Form, "wbPlanningDetails"));

        static void Call(string callback, string action, string arg) =>
            Page().CallCS("<call><action>" + action + "</action><callback>" + callback + "</callback><guid>g1</guid><arg>" + arg + "</arg></call>");

        static void Answered(string callback, string arg)
        {
            lock (Scripts)
                Assert.Contains(Scripts, s => s.EndsWith("(" + JSONObject.Stringify("{\"callback\":\"" + callback + "\",\"arg\":" + arg + ",\"docGuid\":\"g1\"}") + ")"));
        }

        [Fact]
        public void TheBuiltInActionsAnswerThroughTheirCallbacks()
        {
            _p.Run(() =>
            {
                Page().EvalRequested += (sender, e) => { lock (Scripts) Scripts.Add(e.Script); };
                Call("cb1", "ShowConfirmMsg", "<message>msgDone</message><translate>False</translate><sound>NONE</sound><fontsize>-1</fontsize><text></text><list></list>");
            });
            Thread.Sleep(1500);
            _p.Run(() =>
            {
                // the driver taps OK on the message shown
                Tap(Get<ArrayList>(typeof(ConfirmForm), "_confirmFormList").Cast<ConfirmFormElement>().Last(d => d.Message.Contains("msgDone")), "pbOK");
                Call("cb2", "PersistentStore", "<key>tour</key><value>42</value>");
                Call("cb3", "PersistentGet", "<keys><item>tour</item></keys><as_string>True</as_string>");
                Call("cb4", "PersistentGet", "<keys><item>tour</item><item>none</item></keys><as_string>False</as_string>");
                Call("cb5", "GetMobileList", "CHECKLIST");
                Call("cb6", "Translate", "<keys><item>DAMAGED_REPORT</item></keys><force>False</force>");
                Call("cb7", "Translate", "<keys><item>DAMAGED_REPORT</item></keys><force>True</force>");
            });
            Thread.Sleep(1500);
            _p.Run(() =>
            {
                Answered("cb1", "null");
                Answered("cb2", "null");
                Answered("cb3", "\"42\"");
                Answered("cb4", "{\"dict\":{\"tour\":\"42\",\"none\":null},\"list\":[\"42\",null]}");
                // those needing no description first; codes with no translation show as [code]
                Answered("cb5", "[{\"Code\":\"MIRROR\",\"Param1\":false,\"NeedDescriptione\":false,\"Translation\":\"[MIRROR]\"},{\"Code\":\"LIGHTS\",\"Param1\":false,\"NeedDescriptione\":false,\"Translation\":\"[LIGHTS]\"},"
                    + "{\"Code\":\"TYRES\",\"Param1\":false,\"NeedDescriptione\":true,\"Translation\":\"[TYRES]\"}]");
                Answered("cb6", "\"Damage already reported\"");
                Answered("cb7", "{\"DAMAGED_REPORT\":\"Damage already reported\"}");
            });
        }

        // what the host logs (Android.Util.Log: each intent it is asked to start, on standard error), in the program's domain
        static readonly StringWriter Log = new StringWriter();
        static TextWriter _stderr;

        [Fact]
        public void DialPhoneNumberRaisesTheDialIntentWithTheNumber()
        {
            _p.Run(() =>
            {
                _stderr = Console.Error;
                Console.SetError(TextWriter.Synchronized(Log));
                // the main form is the phone manager
                Call("cb1", "DialPhoneNumber", "+32 470 12 34 56");
            });
            // the intent is started on the main thread, before this
            _p.Run(() =>
            {
                Console.SetError(_stderr);
                Assert.Contains("START Intent { act=android.intent.action.DIAL dat=tel:+32 470 12 34 56 ", Log.ToString());
            });
        }
    }
}
