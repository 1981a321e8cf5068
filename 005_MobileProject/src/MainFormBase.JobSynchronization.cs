/*
 * Handles the end of a planning (job) synchronization and exposes the identity, messaging and
 * logging members used by the sync and connection layers. JobSynchronizationDone takes the sync
 * result and a snapshot taken before the sync. It records inserted and updated job ids as unread,
 * then refreshes or aborts the current or last suspended planned job. Finally it picks a dialog, a
 * web view or an override to show the new planning. Protected virtual hooks with neutral defaults
 * let subclasses change each decision. The other members build DataMessages stamped with the
 * form's Code, route message-queue messages to an override, and toggle trace and GPS logging,
 * saving each choice to the "logs" config section.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using CompactConnectionManager;
using CompactDataTransfer;
using CompactFormManager;
using CompactGPSManager;
using CompactJobManager;
using CompactLogManager;
using CompactModuleManager;
using static CompactModuleManager.ModuleBase;
using CompactPersistenceManager;
using CompactPositionManager;
using CompactSynchroManagerClient;
using CompactTranslationManager;
using CompactUpdateManager;
using CompactUtilities;
using CompactUtilities.SynchronizedParameters;
using CompactZipper;
using CrossPlatformModule.Utils.JsApi;
using JsonLib;
using ServiceLocation;
using ServiceLocation.Services;
using TimeZoneHelper;
using CompactMessenger;
using LicenseManager;
using System.Linq;
using static CompactUtilities.SoundManager;

namespace MobileProject
{
	public partial class MainFormBase : InvokableForm, IUpdatable, IConnectable, ISynchronizable, ILoggable, IGeofencingable, IJob, IMessengerable<JavascriptApi>, IModulable, IUser, ISignatureDetailsUser, IMobileListManager, IParametersProvider, ICurrentJobProvider, INavigationProvider, ISynchroContainer, IPhoneManager, IUrlOpener, LicenseManager.IMainForm
	{
		protected void JobSynchronizationDone(SynchroResult synchroResult, object[] beforeSynchroResultAll, string objectName)
		{
			Logger.In();

			object[] beforeSynchroResult;
			ArrayList deletedIdBeforeSync;
			IJSONConvertible jobsBeforeSynchro;

			// A null snapshot is logged and replaced by an empty deleted-id list, so the Count and
			// Contains checks below still work. The old-jobs list handed to the web view is then
			// null.
			if (beforeSynchroResultAll == null)
			{
				Logger.Error("MainFormBase.JobSynchronizationDone : beforeSynchroResultAll is null\r\nStack: " + System.Environment.StackTrace);
				deletedIdBeforeSync = new ArrayList();
				jobsBeforeSynchro = null;
				beforeSynchroResult = null;
			}
			else
			{
				// The snapshot is expected as [0] = object[] { ArrayList of ids deleted before the
				// sync, job snapshot } and [1] = the object[] later passed to
				// MustReloadPlanningAfterJobSynchro.
				object[] arrAll = (object[])beforeSynchroResultAll[0];
				beforeSynchroResult = (object[])beforeSynchroResultAll[1];
				deletedIdBeforeSync = (ArrayList)arrAll[0];
				jobsBeforeSynchro = (IJSONConvertible)arrAll[1];
			}

			CompactSynchroManagerClient.SynchroResultElement syncResultElt;
			// Passes log = false, so the per-id debug lines that the three-argument overload
			// writes are skipped here.
			bool hasChanged = SyncObjectChanged(objectName, synchroResult, out syncResultElt, false);
			// The local list gets every inserted and updated id, with an id repeated if it appears
			// in both. The unread field list only gains ids it does not already hold.
			List<int> planningNotYetReadIdListAdded = new List<int>();
			foreach (int id in syncResultElt.InsertedId)
			{
				planningNotYetReadIdListAdded.Add(id);
				if (!_planningNotYetReadIdList.Contains(id))
				{
					_planningNotYetReadIdList.Add(id);
				}
			}
			foreach (int id in syncResultElt.UpdatedId)
			{
				planningNotYetReadIdListAdded.Add(id);
				if (!_planningNotYetReadIdList.Contains(id))
				{
					_planningNotYetReadIdList.Add(id);
				}
			}
			NewPlanningReceived(planningNotYetReadIdListAdded);

			Logger.Debug("OLD : " + GetStringPlanningJobId());
			FillListBoxTask();
			// Deletions are tested separately because SyncObjectChanged counts only inserts and
			// updates.
			if (hasChanged || deletedIdBeforeSync.Count > 0 || MustReloadPlanningAfterJobSynchro(synchroResult, beforeSynchroResult))
			{
				Logger.Debug("NEW PLANNING RECEIVED");
				if (IsLogged)
				{
					bool abort = false;

					bool currentModified = false;
					// The current planned job takes precedence. The last suspended job is checked
					// only when there is no current planned job with an id above -1.
					if (CurrentJobBase != null && CurrentJobBase.Id > -1 && CurrentJobBase.IsPlanned)
					{
						if (syncResultElt.UpdatedId.Contains(CurrentJobBase.Id))
						{
							Logger.Debug("CURRENT JOB UPDATED");
							currentModified = true;
							// Copies the freshly synchronized planned entry into the current job
							// object, so the screen and the saved state both reflect the server's
							// update.
							int index = JobMgr.GetJobMgr().PlannedJobs.GetIndexOf(CurrentJobBase);
							JobBase planningJob = JobMgr.GetJobMgr().PlannedJobs[index];
							CurrentJobBase.Refresh(planningJob);

							CurrentJobChanged();
							SaveCurrentJob(CurrentJobBase);
						}
						else if (deletedIdBeforeSync.Contains(CurrentJobBase.Id))
						{
							Logger.Debug("PLANNED JOB ABORTED");
							abort = true;

							// The cancel reason, code and date are stored in fields before the
							// abort call.
							_drivingCanceledReasonCode = "9999";
							_drivingCanceledReason = "ID : " + CurrentJobBase.Id + " - PLANNED TASK DELETED FROM SERVER";
							_drivingCanceledDate = TimeZoneHelper.TimeZoneHelper.DateTimeNow(); ;

							AbortJob(_drivingCanceledReasonCode, _drivingCanceledReason);
						}
					}
					else if (LastSuspendedJobBase != null && LastSuspendedJobBase.Id > -1 && LastSuspendedJobBase.IsPlanned)
					{
						if (syncResultElt.UpdatedId.Contains(LastSuspendedJobBase.Id))
						{
							Logger.Debug("PREVIOUS PLANNED JOB UPDATED");
							currentModified = true;
							int index = JobMgr.GetJobMgr().PlannedJobs.GetIndexOf(LastSuspendedJobBase);
							JobBase planningJob = JobMgr.GetJobMgr().PlannedJobs[index];
							LastSuspendedJobBase.Refresh(planningJob);

							CurrentJobChanged();
							SaveLastSuspendedJob(LastSuspendedJobBase);
						}
						else if (deletedIdBeforeSync.Contains(LastSuspendedJobBase.Id))
						{
							Logger.Debug("PREVIOUS PLANNED JOB ABORTED");
							abort = true;

							_drivingCanceledReasonCode = "9999";
							_drivingCanceledReason = "ID : " + LastSuspendedJobBase.Id + " - PLANNED TASK DELETED FROM SERVER";
							_drivingCanceledDate = TimeZoneHelper.TimeZoneHelper.DateTimeNow(); ;

							AbortSuspendedJob(_drivingCanceledReasonCode, _drivingCanceledReason);
						}
					}

					// Shows the planning unless the only change already handled was the current or
					// suspended job. For example, a single update that refreshed the current job
					// gives UpdatedId.Count == 1 with currentModified true, so no branch here
					// matches and the else-if shows msgCurrentJobUdpated. A single deletion that
					// caused the abort instead shows PlannedJobRemoved.
					if (syncResultElt.InsertedId.Count > 0 || syncResultElt.UpdatedId.Count > 1 || deletedIdBeforeSync.Count > 1 ||
						(deletedIdBeforeSync.Count == 1 && !abort) || (syncResultElt.UpdatedId.Count == 1 && !currentModified))
					{
						bool plannedJobsChanged = true;

						// The base hook returns false, so plannedJobsChanged stays true and the
						// planning is shown whenever the condition above holds.
						if (MustCheckIfPlannedJobsChanged())
						{
							plannedJobsChanged = PlannedJobsChanged(syncResultElt);
						}

						if (plannedJobsChanged)
						{
							CompactLogManager.Logger.Debug("NEW PLANNING SHOWN");
							bool ok = false;
							bool activePlanning = _this.IsOnPlanningScreen();
							Sound nextSound;
							// The built-in dialogs are used only when no override handled the
							// display and ShowPlanningUpdates is off; when ShowPlanningUpdates is on
							// and no override handled it, a web view shows the new and old job lists.
							bool customShown = CustomShowNewPlanning(syncResultElt, out nextSound);
							if (!customShown && !JobMgrConfig.ShowPlanningUpdates)
							{
								if (activePlanning || JobMgrConfig.AutoGoToNewPlanning)
								{
									ShowConfirmMsg(activePlanning ? "NewPlanningAlreadyOnIt" : "NewPlanning2", nextSound);
									ok = true;
								}
								else
								{
									// The answer comes back through the callback, so ok stays
									// false on this path. The block below then only runs
									// ShowNavigator when a job was aborted.
									ShowYesNoMsg("NewPlanning", nextSound, delegate (System.Windows.Forms.DialogResult result)
									{
										if (result == DialogResult.Yes)
										{
											if (OnNewPlanningMustGoToPlanning())
												_this.GoToPlanningScreen();
										}
										PlaySound(Sound.Click);
									});
								}
								Logger.Debug("NewPlanning CLICK : " + ok);
								if (ok)
								{
									// An empty planning shows NoJobsAvailable and leaves the
									// planning screen for the menu if the user was on it.
									if (PlannedJobs.Count > 0)
									{
										if (activePlanning)
										{
											InitPlanning();
										}
										else
										{
											if (OnNewPlanningMustGoToPlanning())
												_this.GoToPlanningScreen();
										}
									}
									else
									{
										ShowConfirmMsg("NoJobsAvailable", Sound.Warning);
										if (activePlanning)
										{
											_this.GoToMenu();
										}
									}
								}
								else if (abort)
								{
									ShowNavigator();
								}
							}
							else if (!customShown)
							{
								// The web view fetches its data through the GetData handler, which
								// pairs the current planned jobs (tagged by change type) with the
								// snapshot taken before the sync.
								List<DelegatedHandler> customFct = new List<DelegatedHandler>(new DelegatedHandler[]{
									new DelegatedHandler("GetData", delegate (XmlObject input){
										JSONObject result = new JSONObject();
										result.Set("newJobs", GetJsonDataOfPlannedJobs(syncResultElt));
										result.Set("oldJobs", jobsBeforeSynchro);
										return result;
									})
								});

								// Navigation happens only on OK and only if
								// OnNewPlanningMustGoToPlanning allows it.
								ConfirmFormLauncher.ShowWebViewForm(_planningUpdateBody.Value, _planningUpdateHead.Value, customFct, result =>
								{
									if (result == DialogResult.OK)
									{
										if (OnNewPlanningMustGoToPlanning())
											_this.GoToPlanningScreen();
									}
								}
								);
							}
						}
					}
					else if (abort)
					{
						ShowConfirmMsg("PlannedJobRemoved", Sound.Cross);
					}
					else if (currentModified)
					{
						ShowConfirmMsg("msgCurrentJobUdpated", Sound.Click);
					}
				}
				else
				{
					NotifyNewPlanningWhenNoLogged();
				}
			}
			Logger.Debug("NEW : " + GetStringPlanningJobId());
			// Runs on every call, whether or not the planning changed.
			CheckForReadyUpdate();
		}
				 
		/// <summary>
		/// Job_status is 0 when the id is in DeletedId, 1 in InsertedId and 2 in UpdatedId, tested
		/// in that order. All other jobs get 3, and every job gets 3 when syncResultElt is null.
		/// isLastSuspended is true only for the entry whose id matches the suspended job, and only
		/// while HasSuspendedJob holds.
		/// </summary>
		protected JSONList GetJsonDataOfPlannedJobs(SynchroResultElement syncResultElt = null)
		{
			JSONList jsonPlannedJobs = new JSONList();
			foreach (JobBase jobBase in PlannedJobs)
			{
				JSONObject jsobJobBase = new JSONObject();
				int status = 3;
				if (syncResultElt != null)
				{
					if (syncResultElt.DeletedId.Contains(jobBase.Id))
						status = 0;
					else if (syncResultElt.InsertedId.Contains(jobBase.Id))
						status = 1;
					else if (syncResultElt.UpdatedId.Contains(jobBase.Id))
						status = 2;
				}
				jsobJobBase.Set("Job_status", status);
				jsobJobBase.Set("Job_id", jobBase.Id);
				jsobJobBase.Set("XML", jobBase.WelrodexAddOnXmlNode.OuterXml);
				jsobJobBase.Set("executed", jobBase.Executed);
				bool isLastSuspended = false;
				if (HasSuspendedJob)
				{
					isLastSuspended = jobBase.Id == LastSuspendedJobBase.Id;
				}
				jsobJobBase.Set("isLastSuspended", isLastSuspended);
				jsobJobBase.Set("status", jobBase.StatusToString());
				jsonPlannedJobs.Add(jsobJobBase);
			}

			return jsonPlannedJobs;
		}

		/// <summary>
		/// Used instead of any planning display when a sync brings changes while the user is not
		/// logged in.
		/// </summary>
		protected virtual void NotifyNewPlanningWhenNoLogged()
		{
			Logger.In();
			ShowConfirmMsg("PlanningCannotBeAccessed", Sound.Cross);
		}

		/// <summary>
		/// Must be called in JobSynchronizationDone
		/// </summary>
		protected virtual bool MustCheckIfPlannedJobsChanged()
		{
			// The base returns false, so PlannedJobsChanged is not consulted.
			Logger.In();
			return false;
		}

		/// <summary>
		/// Must be called in JobSynchronizationDone
		/// </summary>
		protected virtual bool PlannedJobsChanged(SynchroResultElement syncResultElt)
		{
			// Consulted only when MustCheckIfPlannedJobsChanged returns true. Returning false then
			// suppresses every planning display for this sync.
			Logger.In();
			return false;
		}

		/// <summary>
		/// Returning true means the override has displayed the planning and no built-in dialog or
		/// web view is shown. nextSound is the sound the built-in confirm and yes/no dialogs play.
		/// </summary>
		protected virtual bool CustomShowNewPlanning(SynchroResultElement syncResultElt, out Sound nextSound)
		{
			Logger.In();
			nextSound = Sound.ElectroInfo;
			return false;
		}

		/// <summary>
		/// Each path that would open the planning screen after a new planning asks this first.
		/// Returning false keeps the user where they are.
		/// </summary>
		protected virtual bool OnNewPlanningMustGoToPlanning()
		{
			Logger.In();
			return true;
		}
		
		/// <summary>
		/// Called after the current or suspended job is refreshed from the new planning and before
		/// it is saved.
		/// </summary>
		protected virtual void CurrentJobChanged()
		{
			Logger.In();
		}

		protected bool SyncObjectChanged(string objectName, SynchroResult synchroResult, out CompactSynchroManagerClient.SynchroResultElement syncResultElt)
		{
			Logger.In();
			return SyncObjectChanged(objectName, synchroResult, out syncResultElt, true);
		}

		/// <summary>
		/// hasChanged is true when at least one id was inserted or updated. Deletions alone leave
		/// it false.
		/// </summary>
		protected bool SyncObjectChanged(string objectName, SynchroResult synchroResult, out CompactSynchroManagerClient.SynchroResultElement syncResultElt, bool log)
		{
			Logger.In();
			bool hasChanged = false;
			syncResultElt = synchroResult.GetResult(objectName);
			hasChanged = syncResultElt.InsertedId.Count > 0 || syncResultElt.UpdatedId.Count > 0;
			if (log)
			{
				Logger.Debug(objectName + ": insertedId => " + syncResultElt.InsertedIdList);
				Logger.Debug(objectName + ": updatedId => " + syncResultElt.UpdatedIdList);
				Logger.Debug(objectName + ": deletedId => " + syncResultElt.DeletedIdList);
			}
			return hasChanged;
		}

		/// <summary>
		/// The base returns false. An override can force the reload path using the pre-sync data.
		/// </summary>
		public virtual bool MustReloadPlanningAfterJobSynchro(SynchroResult synchroResult, object[] beforeSynchroResult)
		{
			Logger.In();
			return false;
		}

		/// <summary>
		/// The base throws. MQueueMessageReceived(DataMessage) catches this and logs it, so a
		/// project without an override logs one error per received message.
		/// </summary>
		protected virtual bool CustomMQueueMessageReceivedEvent(DataMessage m)
		{
			Logger.In();
			throw new ApplicationException("MQManager not yet implemented in this project");
		}

		/// <summary>
		/// Wraps the payload in a one-element object[] and hands it to ManageSyncEvent under the
		/// name "MQueueMessageReceived".
		/// </summary>
		private void MQueueMessageReceivedUIEvent(object o)
		{
			Logger.In();
			ManageSyncEvent(new MethodCallInvoker(MQueueMessageReceived), new object[] { o }, "MQueueMessageReceived");
			Logger.Out();
		}

		private void MQueueMessageReceived(object o)
		{
			Logger.In();
			// Unwraps the array built in MQueueMessageReceivedUIEvent, whose first element must be
			// the DataMessage.
			DataMessage m = (DataMessage)((object[])o)[0];
			MQueueMessageReceived(m);
			Logger.Out();
		}

		private void MQueueMessageReceived(DataMessage m)
		{
			Logger.In();
			try
			{
				CustomMQueueMessageReceivedEvent(m);
			}
			catch (Exception ex)
			{
				Logger.Error("MQueueMessageReceived('" + m.CategoryName + "') ERROR : " + ex);
			}
			Logger.Out();
		}

		/// <summary>
		/// Reads at most 1000 rows. Each value is quoted and followed by ';', and each row ends
		/// with "\r\n". For example, a row holding 1 and "a" gives "'1';'a';\r\n", and the final
		/// Remove strips that last "\r\n". An empty table returns an empty string.
		/// </summary>
		private string GetString(DataTable dt)
		{
			Logger.In();
			string values = string.Empty;
			int maxRows = 0;
			foreach (DataRow dr in dt.Rows)
			{
				if (maxRows == 1000)
					break;
				foreach (object obj in dr.ItemArray)
				{
					values += "'" + Convert.ToString(obj) + "';";
				}
				values += "\r\n";
				maxRows++;
			}
			if (values.Length < 2)
				return values;
			return values.Remove(values.Length - 2, 2);
		}

		/// <summary>
		/// These factories pass the form's Code as the first argument of each DataMessage builder.
		/// </summary>
		protected DataMessage GetSplittedDataMsg(string categoryName, object[] data, int maxBytes)
		{
			Logger.In();
			return DataMessage.GetSplittedDataMsg(Code, categoryName, data, maxBytes);
		}

		public DataMessage GetAckDataMsg(string categoryName, object data)
		{
			Logger.In();
			return GetAckDataMsg(categoryName, data, false);
		}

		protected DataMessage GetAckDataMsg(string categoryName, object data, bool unique)
		{
			Logger.In();
			return DataMessage.GetAckDataMsg(Code, categoryName, data, unique);
		}

		protected DataMessage GetAckDataMsg(string categoryName, object data, bool unique, bool cached)
		{
			Logger.In();
			return DataMessage.GetAckDataMsg(Code, categoryName, data, unique, cached);
		}

		protected DataMessage GetAckOrderedDataMsg(string categoryName, object data, byte ackOrderedGroupCode, string ackOrderedGroupName)
		{
			Logger.In();
			return DataMessage.GetAckOrderedDataMsg(Code, categoryName, data, ackOrderedGroupCode, ackOrderedGroupName);
		}

		protected DataMessage GetDbSynchroDataMsg(string categoryName, object data, string synchroName)
		{
			Logger.In();
			// An unknown synchro name is only logged. The message is still built, with the
			// undefined byte as its code.
			byte synchroCode = _synchroStatusList.GetSyncCode(synchroName);
			if (synchroCode == CompactUtilities.Utility.UNDEFINED_BYTE)
				Logger.Error("GetDbSynchroDataMsg : synchroCode is undefined or not found for synchroName '" + synchroName + "'");
			return DataMessage.GetDbSynchroDataMsg(Code, categoryName, data, synchroCode, synchroName);
		}

		public DataMessage GetMQueueDataMsg(string categoryName, object data)
		{
			Logger.In();
			return DataMessage.GetMQueueDataMsg(Code, categoryName, data);
		}

		public string GetGroup()
		{
			Logger.In();
			return _group;
		}

		public string GetName()
		{
			Logger.In();
			return _name;
		}

		public string GetPlatform()
		{
			Logger.In();
			return "android";
		}

		public string GetArchitecture()
		{
			Logger.In();
			return "android";
		}

		public ModuleVersion GetCurrentVersion()
		{
			Logger.In();
			return Launcher.GetCurrentVersion();
		}

		/// <summary>
		/// Goes through Clone, whereas GetSynchroStatus returns the item straight from
		/// _synchroStatusList.
		/// </summary>
		public SynchroClientStatusList GetSynchroStatusList()
		{
			Logger.In();
			return _synchroStatusList.Clone();
		}

		public SynchroClientStatus GetSynchroStatus(string syncName)
		{
			Logger.In();
			return (_synchroStatusList.GetItem(syncName));
		}

		/// <summary>
		/// The public members below forward to protected virtual hooks. By default these return
		/// null or an empty array.
		/// </summary>
		public object[] GetSynchroParameters(string synchroName)
		{
			return GetCustomSynchroParameters(synchroName);
		}

		protected virtual object[] GetCustomSynchroParameters(string synchroName)
		{
			return null;
		}

		public string GetId()
		{
			Logger.In();
			return CompactUtilities.Utility.GetDeviceID();
		}

		public string[] GetCustomCategoriesToProcessBase()
		{
			return GetCustomCategoriesToProcess();
		}

		protected virtual string[] GetCustomCategoriesToProcess()
		{
			return new string[] { };
		}

		public string[] GetCategoriesToCountAtRebootBase()
		{
			return GetCategoriesToCountAtReboot();
		}

		protected virtual string[] GetCategoriesToCountAtReboot()
		{
			return new string[] { };
		}

		public bool IsAuthenticated()
		{
			Logger.In();
			return Authenticated;
		}

		public virtual object[] GetCustomArgs()
		{
			return null;
		}

		public void ExecuteScript(string script)
		{
			Logger.In();
			LogCommand(GetExecuteScript(script));
		}

		public byte[] GetExecuteScript(string script)
		{
			return null;
		}

		public void SendLog()
		{
			Logger.In();
			Logger.GetLogger().SendLogDirAssync(_FLASH_DIR, true);
			Logger.Out();
		}

		public void Reboot()
		{
			Logger.In();
			Logger.Out();
		}

		/// <summary>
		/// Shows the message with the warning sound, then plays the click sound.
		/// </summary>
		public void ShowMsg(string msg)
		{
			Logger.In();
			ShowConfirmMsg(msg, false, Sound.Warning);
			PlaySound(Sound.Click);
			Logger.Out();
		}

		public void EnableTrace()
		{
			Logger.In();
			SetTrace(true);
			Logger.Out();
		}

		public void DisableTrace()
		{
			Logger.In();
			SetTrace(false);
			Logger.Out();
		}

		/// <summary>
		/// Updates the logger and the _traceEnabled field, then saves the value under
		/// logs/traceEnabled as "True" or "False", the text bool gives when concatenated.
		/// </summary>
		private void SetTrace(bool enabled)
		{
			Logger.In();
			Logger.EnableTrace(enabled);
			_traceEnabled = enabled;
			Logger.Error("SetTrace(" + enabled + ") : done");
			UpdateConfig("logs", "traceEnabled", enabled + "");
			Logger.Out();
		}

		public void EnableGpsLog()
		{
			Logger.In();
			SetGpsLog(true);
			Logger.Out();
		}

		public void DisableGpsLog()
		{
			Logger.In();
			SetGpsLog(false);
			Logger.Out();
		}

		/// <summary>
		/// The position manager is toggled only when _gpsPosition is set. The logs/gpsEnabled
		/// setting is saved either way.
		/// </summary>
		private void SetGpsLog(bool enabled)
		{
			Logger.In();
			if (_gpsPosition)
			{
				if (enabled)
					_posMgr.EnableLogGpsData();
				else
					_posMgr.DisableLogGpsData();
				Logger.Error("SetGpsLog(" + enabled + ") : done");
			}
			else
			{
				Logger.Error("SetGpsLog(" + enabled + ") ERROR : PositionManager not enabled");
			}
			UpdateConfig("logs", "gpsEnabled", enabled + "");
			Logger.Out();
		}

		/// <summary>
		/// Logging-level changes go through SetLogDebug, in the same way SetTrace and SetGpsLog
		/// handle the other log switches.
		/// </summary>
		public void EnableLogDebug()
		{
			Logger.In();
			SetLogDebug(true);
			Logger.Out();
		}

		public void DisableLogDebug()
		{
			Logger.In();
			SetLogDebug(false);
			Logger.Out();
		}
	}
}
