using System;
using System.Drawing;

namespace CompactModuleManager
{
    /// <summary>
    /// Warehouse loading overview screen; its content comes from the parent each time it is shown.
    /// </summary>
    public class LoadingWarehouseActivityModule : UserModuleBase
    {
        #region "ctor"

        private ActivityOverviewModule _loadingWarehouseActivityModule;

        public LoadingWarehouseActivityModule(IModulable parent, Color backColor)
            : base(parent)
        {
            SetupLoadingWarehouseActivityModule(backColor);
        }

        public ActivityOverviewModule Module { get { return _loadingWarehouseActivityModule; } }
        #endregion


        #region "Loading Warehouse Activity Submodule"

        private object LoadingWarehouseActivitySubmodule
        {
            get
            {
                object js = _parent.GetLoadingWarehouseActivitySubmodule();

                if (js == null)
                {
                    throw new NullReferenceException("LoadingWarehouseActivitySubmodule is null");
                }
                else
                {
                    return js;
                }
            }
        }
        #endregion

        #region "Setup Modules"

        private void SetupLoadingWarehouseActivityModule(Color backColor)
        {
            this._loadingWarehouseActivityModule = new ActivityOverviewModule(_parent);
            Module.PreInit += new ModuleBase.InitEventHandler(InitLoadingWarehouseActivity);
            // The panel colour is chosen by the caller, so the same screen can be shown in
            // different colours.
            Module.ModulePanel.BackColor = backColor;
            Module.Exit = this.ExitLoadingWarehouseActivity;
            Module.TitleKey = "lLoadingWarehouseActivity";
            Module.AnomalyVisible = false;
            // Throws NullReferenceException if the parent supplies no loading submodule.
            AddJobSubmodule(LoadingWarehouseActivitySubmodule, Module);
        }
        #endregion
		
		
		#region "Event Handling"

        /// <summary>
        /// Runs on both forward and back entry, so the order, location, address and contact shown
        /// are always re-read from the parent.
        /// </summary>
        private void InitLoadingWarehouseActivity(ModuleBase sender, bool isBack)
        {
            string orderNumber;
            string location;
            string address;
            string contact;
            this._parent.GetLoadingWarehouseActivityInformation(out orderNumber, out location, out address, out contact);
            Module.SetInformation(orderNumber, location, address, contact);
            // The parent's custom init runs after the standard fields are filled, so it can
            // override them.
            this._parent.InitCustomLoadingWarehouseActivity();

        }

        void ExitLoadingWarehouseActivity()
        {
            this._parent.ExitLoadingWarehouseActivity();
        }

        #endregion

    }

}
