/*
 * Handles trailer coupling, checklist and job reporting, GPS-driven job state changes and
 * navigation requests for the main form. Per-stop hooks come in pairs: a virtual Get*JobSubmodule
 * that throws unless a subclass overrides it, and an OnCustomInit* that forwards to the matching
 * InitCustom* on _this. Coupling runs CouplingTrailer, then either OnTrailerCoupled, which sends a
 * trailer login and may open the checklist, or AbortCouplingTrailer, which clears the trailer and
 * puts the stop's coupling input back. Checklist, other-reason and new-GPS data leave as XML or
 * text job info stamped with TimeZoneHelper's current time.
 */
using System;
using System.Linq;
using System.Xml;
using CompactConnectionManager;
using CompactFormManager;
using CompactJobManager;
using CompactGPSManager;
using CompactLogManager;
using CompactMessenger;
using CompactModuleManager;
using static CompactModuleManager.ModuleBase;
using CompactPersistenceManager;
using CompactPositionManager;
using CompactSynchroManagerClient;
using CompactTranslationManager;
using CompactUpdateManager;
using CompactUtilities;
using JobLib;
using LicenseManager;
using ModuleLib;
using ModuleLib.Library;
using OpenNETCF.Windows.Forms;
using TimeZoneHelper;
using CrossPlatformModule.Utils.JsApi;
using XPFCore.Media;
using XPFCore.Services.ServiceInterfaces;
using ServiceLocation;
using ServiceLocation.Services;

namespace MobileProject
{
	public partial class MainFormBase : InvokableForm, IUpdatable, IConnectable, ISynchronizable, ILoggable, IGeofencingable, IJob, IMessengerable<JavascriptApi>, IModulable, IUser, ITranslatable, ISignatureDetailsUser, IMobileListManager, IParametersProvider, ICurrentJobProvider, INavigationProvider, ISynchroContainer, IPhoneManager, IUrlOpener, LicenseManager.IMainForm
	{

        #region Overrides EventHandlers

        public void OnCustomInitPrivate()
        {
            CompactLogManager.Logger.In();
            _this.InitCustomPrivate();
        }

        /// <summary>
        /// Throws on every call unless a subclass overrides it; each Get*JobSubmodule in this class
        /// follows the same rule.
        /// </summary>
        public virtual object GetSleepingJobSubmodule()
        {
            CompactLogManager.Logger.In();
            throw new Exception("You must override GetSleepingJobSubmodule to use the PackagingModule");
        }

        /// <summary>
        /// Each OnCustomInit* only logs and forwards to the matching InitCustom* on _this, so the
        /// per-stop setup lives there.
        /// </summary>
        public void OnCustomInitSleeping()
        {
            CompactLogManager.Logger.In();
            _this.InitCustomSleeping();
        }

        public virtual object GetDriveToQGJobSubmodule()
        {
            CompactLogManager.Logger.In();
            throw new Exception("You must override GetDriveToQGJobSubmodule to use the PackagingModule");
        }

        public void OnCustomInitDriveToQG()
        {
            CompactLogManager.Logger.In();
            _this.InitCustomDriveToQG();
        }

        public virtual object GetLoadingQGJobSubmodule()
        {
            CompactLogManager.Logger.In();
            throw new Exception("You must override GetLoadingQGJobSubmodule to use the PackagingModule");
        }

        public void OnCustomInitLoadingQG()
        {
            CompactLogManager.Logger.In();
            _this.InitCustomLoadingQG();
        }

        public virtual object GetGarageQGJobSubmodule()
        {
            CompactLogManager.Logger.In();
            throw new Exception("You must override GetGarageQGJobSubmodule to use the PackagingModule");
        }

        public void OnCustomInitGarageQG()
        {
            CompactLogManager.Logger.In();
            _this.InitCustomGarageQG();
        }

        public virtual object GetCouplingJobSubmodule()
        {
            CompactLogManager.Logger.In();
            throw new Exception("You must override GetCouplingJobSubmodule to use the PackagingModule");
        }

