/*
 * Runs the main form's messenger and synchronization duties: local messages are stored through
 * _dbMobile, shown through _messenger in the _wbMessengerJsApi browser, and new or read messages
 * are queued to the server through ConnectionMgr under the active messenger's synchro name. Reply
 * mode, driven by _replyMsgId and ReplyMode, decides whether the full message list or only a
 * linked thread is shown and queried. Synchro helpers enable, disable or reset named
 * synchronizations, and they act only when _synchronize is set. Clock-sync handlers shift the
 * stored timestamps by a tick delta and can release a startup that is waiting on the clock. A
 * pending file move is written to flash, then read back and deleted by the static check.
 */
using System;
using System.IO;
using System.Web;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Collections;
using OpenNETCF.Windows.Forms;
using Xamarin.Forms;

using CompactUtilities;
using CompactConnectionManager;
using CompactGPSManager;
using CompactJobManager;
using CompactSynchroManagerClient;
using CompactPositionManager;
using CompactListManager;
using CompactLogManager;
using CompactFormManager;
using CompactZipper;
using CompactUpdateManager;
using CompactModuleManager;
using CompactTranslationManager;
using LicenseManager;
using CompactMessenger;

using XPFCore;
using CrossPlatformModule.Utils.JsApi;


namespace MobileProject
{
    public partial class MainFormBase : CompactFormManager.InvokableForm, IUpdatable, IConnectable, ISynchronizable, ILoggable, IGeofencingable, IJob, IMessengerable<JavascriptApi>, IModulable, ModuleBase.IUser, IInvokableForm, IInvokable, ITranslatable, ISignatureDetailsUser, ServiceLocation.Services.IMobileListManager, ServiceLocation.Services.IParametersProvider, ServiceLocation.Services.ICurrentJobProvider, ServiceLocation.Services.INavigationProvider, ServiceLocation.Services.ISynchroContainer, ServiceLocation.Services.IPhoneManager, ServiceLocation.Services.IUrlOpener, LicenseManager.IMainForm
    {
        private void SetFileToMove(string parameters)
        {
            Logger.In("SetFileToMove");
            try
            {
                // Uses a fixed file in the flash directory, so only one pending move request can
                // exist at a time; the false argument overwrites any earlier request instead of
                // appending.
                string filename = _FLASH_DIR + "\\fileToMove.txt";
                using (StreamWriter sw = new StreamWriter(filename, false))
                {
                    sw.WriteLine(parameters);
                }
                Logger.Debug("SetFileToMove() : file '" + filename + "' was written");
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as an ApplicationException carrying the parameters and
                // the inner exception text, and the Out log entry is then skipped.
                throw new ApplicationException("SetFileToMove('" + parameters + "') ERROR : " + ex.ToString());
            }
            Logger.Out("SetFileToMove");
        }

