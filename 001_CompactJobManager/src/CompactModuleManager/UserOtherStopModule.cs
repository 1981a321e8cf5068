using System;

namespace CompactModuleManager
{
    /// <summary>
    /// Free-text "other" stop screen; OtherReason exposes the text the driver typed.
    /// </summary>
    public class UserOtherStopModule : UserModuleBase
    {
        #region "ctor"

        OtherStopModule _otherStopModule;

        public UserOtherStopModule(IModulable parent)
            : base(parent)
        {
            SetupOtherStopModule();
        }

        public OtherStopModule Module { get { return _otherStopModule; } }
        #endregion

        public string OtherReason { get { return _otherStopModule.TbStopText; } }

        #region "Setup"

        private void SetupOtherStopModule()
        {
            this._otherStopModule = new OtherStopModule(_parent);
            Module.Exit = ExitOtherStopModule;
            Module.PreInit += new ModuleBase.InitEventHandler(PreInitStopModule);
            Module.CustomInit += new StopModule.InitEventHandler(CustomInitOtherStopModule);
            // Throws if the parent has no other-stop submodule.
            AddJobSubmodule(OtherJobSubmodule, Module);
        }

        public void Setup(bool showGps)
        {
            this._otherStopModule.Setup(showGps);
        }
        #endregion

        #region "Event Handling"

        private void PreInitStopModule(ModuleBase sender, bool isBack)
        {
            // Back navigation skips the parent's pre-init so the typed reason is not lost.
            if (!isBack)
            {
                _parent.PreInitStopModule();
            }
        }

        void ExitOtherStopModule()
        {
            switch (Module.ExitReason)
            {
                case StopModule.ExitReasonEnum.BACK:
                    OtherStopBack();
                    break;
                case StopModule.ExitReasonEnum.DONE:
                    OtherStopDone();
                    break;
                default:
                    LogUnhandledExitReason(nameof(ExitOtherStopModule), Module.ExitReason);
                    break;
            }
        }

        private void CustomInitOtherStopModule(ModuleBase sender, bool isBack)
        {
            if (!isBack)
            {
                // The timer restarts only on forward entry.
                SetResetTime(Module.TimerLabel);
            }

            switch (this.Module.CurrentType)
            {
                case StopModule.StopType.OTHER:
                    CustomInitOther(isBack);
                    break;
                default:
                    // Only the OTHER type is handled; any other type throws.
                    throw new ApplicationException("CustomInitCheckListStopModule : the provided StopType '" + Module.CurrentType + "' is not yet managed.");
            }
        }

        void OtherStopBack()
        {
            this._parent.OnStopBack(Module.CurrentType);
        }

        void OtherStopDone()
        {
            // The stop is only reported as done when CheckReason accepts the typed reason;
            // otherwise the driver stays on this screen.
            if (this._otherStopModule.CheckReason())
            {
                this._parent.OnStopDone(Module.CurrentType);
            }
        }


        private object OtherJobSubmodule
        {
            get { object js = _parent.GetOtherJobSubmodule(); if (js == null) throw new NullReferenceException("otherJobSubmodule is null"); else return js; }
        }

        void CustomInitOther(bool isBack)
        {
            this.SetTitle("Other");
            this._parent.OnCustomInitOther();
        }
        #endregion
    }
}
