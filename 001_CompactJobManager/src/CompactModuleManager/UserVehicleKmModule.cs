using CompactModuleManager;
using System;
using XPFCore;

namespace CompactModuleManager
{
    /// <summary>
    /// Utility class to manage a VehicleKmModule
    /// Create a VehicleKmModule and setups default reactions (override methods to have a specific behavior)
    /// </summary>
    public class UserVehicleKmModule : UserModuleBase
    {
        /// <summary>
        /// Created once in the constructor and exposed unchanged through Module.
        /// </summary>
        private VehicleKmModule _vehicleKmModule;

        /// <summary>
        /// Create a UserVehicleKmModule
        /// </summary>
        public UserVehicleKmModule(IModulable parent) : base(parent)
        {
            // The parent must already supply a non-null km submodule at construction, or the
            // VehicleKmSubmodule getter throws.
            SetupVehicleKmModule();
        }

        /// <summary>
        /// The VehicleKmModule created
        /// </summary>
        public VehicleKmModule Module
        {
            get { return _vehicleKmModule; }
        }

        /// <summary>
        /// Return the Submodule provided by the parent, throws if not defined.
        /// </summary>
        private object VehicleKmSubmodule
        {
            get
            {
                object sub = _parent.GetVehicleKmSubmodule();
                if (sub == null) { throw new NullReferenceException("VehicleKmSubmodule is null"); }

                return sub;
            }
        }

        /// <summary>
        /// Create the VehicleKmModule with standard managing
        /// </summary>
        private void SetupVehicleKmModule()
        {
            // The Exit handler is attached before the submodule is added, so an exit raised from
            // then on always reaches ExitVehicleKmModule.
            _vehicleKmModule = new VehicleKmModule(_parent);
            _vehicleKmModule.Exit = new ModuleBase.ExitHandler(ExitVehicleKmModule);
            this.AddMainSubmodule(VehicleKmSubmodule, _vehicleKmModule);
        }

        /// <summary>
        /// Exit handler : handles each module exit directions (fwd | back)
        /// </summary>
        private void ExitVehicleKmModule()
        {
            // Only BACK and FWD are forwarded to the parent; any other reason is only logged.
            switch (_vehicleKmModule.ExitReason)
            {
                case VehicleKmModule.ExitReasonEnum.BACK:
                    _parent.OnBackVehicleKmModule();
                    break;
                case VehicleKmModule.ExitReasonEnum.FWD:
                    _parent.OnFwdVehicleKmModule();
                    break;
                default:
                    this.LogUnhandledExitReason("ExitVehicleKmModule", _vehicleKmModule.ExitReason);
                    break;
            }
        }
    }
}
