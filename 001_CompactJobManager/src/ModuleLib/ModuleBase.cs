using System;

namespace ModuleLib
{
    /// <summary>
    /// Records why and when the module ended, then raises Exit. Subscribers read ExitReason, so it
    /// is set first.
    /// </summary>
    public abstract class ModuleBase<TExitReason> : IModule
    {
        public TExitReason ExitReason { get; private set; }
        public DateTime ExitDateTime { get; private set; }

        protected void ExitModule(TExitReason reason)
        {
            this.ExitReason = reason;
            this.ExitDateTime = DateTime.Now;
            if (Exit != null)
                Exit();
        }

        #region Preinit and Postinit events & methods
        // Don't touch these methods or events
        // The derived classes can overload InitModule method to
        // perform their own initializations
        public event Action Exit;
        public event Action<bool> PreInit, PostInit;
        protected virtual void InitModule(bool isBack) { }
        /// <summary>
        /// Order is PreInit, then the subclass's InitModule, then PostInit. isBack is passed
        /// unchanged to all three.
        /// </summary>
        public void Init(bool isBack)
        { 
            if (PreInit != null) PreInit(isBack);
            InitModule(isBack);
            if (PostInit != null) PostInit(isBack);
        }
        void IModule.Init(bool isBack)
        {
            this.Init(isBack);
        }
        #endregion
        #region Translation method
        // Derived classes can overload this method to be able to
        // translate the controls they've created themselves.
        protected virtual void TranslateCustomControls() { }
        void IModule.TranslateCustomControls() { this.TranslateCustomControls(); }
        #endregion
        #region PostShow event & method
        public event Action PostShow;
        protected virtual void OnShow() { }
        /// <summary>
        /// The subclass's OnShow runs before PostShow handlers.
        /// </summary>
        void IModule.OnShow()
        {
            this.OnShow();
            if (PostShow != null)
                PostShow();
        }
        #endregion
    }
}
