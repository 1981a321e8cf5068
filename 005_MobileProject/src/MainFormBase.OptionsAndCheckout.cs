/*
 * Handles camera callbacks and picture uploads, a code-protected debug panel that streams recent
 * log lines into a web view, language selection shared by several combo boxes, an APN list read
 * from embedded XML, and the checkout and restart sequence. Checkout first checks whether messages
 * in chosen categories are still queued. If they are, a polling timer retries until they are gone
 * or ten minutes have passed, then DoCheckOut sends a checkout acknowledgement and Restart hands
 * the reboot to a background thread. Language state lives in CultureName, _languageCombos and the
 * _languageChanging guard, and checkout waiting uses _trCheckoutCheck and
 * _checkoutTimerStartTickCount.
 */
using ServiceLocation;
using ServiceLocation.Services;
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using CompactConnectionManager;
using CompactDataTransfer;
using CompactFormManager;
using CompactGPSManager;
using CompactInternetManager;
using CompactJobManager;
using CompactLogManager;
using CompactModuleManager;
using CompactRebootManager;
using CompactSynchroManagerClient;
using CompactThreadHandler;
using CompactTranslationManager;
using CompactUpdateManager;
using CompactUtilities;
using CrossPlatformModule.Utils.JsApi;
using JobLibFramework;
using CompactMessenger;
using XPFCore.Media;