        public void OnCustomInitCoupling()
        {
            CompactLogManager.Logger.In();
            _this.InitCustomCoupling();
            CompactLogManager.Logger.Out();
        }

        public virtual object GetUncouplingJobSubmodule()
        {
            CompactLogManager.Logger.In();
            throw new Exception("You must override GetUncouplingJobSubmodule to use the PackagingModule");
        }

        public void OnCustomInitUncoupling()
        {
            CompactLogManager.Logger.In();
            _this.InitCustomUncoupling();
            CompactLogManager.Logger.Out();
        }

        #endregion

        #region Coupling Trailer

        /// <summary>
        /// Returns the result of CustomCouplingTrailer. On success with isCoupled true it plays the
        /// accepted sound and records the coupling. On success with isCoupled false it does nothing
        /// more. On failure it rolls the coupling input back and still returns false.
        /// </summary>
        protected bool CouplingTrailer(bool isCoupled)
        {
            CompactLogManager.Logger.In();
            bool result = CustomCouplingTrailer();
            if (result)
            {
                if (isCoupled)
                {
                    PlaySound(CompactUtilities.SoundManager.Sound.Accepted);
                    CoupledTrailer();
                }
            }
            else
            {
                AbortCouplingTrailer();
            }
            return result;
        }

        /// <summary>
        /// The order matters: the stop's coupling data is captured before ResetCouplingTrailer
        /// clears the trailer fields and text box, then written back, so the data the user entered
        /// survives the failed attempt.
        /// </summary>
        private void AbortCouplingTrailer()
        {
            CompactLogManager.Logger.In();
            object[] currentCouplingData = GetCurrentCouplingTrailerData();
            ResetCouplingTrailer();
            ResetCouplingTrailerData(currentCouplingData);
            FocusCouplingTrailer();
            CompactLogManager.Logger.Out();
        }

        /// <summary>
        /// Succeeds by default. Only when trailer login is enabled does the outcome depend on
        /// CheckAndGetTrailer resolving the reference typed on the stop module.
        /// </summary>
        protected virtual bool CustomCouplingTrailer()
        {
            CompactLogManager.Logger.In();
            bool result = true;
            if (result && ProductConfig.LoginTrailerEnabled)
            {
                result = CheckAndGetTrailer(StopModule.CouplingTrailerRef);
            }
            return result;
        }

        protected void CoupledTrailer()
        {
            CompactLogManager.Logger.In();
            OnTrailerCoupled();
            CompactLogManager.Logger.Out();
        }

        /// <summary>
        /// With a selected trailer, copies its Id and Reference into TrailerId and TrailerRef
        /// before sending the login. SendLogin gets -1 in its other three positions and only the
        /// trailer values.
        /// </summary>
        protected void OnTrailerCoupled()
        {
            CompactLogManager.Logger.In();
            if (SelectedTrailer != null)
            {
                TrailerId = SelectedTrailer.Id;
                TrailerRef = SelectedTrailer.Reference;
                SendLogin(-1, -1, TrailerId, TrailerRef, -1);
            }
            // ComingFromCoupling is set before LaunchCheckList runs, so the checklist can tell
            // that coupling opened it.
            if (CheckListForcedAtCoupling)
            {
                ComingFromCoupling = true;
                _this.LaunchCheckList(false);
            }
        }

		protected virtual object[] GetCurrentCouplingTrailerData()
		{
			return StopModule.GetCouplingData();
		}

        /// <summary>
        /// Does nothing unless this is a product build with trailer login enabled. Otherwise it
        /// sets TrailerRef to empty, TrailerId to -1 and SelectedTrailer to null, then clears the
        /// coupling text box.
        /// </summary>
        protected void ResetCouplingTrailer()
        {
            CompactLogManager.Logger.In();
            if (IsProduct && ProductConfig.LoginTrailerEnabled)
            {
                TrailerRef = string.Empty;
                TrailerId = -1;
                SelectedTrailer = null;
                ResetTextBoxTrailerCoupling();
            }
            CompactLogManager.Logger.Out();
        }

