/*
 * Links an IWebBrowser page to native handlers. It builds the HTML the browser shows, and it
 * dispatches the calls the page's script sends back. The constructor assembles a script prefix
 * from embedded resources, together with a handler table keyed by action name. SetDocumentText
 * wraps head and body with that prefix, a fresh document GUID and regex settings. When the page
 * calls in, wbBrowser_OnClientCodeCalled parses the XML message and runs the matching handler with
 * a callback that posts the result back into the page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml;
using CompactFormManager;
using CompactFormatter;
using CompactLogManager;
using CompactStyles;
using CompactUtilities;
using CompactUtilities.SynchronizedParameters;
using CompactZipper;
using CrossPlatformModule.Controls;
using CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers;
using CrossPlatformModule.Utils.JsApi.Internal.Library;
using JsonLib;

namespace CrossPlatformModule.Utils.JsApi
{
	public class JavascriptApi
	{
		/// <summary>
		/// Both flags are read when each document is built, and are passed to the page's
		/// ScrollManager.ResizePatch. They default to enabled and not logging.
		/// </summary>
		private static readonly SynchedParameter<bool> _patchSizeEnabled = new SynchedParameter<bool>("patch14516enabled",  /*work around for compiler bug*/Convert.ToBoolean, ParameterType.DEVICE_OR_PROJECT, true);

		private static readonly SynchedParameter<bool> _logSizePatch = new SynchedParameter<bool>("patch14516log", /*work around for compiler bug*/Convert.ToBoolean, ParameterType.DEVICE_OR_PROJECT, false);

		private readonly CrossPlatformModule.Controls.IWebBrowser _wb;
		/// <summary>
		/// Prefix placed at the start of every generated head. It is built in the constructor and
		/// extended by RegisterStartupScript, which only affects documents built afterwards.
		/// </summary>
		private string _scriptContent;
		private readonly Dictionary<string, AbstractClientCodeHandler> _handlersByAction;
		/// <summary>
		/// Replaced by each SetDocumentText call and sent to the page, so callbacks can tell which
		/// document they belong to.
		/// </summary>
		private string _guid;
		private bool _generatePhoneLinks;
		private bool _generateHyperlinks;
		private NametGetter _getName;

		private static readonly string PHONE_PARAM_NAME = "phone_regex";
		private static readonly string DEFAULT_PHONE_REGEX = "([tT][eE][lL]:) ?(\\+?(\\d[\\d-. ]+)?(\\([\\d-. ]+\\))?[\\d-. ]+\\d)(\\s)";
		/// <summary>
		/// The pattern is read from a project parameter each time it is used. SetDocumentText also
		/// exposes it to the page as a variable named phone_regex.
		/// </summary>
		private static readonly SynchedParameter<string> SYNCHED_PHONE_REGEX = new SynchedParameter<string>(PHONE_PARAM_NAME, Convert.ToString, ParameterType.PROJECT, DEFAULT_PHONE_REGEX);

		private static readonly string URL_PARAM_NAME = "url_regex";
		private static readonly string DEFAULT_URL_REGEX = "https?://[^ ,\\r\\n]+";
		private static readonly SynchedParameter<string> SYNCHED_URL_REGEX = new SynchedParameter<string>(URL_PARAM_NAME, Convert.ToString, ParameterType.PROJECT, DEFAULT_URL_REGEX);

		/// <summary>
		/// The parameter is parsed by ConvertStringToList into replacement pairs. These are applied
		/// to every incoming message before XML parsing.
		/// </summary>
		static SynchedParameter<List<KeyValuePair<string, string>>> escapeChars = new SynchedParameter<List<KeyValuePair<string, string>>>("15949_escaped_xml_chars", ConvertStringToList, ParameterType.PROJECT, new List<KeyValuePair<string, string>>());

		public delegate string NametGetter();

		/// <summary>
		/// Fixes the name to a constant, whereas the delegate constructor lets Name and the page
		/// title be computed again each time.
		/// </summary>
		public JavascriptApi(IWebBrowser webBrowser, string name) : this(webBrowser, () => name)
		{
		}

		public bool GeneratePhoneLinks
		{
			get { return _generatePhoneLinks; }
			set
			{
				_generatePhoneLinks = value;
			}
		}

		public bool GenerateHyperlinks
		{
			get { return _generateHyperlinks; }
			set
			{
				_generateHyperlinks = value;
			}
		}

		public string Name
		{
			get
			{
				return _getName();
			}
		}

		public JavascriptApi(IWebBrowser webBrowser, NametGetter name)
		{
			_getName = name;
			_wb = webBrowser;
			// The event is subscribed before the handler table is built.
			_wb.OnClientCodeCalled += wbBrowser_OnClientCodeCalled;

			// Order in the prefix: jQuery, then the client script, then an inline script that
			// constructs ClientCode. That construction needs the client script to be loaded first.
			using (var script = new StringWriter())
			{
				IncludeScript("jquery-min.js", script);
				IncludeScript("welrodex_client.js", script);
				script.WriteLine("<script type='text/javascript'>");
				// The browser's callback value is JSON-encoded, so it arrives as a valid
				// JavaScript literal.
				script.WriteLine("welrodex.ClientCode = new welrodex.ClientCode({0});", JSONObject.Stringify(_wb.ClientCodeCallback));
				if (!_wb.EnableScrollArrows)
				{
					script.WriteLine("welrodex.ScrollManager.EnableScrollArrows = false;");
				}
				script.WriteLine("</script>");
				script.WriteLine("<meta name='viewport' content='width=device-width'/>");
				_scriptContent = script.ToString();
			}
			// The built-in handlers must have distinct Action names, and a duplicate makes
			// construction throw. RegisterCallHandler, by contrast, silently replaces handlers.
			AbstractClientCodeHandler[] handlers = GetClientCodeHandlers();
			_handlersByAction = new Dictionary<string, AbstractClientCodeHandler>(handlers.Length);
            foreach (AbstractClientCodeHandler acch in handlers)
            {
                AbstractClientCodeHandler other;
                if (_handlersByAction.TryGetValue(acch.Action, out other))
                {
                    throw new ApplicationException("duplicate client code handler found for action '" + acch.Action + "' : trying to replace instance of type " + other.GetType().FullName + " with instance of type " + acch.GetType().FullName);
                }
                _handlersByAction.Add(acch.Action, acch);
            }
		}

		private string NewGuid()
		{
			// Gives 32 hexadecimal characters with no hyphens.
			return Guid.NewGuid().ToString().Replace("-", string.Empty);
		}
			
		/// <summary>
		/// Log receives the name getter rather than a name, so it sees the current name at call
		/// time.
		/// </summary>
		private AbstractClientCodeHandler[] GetClientCodeHandlers()
		{
            AbstractClientCodeHandler[] result = new AbstractClientCodeHandler[] 
			{
				new ShowConfirmMsg(),
				new ShowYesNoMsg(),
				new ShowKeyboardForm(),
				new GetCurrentJob(),
				new ShowTimeIntervalForm(),
				new ShowSignatureForm(),
				new PersistentStore(),
				new PersistentGet(),
                new Translate(),
				new GetImage(),
				new ShowOkList(),
				new ShowYesNoList(),
				new GetMobileList(),
				new ShowConfirmText(),
				new PhoneActionsHandler(),
                new UrlActionsHandler(),
				new Navigate(),
                new Log(_getName.Invoke),
                new DelegatedHandler("GetWebviewInfo", delegate(XmlObject input)
                    {
                        // Answers GetWebviewInfo with {"width": NativeWidth} read when called.
                        var ret = new JSONObject();
                        ret.Set("width", _wb.NativeWidth);
                        return ret;
                    }),
                new TakeCmrPictureHandler(),
                new DeletePictureHandler(),
                new ShowPictureHandler(),
                new SetWaitingScreen(),
            };

            return result;
        }

		private string GetResourceContent(string key)
		{
			try
			{
				Assembly e = Assembly.GetExecutingAssembly();
				// The manifest name is the assembly's simple name, a dot, then the key. For
				// jquery-min.js that is
				// "<AssemblyName>.CrossPlatformModule.Utils.JsApi.Internal.jquery-min.js".
				key = e.GetName().Name + "." + key;
				// An unknown name makes GetManifestResourceStream return null, and the
				// StreamReader constructor then throws. That failure lands in the catch below.
				using (Stream s = e.GetManifestResourceStream(key))
				using (var sr = new StreamReader(s))
				{
					return sr.ReadToEnd();
				}
			}
			catch (Exception ex)
			{
				string res = string.Empty;
				string resNames = string.Empty;
				// Records whether the listing of resource names itself failed; the flag is shown
				// in the final message.
				bool failed;
				try
				{
					resNames = Assembly.GetExecutingAssembly().FullName;
					res = string.Join(", ", Assembly.GetExecutingAssembly().GetManifestResourceNames());
					failed = false;
				}
				catch (Exception e)
				{
					Logger.Debug("CrossPlatformModule.XslModule.GetResourceContent : error while logging exception : " + e);
					failed = true;
				}
				// The original exception is kept as the inner exception.
				throw new ApplicationException("error while getting embedded resource '" + key + "' among names '" + res + "' in assembly " + resNames + "(error: " +failed + ")", ex);
			}
		}

		private void IncludeScript(string resourcename, StringWriter script)
		{
			script.WriteLine("<script type='text/javascript'>");
			script.WriteLine(GetResourceContent("CrossPlatformModule.Utils.JsApi.Internal." + resourcename));
			script.WriteLine("</script>");
		}

		/// <summary>
		/// to set the HTML document used by the underlying WebBrowser while handling client code events,
		/// note that this must be called before calling other methods
		/// </summary>
		/// <param name="head">Some text to include in the HTML head in the generated document</param>
		/// <param name="body">Body of the requested document</param>
		public string SetDocumentText(string head, string body)
		{
			// Creates a new GUID for every document, so replies to calls from an earlier document
			// carry the old GUID.
			_guid = NewGuid();
			string ret = _scriptContent;
			ret += "<title>" + _getName() + "</title>";
			// Backslashes are doubled so that they survive the single-quoted JavaScript literal.
			// For example, \d in the parameter is written as \\d and read back by the page as \d.
			ret += GetScriptTag("var {0} = '{1}'", PHONE_PARAM_NAME, SYNCHED_PHONE_REGEX.Value.Replace("\\", "\\\\"));
			ret += GetScriptTag("var {0} = '{1}'", URL_PARAM_NAME, SYNCHED_URL_REGEX.Value.Replace("\\", "\\\\"));
			ret += GetScriptTag("welrodex.ClientCode.SetGuid(" + JSONObject.Stringify(_guid) + ");");
			ret += GetScriptTag("welrodex.ScrollManager.ResizePatch({0}, {1});", new JSONBoolean(_patchSizeEnabled.Value), new JSONBoolean(_logSizePatch.Value));
			ret += head;
            // Placeholders: {2} styles, {0} scripts, title and caller head, {1} body. Because
            // these values are format arguments and not the format string, braces in head or body
            // are safe.
            string content = "<html><head>{2}{0}</head><body>{1}</body></html>";
			// Hyperlink conversion runs on the output of phone conversion.
			if (GeneratePhoneLinks)
			{
				body = ConvertPhoneToLink(body);
			}
			if (GenerateHyperlinks)
			{
				body = ConvertUrlToHyperlink(body);
			}
            content = string.Format(content, ret, body, Styles.GetStyles());
			_wb.SetDocumentText(content);
			return content;
		}

		/// <summary>
		/// Turns each phone match into an anchor. Group 2 is the number, group 1 is a prefix kept
		/// before the anchor, and the last group is kept after it.
		/// </summary>
		private static string ConvertPhoneToLink(string input)
		{
			try
			{
				var counter = 1;
				// Worked example with the default pattern: "Tel: 0123 456 " gives group 1 "Tel:",
				// group 2 "0123 456" and last group " ". The output is "Tel:<a href="#1" ...>0123
				// 456</a> "; the unmatched space after the colon is dropped.
				return new Regex(SYNCHED_PHONE_REGEX.Value).Replace(input, delegate(Match m)
				{
					Group group1 = m.Groups[ 2 ];
					if (group1.Success)
					{
						string phone = group1.Value;
						string before = m.Groups[ 1 ].Success ? m.Groups[ 1 ].Value : "";
						string after = m.Groups[ m.Groups.Count - 1 ].Success ? m.Groups[ m.Groups.Count - 1 ].Value : "";
						// The counter gives the anchors distinct hrefs #1, #2 and so on within one
						// body, and the onclick calls the page's DialPhoneNumber action with the
						// number.
						return string.Format( "{0}<a href=\"#{2}\" class=\"phone_link\" onclick=\"welrodex.ClientCode.Call('DialPhoneNumber','{1}')\">{1}</a>{3}",before, phone,(counter++),after);
					}
					else
					{
						Logger.Error("ISSUE #17883: The regex needs to have 3 groups, and the first and the last do not have to contain any subgroup, as they are delimiter. The second or central one is the phone number.\nParameter name: " + PHONE_PARAM_NAME + "\nValue: " + SYNCHED_PHONE_REGEX.Value);
					}
					// A match without group 2 is logged and left unchanged.
					return m.Value;
				});
			}
			catch (System.Exception ex)
			{
				// Any failure, such as an invalid pattern in the parameter, leaves the body
				// unconverted.
				Logger.Error("ConvertPhoneToLink: " + ex);
				return input;
			}
		}

        private string ConvertUrlToHyperlink(string input)
		{
            try
            {
                var counter = 1;
                return new Regex(SYNCHED_URL_REGEX.Value).Replace(input, delegate(Match m)
                    {
                        string jsArgument = m.Value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "&quot;");
                        return string.Format("<a href=\"#{1}\" class=\"url_link\" onclick=\"welrodex.ClientCode.Call('OpenHyperlink','{2}')\">{0}</a>", m.Value, (counter++), jsArgument);
                    });
            }
            catch (System.Exception ex)
            {
                Logger.Error("ConvertUrlToHyperlink: " + ex);
                return input;
            }
		}

		/// <summary>
		/// Splits on '/' and pairs consecutive items. "a/b/c/d/e" gives (a,b) and (c,d), the
		/// unpaired "e" is dropped, and an empty string gives an empty list.
		/// </summary>
		static List<KeyValuePair<string, string>> ConvertStringToList(string synchParams)
		{
			var items = synchParams.Split('/');
			var result = new List<KeyValuePair<string,string>>();
			for(int i = 0; i + 1 < items.Length; i = i + 2)
			{
				var pair = new KeyValuePair<string, string>(items[i], items[i + 1]);
				result.Add(pair);
			}
			return result;
		}

		/// <summary>
		/// Handles one call from the page. Every failure, including an unknown action, is logged
		/// and reported to the user in a dialog, and is not rethrown to the browser.
		/// </summary>
		private void wbBrowser_OnClientCodeCalled(string xmlContent)
		{
            try
            {
                Logger.Trace("client code called with '" + xmlContent + "'");
                // The replacements run in list order, so a later pair sees the output of earlier
                // ones.
                foreach (var pair in escapeChars.Value)
                {
                    xmlContent = xmlContent.Replace(pair.Key, pair.Value);
                }
                var xml = new XmlDocument();
                // Setting XmlResolver to null stops LoadXml from resolving external resources.
                xml.XmlResolver = null;
                xml.LoadXml(xmlContent);
                string action = XmlHelper.SelectSingleNodeText(xml, "action");
                XmlNode argument = XmlHelper.SelectSingleNode(xml, "arg");
                string callback = XmlHelper.SelectSingleNodeText(xml, "callback");
                string docGuid = XmlHelper.SelectSingleNodeText(xml, "guid");
                Action<IJSONConvertible> a;
                // Without a callback name the result is discarded.
                if (string.IsNullOrEmpty(callback))
                {
                    a = obj => { };
                }
                else
                {
                    // The reply is a JSON object {callback, arg, docGuid} passed to the wrapper
                    // function below. docGuid is echoed from the request, not taken from the
                    // current document.
                    a = obj =>
                    {
                        JSONObject root = new JSONObject();
                        root.Set("callback", callback);
                        root.Set("arg", obj);
                        root.Set("docGuid", docGuid);
                        _wb.CallJavascript(CLIENTCODE_CALLBACK_FUNCTION_BODY, root.ToString());
                    };
                }
                AbstractClientCodeHandler act;
                if (_handlersByAction.TryGetValue(action, out act))
                {
                    var arg = new XmlObject(argument);
                    act.HandleClientCodeCall(arg, a);
                }
                else
                {
                    // Thrown into the catch below, so an unknown action ends as a logged error and
                    // a dialog.
                    throw new ApplicationException("unhandled action: '" + action + "'");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("JavascriptApi - wbBrowser_OnClientCodeCalled : error while calling client code for content '" + xmlContent + "' : " + ex);
                try
                {
                    ConfirmForm.ShowDialog("An unspecified error has happened, please notify Welrodex with error code JSAPI_001", ConfirmForm.ConfirmType.OK);
                }
                catch (Exception e)
                {
                    Logger.Error("JavascriptApi - wbBrowser_OnClientCodeCalled : error while notifying user : " + e);
                }
            }
		}

		/// <summary>
		/// The page-level handler is called only if the page has defined it, so a page without it
		/// ignores replies.
		/// </summary>
		const string CLIENTCODE_CALLBACK_FUNCTION_BODY = @"(function(arg){if(window.__welrodexClientCodeCallBackHandler){window.__welrodexClientCodeCallBackHandler(arg);}})";

		public void RegisterCallHandler(params AbstractClientCodeHandler[] handlers)
		{
			foreach (AbstractClientCodeHandler act in handlers)
			{
				// Assignment by indexer replaces any handler already registered for the same
				// action, built-in handlers included.
				_handlersByAction[act.Action] = act;
			}
		}

		public void RegisterCallHandler(string action, Converter<XmlObject, IJSONConvertible> handler)
		{
			RegisterCallHandler(new DelegatedHandler(action, handler));
		}

		public void RegisterCallHandler(string action, Action<XmlObject, Action<IJSONConvertible>> handler)
		{
			RegisterCallHandler(new DelegatedHandler(action, handler));
		}

		public void RegisterStartupScript(string content)
		{
			_scriptContent += GetScriptTag(content);
		}

		public static string GetScriptTag(string content, params object[] formatParams)
		{
			return GetTag(content, formatParams, "<script type='text/javascript'>", "</script>");
		}

		public static string GetCssTag(string content, params object[] formatParams)
		{
			return GetTag(content, formatParams, "<style type='text/css'>", "</style>");
		}

		private static string GetTag(string content, object[] formatParams, string start, string tail)
		{
			// Formatting happens only when parameters are given, so script or CSS with braces and
			// no parameters passes through untouched.
			if (formatParams.Length > 0)
			{
				content = string.Format(content, formatParams);
			}
			return start + content + tail;
		}

		public void Call(string function, string argument)
		{
			_wb.CallJavascript(function, argument);
		}
	}
}
