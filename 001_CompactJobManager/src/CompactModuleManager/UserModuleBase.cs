using CompactUtilities;
using CompactFormManager;

namespace CompactModuleManager
{
    /// <summary>
    /// Common base for the user screens: forwards messages, sounds, titles and submodule
    /// registration to the parent workflow.
    /// </summary>
    public class UserModuleBase
    {

        protected IModulable _parent;

        protected UserModuleBase(IModulable parent)
        {
            _parent = parent;
        } 

        protected bool IsProduct { get { return _parent.IsProduct; } }

        protected ProductConfig ProductConfig { get { return _parent.ProductConfig; } }

        /// <summary>
        /// The message helpers cast the parent to IInvokableForm; a parent that does not implement
        /// it throws InvalidCastException.
        /// </summary>
        protected void ShowConfirmMsg(string msg, SoundManager.Sound sound)
        {
            ((IInvokableForm)this._parent).ShowConfirmMsg(msg, sound);
        }

        protected void ShowConfirmMsg(string msg, SoundManager.Sound sound, int fontSize)
        {
            ((IInvokableForm)this._parent).ShowConfirmMsg(msg, sound, fontSize);
        }

        protected void ShowYesNoMsg(string msg, SoundManager.Sound sound, int fontSize)
        {
            ((IInvokableForm)this._parent).ShowYesNoMsg(msg, sound, fontSize);
        }

        protected void ShowYesNoMsgWithClick(string msg, SoundManager.Sound sound)
        {
            ((IInvokableForm)this._parent).ShowYesNoMsgWithClickSound(msg, true, sound);
        }

        /// <summary>
        /// The callback receives the dialog result, so work that depends on the driver's answer has
        /// to go inside it rather than after this call.
        /// </summary>
        protected void ShowYesNoMsgWithClick(string msg, SoundManager.Sound sound, System.Action<System.Windows.Forms.DialogResult> OnFinishedCallback)
        {
            ((IInvokableForm)this._parent).ShowYesNoMsgWithClickSound(msg, true, sound, OnFinishedCallback);
        }

        protected void PlaySound(SoundManager.Sound sound)
        {
            this._parent.PlaySound(sound);
        }

        protected void SetTitle(string title)
        {
            this._parent.SetTitle(title);
        }

        protected void ShowPanel(System.Windows.Forms.Panel p)
        {
            this._parent.ShowPanel(p);
        }

        protected void Refresh()
        {
            this._parent.Refresh();
        }



        protected int _MODULE_TOP
        {
            get { return this._parent.MODULE_TOP; }
        }

        protected int _MODULE_LEFT
        {
            get { return this._parent.MODULE_LEFT; }
        }

        protected void SetResetTime(System.Windows.Forms.Label l)
        {
            _parent.SetResetTime(l);
        }

        protected void AddMainSubmodule(object mainSubmodule, IModule module)
        {
            // Registration goes through the shared ModuleMgr instance, not through the parent.
            ModuleMgr.GetModuleMgr().AddMainSubmodule(mainSubmodule, module);
        }

        protected void AddJobSubmodule(object jobSubmodule, IModule module)
        {
            ModuleMgr.GetModuleMgr().AddJobSubmodule(jobSubmodule, module);
        }

        protected void AddJobSubmodule(object jobSubmodule, IModule module, System.Windows.Forms.Panel modulePanel)
        {
            ModuleMgr.GetModuleMgr().AddJobSubmodule(jobSubmodule, module, modulePanel);
        }

        protected void AbortPhaseActivitySubScreen()
        {
            this._parent.AbortPhaseActivitySubScreen();
        }

        protected void PhaseActivityDone()
        {
            this._parent.PhaseActivityDone();
        }

        protected void LogUnhandledExitReason<T>(string methodName, T value)
        {
            ModuleMgr.GetModuleMgr().LogUnhandledExitReason<T>(methodName, value);
        }
    }
}