        protected virtual void ResetTextBoxTrailerCoupling()
        {
            CompactLogManager.Logger.In();
            StopModule.ResetTextBoxTrailerCoupling();
            CompactLogManager.Logger.Out();
        }

        /// <summary>
        /// Hands back the array captured by GetCurrentCouplingTrailerData so the stop module can
        /// restore its coupling fields.
        /// </summary>
        protected virtual void ResetCouplingTrailerData(object[] currentCouplingData)
        {
            CompactLogManager.Logger.In();
            StopModule.RestoreCouplingData(currentCouplingData);
            CompactLogManager.Logger.Out();
        }

        protected virtual void FocusCouplingTrailer()
        {
            CompactLogManager.Logger.In();
            StopModule.FocusTextBoxTrailerCoupling();
        }

        #endregion

        #region Overrides EventHandlers

        public virtual object GetOtherJobSubmodule()
        {
            CompactLogManager.Logger.In();
            throw new Exception("You must override GetOtherJobSubmodule to use the PackagingModule");
        }

        public void OnCustomInitOther()
        {
            CompactLogManager.Logger.In();
            _this.InitCustomOther();
            CompactLogManager.Logger.Out();
        }

        /// <summary>
        /// Records the other-stop reason as unique job info under the OTHER_TEXT key.
        /// </summary>
        public void ManageOtherInfo()
        {
            CompactLogManager.Logger.In();
            AddUniqueJobInfo("OTHER_TEXT", OtherStopModule.OtherReason, TimeZoneHelper.TimeZoneHelper.DateTimeNow());
        }

        #endregion

        #region Overrides EventHandlers

        public virtual object GetPoliceCustomsJobSubmodule()
        {
            CompactLogManager.Logger.In();
            throw new Exception("You must override GetPoliceCustomsJobSubmodule to use the PackagingModule");
        }

        public void OnCustomInitPoliceCustoms()
        {
            CompactLogManager.Logger.In();
            _this.InitCustomPoliceCustoms();
        }

        #endregion

        #region Overrides EventHandlers

        public virtual object GetCheckListJobSubmodule()
        {
            CompactLogManager.Logger.In();
            throw new Exception("You must override GetCheckListJobSubmodule to use the PackagingModule");
        }

        public void OnCustomInitCheckList(bool isBack)
        {
            CompactLogManager.Logger.In();
            _this.InitCustomCheckList(isBack);
            CompactLogManager.Logger.Out();
        }

        /// <summary>
        /// Appends to the XmlDocument held by CheckListJobInfo: an ENTITY node, the logged
        /// entities, then a COORDINATE node. ENTITY is added only when the entity-id module is
        /// enabled and its IdString is not null; each other case is logged and skipped.
        /// </summary>
        private void AddCustomInformationToCheckListXml()
        {
            XmlDocument xml = _moduleMgr.CheckListStopModule.CheckListJobInfo;
            if (_moduleMgr.EntityIdModule.Enabled && _moduleMgr.EntityIdModule.Instance.IdString != null)
            {
                XmlElement node = xml.AppendChild("ENTITY");
                node.AppendChild("ID_STRING", _moduleMgr.EntityIdModule.Instance.IdString);
                node.AppendChild("ID_KIND", _moduleMgr.EntityIdModule.Instance.EntityType);
                _prefixedLogger.Debug("added node {0}", node.OuterXml);
            }
            else if (_moduleMgr.EntityIdModule.Enabled)
            {
                _prefixedLogger.Debug("skipped adding entity node in checklist xml : IdString " + _moduleMgr.EntityIdModule.Instance.IdString);
            }
            else
            {
                _prefixedLogger.Debug("skipped adding entity node : _moduleMgr.EntityIdModule.Enabled is false");
            }
            AddLoginInformation(ref xml);
            // Coordinates are written as degrees times one million, rounded. A latitude of
            // 48.858370 becomes 48858370. The node is left out when there is no last position.
            GPSPosition lastPosition = PositionMgr.GetPositionMgr().GetLastPosition();
            if (lastPosition != null)
            {
                XmlElement nodeCoordinate = xml.AppendChild("COORDINATE");
                nodeCoordinate.AppendChild("LATITUDE", Math.Round(lastPosition.Point.Latitude * 1000000).ToString());
                nodeCoordinate.AppendChild("LONGITUDE", Math.Round(lastPosition.Point.Longitude*1000000).ToString());
            }
        }

