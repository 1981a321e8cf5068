using CompactModuleManager;
using System;
using XPFCore;

namespace CompactModuleManager
{
    /// <summary>
    /// Utility class to manage a StopModule
    /// Create a StopModule and setups default reactions (override methods to have a specific behavior)
    /// </summary>
    public class UserStopModule : UserModuleBase
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so Module returns the same instance
        /// for the whole life of this wrapper.
        /// </summary>
        private StopModule _stopModule;

        /// <summary>
        /// Create a UserStopModule
        /// </summary>
        public UserStopModule(IModulable parent)
            : base(parent)
        {
            // The setup runs from the constructor, so the parent must already be able to hand out
            // every job submodule when this wrapper is built; a null from any getter throws here.
            SetupStopModule();
        }

        /// <summary>
        /// The StopModule created
        /// </summary>
        public StopModule Module
        {
            get { return _stopModule; }
        }

        /// <summary>
        /// Create the StopModule with standard managing
        /// </summary>
        private void SetupStopModule()
        {
            // The parent is cast to ModuleBase.IUser, so a parent that only implements IModulable
            // fails at construction with an InvalidCastException.
            _stopModule = new StopModule((ModuleBase.IUser)_parent);
            Module.Exit = new ModuleBase.ExitHandler(ExitStopModule);
            Module.PreInit += new ModuleBase.InitEventHandler(PreInitStopModule);
            // PreInit and CustomInit are both subscribed, so the parent's pre-init and the
            // per-type title and init each run on entry; both handlers take isBack and skip their
            // reset work when the screen is re-entered by a back.
            Module.CustomInit += new StopModule.InitEventHandler(CustomInitStopModule);

            // Each property read calls the matching parent getter and throws if it returns null,
            // so every stop type needs a submodule from the parent even if that type is never
            // shown.
            this.AddJobSubmodule(WaitingJobSubmodule, Module);
            this.AddJobSubmodule(RestingJobSubmodule, Module);

            this.AddJobSubmodule(PrivateJobSubmodule, Module);
            this.AddJobSubmodule(SleepingJobSubmodule, Module);
            this.AddJobSubmodule(LoadingQGJobSubmodule, Module);
            this.AddJobSubmodule(GarageQGJobSubmodule, Module);
            this.AddJobSubmodule(CouplingJobSubmodule, Module);
            this.AddJobSubmodule(UncouplingJobSubmodule, Module);
            this.AddJobSubmodule(PoliceCustomsJobSubmodule, Module);
            // The breakdown submodule is registered only for parents that implement
            // IBreakdownUser; other parents get no breakdown screen, and the BreakdownJobSubmodule
            // getter would throw if it were read for them.
            if (_parent is IBreakdownUser)
            {
                this.AddJobSubmodule(BreakdownJobSubmodule, Module);
            }
        }

        /// <summary>
        /// Calls the parent's pre-init of the StopModule when it is not entered by a back
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="isBack"></param>
        private void PreInitStopModule(ModuleBase sender, bool isBack)
        {
            // A back returns to a screen already prepared, so the parent's pre-init runs only on a
            // forward entry.
            if (!isBack)
                _parent.PreInitStopModule();
        }

        /// <summary>
        /// Exit handler : handles each module exit directions (fwd | back)
        /// </summary>
        private void ExitStopModule()
        {
            // Only BACK and DONE reach the parent; any other exit reason is logged and the parent
            // is not notified.
            switch (this.Module.ExitReason)
            {
                case StopModule.ExitReasonEnum.BACK:
                    // The current stop type is passed along so a single parent callback can tell
                    // which stop was left.
                    this.StopBack(this.Module.CurrentType);
                    break;
                case StopModule.ExitReasonEnum.DONE:
                    this.StopDone(this.Module.CurrentType);
                    break;
                default:
                    this.LogUnhandledExitReason("ExitStopModule", Module.ExitReason);
                    break;
            }
        }

        /// <summary>
        /// Handler called just before the StopModule is showed
        /// It manages all custom init depending on the StopModule type
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="isBack"></param>
        private void CustomInitStopModule(ModuleBase sender, bool isBack)
        {
            // The timer label is reset only on a forward entry, so coming back keeps the elapsed
            // time of the stop already running.
            if (!isBack)
                this.SetResetTime(Module.TimerLabel);

            // A new StopType value must get a case here, otherwise entering that stop throws the
            // ApplicationException below.
            switch (this.Module.CurrentType)
            {
                case StopModule.StopType.RESTING:
                    this.CustomInitResting(isBack);
                    break;
                case StopModule.StopType.WAITING:
                    this.CustomInitWaiting(isBack);
                    break;

                case StopModule.StopType.PRIVATE:
                    this.CustomInitPrivate(isBack);
                    break;
                case StopModule.StopType.SLEEPING:
                    this.CustomInitSleeping(isBack);
                    break;
                case StopModule.StopType.LOADINGQG:
                    this.CustomInitLoadingQG(isBack);
                    break;
                case StopModule.StopType.GARAGEQG:
                    this.CustomInitGarageQG(isBack);
                    break;
                case StopModule.StopType.COUPLING:
                    this.CustomInitCoupling(isBack);
                    break;
                case StopModule.StopType.UNCOUPLING:
                    this.CustomInitUncoupling(isBack);
                    break;
                case StopModule.StopType.POLICECUSTOMS:
                    this.CustomInitPoliceCustoms(isBack);
                    break;
                // This case is reached only when the parent implements IBreakdownUser, because
                // only then is the breakdown submodule registered.
                case StopModule.StopType.BREAKDOWN:
                    this.CustomInitBreakDown(isBack);
                    break;
                default:
                    throw new ApplicationException("CustomInitStopModule : the provided StopType '" + Module.CurrentType + "' is not yet managed.");
            }
        }

