using System;
using System.Windows.Forms;
using CompactUtilities;

namespace CompactModuleManager
{
    /// <summary>
    /// Screen where the driver picks a reason for doing planned tasks out of order, with an
    /// optional description.
    /// </summary>
    public class UserPlanningWrongOrderModule : UserModuleBase
    {
        #region "ctor"

        PlanningWrongOrderModule _planningWrongOrderModule;

        public UserPlanningWrongOrderModule(IModulable parent)
            : base(parent)
        {
            SetupUserPlanningWrongOrderModuleModule();
        }

        public PlanningWrongOrderModule Module { get { return _planningWrongOrderModule; } }

        #endregion


        #region "Submodules"

        private object PlanningWrongOrderJobSubmodule
        {
            get
            {
                object js = _parent.GetPlanningWrongOrderJobSubmodule();

                if (js == null)
                {
                    throw new NullReferenceException("PlanningWrongOrderJobSubmodule is null");
                }
                else
                {
                    return js;
                }
            }
        }

        #endregion


        #region "Setup Modules"

        private void SetupUserPlanningWrongOrderModuleModule()
        {
            this._planningWrongOrderModule = new PlanningWrongOrderModule(_parent);
            Module.Exit = ExitPlanningWrongOrderModule;
            // Custom init runs after the standard init, so the parent's changes come after the
            // default set-up.
            Module.PostInit += new ModuleBase.InitEventHandler(PostInitPlanningWrongOrderModule);
            Module.ListBoxFilled += new ModuleBase.ListBoxFilledEventHandler(ListBoxFilledWrongOrderModule);
            AddJobSubmodule(PlanningWrongOrderJobSubmodule, Module);
        }

        #endregion

        #region "Event Handling"

        private void ExitPlanningWrongOrderModule()
        {
            switch (Module.ExitReason)
            {
                case PlanningWrongOrderModule.ExitReasonEnum.BACK:
                    this.AbortPlanningWrongOrder();
                    break;
                case PlanningWrongOrderModule.ExitReasonEnum.FWD:
                    this.PlanningWrongOrderDone();
                    break;
                case PlanningWrongOrderModule.ExitReasonEnum.CUSTOM_WRONG_ORDER_CLICK:
                    this._parent.OnCustomPlanningWrongOrderClick();
                    break;
                default:
                    LogUnhandledExitReason(nameof(ExitPlanningWrongOrderModule), Module.ExitReason);
                    break;
            }
        }

        private void PostInitPlanningWrongOrderModule(ModuleBase sender, bool isBack)
        {
            this._parent.InitCustomPlanningWrongOrder();
        }

        private void ListBoxFilledWrongOrderModule()
        {
            // The selection is cleared only while this screen is the one shown, so a list refill
            // elsewhere does not touch it.
            if (_parent.IsOnPlanningWrongOrderScreen())
            {
                Module.ResetSelectedPlanningWrongOrderElt();
            }
        }

        private void AbortPlanningWrongOrder()
        {
            PlaySound(SoundManager.Sound.OK);
            string abortMsg = _parent.GetPlannningWrongOrderAbortMsgKey();
            // With no abort message key the abort happens at once; otherwise it only happens when
            // the driver answers Yes.
            if (string.IsNullOrEmpty(abortMsg))
            {
                this._parent.OnAbortPlanningWrongOrder();
            }
            else
            {
                this.ShowYesNoMsgWithClick(abortMsg, SoundManager.Sound.ERROR, (dr) => { if (dr == DialogResult.Yes) { this._parent.OnAbortPlanningWrongOrder(); } });
            }
        }

        private void PlanningWrongOrderDone()
        {
            PlaySound(SoundManager.Sound.OK);                        
            // An Id of -1 means no reason has been selected yet.
            if (Module.SelectedPlanningWrongOrderElt.Id == -1)
            {
                ShowConfirmMsg("ChooseReasonPlanningWrongOrderReason", SoundManager.Sound.ERROR);
                PlaySound(SoundManager.Sound.OK);
            }
            else if (Module.SelectedPlanningWrongOrderElt.NeedDescription && string.IsNullOrEmpty(Module.PlanningWrongOrderDescription))
            {
                ShowConfirmMsg("msgEnterReason", SoundManager.Sound.ERROR);
                PlaySound(SoundManager.Sound.OK);
            }
            else
            {
                // The confirm key only decides whether to ask at all; the dialog always shows
                // "SurePlanningWrongOrder".
                if (string.IsNullOrEmpty(_parent.GetPlanningWrongOrderConfirmMsgKey()))
                {
                    _parent.ManagePlanningWrongOrder(Module.SelectedPlanningWrongOrderElt.Code, Module.PlanningWrongOrderDescription);
                }
                else
                {
                    // The selection is read again inside the callback, when the driver answers,
                    // not when the dialog opens.
                    this.ShowYesNoMsgWithClick("SurePlanningWrongOrder", SoundManager.Sound.ERROR, (dr) => { if (dr == DialogResult.Yes) { _parent.ManagePlanningWrongOrder(Module.SelectedPlanningWrongOrderElt.Code, Module.PlanningWrongOrderDescription); } });
                }
            }
        }

        #endregion
    }

}
