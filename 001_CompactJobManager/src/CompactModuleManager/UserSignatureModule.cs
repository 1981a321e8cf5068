using System;

namespace CompactModuleManager
{
    /// <summary>
    /// Signature screen; back, forward and details are each passed on to the parent.
    /// </summary>
    public class UserSignatureModule : UserModuleBase
    {
        #region "ctor"

        SignatureModule _signatureModule;

        public UserSignatureModule(IModulable parent)
            : base(parent)
        {
            SetupSignatureModule();
        }

        public SignatureModule Module { get { return _signatureModule; } }

        #endregion

        #region "Submodules"

        private object SignatureSubmodule
        {
            get
            {
                object js = _parent.GetSignatureJobSubmodule();

                if (js == null)
                {
                    throw new NullReferenceException("SignatureSubmodule is null");
                }
                else
                {
                    return js;
                }
            }
        }
        #endregion

        #region "Setup Modules"

        private void SetupSignatureModule()
        {
            this._signatureModule = new SignatureModule(_parent);

            _signatureModule.Exit = ExitSignatureModule;
            // Post-init lets the parent customise the screen after the standard signature set-up.
            _signatureModule.PostInit += SignatureModule_PostInit;

            // Throws if the parent has no signature submodule.
            AddJobSubmodule(SignatureSubmodule, _signatureModule);
        }
        #endregion

        #region "Event Handling"

        private void SignatureModule_PostInit(ModuleBase sender, bool isBack)
        {
            _parent.InitCustomSignature();
        }

        void ExitSignatureModule()
        {
            // Any reason other than BACK, FWD or DETAILS is logged and nothing else happens.
            switch (_signatureModule.ExitReason)
            {
                case SignatureModule.ExitReasonEnum.BACK:
                    _parent.OnBackSignatureModule();
                    break;
                case SignatureModule.ExitReasonEnum.FWD:
                    _parent.OnFwdSignatureModule();
                    break;
                case SignatureModule.ExitReasonEnum.DETAILS:
                    _parent.OnDetailsSignatureModule();
                    break;
                default:
                    LogUnhandledExitReason(nameof(ExitSignatureModule), _signatureModule.ExitReason);
                    break;

            }
        }
        #endregion
    }

}