        /// <summary>
        /// Exit procedure BACK
        /// </summary>
        /// <param name="stopType"></param>
        private void StopBack(StopModule.StopType stopType)
        {
            _parent.OnStopBack(stopType);
        }

        /// <summary>
        /// Exit procedure DONE
        /// </summary>
        /// <param name="stopType"></param>
        private void StopDone(StopModule.StopType stopType)
        {
            _parent.OnStopDone(stopType);
        }

        /// <summary>
        /// Returns the WaitingJobSubmodule provided by the parent, throws if not provided.
        /// /!\ WaitingJobSubmodule must be override in UserModule.
        /// </summary>
        private object WaitingJobSubmodule
        {
            get
            {
                // The parent must return a non-null submodule; null is turned into a
                // NullReferenceException with the property name so the failing stop type is clear.
                object m = _parent.GetWaitingJobSubmodule();
                if (m == null) { throw new NullReferenceException("WaitingJobSubmodule is null"); }

                return m;
            }
        }

        /// <summary>
        /// Manages the CustomInit when type is WAITING
        /// /!\ man be override in UserModule.
        /// </summary>
        /// <param name="isBack"></param>
        /// <returns></returns>
        private void CustomInitWaiting(bool isBack)
        {
            // The title is set before the parent callback runs, so the parent may replace it.
            this.SetTitle("Waiting");
            _parent.OnCustomInitWaiting();
        }

        /// <summary>
        /// Returns the RestingJobSubmodule provided by the parent, throws if not provided.
        /// /!\ RestingJobSubmodule must be override in UserModule.
        /// </summary>
        private object RestingJobSubmodule
        {
            get
            {
                object m = _parent.GetRestingJobSubmodule();
                if (m == null) { throw new NullReferenceException("RestingJobSubmodule is null"); }

                return m;
            }
        }

        /// <summary>
        /// Manages the CustomInit when type is RESTING
        /// /!\ may be override in UserModule.
        /// </summary>
        /// <param name="isBack"></param>
        /// <returns></returns>
        private void CustomInitResting(bool isBack)
        {
            this.SetTitle("Resting");
            _parent.OnCustomInitResting();
        }

        /// <summary>
        /// Returns the PrivateJobSubmodule provided by the parent, throws if not provided.
        /// /!\ PrivateJobSubmodule may be override in UserModule.
        /// </summary>
        private object PrivateJobSubmodule
        {
            get
            {
                object m = _parent.GetPrivateJobSubmodule();
                if (m == null) { throw new NullReferenceException("PrivateJobSubmodule is null"); }

                return m;
            }
        }

        /// <summary>
        /// Manages the CustomInit when type is PRIVATE
        /// /!\ may be override in UserModule.
        /// </summary>
        /// <param name="isBack"></param>
        /// <returns></returns>
        private void CustomInitPrivate(bool isBack)
        {
            this.SetTitle("Private");
            _parent.OnCustomInitPrivate();
        }

        /// <summary>
        /// Returns the SleepingJobSubmodule provided by the parent, throws if not provided.
        /// /!\ SleepingJobSubmodule must be override in UserModule.
        /// </summary>
        private object SleepingJobSubmodule
        {
            get
            {
                object m = _parent.GetSleepingJobSubmodule();
                if (m == null) { throw new NullReferenceException("SleepingJobSubmodule is null"); }

                return m;
            }
        }

        /// <summary>
        /// Manages the CustomInit when type is SLEEPING
        /// /!\ man be override in UserModule.
        /// </summary>
        /// <param name="isBack"></param>
        /// <returns></returns>
        private void CustomInitSleeping(bool isBack)
        {
            this.SetTitle("Sleeping");
            _parent.OnCustomInitSleeping();
        }

        /// <summary>
        /// Returns the LoadingQGJobSubmodule provided by the parent, throws if not provided.
        /// /!\ LoadingQGJobSubmodule must be override in UserModule.
        /// </summary>
        private object LoadingQGJobSubmodule
        {
            get
            {
                object m = _parent.GetLoadingQGJobSubmodule();
                if (m == null) { throw new NullReferenceException("LoadingQGJobSubmodule is null"); }

                return m;
            }
        }

