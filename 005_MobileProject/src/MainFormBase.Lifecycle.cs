/*
 * Drives the main form's lifecycle: startup checks and labels, reading the synchro categories from
 * an embedded XML resource, and the ordered list of startup messages. It also covers recovering
 * state and updating the databases at launch, reacting to network and server connect and
 * disconnect, polling, and shutting down before a reboot. Most handlers forward their work through
 * ManageSyncEvent to a private method taking an object parameter, which then calls a protected
 * virtual hook that a subclass can override. Shared fields such as _synchroStatusList, _pm,
 * _dbMobile and the connection flags tie these steps together.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using CompactConnectionManager;
using CompactDatabaseManager;
using CompactFileSynchroManager;
using CompactFormManager;
using CompactGPSManager;
using CompactInfoTraficManager;
using CompactJobManager;
using CompactListManager;
using CompactLogManager;
using CompactMessenger;
using CompactModuleManager;
using CompactPersistenceManager;
using CompactPositionManager;
using CompactSynchroManagerClient;
using CompactThreadHandler;
using CompactTranslationManager;
using CompactUpdateManager;
using CompactUtilities;
using CrossPlatformModule.Utils.JsApi;
using LicenseManager;
using OpenNETCF.Windows.Forms;
using ServiceLocation.Services;
using SystemSound = CompactUtilities.SoundManager.Sound;

namespace MobileProject
{
  public partial class MainFormBase : CompactFormManager.InvokableForm, IUpdatable, IConnectable, ISynchronizable, ILoggable, IGeofencingable, IJob, IMessengerable<JavascriptApi>, IModulable, ModuleBase.IUser, IInvokableForm, IInvokable, ITranslatable, ISignatureDetailsUser, IDisposable, IMobileListManager, IParametersProvider, ICurrentJobProvider, INavigationProvider, ISynchroContainer, IPhoneManager, IUrlOpener, LicenseManager.IMainForm
  {
    public event Action<SynchroResult, SynchroClientStatus> OnSynchroDone;

    /// <summary>
    /// Locks the screen with the authentication lock type while Authenticated is false, and removes
    /// the lock panel otherwise, so calling it again after a login state change updates the
    /// display.
    /// </summary>
    private void CheckAuthentication()
    {
      Logger.In();
      if (!Authenticated)
      {
        ShowPanelCannotWork("lCannotWorkNotAuthenticated", LockScreenType.Authentication);
      }
      else
      {
        HidePanelCannotWork();
      }
      Logger.Out();
    }

    /// <summary>
    /// The label ends up showing the package version from Utility.GetPackageVersion; the module
    /// version from GetCurrentVersion, when one exists, is also written to the debug log as "v
    /// Major.Minor.Build".
    /// </summary>
    private void SetVersion()
    {
      Logger.In();
      ModuleVersion v = GetCurrentVersion();
      if (v != null)
      {
        _this.GetLabelVersion().Text = "v " + v.Major + "." + v.Minor + "." + v.Build;
        Logger.Debug("v " + v.Major + "." + v.Minor + "." + v.Build);
      }

      _this.GetLabelVersion().Text = CompactUtilities.Utility.GetPackageVersion();
      Logger.Debug("Package version " + _this.GetLabelVersion().Text);
      Logger.Out();

    }

    private void SetProjectName()
    {
      Logger.In();
      // The footer text is a fixed prefix followed by _projectName in parentheses.
      _this.GetLabelProjectName().Text = "Software by Welrodex (project " + _projectName + ")";
      Logger.Out();
    }

    private void SetDrawModeBase()
    {
      Logger.In();
    }

    private void InitControlAllowingToFront()
    {
      Logger.In();
      // Lists the title, notification, connection and GPS state controls that are allowed to be
      // brought in front of the rest of the form.
      _controlAllowingAtFront = new List<object>(new object[] { pnNotif, pnTitleConnected, pnTitleDisconnected, bNotConnected, pnGpsStateDriving, pnGpsStateStopped, pnGpsStateUnknown });

      // The menu button comes from _this and is added only when it exists.
      if (_this.GetButtonMenu() != null)
      {
        _controlAllowingAtFront.Add(_this.GetButtonMenu());
      }
    }

    protected virtual void SetDrawMode()
    {
      Logger.In();
    }


    private void AdaptListBoxSizesBase()
    {
      Logger.In();
    }

    protected virtual void AdaptListBoxSizes()
    {
      Logger.In();
    }

    /// <summary>
    /// Multicast delegate filled by AddToCustomStartupMessageToShow; it stays null until at least
    /// one handler is added.
    /// </summary>
    private event ShowStartupMessage OnShowCustomStartupMessages;

    /// <summary>
    /// Managed the sequence of displays of message.
    /// The method ShowCustomStartupMessages could be override.
    /// If you want to add your own messages, look at the method AddToCustomStartupMessageToShow
    /// </summary>
    private void ShowStartupMessages(object parameters)
    {
      // Shows the messages in a fixed order: server or port change, then the missing box link,
      // then the handlers added by subclasses, then the overridable ShowCustomStartupMessages
      // hook.
      Logger.In();
      if (_mustShowServerOrPortChangedSyncAll)
      {
        ShowServerOrPortChangedSyncAll();
      }
      // The missing-link message appears only when the box feature is enabled and no box name is
      // selected.
      if (_dbbEnabled && SelectedDbbName == string.Empty)
      {
        ShowNoDBBLinked();
      }

      // The registered handlers are dispatched only when at least one exists, because
      // BeforeShowCustomStartupMessages invokes the event without checking for null.
      if (OnShowCustomStartupMessages != null)
      {
        ManageSyncEvent(BeforeShowCustomStartupMessages, "BeforeShowCustomStartupMessages");
      }
      ManageSyncEvent(ShowCustomStartupMessages, "ShowCustomStartupMessages");
      Logger.Out();
    }

    private void BeforeShowCustomStartupMessages(object parameters)
    {
      Logger.In();

      OnShowCustomStartupMessages();

      Logger.Out();
    }

    private void ShowCustomStartupMessages(object parameters)
    {
      Logger.In();

      ShowCustomStartupMessages();
    }


    /// <summary>
    /// Called after the sequence auto closing messages
    /// </summary>
    protected virtual void ShowCustomStartupMessages()
    {
      Logger.In();
      Logger.Out();
    }

    #region ShowStartupMessages

    /// <summary>
    /// Shows an auto closing message when the server or the port has changed
    /// </summary>
    private void ShowServerOrPortChangedSyncAll()
    {
      Logger.In();

      // The flag is cleared before the message is shown, so the message appears only once per time
      // the flag is set.
      _mustShowServerOrPortChangedSyncAll = false;

      var msg = Translate("ResetSynchroOtherServer");
      // Falls back to built-in English text when the translation lookup returns an empty string.
      if (msg == string.Empty)
        msg = "Your pda connected to another server. All the data must be synchronized again.";

      ShowConfirmMsg(msg, false, SystemSound.Information);
      PlaySound(SystemSound.Alert);
      Logger.Out();
    }

    /// <summary>
    /// Shows an auto closing message when no DBB is linked
    /// </summary>
    private void ShowNoDBBLinked()
    {
      Logger.In();
      Logger.Debug("ShowNoDBBLinked");

      var msg = Translate("NoDBBLinked");
      if (msg == string.Empty)
        msg = "Your pda is not linked to a box. Please do the link.";

      ShowConfirmMsg(msg, false, SystemSound.Information, 12);
      PlaySound(SystemSound.Alert);
      Logger.Out();
    }

    /// <summary>
    /// Allow your to add other message to be shown with a timer
    /// </summary>
    protected void AddToCustomStartupMessageToShow(ShowStartupMessage showStartupMessage)
    {
      Logger.In();
      // Handlers accumulate; adding the same delegate twice makes it run twice, in the order it
      // was added.
      OnShowCustomStartupMessages += showStartupMessage;
    }
    #endregion ShowStartupMessages

    #region Synchro

    /// <summary>
    /// Configure the synchro from an embedded config file xml
    /// </summary>
    private void ConfigureSynchro(string configFileName)
    {
      Logger.In();
      try
      {
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver set, the document loads without fetching external DTDs or entities.
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(Utility.GetEmbeddedResourceStream(configFileName));
        // Every "synchro" element under the root defines one category; each one must carry the
        // name, code, groupName and groupCode attributes, or the read throws and the catch below
        // logs it.
        XmlNodeList syncList = xmlDoc.DocumentElement.GetElementsByTagName("synchro");

        SynchroClientStatusList synchroStatusList = new SynchroClientStatusList();

        foreach (XmlNode syncNode in syncList)
        {
          string name = syncNode.Attributes.GetNamedItem("name").Value;
          // The code must be exactly one character, or Convert.ToChar throws; that character's
          // value is then cast to a byte, so "A" becomes 65. groupCode, by contrast, is parsed as
          // a decimal number from 0 to 255.
          byte code = (byte)Convert.ToChar(syncNode.Attributes.GetNamedItem("code").Value);
          string groupName = syncNode.Attributes.GetNamedItem("groupName").Value;
          byte groupCode = Convert.ToByte(syncNode.Attributes.GetNamedItem("groupCode").Value);

          // Each category goes both into the live _synchroStatusList and into a local list of the
          // categories that are still configured, which the purge compares against.
          _synchroStatusList.Add(name, code, groupName, groupCode);
          synchroStatusList.Add(name, code, groupName, groupCode);
        }

        // The purge runs only when the whole file was read; an exception leaves the entries
        // already added in place and skips the purge.
        PurgeNotUsedAnymoreSynchro(synchroStatusList);
      }
      catch (Exception ex)
      {
        Logger.Error("ConfigureSynchro : " + ex.ToString());
      }
      // ConfigureSynchroDone is called whether or not configuration succeeded.
      ConfigureSynchroDone();
    }

    protected virtual void ConfigureSynchroDone()
    {
      Logger.In();
      Logger.Out();
    }

    /// <summary>
    /// Check that some category are deprecated and will not activate a timer
    /// </summary>
    /// <param name="synchroStatusList"></param>
    private void PurgeNotUsedAnymoreSynchro(SynchroClientStatusList synchroStatusList)
    {
      Logger.In();
      // Stale entries are first collected into a separate list and only then removed, because
      // removing from _synchroStatusList while enumerating it would break the foreach.
      SynchroClientStatusList toRemove = new SynchroClientStatusList();
      // Both the scan and the removal happen under the list's SyncRoot lock, so no other thread
      // changes the list between the two steps.
      using (ThreadLock.Lock(_synchroStatusList.SyncRoot))
      {
        foreach (SynchroClientStatus syncSt in _synchroStatusList)
        {
          if (!synchroStatusList.Contains(syncSt))
            toRemove.Add(syncSt);
        }
        foreach (SynchroClientStatus syncSt in toRemove)
        {
          _synchroStatusList.Remove(syncSt);
        }
      }
    }

    #endregion Synchro
    #region BeforeReboot

    public void BeforeRebootBase(object obj)
    {
      Logger.In();
      SpecificLogger.Debug(SpecificLogger.Type.Reboot, "MFB - BeforeRebootBase - BEGIN");
      // The user is told the device will close before the subclass hook runs.
      ShowNotif("PDAWillClose");
      ManageSyncEvent(BeforeReboot, "BeforeReboot");
      SpecificLogger.Debug(SpecificLogger.Type.Reboot, "MFB - BeforeRebootBase - END");
      Logger.Out();
    }

    /// <summary>
    /// Called when the reboot of the pda is the next step.
    /// All the treatment concerning the module must be call in this method, because the reboot need to be done correctly before it to avoid some conflict on some thread
    /// </summary>
    private void BeforeReboot(object parameters)
    {
      Logger.In();
      BeforeReboot();
    }

    protected virtual void BeforeReboot()
    {
      Logger.In();
    }

    /// <summary>
    /// Called just a second before the reboot. At that step, you cannot do anything
    /// </summary>
    private void OnRebootEvent(object obj)
    {
      Logger.In();
      SpecificLogger.Debug(SpecificLogger.Type.Reboot, "MFB - OnRebootEvent - BEGIN");
      // Stops the timers and disposes the persistence manager and database just before the reboot.
      StopAll();
      SpecificLogger.Debug(SpecificLogger.Type.Reboot, "MFB - OnRebootEvent - END");
      Logger.Out();
    }

    /// <summary>
    /// Dispose somes object and stop somes thread
    /// </summary>
    private void StopAll()
    {
      Logger.In();

      // Stops the checkout timer and the GPS refresh before the persistence manager and the
      // database are disposed, so neither keeps running on a disposed object; each dispose is
      // skipped when its object is null.
      StopCheckoutTimer();
      StopGPSRefresh();

      if (_pm != null)
      {
        _pm.Dispose();
      }

      if (DbMobileBase != null)
      {
        DbMobileBase.Dispose();
      }
    }
    #endregion BeforeReboot
    #region SendLogs

    public void OnSendLog()
    {
      Logger.In();
      UpdateLastSendLogTick();
      Logger.Out();
    }
    private void UpdateLastSendLogTick()
    {
      Logger.In();
      // Environment.TickCount counts milliseconds since system start and wraps to negative values
      // after about 24.9 days, so any later comparison with this value must allow for the wrap.
      int newTick = Environment.TickCount;
      Logger.Trace("UpdateLastSendLogTick - LastSendLog (" + _lastSendLogTickCount + ") updated to "+newTick);
      _lastSendLogTickCount = newTick;
    }

    #endregion SendLogs

    #region RecoverState

    private void RegisterPersistentObject()
    {
      Logger.In();
      _pm.RegisterPersistentObject(this);
      Logger.Out();
    }

    /// <summary>
    /// Runs at startup in a set order: persistent state first, then the schema updates for each
    /// enabled manager, then the framework database, the recovery date and the job manager, and
    /// finally the RecoverStateDone hook.
    /// </summary>
    public void RecoverState()
    {
      Logger.In();

      // The return value records whether a saved state was found, and it is passed to the job
      // manager and to RecoverStateDone.
      _recovered = _pm.RecoverState(this);

      //Udpate La DB
      _translationMgr.UpdateDB();

      // When the list database update reports version "1.0.0", the parameter synchro is reset so
      // that its data is fetched again.
      if (_listMgr.UpdateDB(out string dbVersion) && dbVersion == "1.0.0")
      {
        ResetSynchro(_tAndTParameterSyncName);
      }
      if (_infoTraficEnabled)
      {
        _infoTraficMgr.UpdateDB();
      }
      if (_geofencingEnabled)
      {
        _geofencingMgr.UpdateDB();
      }
      if (_fileSynchroEnabled)
      {
        _fileSynchroMgr.UpdateDB();
      }
      UpdateDBFwk();

      // When CurrentDate has a year at or below the threshold and so looks unset, the current time
      // from TimeZoneHelper is used instead.
      _recoveredLastDate = CurrentDate.Year > 2010 ? CurrentDate : TimeZoneHelper.TimeZoneHelper.DateTimeNow();

      if (_jobMgrEnabled)
      {
        _this.JobsRecovered(_recovered);
        JobManagerRecoverState(_recovered);
      }

      RecoverStateDone(_recovered);
    }

    /// <summary>
    /// Called when the recover is done at the application statup
    /// </summary>
    protected virtual void RecoverStateDone(bool recovered)
    {
      Logger.In();
    }

    private void UpdateDBFwk()
    {
      Logger.In();
      string dbVersion;
      // UpdateDBBase returns an array whose first item is the updated flag and whose second is the
      // version string; the casts throw if that shape changes.
      object[] result = _dbMobile.UpdateDBBase();
      bool exUpdated = (bool)result[0];
      dbVersion = (string)result[1];

      if (exUpdated)
      {
        // After a base update from either listed version, the login and messenger synchros are
        // reset so their data is downloaded again.
        switch (dbVersion)
        {
          case "1.0.0":
            ResetSynchro(_tAndTLoginSyncName);
            ResetSynchro(_tAndTMessengerSyncName);
            break;
          case "1.1.0":
            ResetSynchro(_tAndTLoginSyncName);
            ResetSynchro(_tAndTMessengerSyncName);
            break;
        }
      }
      // dbVersion is overwritten by the second update's out value, and DBUpdated is notified only
      // when that update reports a change.
      if (_dbMobile.UpdateDB(out dbVersion))
      {
        _this.DBUpdated(dbVersion);
      }
    }

    public void OnPppConnectEvent()
    {
      Logger.In();
      PppConnected();
      Logger.Out();
    }

    /// <summary>
    /// When the PDA is connected to internet
    /// </summary>
    public void PppConnected()
    {
      Logger.In();
      // Messages are queued only when the selected box differs from the last one reported, so
      // reconnecting with the same box sends nothing.
      if (ConnectedDbbName != SelectedDbbName)
      {
        ConnectedDbbName = SelectedDbbName;
        Logger.Debug("PppConnected : '" + ConnectedDbbName + "'");
        object[] datas = { ConnectedDbbName };
        // Queues two messages: the box name first (with the extra true argument), then the box
        // name with the local connection time.
        ConnectionMgr.GetConnectionMgr().QueueMessage(GetAckDataMsg("DbbName", datas, true));
        datas = new object[] { ConnectedDbbName, TimeZoneHelper.TimeZoneHelper.DateTimeNow() };
        ConnectionMgr.GetConnectionMgr().QueueMessage(GetAckDataMsg("DbbConnection", datas));
      }
      Logger.Out();
    }


    /// <summary>
    /// When the server has connected
    /// </summary>
    public void OnConnectEvent()
    {
      Logger.In();
      ManageSyncEvent(Connected, "Connected");
      //send log : car on ne peut pas le faire dans le thread de l'event 'Connected' (risque de deadlock)
      Logger.GetLogger().SendLogDirAssync(_FLASH_DIR, _sendLogsEnabled, _logsLinesKept);
      Logger.Out();
    }
    private void Connected(object parameters)
    {
      Logger.In();
      Logger.Debug("Connected");
      ShowTitle();

      Refresh();
      Logger.Out();
    }


    /// <summary>
    /// When the server has disconnected
    /// </summary>
    public void OnDisconnectEvent()
    {
      Logger.In();
      ManageSyncEvent(NotConnected, "NotConnected");
      Logger.Out();
    }
    public void NotConnected(object parameters)
    {
      Logger.In();
      Logger.Debug("NotConnected");
      ShowTitle();
      // The button text alternates on each disconnect event, starting with "!!!" when
      // _notConToggle is false and then "!", so repeated events are visible on screen.
      bNotConnected.Text = _notConToggle ? "!" : "!!!";
      _notConToggle = !_notConToggle;
      Refresh();
      Logger.Out();
    }

    private void ShowTitle()
    {
      Logger.In();

      if (ConnectionMgr.GetConnectionMgr().ServerConnected)
      {
        bNotConnected.Visible = false;
        // Bringing the panel to the front on top of the other title panel is what switches the
        // visible title.
        pnTitleConnected.BringToFront();
      }
      else
      {
        pnTitleDisconnected.BringToFront();
        bNotConnected.Visible = true;
        // The button is brought to the front after the disconnected panel, so it stays on top of
        // it.
        bNotConnected.BringToFront();
      }

      _this.ShowMenu();

      // The stored position state is refreshed from the position manager only when GPS positioning
      // is on; otherwise ShowGpsState uses the last value.
      if (_gpsPosition)
      {
        _currentPositionState = _posMgr.CurrentPositionState;
      }
      ShowGpsState();
      Refresh();
      Logger.Out();
    }

    public void OnUpdateReceivingEvent()
    {
      Logger.In();
      UpdateReceiving();
      Logger.Out();
    }
    public void UpdateReceiving()
    {
      Logger.In();
      Logger.Debug("UpdateReceiving");
      ShowConfirmMsg("UpdateReceiving", SystemSound.Information);
      PlaySound(SystemSound.Alert);
      Logger.Out();
    }

    public void BeforePollEvent(object obj)
    {
      Logger.In();
      try
      {
        // GPS data is sent before the custom hook runs on each poll.
        SendGpsData();
        ManageSyncEvent(BeforePollCustomEvent, "BeforePollCustomEvent");
      }
      catch (ThreadAbortException)
      {
        Logger.Debug("BeforePollEvent : thread aborted.");
      }
      catch (Exception ex)
      {
        string msg = "BeforePollEvent : " + ex.ToString();
        Logger.Error(msg);
        // Any other failure is logged and rethrown as an ApplicationException carrying the same
        // text, so the caller sees the poll failure.
        throw new ApplicationException(msg);
      }
      Logger.Out();
    }
    private void BeforePollCustomEvent(object obj)
    {
      Logger.In();
      // The ping time is updated before the subclass hook, so the hook sees the new value.
      SetLastPingTimeBase();
      BeforePollCustomEvent();
    }
    protected virtual void BeforePollCustomEvent()
    {
      Logger.In();
      Logger.Out();
    }

    public void SetLastPingTimeBase()
    {
      Logger.In();
      // Stores the time of the ping as day/month/year and 24-hour hours:minutes text, then lets
      // SetLastPing use it.
      LastPing = TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString("dd/MM/yyyy HH:mm");
      SetLastPing();
    }

    #endregion

    #region DataMessageParameters

    private void InitDataMessageParameters()
    {
      Logger.In();
      // Copies the message limits and the category and group identifiers from _this into fields,
      // presumably for later use when building data messages.
      _sendInMaxQuick = _this.GetSendInMaxQuick();
      _sendInMaxSlow = _this.GetSendInMaxSlow();

      _loginCategoryName = _this.GetLoginCategoryName();
      _logoffCategoryName = _this.GetLogoffCategoryName();
      _loginMgtGroupName = _this.GetLoginMgtGroupName();
      _loginMgtGroupCode = _this.GetLoginMgtGroupCode();
      _loadCapacityCategoryName = _this.GetLoadCapactityCategoryName();
      _loadCapacityGrpName = _this.GetLoadCapactityGroupName();
      _loadCapacityGrpCode = _this.GetLoadCapactityGroupCode();
      _parkingCategoryName = _this.GetParkingCategoryName();
      _parkingGrpName = _this.GetParkingGroupName();
      _parkingGrpCode = _this.GetParkingGroupCode();

      // The job category names are set only when the job manager is enabled; otherwise those
      // fields keep their previous values.
      if (_jobMgrEnabled)
      {
        _jobDoneCategoryName = _this.GetJobDoneCategoryName();
        _jobStatusChangedCategoryName = _this.GetJobStatusChangedCategoryName();
      }
      Logger.Out();
    }
    #endregion DataMessageParameters
  }

}
