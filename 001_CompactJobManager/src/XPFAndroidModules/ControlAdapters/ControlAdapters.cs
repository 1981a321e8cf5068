/*
 * Wraps platform controls (web browser, label, text box, button and picture box) behind the
 * cross-platform interfaces, each adapter holding its control and forwarding its members to it.
 * The browser adapter also relays script calls from the page through its own event.
 */
using System;
using JsonLib;
using System.Windows.Forms;
using Button = System.Windows.Forms.Button;
using CrossPlatformModule.Controls;

namespace XPFAndroidModules.ControlAdapters
{
    public class WebBrowserAdapter : IWebBrowser {

        private  readonly WebBrowser _wb;

        public WebBrowserAdapter(WebBrowser wb)
        {
            _wb = wb;
            // Subscribing here means every script call the browser raises is passed on to whoever
            // added a handler through IWebBrowser.OnClientCodeCalled.
            _wb.OnJavascriptCall += OnJavascriptCall;
        }

        /// <summary>
        /// Private, so outside code can only subscribe through the explicit IWebBrowser event
        /// below.
        /// </summary>
        private event Action<string> OnClientCodeCalled;
        private void OnJavascriptCall(object sender, string e)
        {
            if (OnClientCodeCalled != null)
                OnClientCodeCalled(e);
        }

        event Action<String> IWebBrowser.OnClientCodeCalled
        {
            add { OnClientCodeCalled += value; }
            remove { OnClientCodeCalled -= value; }
        }

        void IWebBrowser.SetDocumentText(string text)
        {
            // The text is passed straight to LoadFromResource.
            _wb.LoadFromResource(text);
        }

        void IWebBrowser.CallJavascript(string functionName, string argument)
        {
            // The argument goes through JSONObject.Stringify before it is placed inside the
            // parentheses, so the injected script is the function name applied to that serialized
            // value.
            _wb.InjectJavaScript(functionName + "(" + JSONObject.Stringify(argument) + ")");
        }

        string IWebBrowser.ClientCodeCallback
        {
            get{
                // A fixed name is returned for every adapter instance.
                return "JS2CS.CallCS";
            }
        }

        public bool EnableScrollArrows
        {
            get { return _wb.EnableScrollArrows; }
        }


        int IWebBrowser.NativeWidth
        {
            get { return _wb.NativeWidth; }
        }
    }

    public class LabelAdapter : IText
    {
        private readonly Label _label;

        public LabelAdapter(Label l)
        {
            _label = l;
        }

        string IText.Text
        {
            get
            {
                return _label.Text;
            }
            set
            {
                _label.Text = value;
            }
        }
    }

    public class TextBoxAdapter : IText {

        private readonly TextBox _textbox;

        public TextBoxAdapter(TextBox tb)
        {
            _textbox = tb;
        }

        string IText.Text
        {
            get
            {
                return _textbox.Text;
            }

            set
            {
                _textbox.Text = value;
            }
        }
    }

    public class ButtonAdapter : IButton{

        private readonly Button _button;

        public ButtonAdapter(Button b){
            _button = b;
        }

        event EventHandler IButton.Click
        {
            add
            {
                _button.Click += value;
            }

            remove
            {
                _button.Click -= value;
            }
        }
    }

    /// <summary>
    /// Lets a picture box be used wherever an IButton is expected, forwarding Click subscriptions
    /// to the wrapped control.
    /// </summary>
    public class PictureBoxAdapter : IButton
    {

        private readonly PictureBox _button;

        public PictureBoxAdapter(PictureBox b)
        {
            _button = b;
        }

        event EventHandler IButton.Click
        {
            add
            {
                _button.Click += value;
            }

            remove
            {
                _button.Click -= value;
            }
        }
    }
}
