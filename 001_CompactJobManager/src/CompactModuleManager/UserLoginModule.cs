using System;

namespace CompactModuleManager
{
    /// <summary>
    /// Login screen; which fields it asks for (driver, vehicle, trailer, password, trip) comes from
    /// the product configuration.
    /// </summary>
    public class UserLoginModule : UserModuleBase
    {
        #region "ctor"

        LoginModule _loginModule;

        public UserLoginModule(IModulable parent)
            : base(parent)
        {
            SetupLoginModule();
        }

        public LoginModule Module { get { return _loginModule; } }
        #endregion

        #region "Login Submodule"

        private object LoginSubmodule
        {
            get
            {
                object js = _parent.GetLoginSubmodule();

                if (js == null)
                {
                    throw new NullReferenceException("LoginSubmodule is null");
                }
                else
                {
                    return js;
                }
            }
        }
        #endregion

        #region "Setup Modules"

        private void SetupLoginModule()
        {
            // The configuration flags are read once at construction, so later changes to them do
            // not affect this screen.
            this._loginModule = new LoginModule(_parent,
                this.ProductConfig.LoginDriverEnabled,
                this.ProductConfig.LoginVehicleEnabled,
                this.ProductConfig.LoginTrailerEnabled,
                this.ProductConfig.DriverNeedsPassword,
                this.ProductConfig.LoginTripEnabled
                );
            Module.Exit = ExitLoginModule;
            // Registered as the main submodule rather than a job submodule; throws if the parent
            // supplies none.
            AddMainSubmodule(LoginSubmodule, Module);
        }
        #endregion

        #region "EventHandling"

        private void ExitLoginModule()
        {
            // Only FWD has an action; any other reason is logged and the screen stays where it is.
            switch (Module.ExitReason)
            {
                case LoginModule.ExitReasonEnum.FWD:
                    _parent.OnFwdLoginModule();
                    break;
                default:
                    LogUnhandledExitReason(nameof(ExitLoginModule), Module.ExitReason);
                    break;
            }
        }
        #endregion

    }
}