        /// <summary>
        /// Static, so it can run without a form instance. Only the first line of the file is read
        /// and passed as is to StaticMoveFile, matching the single WriteLine in SetFileToMove.
        /// </summary>
        public static void CheckFileToMove(string flashDir)
        {
            Logger.In("CheckFileToMove");
            string flashFileToMoveFilename = flashDir + "\\fileToMove.txt";
            try
            {
                if (File.Exists(flashFileToMoveFilename))
                {
                    using (StreamReader sr = new StreamReader(flashFileToMoveFilename))
                    {
                        string filenames = sr.ReadLine();
                        StaticMoveFile(filenames);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failed move never stops the caller.
                Logger.Error("CheckFileToMove() ERROR : " + ex.ToString());
            }
            finally
            {
                // The finally block deletes the request file even when the move failed, so a
                // failing move is not retried on the next check. File.Delete does not throw when
                // the file is absent.
                try
                {
                    File.Delete(flashFileToMoveFilename);
                }
                catch
                {
                    // nothing to do
                }
            }
        }

        // IUpdatable interface implementation ---------------------------------------
        public string GetMobileInfo()
        {
            Logger.In("GetMobileInfo");
            // Example: with version V, framework F, info I, IP A and port P the result is
            // "M:V_FWK_F_I_Server:Ip:A_Port:P".
            return "M:" + MobileVersion + "_FWK_" + MobileFwk + "_" + VersionInfo + "_Server:Ip:" + _serverIp + "_Port:" + _port;
        }

        public string GetDeviceSerial()
        {
            Logger.In("GetDeviceSerial");
            // The device serial comes from the form's Code value.
            return Code;
        }

        public void WatchDogRebootFound(DateTime date)
        {
            Logger.In("WatchDogRebootFound");
            // nothing to do by default
        }
        //----------------------------------------------------------------------------

        // IGeofencingable interface implementation ----------------------------------
        public PositionMgr.PositionState GetCurrentPositionState()
        {
            return _currentPositionState;
        }
        //----------------------------------------------------------------------------

        // ISynchronizable interface implementation ---------------------------------------
        protected void EnableSynchro(string synchroName)
        {
            Logger.In("EnableSynchro");
            // The connection manager is notified only when synchronization is globally on and the
            // status list reports that enabling the name succeeded.
            if (_synchronize && _synchroStatusList.EnableSynchro(synchroName))
            {
                ConnectionMgr.GetConnectionMgr().SynchronizationEnabled(synchroName);
            }
        }

        protected void DisableSynchro(string synchroName, SynchroClientStatusList synchroStatusList)
        {
            Logger.In("DisableSynchro");

            // The name is always disabled in the _synchroStatusList field, while the list passed
            // in is the one given to ClearData. The connection manager hears of the change only
            // when ClearData returns true.
            if (_synchronize)
            {
                _synchroStatusList.DisableSynchro(synchroName);
                if (_synchroMgr.ClearData(synchroName, synchroStatusList))
                {
                    ConnectionMgr.GetConnectionMgr().SynchronizationDisabled(synchroName);
                }
            }

            Logger.Out("DisableSynchro");
        }

        protected void DisableSynchro(string synchroName)
        {
            Logger.In("DisableSynchro");
            DisableSynchro(synchroName, _synchroStatusList);
        }

        protected void ResetSynchro(SynchroClientStatusList synchroStatusList)
        {
            Logger.In("ResetSynchro");
            // Clears the data of every synchro in the given list, then marks the database synchro
            // messages to be synchronized again; nothing happens when _synchronize is off.
            if (_synchronize && _synchroMgr.ClearData(synchroStatusList))
            {
                ConnectionMgr.GetConnectionMgr().SetDbSynchroMsgToToSync();
            }
        }

        protected void ResetSynchro(string synchroName, SynchroClientStatusList synchroStatusList)
        {
            Logger.In("ResetSynchro");
            // Same as the list-wide reset, but only data and queued messages for one synchro name
            // are cleared and re-marked.
            if (_synchronize && _synchroMgr.ClearData(synchroName, synchroStatusList))
            {
                ConnectionMgr.GetConnectionMgr().SetDbSynchroMsgToToSync(synchroName);
            }
        }

        public void ResetSynchro()
        {
            Logger.In("ResetSynchro");
            ResetSynchro(_synchroStatusList);
        }

        protected void ResetSynchro(string synchroName)
        {
            Logger.In("ResetSynchro");
            ResetSynchro(synchroName, _synchroStatusList);
            Logger.Out("ResetSynchro");
        }

        public bool SynchroIsEnabled(string synchroName)
        {
            Logger.In("SynchroIsEnabled");
            // An unknown synchro name counts as disabled.
            bool enabled = false;
            SynchroClientStatus status = _synchroStatusList.GetItem(synchroName);
            if (status != null)
            {
                enabled = status.Enabled;
            }
            return enabled;
        }
        //-----------------------------------------------------------------------------

        // Functions managing the synchronization (to enable/disable)
        protected void ManageSynchro(string syncName, bool enable)
        {
            Logger.In("ManageSynchro");
            // Acts only on a real change of state: enabling an enabled synchro or disabling a
            // disabled one does nothing, and a name absent from the list is ignored.
            SynchroClientStatus status = _synchroStatusList.GetItem(syncName);
            if (status != null)
            {
                if (!status.Enabled && enable)
                {
                    EnableSynchro(syncName);
                }
                else if (status.Enabled && !enable)
                {
                    DisableSynchro(syncName);
                }
            }
        }

        // Functions managing the clock synchronization and the move in time issue
        protected void InitWaitForClockSynch()
        {
            Logger.In("InitWaitForClockSynch");
            Logger.Out("InitWaitForClockSynch");
        }
        
        protected void ClockSynchNoUIEventBase(Int64 deltaTick)
        {
            Logger.In("ClockSynchNoUIEventBase");
            SpecificLogger.Debug(SpecificLogger.Type.Clock, "MainFormBase - ClockSynchNoUIEventBase");
            // adjust date
            DateTime saveDate = _startedDate;
            DateHelper.AdjustDate(ref _startedDate, deltaTick);
            SpecificLogger.Debug(SpecificLogger.Type.Clock, "StartedDate date (" + saveDate.ToString("dd/MM/yyyy HH:mm:ss") + ") updated to " + _startedDate.ToString("dd/MM/yyyy HH:mm:ss"));
            
            // CurrentDate is a property and cannot be passed by ref, so it is copied to a local,
            // adjusted, and assigned back.
            saveDate = this.CurrentDate;
            DateTime dtp = this.CurrentDate;
            DateHelper.AdjustDate(ref dtp, deltaTick);
            this.CurrentDate = dtp;
            SpecificLogger.Debug(SpecificLogger.Type.Clock, "CurrentDate date (" + saveDate.ToString("dd/MM/yyyy HH:mm:ss") + ") updated to " + CurrentDate.ToString("dd/MM/yyyy HH:mm:ss"));

            saveDate = _lastActionDate;
            DateHelper.AdjustDate(ref _lastActionDate, deltaTick);
            SpecificLogger.Debug(SpecificLogger.Type.Clock, "LastActionDate date (" + saveDate.ToString("dd/MM/yyyy HH:mm:ss") + ") updated to " + _lastActionDate.ToString("dd/MM/yyyy HH:mm:ss"));

            saveDate = _lastCheckRightsDate;
            DateHelper.AdjustDate(ref _lastCheckRightsDate, deltaTick);
            SpecificLogger.Debug(SpecificLogger.Type.Clock, "LastCheckRightsDate date (" + saveDate.ToString("dd/MM/yyyy HH:mm:ss") + ") updated to " + _lastCheckRightsDate.ToString("dd/MM/yyyy HH:mm:ss"));
            Logger.Out("ClockSynchNoUIEventBase");
        }

        protected void ClockSynchUIEventBase(bool customClockSynchEvent)
        {
            Logger.In("ClockSynchUIEventBase");
            // The custom handler runs only on request, and ManageSyncEvent runs it through a
            // MethodCallInvoker under the name "ClockSynchEvent".
            if (customClockSynchEvent)
            {
                SpecificLogger.Debug(SpecificLogger.Type.Clock, "MainFormBase - ClockSynchEventBase : launch custom ClockSynchEvent");
                ManageSyncEvent(new MethodCallInvoker(ClockSynchEvent), "ClockSynchEvent");
            }
            Logger.Out("ClockSynchUIEventBase");
        }

        private void ClockSynchEvent(object parameters)
        {
            Logger.In("ClockSynchEvent");
            // The derived-class hook runs before a waiting startup is released.
            CustomClockSynchEvent();
            // The flag is cleared before ApplicationStarted is called, so the startup runs at most
            // once even if several clock events arrive.
            if (_waitForClockSynch)
            {
                _waitForClockSynch = false;
                ApplicationStarted();
            }
            
            // After the event, the base form is told not to allow another panel.
            base.AllowOtherPanel(false);
        }

        /// <summary>
        /// Default hook does nothing; derived forms override it to react to a clock
        /// synchronization.
        /// </summary>
        protected virtual void CustomClockSynchEvent()
        {
            Logger.In("CustomClockSynchEvent");
            // to be overloaded in derived class
        }
        //-----------------------------------------------------------------------------

        // Manage the app window (hide and show) 
        private void ToolsShow()
        {
            // Showing, hiding and bringing the tools to the front only write log entries here.
            Logger.In("ToolsShow");
            Logger.Debug("ToolsShow");
            Logger.Out("ToolsShow");
        }

        private void ToolsHide()
        {
            Logger.In("ToolsHide");
            Logger.Debug("ToolsHide");
            Logger.Out("ToolsHide");
        }

        protected void ToolsBringToFront()
        {
            Logger.In("ToolsBringToFront");
            Logger.Debug("ToolsBringToFront");
        }
        //-----------------------------------------------------------------------------

        // Manage the language translation
        protected void SetTitle(string prefix, string titleToTranslate)
        {
            Logger.In("SetTitle");
            ((Xamarin.Forms.Button)bTitle).Text = prefix + Translate(titleToTranslate);
        }
        //-----------------------------------------------------------------------------

        //  Manage messenger -----------------------------------------------------------
        private void InitMessenger()
        {
            Logger.In("InitMessenger");
            // The messenger is bound to this form and the install directory; it must exist before
            // InitMessage, SendMessage or the document-completed handler use _messenger.
            _messenger = new Messenger<JavascriptApi>(this, _INSTALL_DIR);
        }
        
        public System.Globalization.CultureInfo GetCulture()
        {
            Logger.In("GetCulture");
            return _currentCulture;
        }

        //  Translation of a message key
        public override string Translate(string key)
        {
            // Without a translation manager, or when no translation is found for CultureName, the
            // key is returned in brackets, e.g. "titleMessenger" becomes "[titleMessenger]", so
            // missing texts stay visible on screen.
            if (_translationMgr == null)
            {
                return "[" + key + "]";
            }
            string result = _translationMgr.Translate(CultureName, key);
            if (string.IsNullOrEmpty(result))
            {
                return "[" + key + "]";
            }
            return result;
        }
        
        public void Navigate(string street, string num, string zipcode, string city, string country)
        {
            Logger.In("Navigate");
            // Builds one address string for the map. Example: street S, number N, empty zipcode,
            // city C and country K give "S+N+C,K". When number, zipcode and city are all empty,
            // the country is dropped and the result is just "S+".
            Navigate( street + "+" + num
            + (zipcode == "" ? "" : "," + zipcode)
            + (city == "" ? "" : "+" + city)
            + (country == "" || (num == "" && zipcode == "" && city == "") ? "" : "," + country));
        }

        public void Navigate(string address)
        {
            Logger.In("Navigate");
            // The intent is started on the main thread; BeginInvokeOnMainThread returns at once,
            // so the Out log entry can be written before the activity starts.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse("http://maps.google.com/maps?daddr=" + address));
                // NewTask is set because the activity is started outside the usual activity task
                // flow.
                intent.AddFlags(Android.Content.ActivityFlags.NewTask);
                StartActivity(intent);
            });
            Logger.Out("Navigate");
        }
        //-----------------------------------------------------------------------------