        /// <summary>
        /// Manages the CustomInit when type is LOADINGQG
        /// /!\ man be override in UserModule.
        /// </summary>
        /// <param name="isBack"></param>
        /// <returns></returns>
        private void CustomInitLoadingQG(bool isBack)
        {
            this.SetTitle("Loading QG");
            _parent.OnCustomInitLoadingQG();
        }

        /// <summary>
        /// Returns the GarageQGJobSubmodule provided by the parent, throws if not provided.
        /// /!\ GarageQGJobSubmodule must be override in UserModule.
        /// </summary>
        private object GarageQGJobSubmodule
        {
            get
            {
                object m = _parent.GetGarageQGJobSubmodule();
                if (m == null) { throw new NullReferenceException("GarageQGJobSubmodule is null"); }

                return m;
            }
        }

        /// <summary>
        /// Manages the CustomInit when type is GARAGEQG
        /// /!\ may be override in UserModule.
        /// </summary>
        /// <param name="isBack"></param>
        /// <returns></returns>
        private void CustomInitGarageQG(bool isBack)
        {
            this.SetTitle("Garage QG");
            _parent.OnCustomInitGarageQG();
        }

        /// <summary>
        /// Returns the CouplingJobSubmodule provided by the parent, throws if not provided.
        /// /!\ CouplingJobSubmodule must be override in UserModule.
        /// </summary>
        private object CouplingJobSubmodule
        {
            get
            {
                object m = _parent.GetCouplingJobSubmodule();
                if (m == null) { throw new NullReferenceException("CouplingJobSubmodule is null"); }

                return m;
            }
        }

        /// <summary>
        /// Manages the CustomInit when type is COUPLING
        /// /!\ may be override in UserModule.
        /// </summary>
        /// <param name="isBack"></param>
        /// <returns></returns>
        private void CustomInitCoupling(bool isBack)
        {
            this.SetTitle("Coupling");
            _parent.OnCustomInitCoupling();
        }

        /// <summary>
        /// Returns the UncouplingJobSubmodule provided by the parent, throws if not provided.
        /// /!\ UncouplingJobSubmodule must be override in UserModule.
        /// </summary>
        private object UncouplingJobSubmodule
        {
            get
            {
                object m = _parent.GetUncouplingJobSubmodule();
                if (m == null) { throw new NullReferenceException("UncouplingJobSubmodule is null"); }

                return m;
            }
        }

        /// <summary>
        /// Manages the CustomInit when type is UNCOUPLING
        /// /!\ may be override in UserModule.
        /// </summary>
        /// <param name="isBack"></param>
        /// <returns></returns>
        private void CustomInitUncoupling(bool isBack)
        {
            this.SetTitle("Uncoupling");
            _parent.OnCustomInitUncoupling();
        }

        /// <summary>
        /// Returns the PoliceCustomsJobSubmodule provided by the parent, throws if not provided.
        /// /!\ PoliceCustomsJobSubmodule must be override in UserModule.
        /// </summary>
        private object PoliceCustomsJobSubmodule
        {
            get
            {
                object m = _parent.GetPoliceCustomsJobSubmodule();
                if (m == null) { throw new NullReferenceException("PoliceCustomsJobSubmodule is null"); }

                return m;
            }
        }

        /// <summary>
        /// Manages the CustomInit when type is POLICECUSTOMS
        /// /!\ man be override in UserModule.
        /// </summary>
        /// <param name="isBack"></param>
        /// <returns></returns>
        private void CustomInitPoliceCustoms(bool isBack)
        {
            this.SetTitle("Police / Customs");
            _parent.OnCustomInitPoliceCustoms();
        }

        /// <summary>
        /// Returns the BreakdownJobSubmodule provided by the parent, throws if not provided.
        /// /!\ BreakdownJobSubmodule must be override in UserModule.
        /// </summary>
        private object BreakdownJobSubmodule
        {
            get
            {
                if (_parent is IBreakdownUser)
                {
                    // The type check above guarantees this cast is not null.
                    object m = (_parent as IBreakdownUser).GetBreakdownJobSubmodule();
                    if (m == null) { throw new NullReferenceException("BreakdownJobSubmodule is null"); }

                    return m;
                }
                else
                {
                    // Reached only if the getter is read for a parent without IBreakdownUser;
                    // setup avoids this by testing the same interface first.
                    throw new ApplicationException("UserStopModule._parent must implement IBreakdownUser to use the breakdown screen");
                }
            }
        }

        /// <summary>
        /// Manages the CustomInit when type is BREAKDOWN
        /// /!\ man be override in UserModule.
        /// </summary>
        /// <param name="isBack"></param>
        /// <returns></returns>
        private void CustomInitBreakDown(bool isBack)
        {
            (_parent as IBreakdownUser).OnCustomInitBreakDown(isBack);
        }
    }
}
