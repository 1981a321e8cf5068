/*
 * Base for modules whose UI is an XPFModuleViewBase. It implements both module interfaces, exposes
 * the view's panel, runs initialisation between the PreInit and PostInit events, and hands exits
 * to a callback set through Exit.
 */
using System;
using CompactModuleManager;
using TimeZoneHelper;

namespace CrossPlatformModule.Core
{
    public class XPFModuleBase : IModule, ModuleLib.IModule
    {
        private readonly XPFModuleViewBase _view;
        private ExitHandler _exit;
        /// <summary>
        /// Stays DateTime.MinValue until ExitModule runs with a handler set.
        /// </summary>
        private DateTime _exitDate = DateTime.MinValue;

        protected XPFModuleBase(XPFModuleViewBase view)
        {
            _view = view;
        }

        public void CultureChanged()
        {
            
        }

        public DateTime ExitDate
        {
            get { return _exitDate; }
        }

        public delegate void ExitHandler();

        public ExitHandler Exit
        {
            set
            {
                _exit = value;
            }
        }

        /// <summary>
        /// Without an Exit handler this does nothing, not even recording the exit time.
        /// </summary>
        protected void ExitModule()
        {
            if (_exit != null)
            {
                _exitDate = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
                _exit();
            }
        }

        /// <summary>
        /// PreInit and PostInit are raised with a null sender around the overridable InitModule, so
        /// subclass setup always runs between the two events.
        /// </summary>
        public void Init(bool isBack)
        {
            if (PreInit != null)
                PreInit(null, isBack);
            InitModule(isBack);
            if (PostInit != null)
                PostInit(null, isBack);
        }

        protected virtual void InitModule(bool isBack) { }

        public event ModuleBase.InitEventHandler PostInit;

        public event ModuleBase.InitEventHandler PreInit;

        public System.Windows.Forms.Panel ModulePanel
        {
            get { return _view.ModulePanel; }
        }

        public virtual void OnShow() { }

        public virtual void Reset() { }

        public virtual void TranslateCustomControls() { }

        public string Name
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }
    }
}