        // Manage the document text of a web browser
        public void SetDocumentText(JavascriptApi wb, string body, string head, string fullHtml)
        {
            Logger.In("SetDocumentText");
            try
            {
                // Only head and body are handed to the browser API; errors are logged with the
                // browser's name and not rethrown.
                wb.SetDocumentText(head, body);
            }
            catch (Exception ex)
            {
                Logger.Error("SetDocumentText('" + wb.Name + "') ERROR : " + ex.ToString());
            }
            Logger.Out("SetDocumentText");
        }
        //-----------------------------------------------------------------------------

        // Manage the messenger
        public string GetMessengerFilename()
        {
            Logger.In("GetMessengerFilename");
            return _DOCUMENT_TEXT_FILENAME;
        }

        public void SetReply(int replyMsgId)
        {
            Logger.In("SetReply");
            // The reply id is stored before InitMessage, which reads _replyMsgId to load the
            // linked thread when ReplyMode is on.
            _replyMsgId = replyMsgId;
            PlaySound(SoundManager.Sound.MessageType);
            InitMessage();
            Logger.Out("SetReply");
        }

        public void SetRead(int msgId)
        {
            Logger.In("SetRead");
            // If msgId is not in the list shown for the current mode, SetReadMessages throws and
            // the sound and refresh are skipped.
            SetReadMessages(msgId);
            PlaySound(SoundManager.Sound.MessageType);
            InitMessage();
            Logger.Out("SetRead");
        }
        
