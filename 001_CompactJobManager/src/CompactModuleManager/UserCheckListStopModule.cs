using System;

namespace CompactModuleManager
{
    /// <summary>
    /// Checklist stop screen; its items come from the CHECKLIST mobile list group.
    /// </summary>
    public class UserCheckListStopModule : UserModuleBase
    {
        #region "ctor"

        CheckListStopModule _checkListStopModule;
        /// <summary>
        /// The group name passed to CheckListStopModule; subclasses can report a different one
        /// through GetCheckListMobileListGroup, but the constructor always uses this constant.
        /// </summary>
        const string _checkListGroupName = "CHECKLIST";

        public UserCheckListStopModule(IModulable parent)
            : base(parent)
        {
            SetupCheckListStopModule();
        }

        public CheckListStopModule Module { get { return _checkListStopModule; } }
        #endregion


        #region "Setup"

        private void SetupCheckListStopModule()
        {
            this._checkListStopModule = new CheckListStopModule(_parent,_checkListGroupName);
            Module.Exit = ExitCheckListStopModule;
            Module.PreInit += new ModuleBase.InitEventHandler(PreInitStopModule);
            Module.CustomInit += new StopModule.InitEventHandler(CustomInitCheckListStopModule);
            // Throws if the parent has no checklist submodule, so a misconfigured parent fails at
            // construction.
            AddJobSubmodule(CheckListJobSubmodule, Module);
        }
        #endregion

        #region "Event Handling"

        private void PreInitStopModule(ModuleBase sender, bool isBack)
        {
            // The parent's stop pre-init is skipped on back navigation so checklist answers
            // already given are kept.
            if (!isBack)
            {
                _parent.PreInitStopModule();
            }
        }
        protected virtual string GetCheckListMobileListGroup()
        {
            return _checkListGroupName;
        }
        void ExitCheckListStopModule()
        {
            switch (Module.ExitReason)
            {
                case StopModule.ExitReasonEnum.BACK:
                    CheckListStopBack(Module.CurrentType);
                    break;
                case StopModule.ExitReasonEnum.DONE:
                    CheckListStopDone(Module.CurrentType);
                    break;
                default:
                    LogUnhandledExitReason(nameof(ExitCheckListStopModule), Module.ExitReason);
                    break;
            }
        }
        private void CustomInitCheckListStopModule(ModuleBase sender, bool isBack)
        {
            if (!isBack)
            {
                // The timer resets only when entering forward; returning with back keeps the
                // elapsed time.
                SetResetTime(Module.TimerLabel);
            }

            switch (this.Module.CurrentType)
            {
                case StopModule.StopType.CHECKLIST:
                    CustomInitCheckList(isBack);
                    break;
                default:
                    // Only the CHECKLIST type is handled; any other stop type throws.
                    throw new ApplicationException("CustomInitCheckListStopModule : the provided StopType '" + Module.CurrentType + "' is not yet managed.");
            }
        }


        void CheckListStopBack(StopModule.StopType stopType)
        {
            _parent.OnStopBack(stopType);
        }

        void CheckListStopDone(StopModule.StopType stopType)
        {
            _parent.OnStopDone(stopType);
        }

        private object CheckListJobSubmodule
        {
            get { object js = _parent.GetCheckListJobSubmodule(); if (js == null) throw new NullReferenceException("CheckListJobSubmodule is null"); else return js; }
        }

        void CustomInitCheckList(bool isBack)
        {
            this.SetTitle("CheckList");
            // isBack is passed on so the parent can tell a fresh checklist from a return to one in
            // progress.
            this._parent.OnCustomInitCheckList(isBack);
        }
        #endregion
    }
}