        /// <summary>
        /// Sends the checklist XML as unique job info under CHECKLIST_V3, then goes through the
        /// checked items for their pictures.
        /// </summary>
        private void ManageCheckListInfo()
        {
            CompactLogManager.Logger.In();
            AddUniqueJobInfo("CHECKLIST_V3", _moduleMgr.CheckListStopModule.CheckListJobInfo.OuterXml, TimeZoneHelper.TimeZoneHelper.DateTimeNow());
            foreach (Check check in CheckListStopModule.CheckedItems)
            {
                // Pictures are sent only for checks in the NOT_OK state that carry further info;
                // passed checks send none.
                if (check.FurtherInfo != null && check.State == CheckState.NOT_OK)
                {
                    foreach (XPFImageFile img in check.FurtherInfo.Images)
                    {
                        // The false argument goes to SendPictureNowOrInJobInfo for each image of
                        // each failed check.
                        SendPictureNowOrInJobInfo(img, false);
                    }
                }
            }
        }

        /// <summary>
        /// Always appends a LOGGED_ENTITIES node, even if it ends up empty. Driver and vehicle are
        /// written by numeric Id. The trailer string is written as its ID and skipped when null or
        /// empty.
        /// </summary>
        private void AddLoginInformation(ref XmlDocument xml)
        {
            XmlElement loginsInfo = xml.AppendChild("LOGGED_ENTITIES");
            if (_selectedDriver != null)
            {
                XmlElement entityInfo = loginsInfo.AppendChild("ENTITY");
                entityInfo.AppendChild("CATEGORY", "DRIVER");
                entityInfo.AppendChild("ID", _selectedDriver.Id.ToString());
            }
            if (_selectedVehicle != null)
            {
                XmlElement entityInfo = loginsInfo.AppendChild("ENTITY");
                entityInfo.AppendChild("CATEGORY", "VEHICLE");
                entityInfo.AppendChild("ID", _selectedVehicle.Id.ToString());
            }
            if (!string.IsNullOrEmpty(_selectedTrailer))
            {
                XmlElement entityInfo = loginsInfo.AppendChild("ENTITY");
                entityInfo.AppendChild("CATEGORY", "TRAILER");
                entityInfo.AppendChild("ID", _selectedTrailer);
            }
        }

        #endregion

        #region IEntityMainFormManager members

        public virtual object GetEntityIdJobSubmodule()
        {
            throw new Exception("You must override GetEntityIdJobSubmodule to use the PackagingModule");
        }

        /// <summary>
        /// The entity repository is DbMobileBase itself.
        /// </summary>
        public IEntityRepository<Driver, Vehicle, Trailer> GetEntityRepository()
        {
            return DbMobileBase;
        }

        #endregion

        #region JobManager

        /// <summary>
        /// The same flag sets the visibility of both the unloading and loading GPS picture boxes,
        /// then goes to the subclass hook.
        /// </summary>
        private void EnableJobManagerGpsNavigation(bool enabled)
        {
            CompactLogManager.Logger.In();
            _this.GetPictureBoxUnloadingGps().Visible = enabled;
            _this.GetPictureBoxLoadingGps().Visible = enabled;
            EnableCustomJobManagerGpsNavigation(enabled);
        }

        protected virtual void EnableCustomJobManagerGpsNavigation(bool enabled)
        {
            CompactLogManager.Logger.In();
            CompactLogManager.Logger.Out();
        }