        public CompactListManager.MobileListElement GetPresavedMessageElt(Message msg)
        {
            Logger.In("GetPresavedMessageElt");
            MobileListElement presavedElt = null;
            // Messages sent from the device are looked up in _messageGroup by their mobile
            // presaved code, and server messages by their server presaved code.
            if (msg.FromDevice)
            {
                presavedElt = GetMobileListElt(_messageGroup, msg.GetPresavedMobileCode());
            }
            else
            {
                presavedElt = GetPresavedMessageMobileListElt(msg.GetPresavedServerCode()); 
            }
            return presavedElt;
        }

        public bool MessengerReplyModeEnable()
        {
            Logger.In("MessengerReplyModeEnable");
            return _messengerReplyEnabled;
        }

        public bool IsReplyMode()
        {
            Logger.In("IsReplyMode");
            return ReplyMode;
        }

        // functions managing the message tool = use of pnMessages and _wbMessengerJsApi Web Browser component ------
        protected void InitModuleMessages()
        {
            Logger.In("InitModuleMessages");
            Logger.Debug("InitModuleMessages");
            // Set the title of the screen
            SetTitle("TitleMessages");
            InitMessage();
            Logger.Out("InitModuleMessages");
        }

        protected void InitMessage()
        {
            Logger.In("InitMessage");
            ArrayList allMessages;
            // The back button is visible only in reply mode, where the view lists just the
            // messages linked to _replyMsgId.
            if (!ReplyMode)
            {
                pbMsgBack.Visible = false;
                allMessages = _dbMobile.GetAllMessage();
            }
            else
            {
                pbMsgBack.Visible = true;
                allMessages = _dbMobile.GetLinkedMessage(_replyMsgId);
            }
            _messenger.ShowMessages(allMessages, _messengerWindow);
        }

