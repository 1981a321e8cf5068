using System;

namespace CompactModuleManager
{
    /// <summary>
    /// Wraps the drive-to-QG stop screen and sends its back and done exits to the parent workflow.
    /// </summary>
    public class DrivingToQGStopModule : UserModuleBase
    {
        #region "ctor"

        NavigableAndStoppableStopModule _drivingToQGStopModule;

        public DrivingToQGStopModule(IModulable parent)
            : base(parent)
        {
            SetupDrivingToQGStopModule();
        }

        public NavigableAndStoppableStopModule Module { get { return _drivingToQGStopModule; } }
        #endregion


        #region "Setup"

        private void SetupDrivingToQGStopModule()
        {
            // The parent is cast to ModuleBase.IUser; a parent that does not implement it throws
            // here at construction.
            this._drivingToQGStopModule = new NavigableAndStoppableStopModule((ModuleBase.IUser)_parent);
            Module.Exit = ExitDrivingToQGStopModule;
            Module.PreInit += new ModuleBase.InitEventHandler(PreInitStopModule);
            // CustomInit only handles DRIVETOQG, so Setup must be called with that type before the
            // screen is shown.
            Module.CustomInit += new StopModule.InitEventHandler(CustomInitDrivingToQGStopModule);
            // Reading DriveToQGJobSubmodule throws if the parent has no submodule, so construction
            // fails early rather than at navigation.
            AddJobSubmodule(DriveToQGJobSubmodule, Module);
        }

        public void Setup(bool showGps)
        {
            this._drivingToQGStopModule.Setup(StopModule.StopType.DRIVETOQG,
                true, showGps);
        }
        #endregion


        #region "Event Handling"

        private void PreInitStopModule(ModuleBase sender, bool isBack)
        {
            // Going back to the screen skips the parent's pre-init, so state already entered is
            // not reset.
            if (!isBack)
            {
                _parent.PreInitStopModule();
            }
        }

        void ExitDrivingToQGStopModule()
        {
            switch (Module.ExitReason)
            {
                case StopModule.ExitReasonEnum.BACK:
                    DriveToQGStopBack();
                    break;
                case StopModule.ExitReasonEnum.DONE:
                    DriveToQGStopDone();
                    break;
                default:
                    LogUnhandledExitReason(nameof(ExitDrivingToQGStopModule), Module.ExitReason);
                    break;
            }
        }

        private void CustomInitDrivingToQGStopModule(ModuleBase sender, bool isBack)
        {
            if (!isBack)
            {
                // The stop timer restarts only on forward entry, and keeps running when the driver
                // returns with back.
                SetResetTime(Module.TimerLabel);
            }

            switch (this.Module.CurrentType)
            {
                case StopModule.StopType.DRIVETOQG:
                    CustomInitDriveToQG();
                    break;
                default:
                    // Any other stop type is a configuration error and stops the init with an
                    // exception.
                    throw new ApplicationException("CustomInitDrivingToQGStopModule : the provided StopType '" + Module.CurrentType + "' is not yet managed.");
            }
        }

        void DriveToQGStopBack()
        {
            this._parent.OnStopBack(Module.CurrentType);
        }

        void DriveToQGStopDone()
        {
            this._parent.OnStopDone(Module.CurrentType);
        }

        private object DriveToQGJobSubmodule
        {
            get { object js = _parent.GetDriveToQGJobSubmodule(); if (js == null) throw new NullReferenceException("driveToQGJobSubmodule is null"); else return js; }
        }

        void CustomInitDriveToQG()
        {
            this.SetTitle("DrivingToQG");
            this._parent.OnCustomInitDriveToQG();
        }
        #endregion
    }
}
