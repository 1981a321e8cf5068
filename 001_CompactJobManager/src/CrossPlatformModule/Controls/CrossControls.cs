/*
 * Declares platform-neutral control contracts: a browser that takes document text, calls named
 * script functions and raises a string event from page code, plus text and clickable controls.
 */
using System;
using System.Windows.Forms;
using CompactLogManager;
using CompactUtilities;

namespace CrossPlatformModule.Controls
{
    public interface IWebBrowser
    {
        event Action<string> OnClientCodeCalled;
        string ClientCodeCallback { get;  }
        void SetDocumentText(string text);
        void CallJavascript(string functionName, string argument);
        bool EnableScrollArrows { get; }
        int NativeWidth { get; }
    }

    public interface IText {
        string Text { get; set; }
    }

    public interface IButton {
        event EventHandler Click;
    }


}