        private JavascriptApi _messengerWindow
        {
            get { return _wbMessengerJsApi; }
        }

        private void bMessageKeyb_Click(object sender, System.EventArgs e)
        {
            PlaySound(SoundManager.Sound.MessageType);
            // The keyboard closes asynchronously. The dialog result is not checked, so any
            // non-empty text is sent whatever button closed it.
            ControlHelper.ShowKeyboard(KeyboardForm.KeyboardType.Messenger, Translate("titleMessenger"), delegate (DialogResult result)
            {
                _currentMsgText = KeyboardForm.GetTextString();
                if (_currentMsgText != string.Empty)
                {
                    SendMessage();
                }
            });
        }

        private void bPresavedMsg_Click(object sender, System.EventArgs e)
        {
            Logger.Debug("bPresavedMsg_Click");
            PlaySound(SoundManager.Sound.MessageType);
            lbPresavedMsg.SelectedIndex = -1;
            ListBoxHelper.ScrollbarManagement(lbPresavedMsg, vsPresavedMsg, 0);
            // The selection is cleared and the list scrolled back to the top before the
            // presaved-message panel is shown at the module position.
            base.ShowPanel(pnPresavedMsg, _MODULE_LEFT, _MODULE_TOP);
        }

        private void pbMsgBack_Click(object sender, System.EventArgs e)
        {
            PlaySound(SoundManager.Sound.MessageType);
            // Leaving reply mode goes through ResetReply.
            ResetReply();
        }