namespace MobileProject
{
	public partial class MainFormBase : InvokableForm, IUpdatable, IConnectable, ISynchronizable, 
	    ILoggable, IGeofencingable, IJob, IMessengerable<JavascriptApi>, IModulable
	{
        #region MainForm

        private void MainForm_PictureSavedNotifier(FileInfo fi) 
		{
			// Packs the file into an object array so it matches the single-object signature of
			// PictureSavedNotifier.
			PictureSavedNotifier(new object[]{fi});
            Logger.Out();
        }
		private void PictureSavedNotifier(object o)
		{
            Logger.In();
			FileInfo fi = (FileInfo)((object[])o)[0];
			// Reads the whole saved file into memory and wraps it with its path before handing it
			// to PictureSaved.
			XPFImageFile pictureJpgFile = new XPFImageFile(fi.FullName, FileHelper.GetBytes(fi.FullName));
			PictureSaved(pictureJpgFile);
		}
		
		private void MainForm_PictureFailedNotifier(Exception ex) 
		{
			Logger.Error("MainForm_PictureFailedNotifier : " + ex);
			ShowConfirmMsg("ERROR\r\n" + ex.Message);
			PlaySound(SoundManager.Sound.SUCCESS);
		}
		
		private void MainForm_PictureTakenNotifier(Control callerControl, FileInfo fi) 
		{
			// The caller control and file travel together in one array, unpacked in the same order
			// (control, then file) by PictureTakenNotifier.
			PictureTakenNotifier(new object[]{callerControl, fi});
            Logger.Out();
        }
		private void PictureTakenNotifier(object o)
		{
            Logger.In();
			object[] oo = (object[])o;
			Control callerControl = (Control)oo[0];
			FileInfo fi = (FileInfo)oo[1];
			PictureTaken(callerControl, fi);
		}

	    protected void SendPictureMsg(byte[] pictureBytes)
	    {
            Logger.In();
            // Stamps the picture with the current time from TimeZoneHelper and delegates to the
            // timestamped overload.
            SendPictureMsg(pictureBytes, TimeZoneHelper.TimeZoneHelper.DateTimeNow());
	    }

        protected void SendPictureMsg(byte[] pictureBytes, DateTime timestamp)
        {
            Logger.In();
            // Pictures may be sent only when the _picture flag is set or the checklist config
            // enables InfoWithPictures; otherwise the call throws instead of queuing anything.
            if (_picture || JobMgr.Config.CheckListConfig.InfoWithPictures)
            {
                object[] param = { pictureBytes, timestamp };
                // The message is queued under the "PictureMsg" category with bytes then timestamp,
                // so it goes out with the connection manager's next send.
                ConnectionMgr.GetConnectionMgr().QueueMessage(GetAckDataMsg("PictureMsg", param));
            }
            else
            {
                throw new ApplicationException("MobileProject - SendPictureMsg : your project was compiled with a NON-PICTURE framework!!!");
            }        
        }

        protected void SendPictureMsgV2(byte[] pictureBytes, DateTime timestamp, string filename)
        {
            if (_picture || JobMgr.Config.CheckListConfig.InfoWithPictures)
            {
                // Same rule as SendPictureMsg, but the payload adds the file name and uses the
                // "PictureMsg_V2" category.
                object[] param = { pictureBytes, timestamp, filename };
                ConnectionMgr.GetConnectionMgr().QueueMessage(GetAckDataMsg("PictureMsg_V2", param));
            }
            else
            {
                throw new ApplicationException("MobileProject - SendPictureMsg : your project was compiled with a NON-PICTURE framework!!!");
            }
        }

        #endregion

        #region debug panel

        private bool IsOnDebugScreen()
        {
            Logger.In();
            // True only while pnDebug is visible and either debug panel is current or a picture
            // capture is running.
            return pnDebug.Visible && (IsOnPanel(pnDebug) || IsOnPanel(pnDebugOther) || _pictureRunning);
        }
        public void ShowDebugPanelAuthorized()
        {
            Logger.In();
            Logger.Debug("ShowDebugPanel");
            // Hides the menu, shows the debug panel and enables trDebugLog so log lines start
            // streaming; HideDebugPanel undoes these three steps.
            _this.HideMenu();
            ShowPanel(pnDebug, _MODULE_LEFT, _MODULE_TOP);
            trDebugLog.Enabled = true;
            Logger.Out();
        }
        public void ShowDebugPanel()
        {
            Logger.In();
            PlaySound(SoundManager.Sound.SUCCESS);
            // The code check runs in the keyboard callback, so the panel opens only after the user
            // confirms and the typed text equals _DEBUG_CODE; a cancelled keyboard does nothing.
            ControlHelper.ShowKeyboard(KeyboardForm.KeyboardType.NUMERIC, "Enter Code", true, result =>
            {
                if (result == DialogResult.OK)
                {
                    if (KeyboardForm.GetTextString() == _DEBUG_CODE)
                    {
                        ShowDebugPanelAuthorized();
                    }
                    else
                    {
                        ShowConfirmMsg("Not authorized!");
                        PlaySound(SoundManager.Sound.SUCCESS);
                    }
                }
            });
            Logger.Out();
        }

        private void HideDebugPanel()
        {
            Logger.In();
            Logger.Debug("HideDebugPanel");
            this.HidePanel(pnDebug);
            _this.ShowMenu();
            trDebugLog.Enabled = false;
        }
        private void trDebugLog_Tick(object sender, EventArgs e)
        {
            // The timer is switched off before the work is scheduled and turned back on at the end
            // of DebugLogTick, so a slow tick cannot overlap the next one.
            trDebugLog.Enabled = false;
            ThreadHelper.TimerTick(DebugLogTick, "DebugLogTick");
        }
        private void DebugLogTick(object o)
        {
            Logger.In();
            // sb and newLines are fields reused on every tick, so both are reset first.
            sb.Remove(0, sb.Length);
            newLines = false;
            foreach (String line in Logger.GetLastLines())
            {
                newLines = true;
                // Each row is inserted at the front in three pieces, closing tag first, so the row
                // ends up whole; with lines a then b the buffer becomes the row for b followed by
                // the row for a, putting the last returned line first.
                sb.Insert(0, "</td></tr>");
                // Escapes backslashes first, then quotes and line breaks, so the text can sit
                // inside a double-quoted JavaScript string without the earlier escapes being
                // doubled.
                sb.Insert(0, line.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n"));
                sb.Insert(0, "<tr><td style='word-wrap: break-word;'>");
            }
            // JavaScript is injected only when at least one line was read, which avoids an empty
            // prepend.
            if (newLines)
            {
                sb.Insert(0, "$('#logtable').prepend(\"");
                sb.Append("\");");
                // jQuery's :gt index is zero-based, so rows after index MAX_ROWS are dropped and
                // MAX_ROWS + 1 rows remain; with MAX_ROWS = 100, 101 rows stay.
                sb.Append("$('#logtable tr:gt(" + MAX_ROWS + ")').remove();");
                wbLog.InjectJavaScript(sb.ToString());
            }
            trDebugLog.Enabled = true;
        }

        private void bBack_Click(object sender, EventArgs e)
        {
            PlaySound(SoundManager.Sound.SUCCESS);
            HideDebugPanel();
        }
        private void bDebugPoll_Click(object sender, EventArgs e)
        {
            PlaySound(SoundManager.Sound.SUCCESS);
            Logger.Debug("bDebugPoll_Click");
            // Pushes queued messages to the server right away instead of waiting for the next
            // poll.
            ConnectionMgr.GetConnectionMgr().SendMessageNow();
        }
        private void bLog_Click(object sender, EventArgs e)
        {
            PlaySound(SoundManager.Sound.SUCCESS);
            trDebugLog.Enabled = !trDebugLog.Enabled;
        }
        private void bSendLog_Click(object sender, EventArgs e)
        {
            PlaySound(SoundManager.Sound.SUCCESS);
            Logger.Debug("bSendLog_Click");
            SendLog();
        } 
        private void bSynchro_Click(object sender, EventArgs e)
        {
            PlaySound(SoundManager.Sound.SUCCESS);
            Logger.Debug("bSynchro_Click");
            ConnectionMgr.GetConnectionMgr().ForceSynchronize(true);
        }

        private void bOther_Click(object sender, EventArgs e)
        {
            PlaySound(SoundManager.Sound.SUCCESS);
            ShowPanel(pnDebugOther, _MODULE_LEFT, _MODULE_TOP);
        }

        private void bBackOther_Click(object sender, EventArgs e)
        {
            PlaySound(SoundManager.Sound.SUCCESS);
            this.HidePanel(pnDebugOther);
        }
        private void bSyncAll_Click(object sender, EventArgs e)
        {
            PlaySound(SoundManager.Sound.SUCCESS);
            Logger.Debug("bSyncAll_Click");
            // Synchro state is reset before the forced synchronisation, so the sync that follows
            // starts from that reset state.
            ResetSynchro();
            ConnectionMgr.GetConnectionMgr().ForceSynchronize(true);
        }
        #endregion

        #region language
        private void InitCulture(string cultureName)
        {
            Logger.In();
            CultureName = cultureName;
            // An unknown culture falls back to the translation manager's default code before the
            // combos are filled and the culture is applied.
            if (!_languageList.Contains(cultureName))
            {
                CultureName = _translationMgr.DefaultCode;
            }
            InitCulture();
            SetCulture(CultureName);
            Logger.Out();
        }
        private void InitCulture()
        {
            Logger.In();
            Logger.Debug("InitCulture : " + CultureName);
            // Adds the main form's language combo so it is filled now and updated by later
            // language changes.
            _languageCombos.Add(_this.GetComboBoxLanguage());

            foreach (ComboBox item in _languageCombos)
            {
                FillInLanguageList(item);
            }
        }

        public ComboBox GetNewComboLanguages()
        {
            Logger.In();
            ComboBox cbL = new ComboBox();

            FillInLanguageList(cbL);
            cbL.SelectedIndexChanged += (sender, e) =>
            {
                Logger.Debug("cbL_SelectedIndexChanged : " + cbL.SelectedIndex);
                LanguageChanged(cbL, cbL.SelectedIndex);
            };

            // Registering the new combo in _languageCombos lets LanguageChanged keep its selection
            // in step with every other language combo.
            _languageCombos.Add(cbL);
            return cbL;
        }

        public void FillInLanguageList(ComboBox cbLanguage)
        {
            Logger.In();
            cbLanguage.Items.Clear();
            foreach (Language item in _languageList)
            {
                cbLanguage.Items.Add(item.Description);
            }
            // Selects the entry for the current culture after the items are rebuilt, so the combo
            // shows the active language.
            cbLanguage.SelectedIndex = IndexOfCurrentCultureNameInList();
            Logger.Out();
        }
        protected int IndexOfCurrentCultureNameInList()
        {
            Logger.In();
            int index = _languageList.IndexOf(CultureName);
            // Falls back to the first entry when CultureName is not in the list; for example, if
            // "fr" is at position 2 the result is 2, and an unlisted culture gives 0.
            return index == -1 ? 0 : index;
        }
        public void LanguageChanged(ComboBox cbLanguage, int selectedIndex)
        {
            Logger.In();
            // Setting SelectedIndex on each combo below fires their change handlers, which call
            // back into this method; the flag makes those nested calls return at once.
            if (!_languageChanging)
            {
                _languageChanging = true;

                // An index of -1 (no selection) changes nothing.
                if (selectedIndex != -1)
                {
                    if (selectedIndex < _languageList.Count)
                    {
                        Language language = _languageList[selectedIndex];
                        // The culture is applied, and the sound played, only when the chosen
                        // language differs from the current one, but all combos are still aligned.
                        if (CultureName != language.Code)
                        {
                            PlaySound(SoundManager.Sound.SUCCESS);
                            SetCulture(language.Code);
                        }
                        foreach (ComboBox item in _languageCombos)
                        {
                            item.SelectedIndex = selectedIndex;
                        }
                    }
                    else
                    {
                        Logger.Error("LanguageChanged : provided selectedIndex out of range");
                        // An out-of-range index clears this combo's selection and blanks
                        // CultureName instead of applying a language.
                        cbLanguage.SelectedIndex = -1;
                        CultureName = string.Empty;
                    }
                }
                // Cleared on every path that set it, so the next user change is handled.
                _languageChanging = false;
            }
        }

        private void SetCulture(string cultureName)
        {
            Logger.In();
            CultureName = cultureName;
            // Builds the CultureInfo from the code before translating; TranslateAll and
            // SetCultureDone run after CultureName is updated.
            _currentCulture = new System.Globalization.CultureInfo(cultureName);
            TranslateAll();
            SetCultureDone();
        }
        /// <summary>
        /// Hook run after every culture change; the base version only logs.
        /// </summary>
        protected virtual void SetCultureDone()
        {
            Logger.In();
            Logger.Out();
        }
        private void TranslateAll()
        {
            Logger.In();
            // Wait notification stays visible while the form and custom controls are retranslated.
            ShowNotifWait();
            TranslateForm();
            TranslateCustomControls();
            HideNotifWait();
            Logger.Out();
        }

        private void TranslateCustomControls()
        {
            Logger.In();
            FillAllListBox();
            _moduleMgr.TranslateMainSubmodules();
            // Job submodules and the job-done and problem screen labels are retranslated only when
            // the job manager is enabled, and the labels only if that screen is showing.
            if (_jobMgrEnabled)
            {
                _moduleMgr.TranslateJobSubmodules();
                if (_this.IsOnJobDoneScreen())
                {
                    Label jobDoneLabel = _this.GetLabelJobDone();
                    TranslateTitle(jobDoneLabel);
                }
                if (_this.IsOnProblemScreen())
                {
                    InitProblemLabel();
                }
            }
            Logger.Out();
        }

        protected string Translate(string key, string[] args)
        {
            Logger.In();
            // Uses the current CultureName, so results follow the latest SetCulture.
            return _translationMgr.Translate(CultureName, key, args);
        }

        private void TranslateForm()
        {
            Logger.In();
            _translationMgr.TranslateForm(this, CultureName);
            // Translates the form itself and then the extra controls collected by Utility, both
            // for the current culture.
            _translationMgr.TranslateForm(Utility.GetControlsForTranslation(), CultureName);
        }

        #endregion

        #region APN

        private void ConfigureApn()
        {
            Logger.In();

            try
            {
                XmlDocument doc = new XmlDocument();
                // Reads the config from an embedded resource and builds one Apn per "apn" element
                // from its key, name, apn, user and pass attributes.
                doc.Load(Utility.GetEmbeddedResourceStream(_configFileName));
                XmlNodeList apns = doc.DocumentElement.GetElementsByTagName("apn");
                // If any element lacks one of the five attributes, reading it throws; the catch
                // logs the error and entries added before that element stay in _apnList.
                for (int i = 0; i != apns.Count; i++)
                {
                    string key = apns[i].Attributes.GetNamedItem("key").Value;
                    string name = apns[i].Attributes.GetNamedItem("name").Value;
                    string newApn = apns[i].Attributes.GetNamedItem("apn").Value;
                    string user = apns[i].Attributes.GetNamedItem("user").Value;
                    string pass = apns[i].Attributes.GetNamedItem("pass").Value;
                    _apnList.Add(new Apn(key, name, newApn, user, pass));
                }
            }
            catch (Exception e)
            {
                Logger.Error("ConfigureApn : " + e);
            }

            Logger.Out();
        }

        private void StoreApnInFile(Apn apn)
        {
            Logger.In();
            try
            {
                // FileMode.Create replaces any earlier file, so only the latest APN's key is kept.
                using (BinaryWriter writer = new BinaryWriter(File.Open(_APN_FILE, FileMode.Create, FileAccess.Write)))
                {
                    writer.Write(apn.Key);
                }
            }
            catch (Exception e)
            {
                Logger.Error("StoreApnInFile : " + e);
            }
            Logger.Out();
        }
        protected void FillInApnList(ComboBox cbApn)
        {
            Logger.In();
            cbApn.Items.Clear();
            foreach (Apn item in _apnList)
            {
                cbApn.Items.Add(item.Name);
            }
            // IndexOf returns -1 when CurrentApn is not in the list, which leaves the combo with
            // no selection.
            cbApn.SelectedIndex = IndexOfCurrentApnInList();
            Logger.Out();
        }
        protected int IndexOfCurrentApnInList()
        {
            Logger.In();
            return _apnList.IndexOf(CurrentApn);
        }
        protected void ApnChanged(int selectedIndex)
        {
            Logger.In();
        }
        #endregion

        #region reboot
        protected void RestartClick(object sender, EventArgs e)
        {
            Logger.In();
        }
        #endregion

        #region Checkout
        protected void CheckOut(string rebootMsg)
        {
            Logger.In();
            // A user-started checkout always goes through with CheckOutType.USER.
            CheckOut(CheckOutType.USER, rebootMsg);
            Logger.Out();
        }

        private void CheckOut(CheckOutType checkOutType, string rebootMsg)
        {
            Logger.In();
            // Checks out at once when nothing required is still queued; otherwise the device is
            // locked and a timer waits for the queue to drain.
            if (CheckoutAllowed())
            {
                DoCheckOut(checkOutType, rebootMsg);
            }
            else
            {
                // The timer is created with the checkout type and message, queued messages are
                // pushed now, then timing starts and the final lock screen and wait notification
                // are shown.
                InitCheckoutTimer(checkOutType, rebootMsg);
                ConnectionMgr.GetConnectionMgr().SendMessageNow();
                StartCheckoutTimer();
                ShowPanelCannotWork("PDAWillClose", LockScreenType.FINAL);
                ShowNotifWait();
            }
            Logger.Out();
        }

        private bool CheckoutAllowed()
        {
            Logger.In();
            bool checkoutAllowed = true;
            string[] categories = GetCategoriesToBeSentBeforeCheckout();
            // With no categories to wait for, checkout is allowed without asking the connection
            // manager.
            if (categories.Length > 0)
            {
                checkoutAllowed = !ConnectionMgr.GetConnectionMgr().RemainMessages(categories);
            }
            if (checkoutAllowed)
            {
                Logger.Debug("Checkout allowed");
            }
            return checkoutAllowed;
        }

        /// <summary>
        /// Override to name message categories that must be sent before checkout; the base returns
        /// an empty array, so checkout never waits.
        /// </summary>
        protected virtual string[] GetCategoriesToBeSentBeforeCheckout()
        {
            return new string[0];
        }

        private void DoCheckOut(CheckOutType checkOutType, string rebootMsg)
        {
            Logger.In();
            bool automaticCheckOut = false;
            // Night and low-battery checkouts count as automatic; they skip the on-screen notice
            // and restart through the delayed overload.
            if (checkOutType == CheckOutType.NIGHT ||
                checkOutType == CheckOutType.LOW_BATTERY)
            {
                automaticCheckOut = true;
            }
            if (!automaticCheckOut)
            {
                ShowNotif("PDAWillClose");
            }
            // Runs the BeforeCheckOut hook through the sync-event mechanism before the checkout
            // message is built.
            ManageSyncEvent(BeforeCheckOut, "BeforeCheckOut");
            object[] param = { automaticCheckOut, TimeZoneHelper.TimeZoneHelper.DateTimeNow() };
            // The acknowledgement carries the automatic flag and the current time under the
            // checkout category.
            DataMessage ackMessage = GetAckDataMsg(_checkoutCategoryName, param);
            // Sent immediately when the server is connected; otherwise queued for a later send.
            if (ConnectionMgr.GetConnectionMgr().ServerConnected)
            {
                ConnectionMgr.GetConnectionMgr().SendMessageNow(ackMessage);
            }
            else
            {
                ConnectionMgr.GetConnectionMgr().QueueMessage(ackMessage);
            }
            if (automaticCheckOut)
            {
                Restart("Auto Check Out : " + rebootMsg, _defaultNumberCharactersToDisplay);
            }
            else
            {
                Restart("Check Out : " + rebootMsg);
            }
            Logger.Out();
        }

        private void BeforeCheckOut(object param)
        {
            Logger.In();
            BeforeCheckOut();
        }

        /// <summary>
        /// Override to run work before checkout; the base only logs.
        /// </summary>
        protected virtual void BeforeCheckOut()
        {
            Logger.In();
        }

        private void trCheckout_Elapsed(object state)
        {
            // Environment.TickCount is in milliseconds, so 600000 gives up waiting after ten
            // minutes since StartCheckoutTimer and checks out anyway.
            bool timeout = Environment.TickCount - _checkoutTimerStartTickCount > 600000;
            if (timeout || CheckoutAllowed())
            {
                if (timeout)
                {
                    Logger.Debug("Checkout wait timeout");
                }
                // Stopped before DoCheckOut so the polling timer cannot trigger a second checkout.
                this.StopCheckoutTimer();
                // The state is the array built in InitCheckoutTimer: checkout type first, reboot
                // message second.
                object[] sender = (object[])state;
                DoCheckOut((CheckOutType)sender[0], (string)sender[1]);
            }
        }

        private void InitCheckoutTimer(CheckOutType checkOutType, string rebootMsg)
        {
            Logger.In();
            // The timer gets the checkout arguments as state and 1000 as its interval argument,
            // and calls trCheckout_Elapsed until stopped.
            _trCheckoutCheck = ThreadHelper.CreateTimer(trCheckout_Elapsed, new
                object[] { checkOutType, rebootMsg }, 1000, "trCheckout_Elapsed");
            Logger.Out();
        }

        private void StartCheckoutTimer()
        {
            Logger.In();
            _trCheckoutCheck.StartDelayed();
            // The start tick is recorded here and read by trCheckout_Elapsed for the timeout.
            _checkoutTimerStartTickCount = Environment.TickCount;
            Logger.Debug("Checkout timer started");
            Logger.Out();
        }

        private void StopCheckoutTimer()
        {
            Logger.In();
            // The null check lets this be called when no checkout timer was ever created.
            if (_trCheckoutCheck != null)
            {
                _trCheckoutCheck.Stop();
                Logger.Debug("Checkout timer stopped");
            }
        }
        #endregion

        #region Restart

        protected void Restart(string rebootMsg)
        {
            Logger.In();
            // A zero delay selects the immediate path in RestartThread.
            Restart(rebootMsg, 0);
            Logger.Out();
        }

        protected void Restart(string rebootMsg, int delayInSeconds)
        {
            Logger.In();
            Logger.Debug("Restart");
            // Only an immediate restart shows the closing notification here; a delayed reboot
            // passes its own label to the reboot manager.
            if (delayInSeconds == 0)
            {
                ShowNotif("PDAWillClose");
            }
            // The reboot runs on a separate thread so the UI thread is not blocked; its arguments
            // are the message and then the delay.
            ThreadHelper.StartThread(RestartThread, new object[] { rebootMsg, delayInSeconds }, "MFB - RestartThread");
            Logger.Out();
        }

        private void RestartThread(object param)
        {
            Logger.In();
            object[] oo = (object[])param;
            string rebootMsg = (string)oo[0];
            int delayInSeconds = (int)oo[1];
            string reason = "Restart : " + rebootMsg;
            // Zero delay only notifies the reboot manager with the reason; any other delay asks it
            // to reboot after that many seconds, passing the translated "Now" text.
            if (delayInSeconds == 0)
            {
                RebootMgr.GetRebootMgr().RebootNotify(reason);
            }
            else
            {
                RebootMgr.GetRebootMgr().Reboot(reason, reason, delayInSeconds, Translate("Now"));
            }
        }
        #endregion

    }
}