        /// <summary>
        /// Does nothing unless logged in. An undefined current job, when not in BadState, is
        /// finished and a new undefined job is started through ManageSyncEvent. Otherwise the job
        /// is split only if a current job exists, its GPS state differs from gpsState, and gpsState
        /// is not None. A change to None never splits.
        /// </summary>
        private void JobManagerManageChangedState(PositionMgr.PositionState gpsState)
        {
            CompactLogManager.Logger.In();
            if (IsLogged)
            {
                if (IsCurrentJobUndefined && !BadState)
                {
                    ManageSyncEvent(FinishCurrentJobAndStartUndefined, "FinishCurrentJobAndStartUndefined");
                }
                else if (CurrentJobBase != null && CurrentJobBase.CurrentGpsState != gpsState && gpsState != PositionMgr.PositionState.None)
                {
                    CompactLogManager.Logger.Debug("CustomManageChangedState => SplitFromTo");
                    JobMgr.SplitFromTo();
                }
            }
            CompactLogManager.Logger.Out();
        }

        private void FinishCurrentJobAndStartUndefined(object param)
        {
            CompactLogManager.Logger.In();
            JobMgr.FinishCurrentJobAndStartUndefined();
            CompactLogManager.Logger.Out();
        }

		/// <summary>
		/// Address coordinates are stored as degrees times one million, so 48858370 becomes
		/// 48.85837. Returns null when there is no current job or it has no address.
		/// </summary>
		private GPSPoint GetCurrentGpsPoint()
		{
            CompactLogManager.Logger.In();
			GPSPoint gpsPoint = null;
			if (this.CurrentJobBase != null && this.CurrentJobBase.Address != null)
			{
				gpsPoint = new GPSPoint((double)this.CurrentJobBase.Address.Latitude / 1000000.0, (double)this.CurrentJobBase.Address.Longitude / 1000000.0);
			}
			return gpsPoint;
		}

        /// <summary>
        /// Delegates with askQuestion set to true.
        /// </summary>
        protected void GetGpsData(string from)
        {
            CompactLogManager.Logger.In();
            GetGpsData(from, true);
            CompactLogManager.Logger.Out();
        }

        protected void GetGpsData(string from, bool askQuestion)
        {
            CompactLogManager.Logger.In();
            CompactLogManager.Logger.Out();
        }

        /// <summary>
        /// Builds an XML fragment with a NEW_GPS_DATA root holding VERSION, LONGITUDE and LATITUDE,
        /// in that order. It takes the integer arguments as given and does not rescale them.
        /// </summary>
        private void ManageNewGpsData(int longitude, int latitude)
        {
            CompactLogManager.Logger.In();

            XmlDocument xml = new XmlDocument();
            var nodeLocation = xml.CreateElement("NEW_GPS_DATA");
            xml.AppendChild(nodeLocation);
            var nodeVersion = xml.CreateElement("VERSION");
            var nodeLongitude = xml.CreateElement("LONGITUDE");
            var nodeLatitude = xml.CreateElement("LATITUDE");
            nodeLocation.AppendChild(nodeVersion);
            nodeLocation.AppendChild(nodeLongitude);
            nodeLocation.AppendChild(nodeLatitude);


            // VERSION is a fixed literal that the receiver of this info gets unchanged.
            nodeVersion.InnerText = "ISSUE_6225";
            nodeLongitude.InnerText = longitude.ToString();
            nodeLatitude.InnerText = latitude.ToString();

            // InnerXml of a document with no declaration is just the NEW_GPS_DATA element. It is
            // stored per phase, not as plain unique job info.
            AddUniqueJobInfoForPhase("NEW_GPS_DATA", xml.InnerXml, TimeZoneHelper.TimeZoneHelper.DateTimeNow());

            CompactLogManager.Logger.Out();
        }

        #endregion

        #region Navigation

        /// <summary>
        /// Calls Navigate with no arguments, which is also what the job-address path falls back to.
        /// </summary>
        protected void NavigateFromOptions()
        {
            CompactLogManager.Logger.In();
            Navigate();
            CompactLogManager.Logger.Out();
        }

