using System;
using System.Windows.Forms;
using Xamarin.Forms;

namespace CompactUtilities
{
    public class WebBrowserDocumentCompletedEventArgs : EventArgs
    {
        public WebBrowserDocumentCompletedEventArgs(Uri url)
        {
            Url = url;
        }

        public Uri Url { get; private set; }
    }

    /// <summary>
    /// The browser behind System.Windows.Forms.WebBrowser, over a Xamarin.Forms WebView: it keeps
    /// the page or address to show, hands scripts to the platform through Eval, receives the
    /// page's calls to JS2CS.CallCS and raises DocumentCompleted when a navigation ends.
    /// </summary>
    public class HybridWebBrowser : WebView
    {
        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;
        public event EventHandler<string> OnJavascriptCall;

        public HybridWebBrowser()
        {
            Navigated += (sender, e) =>
            {
                if (e.Result == WebNavigationResult.Success)
                    FireDocumentCompleted(e.Url);
            };
        }

        public string Name { get; set; }

        public int NativeWidth { get { return (int)Width; } }

        /// <summary>
        /// Shows the given HTML text (the page is built in memory, not read from a file).
        /// </summary>
        public void LoadFromResource(string html)
        {
            Source = new HtmlWebViewSource { Html = html };
        }

        public void Navigate(Uri url)
        {
            Source = new UrlWebViewSource { Url = url.ToString() };
        }

        public void InjectJavaScript(string script)
        {
            Eval(script);
        }

        /// <summary>
        /// The page-side bridge JS2CS.CallCS(data) ends here; data is the page's message.
        /// </summary>
        public void CallCS(string data)
        {
            EventHandler<string> handler = OnJavascriptCall;
            if (handler != null)
                handler(this, data);
        }

        /// <summary>
        /// Also used for links the page reports itself; a relative url is kept as given.
        /// </summary>
        public void FireDocumentCompleted(string url)
        {
            WebBrowserDocumentCompletedEventHandler handler = DocumentCompleted;
            if (handler != null)
                handler(this, new WebBrowserDocumentCompletedEventArgs(new Uri(url, UriKind.RelativeOrAbsolute)));
        }
    }
}