        private void wbMessages_DocumentCompleted(object sender, CompactUtilities.WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                // The URL is decoded before the messenger parses it, and any error is logged so
                // the browser event never throws.
                _messenger.DocumentCompleted(_messengerWindow, HttpUtility.UrlDecode(e.Url.ToString()));
            }
            catch (Exception ex)
            {
                Logger.Error("wbMessages_DocumentCompleted : " + ex.ToString());
            }
            Logger.Out("wbMessages_DocumentCompleted");
        }

        protected Panel GetMessagePanel()
        {
            Logger.In("GetMessagePanel");
            return pnMessages;
        }

        protected void GoToMessageScreen()
        {
            Logger.In("GoToMessageScreen");
            // The call goes through _this with false as its argument.
            _this.GoToMessageScreen(false);
        }

        private void SendMessage()
        {
            Logger.In("SendMessage");
            // Rechecks the text and clears it afterwards, so the same text is not sent twice.
            if (_currentMsgText != string.Empty)
            {
                SendMessage(NewMsg(_currentMsgText));
                _currentMsgText = string.Empty;
            }
            Logger.Out("SendMessage");
        }

        private void SendMessage(Message msg)
        {
            Logger.In("SendMessage");
            // A null message, which NewMsg returns when the database insert fails, leads to
            // ResetReply. In reply mode the messenger view is not updated here; ResetReply is
            // called instead.
            if (msg != null)
            {
                if (!ReplyMode)
                    _messenger.SendMessage(msg, _messengerWindow);
                else
                    ResetReply();
            }
            else
                ResetReply();
            Logger.Out("SendMessage");
        }

        private Message NewMsg(MobileListElement messageElt)
        {
            Logger.In("NewMsg");
            // A presaved message travels as the presaved prefix followed by the element's Code,
            // not as its displayed text.
            return NewMsg(Message.GetPresavedMobilePrefix() + messageElt.Code);
        }

        private Message NewMsg(string message)
        {
            Logger.In("NewMsg");
            // The message is created as sent from the device, stamped with the time zone helper's
            // current time, and linked to _replyMsgId, which holds the reply id in reply mode.
            Message msg = new Message(true, message, TimeZoneHelper.TimeZoneHelper.DateTimeNow(), _replyMsgId);
            // AddMsg returns -1 on failure; then nothing is sent and null is returned.
            msg.Id = _dbMobile.AddMsg(msg);
            if (msg.Id != -1)
            {
                return SendNewMsg(msg);
            }
            return null;
        }

        private Message SendNewMsg(Message msg)
        {
            Logger.In("SendNewMsg");
            // The messenger whose check comes first is used when both are active. If neither is
            // active, the message stays in the local database only.
            if (IsTAndTMessengerActive())
            {
                // The change id is increased before the message is queued so the server sees a new
                // change for this synchro.
                _synchroStatusList.IncChangeId(_tAndTMessengerSyncName);
                // {"Type":"NewMsg_V2","Data":{"Data":["aujourd'hui trés beau temps!",{"__type":"DateTimeOffset:#System","DateTime":"2018-11-28T00:00:00","OffsetMilliseconds":3600000},3,-1]}}
                object[] msgData = new object[] { msg.Content, msg.SentTime, msg.Id, msg.ReplyId };
                ConnectionMgr.GetConnectionMgr().SendMessageInMax(GetDbSynchroDataMsg("NewMsg_V2", msgData, _tAndTMessengerSyncName), _messengerSendInMax);
            }
            else if (IsCustomMessengerActive())
            {
                _synchroStatusList.IncChangeId(_customMessengerSyncName);
                ConnectionMgr.GetConnectionMgr().SendMessageInMax(GetDbSynchroDataMsg("CustomNewMsg", GetCustomNewMsgData(msg), _customMessengerSyncName), _messengerSendInMax); // override function GetCustomNewMsgData to provide the message data
            }
            return msg;
        }