        /// <summary>
        /// The headquarters address from JobMgrConfig is passed with its house number and its
        /// coordinates.
        /// </summary>
        public void NavigateToQG()
        {
            CompactLogManager.Logger.In();
            Navigate(JobMgrConfig.QGAddress.Street, JobMgrConfig.QGAddress.No, JobMgrConfig.QGAddress.Zip, JobMgrConfig.QGAddress.City, JobMgrConfig.QGAddress.Country, JobMgrConfig.QGAddress.Longitude, JobMgrConfig.QGAddress.Latitude);
            CompactLogManager.Logger.Out();
        }

        /// <summary>
        /// Navigate on job address using XY coords if cached, address if not cached
        /// </summary>
        protected void NavigateToJobAddress()
        {
            CompactLogManager.Logger.In();
            // Both fallbacks use the argument-free Navigate: an unplanned or missing job, or a
            // planned job with no address.
            if (CurrentJobBase != null && CurrentJobBase.IsPlanned)
            {
                if (CurrentJobBase.Address != null)
                {
                    // Coordinates count as cached only if both are above zero. A zero or negative
                    // value on either axis takes the address branch.
                    if (CurrentJobBase.Address.Longitude > 0 && CurrentJobBase.Address.Latitude > 0)
                    {
                        BeforeXYNavigationToJobAddress();
                        // This overload gets street, zip, city, country and coordinates, but not
                        // the house number.
                        Navigate(CurrentJobBase.Address.Street, CurrentJobBase.Address.Zip, CurrentJobBase.Address.City, CurrentJobBase.Address.Country, CurrentJobBase.Address.Longitude, CurrentJobBase.Address.Latitude);
                    }
                    else
                    {
                        // The user sees the address-navigation message and hears the accepted
                        // sound before the address-only call.
                        ShowConfirmMsg("NavigateOnAddress");
                        PlaySound(CompactUtilities.SoundManager.Sound.Accepted);
                        Navigate(CurrentJobBase.Address.Street, CurrentJobBase.Address.Zip, CurrentJobBase.Address.City, CurrentJobBase.Address.Country);
                    }
                }
                else
                {
                    Navigate();
                }
            }
            else
            {
                Navigate();
            }
        }

        protected virtual void BeforeXYNavigationToJobAddress()
        {
            CompactLogManager.Logger.In();
            CompactLogManager.Logger.Out();
        }

        /// <summary>
        /// Runs the private HideNavigator(object) through ManageSyncEvent. ShowNavigator works the
        /// same way.
        /// </summary>
        protected void HideNavigator()
        {
            CompactLogManager.Logger.In();
            ManageSyncEvent(HideNavigator, "HideNavigator");
            CompactLogManager.Logger.Out();
        }

        private void HideNavigator(object o)
        {
            CompactLogManager.Logger.In();
            CompactLogManager.Logger.Out();
        }

        protected void ShowNavigator()
        {
            CompactLogManager.Logger.In();
            ManageSyncEvent(ShowNavigator, "ShowNavigator");
            CompactLogManager.Logger.Out();
        }

        private void ShowNavigator(object o)
        {
            CompactLogManager.Logger.In();
        }

        #endregion

        #region JobUtilities

        protected void ResetSelectedJob()
        {
            CompactLogManager.Logger.In();
            SelectedJobBase = null;
            CompactLogManager.Logger.Out();
        }

        /// <summary>
        /// Reads CurrentJobBase.IsPlanned directly, so the caller must make sure a current job
        /// exists. Unplanned jobs clear the selection.
        /// </summary>
        protected void SetSelectedJob()
        {
            CompactLogManager.Logger.In();
            if (CurrentJobBase.IsPlanned)
            {
                SelectedJobBase = CurrentJobBase;
            }
            else
            {
                ResetSelectedJob();
            }
            CompactLogManager.Logger.Out();
        }

        /// <summary>
        /// Passes SelectedJobBase to GetJobDetails as it is, so it is null after ResetSelectedJob
        /// or an unplanned SetSelectedJob.
        /// </summary>
        private void GetSelectedJobDetails()
        {
            CompactLogManager.Logger.In();
            GetJobDetails(SelectedJobBase);
            CompactLogManager.Logger.Out();
        }

        #endregion
    }
}
