#region namespaces

//from .NET
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;

//from Ralvovo.ws framework
using CompactUtilities;
using CompactUpdateManager;
using CompactConnectionManager;
using CompactSynchroManagerClient;
using CompactJobManager;
using CompactLogManager;
using CompactFormManager;
using CompactGPSManager;
using CompactMessenger;
using CompactModuleManager;
using static CompactModuleManager.ModuleBase;
using CompactTranslationManager;
using CompactDataTransfer;
using JsonLib;
using CompactConfigFileManager;
using ServiceLocation.Services;

//from X compact framework
using OpenNETCF.Windows.Forms;

#endregion

#pragma warning disable 108, 114,109

//namespace mobile
namespace MobileProject
{
    //classe MainFormBase
    //	classe de base pour toute les applications mobiles :
    //		- Form principale
    public partial class MainFormBase : InvokableForm, IUpdatable, IConnectable, ISynchronizable, ILoggable, IGeofencingable, IJob, IMessengerable<CrossPlatformModule.Utils.JsApi.JavascriptApi>, IModulable, IUser, ISignatureDetailsUser, IMobileListManager,
                                IParametersProvider, ICurrentJobProvider, INavigationProvider, ISynchroContainer, IPhoneManager, IUrlOpener, LicenseManager.IMainForm
    {
        #region MessageReceivedNoUIEvent

        //Réception d'un message
        public bool MessageReceivedNoUIEvent(DataMessage m)
        {
            // Handles the data side of an incoming message (state, database, config files) and
            // returns whether it was handled. The UI-side MessageReceived later reads the flags
            // and the m.Context that this method sets. retVal starts false and is set to true only
            // by the branches that assign it, so several categories report false even when their
            // action ran.
            Logger.In();
            bool retVal = false;
            try
            {
                //quelle est la catégorie du message?
                switch (m.CategoryName)
                {
                    //cas du message "Authenticate_V2"
                    case "Authenticate_V2":
                        //récupérer le deviceId
                        int tmpDeviceId = (int)m.Content;
                        // A device id of -1 is treated as failed authentication. Any other value
                        // is stored as the current device id, and the device is marked
                        // authenticated.
                        if (tmpDeviceId != -1)
                        {
                            // The sync state is reset only when an id was already known and the
                            // new one differs. For example, DeviceId 12 receiving 15 triggers
                            // ResetSynchro. The first authentication, where DeviceId is -1, does
                            // not.
                            if ((DeviceId != -1) && (tmpDeviceId != DeviceId))
                            {
                                // reset BDD only for 'synchro_client_status'
                                Logger.Debug(DeviceId + " => " + tmpDeviceId + ") => ResetSynchro");
                                // _deviceChanged is read and cleared by the UI-side
                                // Authenticate_V2 branch, which shows the resynchronize message.
                                ResetSynchro();
                                _deviceChanged = true;
                            }
                            DeviceId = tmpDeviceId;
                            // This must be computed before Authenticated is assigned. It is true
                            // only on a false-to-true transition, so a repeated successful
                            // authentication does not call CheckAuthentication again.
                            _authenticationChanged = !Authenticated;
                            Authenticated = true;
                        }
                        else
                        {
                            // This mirrors the success branch: the flag becomes true only when the
                            // device was authenticated and now is not.
                            _authenticationChanged = Authenticated;
                            Authenticated = false;
                        }
                        // Authenticate_V2 reports true whether authentication succeeded or failed.
                        retVal = true;
                        break;

                    //cas du message "Reset"
                    case "Reset":
                        // Reset is only logged here and reported as handled.
                        Logger.Debug("Reboot WELRODEX");
                        retVal = true;
                        break;

                    //cas du message "SendLog"
                    case "SendLog":
                        Logger.Debug("SendLog WELRODEX");
                        // SendLog, EnableTrace and DisableTrace leave retVal false, so the caller
                        // receives false even though the action was performed.
                        SendLog();
                        break;

                    //cas du message "EnableTrace"
                    case "EnableTrace":
                        Logger.Debug("EnableTrace WELRODEX");
                        EnableTrace();
                        break;

                    //cas du message "DisableTrace"
                    case "DisableTrace":
                        Logger.Debug("DisableTrace WELRODEX");
                        DisableTrace();
                        break;

                    //cas du message "EnableSendLog"
                    case "EnableSendLog":
                        // The in-memory flag changes only when UpdateConfig reports success, so it
                        // stays consistent with the config file. retVal stays false either way.
                        Logger.Debug("EnableSendLog WELRODEX");

                        //writes the new value in the config file
                        if (UpdateConfig("logs", "sendEnabled", "true"))
                        {
                            //update the value of the corresponding variable
                            _sendLogsEnabled = true;
                        }
                        break;

                    //cas du message "DisableSendLog"
                    case "DisableSendLog":
                        // This works like EnableSendLog: the flag is cleared only if writing
                        // "false" to the config succeeded.
                        Logger.Debug("DisableSendLog WELRODEX");

                        //writes the new value in the config file
                        if (UpdateConfig("logs", "sendEnabled", "false"))
                        {
                            //update the value of the corresponding variable
                            _sendLogsEnabled = false;
                        }
                        break;

                    //cas du message "Synchronization"
                    case "Synchronization":
                        try
                        {
                            // Content layout: [0] the nested synchronization result array, [1] the
                            // changeId, and [2] the syncCode byte that selects the
                            // SynchroClientStatus. A wrong shape throws and is caught below.
                            object[] synchroResultTmp = (object[])m.Content;
                            int changeId = (int)synchroResultTmp[1];

                            byte syncCode = (byte)synchroResultTmp[2];

                            //recupérer le clientSyncStatus
                            SynchroClientStatus synchroClientStatus = _synchroStatusList.GetItem(syncCode);

                            // An unknown syncCode is logged as an error and nothing is applied.
                            // Convert.ToChar shows the code as a character in the log.
                            if (synchroClientStatus == null)
                            {
                                Logger.Error("Synchronization could not be processed on the mobile because the device " + DeviceId + " - " + Code + " is not configured for the syncCode '" + Convert.ToChar(syncCode) + "'");
                            }
                            else if (synchroClientStatus.Enabled)
                            {
                                //recupérer le syncName
                                string syncName = synchroClientStatus.SyncName;
                                // The message is applied only if its changeId equals the status's
                                // ChangeId. Otherwise it is discarded with "Changes => sync
                                // aborted", and the UI pass makes the same check.
                                if (changeId == synchroClientStatus.ChangeId)
                                {
                                    object[] synchroResultInside = (object[])synchroResultTmp[0];
                                    //recupérer le syncResult
                                    SynchroResult syncResult = new SynchroResult(synchroResultInside);

                                    // BeforeSynchronization runs before the database is touched,
                                    // so it can capture state that the synchronization will
                                    // change, such as aborted job ids and planned-job JSON. Its
                                    // result travels in m.Context to SynchronizationDoneBase in
                                    // the UI pass.
                                    m.Context = BeforeSynchronization(syncName, syncResult);

                                    //log
                                    if (_traceEnabled || SpecificLogger.GetLogger(SpecificLogger.Type.SYNC).IsEnabled)
                                    {
                                        // The multi-line per-object summary is built only when
                                        // tracing or the SYNC logger is enabled. Otherwise a
                                        // single debug line is written.
                                        string CRLF = "\r\n";
                                        string s = CRLF + "Sync '" + syncName + "' : " + synchroClientStatus.SyncId + " -> " + syncResult.SyncId + " (syncAll = " + syncResult.SyncAll + ")" + CRLF;

                                        //for each objectSync received
                                        foreach (SynchroResultElement serItem in syncResult.Result.Values)
                                        {
                                            //log
                                            s += "\t'" + serItem.ObjectName + "'" + CRLF;
                                            // Each object gets its inserted, updated and deleted
                                            // id lines only for non-empty lists. An unchanged
                                            // object gets "NOTHING CHANGED!!!" with no trailing
                                            // CRLF, so the next object's line follows on the same
                                            // line.
                                            if (serItem.SomethingHasChanged())
                                            {
                                                if (serItem.InsertedId.Count > 0)
                                                {
                                                    s += "\t\tINSERTED ID : " + serItem.InsertedIdList + CRLF;
                                                }
                                                if (serItem.UpdatedId.Count > 0)
                                                {
                                                    s += "\t\tUPDATED ID : " + serItem.UpdatedIdList + CRLF;
                                                }
                                                if (serItem.DeletedId.Count > 0)
                                                {
                                                    s += "\t\tDELETED ID : " + serItem.DeletedIdList + CRLF;
                                                }
                                            }
                                            else
                                            {
                                                s += "NOTHING CHANGED!!!";
                                            }
                                        }

                                        // The final CRLF is trimmed, e.g. "...\t\tDELETED ID :
                                        // 4\r\n" loses its last two characters.
                                        if (s.EndsWith(CRLF))
                                        {
                                            s = s.Remove(s.Length - CRLF.Length, CRLF.Length);
                                        }

                                        // With tracing on, the summary goes to the main logger's
                                        // trace. Otherwise it goes only to the SYNC-specific
                                        // logger.
                                        if (_traceEnabled)
                                        {
                                            Logger.Trace(s);
                                        }
                                        else
                                        {
                                            SpecificLogger.Debug(SpecificLogger.Type.SYNC, s);
                                        }
                                    }
                                    else
                                    {
                                        // When detailed sync logging is off, only the sync name is
                                        // logged.
                                        Logger.Debug("sync '" + syncName + "'");
                                    }

                                    //si la synchro est de type 'syncall' ou qu'elle a été envoyée en séquence
                                    if (syncResult.SyncAll || synchroClientStatus.SyncId + 1 == syncResult.SyncId)
                                    {
                                        //synchronise la bdd PDA

                                        ShowNotifWait();
                                        //get objectSyncNames from SyncResult
                                        object[] synchroResultTmpInside = (object[])synchroResultInside[0];

                                        // Data is applied only if the result is a syncAll or the
                                        // next id in sequence. With a client SyncId of 41, a
                                        // server SyncId of 42 is applied, while 43 is skipped. The
                                        // wait indicator is hidden on both outcomes of
                                        // Synchronize. On failure, retVal stays false and the
                                        // stored SyncId is unchanged.
                                        if (_synchroMgr.Synchronize(synchroResultTmpInside, syncResult.SyncAll, synchroClientStatus.SyncName))
                                        {
                                            // For the job sync, SyncObjectChanged is called for
                                            // the job object. Its out element is not used
                                            // afterwards.
                                            if (_jobMgrEnabled && synchroClientStatus.SyncName == _this.GetJobSynchroName())
                                            {
                                                SynchroResultElement serItem;
                                                SyncObjectChanged(_this.GetJobObjectName(), syncResult, out serItem);
                                            }

                                            //log
                                            if (_traceEnabled || SpecificLogger.GetLogger(SpecificLogger.Type.SYNC).IsEnabled)
                                            {
                                                // The status is looked up again after Synchronize so
                                                // the log shows the SyncId held at this point. A
                                                // missing status is logged at debug level instead.
                                                synchroClientStatus = _synchroStatusList.GetItem(syncCode);
                                                if (synchroClientStatus != null)
                                                {
                                                    string s = "Sync '" + syncName + "' - synchronized - OK (client syncId = " + _synchroStatusList.GetItem(syncCode).SyncId + ")";
                                                    if (_traceEnabled)
                                                    {
                                                        Logger.Trace(s);
                                                    }
                                                    else
                                                    {
                                                        SpecificLogger.Debug(SpecificLogger.Type.SYNC, s);
                                                    }
                                                }
                                                else
                                                {
                                                    Logger.Debug("Sync '" + syncName + "' - synchronized - OK (client syncId = 'could not be logged because syncCode '" + Convert.ToChar(syncCode) + "' not found'");
                                                }
                                            }
                                            // The stored SyncId advances to the server's value
                                            // only after a successful apply. The next non-syncAll
                                            // message must therefore carry syncResult.SyncId + 1.
                                            _synchroStatusList.SetSyncId(syncName, syncResult.SyncId);

                                            //log
                                            if (_traceEnabled || SpecificLogger.GetLogger(SpecificLogger.Type.SYNC).IsEnabled)
                                            {
                                                // This second log line, written after SetSyncId,
                                                // shows the client SyncId now stored, so the two
                                                // lines together show the before and after values.
                                                synchroClientStatus = _synchroStatusList.GetItem(syncCode);
                                                if (synchroClientStatus != null)
                                                {
                                                    string s = "Sync '" + syncName + "' - synchronized - SetSyncId (client syncId = " + _synchroStatusList.GetItem(syncCode).SyncId + ")";
                                                    if (_traceEnabled)
                                                    {
                                                        Logger.Trace(s);
                                                    }
                                                    else
                                                    {
                                                        SpecificLogger.Debug(SpecificLogger.Type.SYNC, s);
                                                    }
                                                }
                                                else
                                                {
                                                    Logger.Debug("Sync '" + syncName + "' - synchronized - SetSyncId (client syncId = 'could not be logged because syncCode '" + Convert.ToChar(syncCode) + "' not found'");
                                                }
                                            }

                                            // The wait indicator is hidden before OnSynchroDone is
                                            // raised, and retVal becomes true only on this
                                            // successful path.
                                            HideNotifWait();

                                            retVal = true;

                                            // Subscribers receive the result and the
                                            // synchroClientStatus variable, which at this point is
                                            // the instance last looked up in this method.
                                            if (OnSynchroDone != null)
                                            {
                                                OnSynchroDone(syncResult, synchroClientStatus);
                                            }
                                        }
                                        else
                                        {
                                            // Synchronize returned false: only the wait indicator
                                            // is hidden, nothing is logged here, and retVal stays
                                            // false.
                                            HideNotifWait();
                                        }
                                    }
                                    else if (!syncResult.SyncAll)
                                    {
                                        // An out-of-sequence id is logged but not applied. If it
                                        // equals the current SyncId (client 41, server 41), it is
                                        // logged at debug level. Any other gap (client 41, server
                                        // 45) is logged as an error.
                                        string errorMessage = "MessageReceivedNoUI 'Synchronization' : wrong syncId received (" + synchroClientStatus.SyncId + " => " + syncResult.SyncId + ")";
                                        if (synchroClientStatus.SyncId == syncResult.SyncId)
                                        {
                                            Logger.Debug(errorMessage);
                                        }
                                        else
                                        {
                                            Logger.Error(errorMessage);
                                        }
                                    }
                                }
                                else
                                {
                                    // The changeId differs from the status's ChangeId, so the
                                    // message is dropped.
                                    Logger.Debug("Changes => sync aborted");
                                }
                            }
                            else
                            {
                                // A status exists but is disabled, so no synchronization is done
                                // for it.
                                Logger.Debug("!Enabled => sync aborted");
                            }
                        }
                        catch (ThreadAbortException)
                        {
                            // ThreadAbortException is rethrown so a thread abort is not swallowed
                            // by the general catch below.
                            throw;
                        }
                        catch (Exception ex)
                        {
                            // Any other failure hides the wait indicator, since the exception may
                            // be thrown after ShowNotifWait. It is then logged, and retVal stays
                            // false.
                            HideNotifWait();
                            Logger.Error("MessageReceivedNoUI 'Synchronization' : " + ex.ToString());
                        }
                        break;

                    //cas du message "SetServerId"
                    case "SetServerId":
                        try
                        {
                            // Content layout: [0] table name, [1] server id, [2] mobile id, [3]
                            // syncCode byte used to find the sync name.
                            object[] serverId = (object[])m.Content;
                            string tableName = (string)serverId[0];
                            int serverClientId = (int)serverId[1];
                            int mobileId = (int)serverId[2];
                            byte syncCode = (byte)serverId[3];
                            SynchroClientStatus synchroClientStatus = _synchroStatusList.GetItem(syncCode);

                            if (synchroClientStatus == null)
                            {
                                Logger.Error("MessageReceivedNoUI 'SetServerId' : could not be processed on the mobile because the device " + DeviceId + " - " + Code + " is not configured for the syncCode '" + Convert.ToChar(syncCode) + "'");
                            }
                            else
                            {
                                string syncName = synchroClientStatus.SyncName;
                                // The message counts as handled only when the synchronization
                                // manager reports that the server id was recorded.
                                if (_synchroMgr.SetServerId(syncName, tableName, serverClientId, mobileId))
                                {
                                    retVal = true;
                                }
                            }
                        }
                        catch (ThreadAbortException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("MessageReceivedNoUI 'SetServerId' : " + ex.ToString());
                        }
                        break;

                    //cas du message "PurgeConfigFileErrors"
                    case "PurgeConfigFileErrors":
                        // efface les fichiers de config corrompus 

                        if (ConfigFileMgr.YetInitialized())
                        {
                            try
                            {
                                // Purging runs only once the config file manager reports it is
                                // initialized. Otherwise it is just logged. retVal stays false in
                                // both cases.
                                _cfgFileMgr.PurgeConfigFileErrors();
                            }
                            catch (ThreadAbortException)
                            {
                                throw;
                            }
                            catch (Exception ex)
                            {
                                Logger.Error("MessageReceivedNoUI 'PurgeConfigFileErrors' : " + ex.ToString());
                            }
                        }
                        else
                        {
                            Logger.Debug("PurgeConfigFileErrors : Mgr not yet initialized");
                        }
                        break;

                    //cas du message "ConfigFileUpdate"
                    case "ConfigFileUpdate":
                        // met a jour un fichier de configuration 
                        if (ConfigFileMgr.YetInitialized())
                        {
                            try
                            {
                                // Content layout: [0] updateId, [1] lastUpdate, [2] file name, [3]
                                // mobile file name, [4] file bytes, and an optional [5] reload
                                // flag. Reload defaults to false when the array has only five
                                // elements.
                                object[] fileInfo = (object[])m.Content;
                                int updateId = (int)fileInfo[0];
                                DateTime lastUpdate = (DateTime)fileInfo[1];
                                string fileName = (string)fileInfo[2];
                                string mobileFileName = (string)fileInfo[3];
                                byte[] fileContent = (byte[])fileInfo[4];
                                bool reload = false;
                                if (fileInfo.Length >= 6)
                                {
                                    reload = (bool)fileInfo[5];
                                }

                                // The file is written under _FLASH_DIR before any acknowledgement
                                // is sent.
                                _cfgFileMgr.UpdateConfigFile(fileContent, fileName, mobileFileName, reload, _FLASH_DIR);

                                object[] updateInfo = new object[] { updateId, lastUpdate };

                                // The acknowledgement carries the updateId and lastUpdate and is
                                // queued only after UpdateConfigFile returned without throwing. A
                                // failed update sends no ack.
                                ConnectionMgr.GetConnectionMgr().QueueMessage(GetAckDataMsg(m.CategoryName, updateInfo));

                                retVal = true;
                            }
                            catch (ThreadAbortException)
                            {
                                throw;
                            }
                            catch (Exception ex)
                            {
                                Logger.Error("MessageReceivedNoUI 'ConfigFileUpdate' : " + ex.ToString());
                            }
                        }
                        else
                        {
                            Logger.Debug("MessageReceivedNoUI 'ConfigFileUpdate' : Mgr not yet initialized");
                        }
                        break;

                    //cas du message "ExecuteQuery"
                    case "ExecuteQuery":
                        try
                        {
                            // The byte content is converted to a query string and executed. Errors
                            // are logged, and retVal stays false even on success.
                            string query = CompactUtilities.FileHelper.ReadStringFromBytes((byte[])m.Content);
                            CmdExecuteQuery(query);
                        }
                        catch (ThreadAbortException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("MessageReceivedNoUI 'ExecuteQuery' : " + ex.ToString());
                        }
                        break;

                    //cas du message "AskFile"
                    case "AskFile":
                        try
                        {
                            //update every file received

                            foreach (object[] fileData in (object[])m.Content)
                            {
                                // Content is an array of {name, bytes, lastWriteTime} entries, and
                                // null entries are skipped. Each file has its own try so one
                                // failing file does not stop the rest.
                                if (fileData != null)
                                {
                                    string fileName = (string)fileData[0];
                                    byte[] content = (byte[])fileData[1];
                                    DateTime lastWriteTime = (DateTime)fileData[2];

                                    try
                                    {
                                        _fileSynchroMgr.UpdateFile(fileName, content, lastWriteTime, _FLASH_DIR);
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.Error("MessageReceivedNoUI 'AskFile' - UpdateFile('" + fileName + "') : " + ex.ToString());
                                    }
                                }
                            }
                        }
                        catch (ThreadAbortException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("MessageReceivedNoUI 'AskFile' : " + ex.ToString());
                        }
                        break;

                    //cas par défaut
                    default:
                        // Categories not listed above go to the overridable
                        // CustomMessageReceivedNoUIEvent. The base version of that method logs an
                        // error and returns false.
                        retVal = CustomMessageReceivedNoUIEvent(m);
                        break;
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Errors outside the per-case handlers are logged with the category, and the
                // current retVal is returned.
                Logger.Error("MessageReceivedNoUI('" + m.CategoryName + "') ERROR : " + ex.ToString());
            }
            return retVal;
        }

        #endregion

        #region MessageReceivedUIEvent

        //Message recu, actions à mener dans l'IHM
        #region MessageReceived

        //Execute la méthode MessageReceived
        public void MessageReceivedUIEvent(object o)
        {
            // The UI-side handling is routed through ManageSyncEvent with a MethodCallInvoker for
            // MessageReceived(object), passing o wrapped in a one-element object array.
            Logger.In();
            ManageSyncEvent(new MethodCallInvoker(MessageReceived), new object[] { o }, "MessageReceived");
            Logger.Out();
        }

        private void MessageReceived(object o)
        {
            //récupérer le datamessage
            Logger.In();
            // The argument must be an object array whose first element is the DataMessage. Any
            // other shape throws an invalid cast here, outside MessageReceived(DataMessage)'s
            // catch.
            DataMessage m = (DataMessage)((object[])o)[0];
            MessageReceived(m);
        }

        //Méthode interne pour récupère le datamessage transmis par le backoffice
        private void MessageReceived(DataMessage m)
        {
            //log
            Logger.In();
            try
            {
                //quelle est la catégorie du message?
                switch (m.CategoryName)
                {
                    //cas du message "Authenticate_V2"
                    case "Authenticate_V2":
                        // Both flags were set by the NoUI Authenticate_V2 branch. Each is cleared
                        // before acting, so the check or message happens once per change.
                        if (_authenticationChanged)
                        {
                            _authenticationChanged = false;
                            CheckAuthentication();
                        }
                        if (_deviceChanged)
                        {
                            _deviceChanged = false;
                            // If no translation exists for the key, Translate yields an empty
                            // string and the English fallback text is shown.
                            string s = Translate("ResetSynchroOtherDevice");
                            if (s == string.Empty)
                                s = "You changed your pda. All the data must be synchronized again.";
                            ShowConfirmMsg(s, false, SoundManager.Sound.ERROR);
                        }
                        break;

                    //cas du message "Synchronization"
                    case "Synchronization":
                        try
                        {
                            // The same content layout as the NoUI pass is used. Work happens only
                            // for a known, enabled status with a matching changeId. The SyncId
                            // sequence check is not repeated here.
                            object[] content = (object[])m.Content;

                            byte syncCode = (byte)content[2];

                            //recupérer le clientSyncStatus
                            SynchroClientStatus synchroClientStatus = _synchroStatusList.GetItem(syncCode);

                            if (synchroClientStatus != null && synchroClientStatus.Enabled)
                            {
                                //recupérer le syncName
                                string syncName = synchroClientStatus.SyncName;
                                int changeId = (int)content[1];
                                if (changeId == synchroClientStatus.ChangeId)
                                {
                                    SynchroResult syncResult = new SynchroResult((object[])content[0]);
                                    // This is the array BeforeSynchronization stored in m.Context
                                    // during the NoUI pass.
                                    object[] beforeSynchroResult = (object[])m.Context;
                                    // Post-sync actions for the named sync run first, then the UI
                                    // is refreshed or reset.
                                    SynchronizationDoneBase(syncName, syncResult, beforeSynchroResult);

                                    //log
                                    SpecificLogger.Debug(SpecificLogger.Type.SYNC, "'" + syncName + "' - synchronized - SynchronizationDone");

                                    //si il ne s'agit pas d'un syncall
                                    //rafraichi l'ihm des modules
                                    if (!syncResult.SyncAll)
                                    {
                                        // An incremental sync refreshes the module UI for that
                                        // sync name. A syncAll resets the application for it
                                        // instead.
                                        RefreshModuleManager(RefreshType.SYNCHRONIZATION, syncName);

                                        //log
                                        SpecificLogger.Debug(SpecificLogger.Type.SYNC, "'" + syncName + "' - synchronized - RefreshModuleManager");
                                    }
                                    else
                                    {
                                        ResetApplicationBase(syncName);

                                        //log
                                        SpecificLogger.Debug(SpecificLogger.Type.SYNC, "'" + syncName + "' - synchronized - ResetApplication");
                                    }
                                }
                            }
                        }
                        catch (ThreadAbortException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("MessageReceived 'Synchronization' : " + ex.ToString());
                        }
                        break;

                    //cas du message "SetServerId"
                    case "SetServerId":
                        try
                        {
                            // Only the syncCode at index 3 is used here, to find which sync's
                            // modules to refresh.
                            object[] sid = (object[])m.Content;
                            byte cc = (byte)sid[3];
                            SynchroClientStatus synchroClientStatus = _synchroStatusList.GetItem(cc);
                            if (synchroClientStatus != null)
                            {
                                string syncName = synchroClientStatus.SyncName;
                                RefreshModuleManager(RefreshType.SETSERVERID, syncName);
                            }
                        }
                        catch (ThreadAbortException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("MessageReceived 'SetServerId' : " + ex.ToString());
                        }
                        break;

                    //cas du message "ConfigFileUpdate"
                    case "ConfigFileUpdate":
                        // met a jour un fichier de configuration 
                        try
                        {
                            // Only the mobile file name at index 3 is passed on to the overridable
                            // ConfigFileUpdated hook.
                            object[] fileInfo = (object[])m.Content;
                            string mobileFileName = (string)fileInfo[3];

                            ConfigFileUpdated(mobileFileName);
                        }
                        catch (ThreadAbortException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("MessageReceivedNoUI 'ConfigFileUpdate' : " + ex.ToString());
                        }
                        break;

                    //cas par défaut
                    default:
                        // Categories without a UI action go to the overridable
                        // CustomMessageReceivedUIEvent. The base version of that method logs an
                        // error.
                        CustomMessageReceivedUIEvent(m);
                        break;
                }
            }
            catch (ThreadAbortException)
            {
                // Here a thread abort is only logged and not rethrown, unlike in the NoUI handler.
                Logger.Debug("MessageReceived('" + m.CategoryName + "') : thread aborted.");
            }
            catch (Exception ex)
            {
                Logger.Error("MessageReceived('" + m.CategoryName + "') ERROR : " + ex.ToString());
            }
        }
        #endregion

        //Affecte la valeur du nom du fichier mis à jour à la variable mobileFileName
        protected virtual void ConfigFileUpdated(string mobileFileName)
        {
            // The base implementation only logs. A subclass overrides it to react to a config file
            // written by ConfigFileUpdate.
            Logger.In();
        }
        #endregion

        #region Customs

        /// <summary>
        /// The base implementation runs the update callback immediately. An override decides when
        /// updateNow is invoked.
        /// </summary>
        protected virtual void CanUpdateNow(System.Action updateNow)
        {
            Logger.In();
            updateNow();
        }

        /// <summary>
        /// This is the fallback for categories that MessageReceivedNoUIEvent does not handle. The
        /// base version logs an error and reports the message as not handled.
        /// </summary>
        protected virtual bool CustomMessageReceivedNoUIEvent(DataMessage m)
        {
            Logger.In();
            bool retVal = false;

            Logger.Error("CustomMessageReceivedNoUIEvent('" + m.CategoryName + "') ERROR : this category is not yet managed => it will not be processed!");

            return retVal;
        }

        /// <summary>
        /// This is the UI-side fallback for unhandled categories. It only logs an error.
        /// </summary>
        protected virtual void CustomMessageReceivedUIEvent(DataMessage m)
        {
            Logger.In();
            Logger.Error("CustomMessageReceivedUIEvent('" + m.CategoryName + "') ERROR : this category is not yet managed => it will not be processed!");
        }

        #endregion

        #region CustomSynchronization

        /// <summary>
        /// This builds the context stored in m.Context. For the job sync, it is {{abortedJobIds,
        /// plannedJobsJson}, custom job result}, where the JSON is filled only when
        /// ShowPlanningUpdates is set. For any other sync, it is the CustomBeforeSynchronization
        /// result, which is null by default.
        /// </summary>
        private object[] BeforeSynchronization(string synchroName, SynchroResult synchroResult)
        {
            object[] retVal = null;

            // The login state is read once and passed to the custom hooks.
            bool logged = IsLogged;

            if (_jobMgrEnabled && synchroName == _this.GetJobSynchroName())
            {
                ArrayList alAbortedJobId = GetAbortedJobIdList(synchroResult, _this.GetJobObjectName());

                JsonLib.IJSONConvertible jsonDataOfPlannedJobs = (JobMgrConfig.ShowPlanningUpdates ? GetJsonDataOfPlannedJobs() : null);

                retVal = new object[] { new object[] { alAbortedJobId, jsonDataOfPlannedJobs }, CustomBeforeJobSynchronization(synchroName, synchroResult, logged, alAbortedJobId) };
            }
            else
            {
                retVal = CustomBeforeSynchronization(synchroName, synchroResult, logged);
            }

            return retVal;
        }
        /// <summary>
        /// This hook's default returns null, so non-job syncs carry a null context unless
        /// overridden.
        /// </summary>
        protected virtual object[] CustomBeforeSynchronization(string synchroName, SynchroResult synchroResult, bool logged)
        {
            return null;
        }

        /// <summary>
        /// This is the job-sync hook. Its return value becomes the second element of the context
        /// array built in BeforeSynchronization.
        /// </summary>
        protected virtual object[] CustomBeforeJobSynchronization(string synchroName, SynchroResult synchroResult, bool logged, ArrayList abortedJobIdList)
        {
            return null;
        }

        //returns alAbortedJobId (abortedJobs were removed from planning on backoffice, but their statuses have not been received yet)
        protected ArrayList GetAbortedJobIdList(SynchroResult synchroResult, string objectName)
        {
            // The result is the deleted job ids of objectName that are absent from the executed
            // job list. For example, deleted {5, 7, 9} with executed {7} gives {5, 9}.
            Logger.In();
            ArrayList alAbortedJobId = new ArrayList();

            SynchroResultElement synchroResultElement = synchroResult.GetResult(objectName);

            ArrayList alExecutedJobId = _dbMobile.GetExecutedJobIdList(true);
            foreach (int id in synchroResultElement.DeletedId)
            {
                if (!alExecutedJobId.Contains(id))
                {
                    alAbortedJobId.Add(id);
                }
            }
            return alAbortedJobId;
        }

        private void SynchronizationDoneBase(string synchroName, SynchroResult synchroResult, object[] beforeSynchroResult)
        {
            Logger.In();
            // Called from the UI pass with the context built by BeforeSynchronization. It first
            // runs the built-in actions for the matching named sync, then either the job handler
            // or the custom hook.
            bool logged = IsLogged;

            //quelle a été la synchro?
            if (synchroName == _tAndTGeofencingSyncName)
            {
                //la synchro à mettre à jour les zones de passages
                if (_geofencingEnabled)
                {
                    //met à jour la géolocalisation
                    GeofencingMgr.GetGeofencingMgr().GetGeofencingZones();

                    // For the geofencing sync, the zones are reloaded and the custom hook is
                    // called, but only when geofencing is enabled.
                    CustomTandTGeofencingSynchronizationDone(synchroName, synchroResult, beforeSynchroResult, logged);
                }
            }
            else if (synchroName == _translationSyncName)
            {
                //refresh translate text
                RefreshTranslation();
            }
            else if (synchroName == _tAndTInfoTraficSyncName)
            {
                //la synchro à mettre à jour les messages trafic
                if (_infoTraficEnabled)
                {
                    //met à jour les messages trafic
                    _infoTraficMgr.GetInfoTraficList(true);

                    // The traffic-info list is reloaded and the hook is called only when traffic
                    // info is enabled.
                    CustomTandTInfoTraficSynchronizationDone(synchroName, synchroResult, beforeSynchroResult, logged);
                }
            }
            else if (synchroName == _tAndTParameterSyncName)
            {
                //refreshed mobile list
                RefreshMobileList();

                // For the parameter sync, the steps run in this order: mobile list, extra files
                // (only when file sync is enabled), device parameters, device info, then the
                // custom hook.
                if (_fileSynchroEnabled)
                {
                    //sync extra files if needed
                    _fileSynchroMgr.GetFilesToSynchronize();
                }

                //get device parameters
                GetDeviceParameters(true);

                //get device's info
                GetDeviceInfo(true);

                CustomTandTParameterSynchronizationDone(synchroName, synchroResult, beforeSynchroResult, logged);
            }
            else if (synchroName == _tAndTLoginSyncName)
            {
                //affiche la confirmation
                if (!logged)
                {
                    // After the login sync, a confirmation is shown only when no user is logged
                    // in.
                    ShowConfirmMsg("LoginRefreshed", SoundManager.Sound.INFO);
                }
            }
            else if (synchroName == _tAndTMessengerSyncName)
            {
                // On a message screen, new messages raise NewMsgReceived in reply mode or with the
                // confirm form, and otherwise just play a sound. The message fields are
                // reinitialised outside reply mode. Off a message screen, only a count above zero
                // is reported.
                int nbNewMsg = _dbMobile.GetNbNewMsg();
                if (_this.IsOnMessageScreen())
                {
                    //mise à jour de l'écran de messages
                    if (nbNewMsg > 0)
                    {
                        //si on est dans le formulaire des réponses
                        if (ReplyMode || _messengerShowConfirmForm)
                        {
                            NewMsgReceived(nbNewMsg, true);
                        }
                        else //sinon on fait juste un petit beep pour indiquer la réception
                        {
                            PlaySound(SoundManager.Sound.PLING);
                        }
                    }
                    //on est sur un écran de message et on n'est pas sur l'écran de réponse
                    //=> on met à jour les champs liés aux messages
                    if (!ReplyMode)
                    {
                        InitModuleMessages();
                    }
                }
                else
                {
                    //pas d'écran de messages déployé
                    if (nbNewMsg > 0)
                    {
                        //nombre de messages à lire > 0
                        NewMsgReceived(nbNewMsg);
                    }
                }
            }
            else if (synchroName == _parameterSyncName)
            {
                //DEPRECATED - 2013/01/30 - "Parameter" not supported → use "_tAndTParameter_" instead

                //reprend les parametres 
                GetParameters(true);
            }

            // For the job sync, JobSynchronizationDone runs instead of CustomSynchronizationDone,
            // so the general hook is not called for it. The named-sync actions above have already
            // run in either case.
            if (_jobMgrEnabled && synchroName == _this.GetJobSynchroName())
            {
                JobSynchronizationDone(synchroResult, beforeSynchroResult, _this.GetJobObjectName());
            }
            else
            {
                CustomSynchronizationDone(synchroName, synchroResult, beforeSynchroResult, logged);
            }
        }

        /// <summary>
        /// This is the default for the general post-sync hook and only logs.
        /// </summary>
        protected virtual void CustomSynchronizationDone(string synchroName, SynchroResult synchroResult, object[] beforeSynchroResult, bool logged)
        {
            Logger.In();
        }
        /// <summary>
        /// This is the hook for the geofencing sync. It is reached only when geofencing is enabled.
        /// </summary>
        protected virtual void CustomTandTGeofencingSynchronizationDone(string synchroName, SynchroResult synchroResult, object[] beforeSynchroResult, bool logged)
        {
            Logger.In();
        }
        /// <summary>
        /// This is the hook for the traffic-info sync. It is reached only when traffic info is
        /// enabled.
        /// </summary>
        protected virtual void CustomTandTInfoTraficSynchronizationDone(string synchroName, SynchroResult synchroResult, object[] beforeSynchroResult, bool logged)
        {
            Logger.In();
        }

        /// <summary>
        /// This runs last in the parameter-sync sequence. It is called whether or not file sync is
        /// enabled.
        /// </summary>
        protected virtual void CustomTandTParameterSynchronizationDone(string synchroName, SynchroResult synchroResult, object[] beforeSynchroResult, bool logged)
        {
            Logger.In();
            Logger.Out();
        }
        #endregion
    }
}
