/*
 * Keeps a table of synchro names that must send a synchro-done acknowledgement. The table is
 * filled from the configuration the main form raises and is consulted each time the form reports a
 * finished synchro. The single instance comes from Init, whose constructor subscribes to both form
 * events, so Init must run before the configuration is read.
 */
using System;

using CompactConnectionManager;
using CompactLogManager;
using CompactSynchroManagerClient;
using JobLib.DataMessages;
using System.Collections.Generic;
using System.Xml;

namespace MobileProject.Library
{
    internal class SynchroDoneManager
    {
        private static object _syncRoot = new object();
        

        private static SynchroDoneManager _instance;
        private readonly Dictionary<string, bool> _synchroToNotify = new Dictionary<string, bool>();
        private readonly MainFormBase _mainform;
        

        public static void Init(MainFormBase mainform)
        {
            lock (_syncRoot)
            {
                // Later calls, even with another form, keep the first instance and its
                // subscriptions.
                if (_instance == null)
                    _instance = new SynchroDoneManager(mainform);
            }
        }

        private SynchroDoneManager(MainFormBase mainform)
        {
            _mainform = mainform;
            mainform.OnReadConfig += mainform_OnReadConfig;
            mainform.OnSynchroDone += mainform_OnSynchroDone;
        }

        private void mainform_OnReadConfig(XmlDocument obj)
        {
            try
            {
                var synchroNodes = obj.SelectNodes("/*/synchros/synchro[@name and @sendSyncDone]");
                
                foreach (XmlNode synchroNode in synchroNodes)
                {
                    string synchroName = synchroNode.Attributes["name"].Value;
                    bool sendSyncDone;
                    string sendSyncDoneStr = synchroNode.Attributes["sendSyncDone"].Value;
                    try
                    {
                        // Convert.ToBoolean accepts true or false in any case; other text such as
                        // 1 fails and is rethrown with the synchro name.
                        sendSyncDone = Convert.ToBoolean(sendSyncDoneStr);
                    }
                    catch (Exception e)
                    {
                        throw new ApplicationException("error while converting to boolean : /config/synchros/synchro[name='"+synchroName+"']/@sendSyncDone", e);
                    }
                    // A repeated name keeps its last value, and entries from an earlier
                    // configuration remain unless overwritten.
                    _synchroToNotify[synchroName] = sendSyncDone;
                }
                Logger.Debug("[#14975] sendSyncDone: "+string.Join(", ", new List<string>(_synchroToNotify.Keys).ToArray()));
            }
            catch (Exception)
            {
                // Any failure empties the whole table before rethrowing, so no synchro is notified
                // from a partly read configuration.
                _synchroToNotify.Clear();
                throw;
            }
        }

        private void mainform_OnSynchroDone(SynchroResult result, SynchroClientStatus status)
        {
            bool sendSyncDone;
            // TryGetValue sets sendSyncDone to false for an unknown name, so the non-short-circuit
            // & yields false and nothing is sent.
            if(_synchroToNotify.TryGetValue(status.SyncName, out sendSyncDone) & sendSyncDone)
            {
                var data = SynchroDoneMessage.GetObjectTable(status.SyncCode, status.SyncGroupCode, result.SyncId); 
                ConnectionMgr.GetConnectionMgr().SendMessageNow(_mainform.GetAckDataMsg("SYN_DONE", data));
            }
        }
    }
}
