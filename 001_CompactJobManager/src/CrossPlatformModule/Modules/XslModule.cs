/*
 * Shows XML data in an embedded browser after transforming it with an XSL stylesheet held in a
 * long parameter, and lets the page's script call back through a JavascriptApi. GetParameters must
 * run before initialisation so the stylesheet is loaded. InitModule then builds the head and
 * transformed body once, until Reset or a Back exit clears _initDone. The Forward and Back buttons
 * only ask the page to exit; the page answers through the Exiter handler with job infos, which
 * SaveJobInfos can later copy into a job. Cancel exits at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using CompactJobManager;
using CompactModuleManager;
using CompactUtilities;
using CrossPlatformModule.Core;
using CrossPlatformModule.Modules.XslModuleInternal.ClientCodeHandlers;
using CrossPlatformModule.Utils.JsApi;
using JsonLib;
using ServiceLocation;
using TimeZoneHelper;
using XPFCore.Services.ServiceInterfaces;
using XPFCore.Services.Utils;
using Logger = CompactLogManager.Logger;

namespace CrossPlatformModule.Modules
{
    public class XslModule : XPFModuleBase, IParametrableModule, ITimedModule
    {
        private readonly IXslModuleView _view;
        private readonly string _xslBodyKey;
        /// <summary>
        /// Null when there is no key, no parameter text or a load error; the page body is then
        /// null.
        /// </summary>
        private XslCompiledTransform _xslBody;
        private readonly HtmlHeadBuilder _headBuilder;
        private readonly XmlProvider _xmlProvider;
        /// <summary>
        /// The document last given to the page; GetXmlData returns this rather than asking the
        /// provider again.
        /// </summary>
        private XmlDocument _lastXmlData;
        private bool _initDone;
        private readonly JavascriptApi _js;
        private readonly ILoggerService _logger;
        private readonly ILoggerService _prefixedLog;
        private ExitReasonEnum _exitReason;
        /// <summary>
        /// A button click clears this flag, and it is set again after an exit completes or when the
        /// page calls ResetModuleExit, so clicks made while an exit is pending are ignored.
        /// </summary>
        private bool _exitAllowed = true;

        public delegate XmlDocument XmlProvider();

        public XslModule(IXslModuleView view, XmlProvider xmlProvider, string xslBodyKey, string headResourcesKey, ILoggerService logger)
            : base(view)
        {
            _view = view;
            _view.bFwd.Click += bFwd_Click;
            _view.bCancel.Click += bCancel_Click;
            _view.bBack.Click += bBack_Click;
            _xmlProvider = xmlProvider;
            _xslBodyKey = xslBodyKey;
            _headBuilder = new HtmlHeadBuilder(headResourcesKey);
            _js = new JavascriptApi(_view.wbBrowser, "XslModule");
            _logger = logger;
            _prefixedLog = new PrefixLoggerDecorator("#24274 : ", logger);
            // Exiter gets the two-argument ExitModule overload, so a page exit carries its job
            // infos. GetXmlData gets GetLastXmlData, so the page reads back the document it was
            // built from.
            _js.RegisterCallHandler(
                new Exiter(ExitModule), 
                new GetXmlData(GetLastXmlData));

            // If the startup script cannot be read, an empty script is registered and the failure
            // is only logged.
            _js.RegisterStartupScript(GetResource("xsl_module.js"));
            _js.RegisterCallHandler("RefreshData", RefreshData);
            _js.RegisterCallHandler("GetStateBeforeRefresh", GetStateBeforeRefresh);
            _js.RegisterCallHandler("ResetModuleExit", ResetModuleExit);
        }

        public string Title
        {
            get { return _view.Title; }
            set { _view.Title = value; }
        }

        /// <summary>
        /// Looks up the embedded resource under a fixed namespace prefix plus the file name. Any
        /// failure, including a missing resource, returns an empty string and logs the available
        /// resource names.
        /// </summary>
        private static string GetResource(string xslmodulejs)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            string path = "CompactProjects.CrossPlatformModule.Modules.XslModuleInternal." + xslmodulejs;
            try
            {
                using (Stream stream = asm.GetManifestResourceStream(path))
                using (var reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            }
            catch (Exception err)
            {
                var res = string.Empty;
                try
                {
                    res = string.Join(", ", asm.GetManifestResourceNames());
                }
                catch { }

                Logger.Error("Error while getting resource " + path + " among " + res + " : " + err);
                return string.Empty;
            }
        }

        /// <summary>
        /// Copies the job infos received with the last page-driven exit. _jobInfos is only set by
        /// that exit, so it is still null if no such exit has happened.
        /// </summary>
        public void SaveJobInfos(JobBase jobDone)
        {
            foreach (JobInfo jobInfo in _jobInfos)
            {
                jobDone.AddJobInfo(jobInfo.Key, jobInfo.Value, jobInfo.Date);
            }
        }

        /// <summary>
        /// Back does not exit here: it only notifies the page with false, and the exit happens when
        /// the page calls the Exiter handler.
        /// </summary>
        private void bBack_Click(object sender, EventArgs e)
        {
            ServiceLocator.DuplicateJobDoneLogger.Log("XslModule - backClick");
            if (_exitAllowed)
            {
                _exitAllowed = false;
                SoundManager.PlaySound(SoundManager.Sound.OK);
                NotifyExit(ExitReasonEnum.BACK);
            }
            else
                Logger.Debug("[#15681] exit not allowed (BACK)");
        }

        /// <summary>
        /// Cancel exits at once without the page, so no job infos are collected and _jobInfos keeps
        /// its previous value.
        /// </summary>
        private void bCancel_Click(object sender, EventArgs e)
        {
            ServiceLocator.DuplicateJobDoneLogger.Log("XslModule - cancelClick");
            if (_exitAllowed)
            {
                _exitAllowed = false;
                SoundManager.PlaySound(SoundManager.Sound.OK);
                ExitModule(ExitReasonEnum.CANCEL);
            }
            else
                Logger.Debug("[#15681] exit not allowed (CANCEL)");
        }

        private void bFwd_Click(object sender, EventArgs e)
        {
            _prefixedLog.Debug("Fwd click");
            ServiceLocator.DuplicateJobDoneLogger.Log("XslModule - fwdClick");
            if (_exitAllowed)
            {
                _exitAllowed = false;
                SoundManager.PlaySound(SoundManager.Sound.OK);
                _prefixedLog.Debug("notify exit FWD");
                NotifyExit(ExitReasonEnum.FWD);
                _prefixedLog.Debug("exit FWD notified");
            }
            else
            {
                _prefixedLog.Debug("fwd exit not allowed");
                Logger.Debug("[#15681] exit not allowed (FWD");
            }
        }

        private void NotifyExit(ExitReasonEnum r)
        {
            // The single argument is the JSON boolean forward flag, true only for FWD, so BACK
            // sends false.
            _view.wbBrowser.CallJavascript("__welrodexClientCodeNotifyExit", JSONObject.Stringify(r == ExitReasonEnum.FWD));
        }

        public ExitReasonEnum ExitReason { get { return _exitReason; } }
        private List<JobInfo> _jobInfos;

        /// <summary>
        /// Entry point for the page's Exiter call. BACK clears _initDone, so coming back to the
        /// module rebuilds the page with fresh data.
        /// </summary>
        private void ExitModule(ExitReasonEnum reason, List<JobInfo> jobinfos)
        {
            _prefixedLog.Debug("exit module with reason {0} and {1} job infos", reason, jobinfos?.Count);
            _jobInfos = jobinfos;
            if (reason == ExitReasonEnum.BACK)           
                Reset();

            ExitModule(reason);
        }

        private void ExitModule(ExitReasonEnum reason)
        {
            // ExitReason is set before the exit callback runs, so the handler can read why the
            // module is leaving; _exitAllowed is restored only after the callback returns.
            _exitReason = reason;
            _prefixedLog.Debug("exiting module with reason {0}", reason);
            ExitModule();
            _exitAllowed = true;
        }

        protected override void InitModule(bool isBack)
        {
            base.InitModule(isBack);
            try
            {
                // The document is built only once until Reset. Errors are logged here and are not
                // passed up to Init.
                if (!_initDone)
                {
                    SetWebViewDocument();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("InitModule error: " + ex);
            }

        }

        /// <summary>
        /// _initDone is set before the transform, so a failure in the XSL is not retried on the
        /// next InitModule unless Reset is called. A failure in the provider or the head builder
        /// hides the waiting screen and leaves the document to be built again.
        /// </summary>
        private void SetWebViewDocument()
        {
            // The waiting screen shown here is hidden by the script added below once the page is
            // ready, or by the catch block when building fails.
            ServiceLocator.InvokableForm.ShowWaiting("XslModule_init_webview");
            _initDone = true;
            try
            {
                XmlDocument xmlDoc = _xmlProvider();
                _lastXmlData = xmlDoc;
                string bodyText;
                string headText = _headBuilder.GetHeadFragment();

                // ApplyXsl returns null when no stylesheet is loaded or the transform fails.
                bodyText = ApplyXsl(_xslBody, xmlDoc);

                headText += JavascriptApi.GetScriptTag("$(function(){welrodex.ClientCode.SetWaitingScreen(false,'XslModule_init_webview');});");
                // Defines the page function that NotifyRefresh calls to hand a refresh request to
                // the page's client code.
                headText += JavascriptApi.GetScriptTag("function __welrodexXslModuleRefreshRequired(){welrodex.ClientCode.HandleRefreshRequest();}");
                _js.SetDocumentText(headText, bodyText);
            }
            catch
            {
                // The page's script that hides the waiting screen never loads.
                ServiceLocator.InvokableForm.HideWaiting("XslModule_init_webview");
                _initDone = false;
                throw;
            }
        }

        public override void Reset()
        {
            _initDone = false;
        }

        /// <summary>
        /// Transforms the whole document with no XSLT arguments and returns the output text. Errors
        /// are logged and give null instead of an exception.
        /// </summary>
        private string ApplyXsl(XslCompiledTransform xsl, XmlDocument doc)
        {
            try
            {
                if (xsl != null)
                {
                    using (var sw = new StringWriter())
                    {
                        XmlNodeReader reader = new XmlNodeReader(doc);
                        xsl.Transform(reader, null, sw);
                        return sw.ToString();
                    }
                }
                return null;
            }
            catch (Exception err)
            {
                Logger.Error("ApplyXsl error: " + err);
                return null;
            }
        }

        private XmlDocument GetLastXmlData()
        {
            return _lastXmlData;
        }

        /// <summary>
        /// Does nothing until the document has been built, because the function it calls is defined
        /// only by that document's head.
        /// </summary>
        public void NotifyRefresh()
        {
            if (_initDone)
            {
                _js.Call("__welrodexXslModuleRefreshRequired", string.Empty);
            }
        }

        /// <summary>
        /// Keeps the page's state as a string for GetStateBeforeRefresh, then rebuilds the whole
        /// document, calling the XML provider again even if _initDone was already true.
        /// </summary>
        private void RefreshData(XmlObject argument, Action<IJSONConvertible> callback)
        {
            _stateBeforeRefresh = argument.AsString;
            SetWebViewDocument();
        }

        private IJSONConvertible ResetModuleExit(XmlObject arg)
        {
            _exitAllowed = true;
            return null;
        }

        /// <summary>
        /// Returns the saved state once and then clears it, so a second call returns a JSON string
        /// built from null.
        /// </summary>
        private IJSONConvertible GetStateBeforeRefresh(XmlObject arg)
        {
            JSONString result = new JSONString(_stateBeforeRefresh);
            _stateBeforeRefresh = null;
            return result;
        }
        private string _stateBeforeRefresh;

        /// <summary>
        /// Reloads the stylesheet on every call; the refresh flag is not used.
        /// </summary>
        public void GetParameters(bool refresh)
        {
            GetXsl(_xslBodyKey, out _xslBody);
        }

        /// <summary>
        /// dest is assigned on every path. It is set to null when the key or parameter text is
        /// empty, or when loading fails; in that case the wrapping ApplicationException is caught
        /// by the outer block and only logged.
        /// </summary>
        private void GetXsl(string key, out XslCompiledTransform dest)
        {
            try
            {
                if (!string.IsNullOrEmpty(key))
                {
                    string xsl = ServiceLocator.Parameters.GetLongParameterString(key);
                    if (!string.IsNullOrEmpty(xsl))
                    {
                        try
                        {
                            dest = new XslCompiledTransform();
                            using (var reader = new StringReader(xsl))
                            using (XmlReader xmlRead = XmlReader.Create(reader))
                            {
                                dest.Load(xmlRead);
                            }
                        }
                        catch (Exception err)
                        {
                            throw new ApplicationException("error while loading xsl content : '" + xsl + "'", err);
                        }
                    }
                    else
                    {
                        dest = null;
                    }
                }
                else
                {
                    dest = null;
                }
            }
            catch (Exception err)
            {
                dest = null;
                Logger.Error("GetXsl error for key '" + key + "' : " + err);
            }
        }

        public void SetTime(string elapsed, string time)
        {
            _view.Timer = elapsed;
            _view.Time = time;
        }

        /// <summary>
        /// Adds more page-callable handlers to the same JavascriptApi that holds the built-in ones.
        /// </summary>
        public void ExtendApi(params AbstractClientCodeHandler[] handlers)
        {
            _js.RegisterCallHandler(handlers);
        }

        public enum ExitReasonEnum
        {
            FWD,
            CANCEL,
            BACK
        }
    }
}