        /// <summary>
        /// Default throws; a derived form that activates the custom messenger must override it to
        /// supply the message data.
        /// </summary>
        protected virtual object[] GetCustomNewMsgData(Message msg)
        {
            throw new ApplicationException("Custom messenger not implemented");
        }

        private Message GetMessage(int msgId)
        {
            Logger.In("GetMessage");
            Message result = null;
            ArrayList allMessages;
            // The search covers only the list matching the current mode, so in reply mode a
            // message outside the linked thread is not found.
            if (!ReplyMode)
                allMessages = _dbMobile.GetAllMessage();
            else
                allMessages = _dbMobile.GetLinkedMessage(_replyMsgId);
            foreach (Message msg in allMessages)
            {
                if (msg.Id == msgId)
                {
                    result = msg;
                    break;
                }
            }
            return result;
        }

        private Message SetReadMessages(int msgId)
        {
            Logger.In("SetReadMessages");
            DateTime now = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
            Message msg = GetMessage(msgId);
            if (msg == null)
            {
                // A missing message becomes an explicit exception that names the id.
                throw new NullReferenceException("SetReadMessages(" + msgId + ") ERROR: GetMessage() returned null (not found).");
            }
            SetReadMessages(new ArrayList() { msg }, now);
            return msg;
        }

        private void SetReadMessages(ArrayList listOfMsg, DateTime readTime)
        {
            Logger.In("SetReadMessages");
            // sendData is sized for every message, but only messages newly marked read fill it
            // from the start; readData then copies just those idx entries. Example: 3 messages of
            // which 2 are newly read give idx 2 and a 2-element readData.
            object[] sendData = new object[listOfMsg.Count];
            ArrayList serverIds = new ArrayList();
            int idx = 0;
            foreach (Message msg in listOfMsg)
            {
                if (SetReadMessages(msg, readTime))
                {
                    // Each entry carries the local id, the server id and the read time just set.
                    sendData[idx++] = new object[] { msg.Id, msg.ServerId, msg.ReadTime };
                    serverIds.Add(msg.ServerId);
                }
            }
            // Nothing is sent when no message changed state, e.g. when all were already read or
            // came from the device.
            if (idx > 0)
            {
                object[] readData = new object[idx];
                for (int i = 0; i < idx; i++)
                {
                    readData[i] = sendData[i];
                }
                if (IsTAndTMessengerActive())
                {
                    _synchroStatusList.IncChangeId(_tAndTMessengerSyncName);
                    ConnectionMgr.GetConnectionMgr().SendMessageInMax(GetDbSynchroDataMsg("MsgRead_V2", readData, _tAndTMessengerSyncName), _messengerSendInMax);
                }
                else if (IsCustomMessengerActive())
                {
                    _synchroStatusList.IncChangeId(_customMessengerSyncName);
                    ConnectionMgr.GetConnectionMgr().SendMessageInMax(GetDbSynchroDataMsg("CustomMsgRead", readData, _customMessengerSyncName), _messengerSendInMax);
                    // Only the custom messenger also receives the server ids of the messages just
                    // read, through OnCustomMessengerSetReadMessages.
                    OnCustomMessengerSetReadMessages(serverIds);
                }
            }
            Logger.Out("SetReadMessages");
        }

        private bool SetReadMessages(Message msg, DateTime readTime)
        {
            Logger.In("SetReadMessages");
            bool sendToDevice = false;

            // Only unread messages that came from the server are marked: the read time is set and
            // saved, and true tells the caller to report it. Messages sent from the device are
            // never marked here.
            if (!msg.Read && !msg.FromDevice)
            {
                msg.ReadTime = readTime;
                _dbMobile.SetMsgReadTime(msg);
                sendToDevice = true;
            }

            return sendToDevice;
        }
        //-----------------------------------------------------------------------------

    }



}
