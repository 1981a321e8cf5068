/*
 * Declares the contract a module host implements. It combines IUser, IInvokableForm, IInvokable
 * and ITranslatable with module and submodule navigation. Modules and submodules are typed as
 * object throughout. The Get*Type and *EqualsToCurrent members let callers identify them without a
 * static type. Most job screens pair a Get*JobSubmodule accessor with an OnCustomInit* or
 * InitCustom* hook, and some add click, abort or back/forward hooks. The interface also carries
 * product and job-manager configuration and an entity repository over drivers, vehicles and
 * trailers.
 */
using System;
using System.Windows.Forms;

namespace CompactModuleManager
{
	using CompactFormManager;
	using CompactJobManager;
	using CompactTranslationManager;

	using JobLib;

	using static CompactModuleManager.ModuleBase;

	using ModuleLib.Library;
	using OpenNETCF.Windows.Forms;

	public interface IModulable : IUser, IInvokableForm, IInvokable, ITranslatable
    {

		#region Job submodule specific methods
		object GetEntityIdJobSubmodule();
		IEntityRepository<Driver, Vehicle, Trailer> GetEntityRepository();
		void ShowConfirmIfDebug(string message);
	    ProductConfig ProductConfig { get; }
	    bool IsProduct { get; }

	    CompactJobManager.JobManagerConfig JobMgrConfig { get; }
		bool JobMgrEnabled { get; }
        #endregion

        #region DoInit methods
		Type GetModuleType();

		Type GetMainSubmoduleType();

		Type GetJobSubmoduleType();

		bool MainSubmoduleEqualsToCurrent(object m);

		bool JobSubmoduleEqualsToCurrent(object m);

		bool ModuleEqualsToCurrent(object m);

		void DoInitModule(object module);

        void OnInitModuleMain();

        void SetCurrentModule(object module);

		object GetCurrentMainSubmodule();

		/// <summary>
		/// Main and job submodules share the same pattern. Each has a DoInit method, a predicate on
		/// clearing the previous list, a predicate on not adding to it, and a setter, all taking
		/// the submodule as object. Only the main level adds a focus setter.
		/// </summary>
		void DoInitMainSubmodule(object mainSubmodule);

        bool MustClearPreviousMainSubmoduleList(object mainSubmodule);

        bool MustNotAddInPreviousMainSubmoduleList(object mainSubmodule);

        void SetMainSubmodule(object mainSubmodule);

        void SetMainSubmoduleFocus();

		object GetCurrentJobSubmodule();

        void DoInitJobSubmodule(object jobSubmodule);

        bool MustClearPreviousJobSubmoduleList(object jobSubmodule);

        bool MustNotAddInPreviousJobSubmoduleList(object jobSubmodule);

        void SetJobSubmodule(object jobSubmodule);
		#endregion

		/// <summary>
		/// Login and vehicle-km screens expose only navigation hooks (forward, or back and forward)
		/// instead of an init hook.
		/// </summary>
		object GetLoginSubmodule();

        void OnFwdLoginModule();

		object GetVehicleKmSubmodule();

        void OnBackVehicleKmModule();

        void OnFwdVehicleKmModule();

        void PreInitStopModule();

		#region custom job submodule InitCustom methods
        void OnCustomInitWaiting();
		
        void OnCustomInitResting();
		
        void OnCustomInitPrivate();

        void OnCustomInitSleeping();

		void OnCustomInitDriveToQG();

        void OnCustomInitLoadingQG();

        void OnCustomInitGarageQG();

        void OnCustomInitCoupling();

        void OnCustomInitUncoupling();

        void OnCustomInitOther();

		void OnCustomInitPoliceCustoms();
        
        /// <summary>
        /// CheckList is the only custom init in this region that takes an isBack flag.
        /// </summary>
        void OnCustomInitCheckList(bool isBack);

		/// <summary>
		/// Both stop callbacks take a StopModule.StopType, so one pair of methods serves all stop
		/// types.
		/// </summary>
		void OnStopBack(StopModule.StopType stopType);

		void OnStopDone(StopModule.StopType stopType);
		#endregion

		void SetResetTime(Label l);

		object GetWaitingJobSubmodule();

        object GetRestingJobSubmodule();

        object GetPrivateJobSubmodule();

        object GetSleepingJobSubmodule();

        object GetDriveToQGJobSubmodule();

        object GetLoadingQGJobSubmodule();

        object GetGarageQGJobSubmodule();

        object GetCouplingJobSubmodule();

        object GetUncouplingJobSubmodule();

        object GetOtherJobSubmodule();

	    object GetPoliceCustomsJobSubmodule();
	    
        object GetCheckListJobSubmodule();

        object GetLoadingWarehouseActivitySubmodule();

        void InitCustomLoadingWarehouseActivity();

        void ExitLoadingWarehouseActivity();

        /// <summary>
        /// Returns four strings through out parameters; C# requires an implementer to assign each
        /// one before returning.
        /// </summary>
        void GetLoadingWarehouseActivityInformation(out string sender, out string address, out string content, out string instruction);

        object GetPlanningWrongOrderJobSubmodule();

	    void OnCustomPlanningWrongOrderClick();

        void InitCustomPlanningWrongOrder();

        bool IsOnPlanningWrongOrderScreen();

        void OnAbortPlanningWrongOrder();

		void ManagePlanningWrongOrder(string eltCode, string description);

		string GetPlannningWrongOrderAbortMsgKey();

		string GetPlanningWrongOrderConfirmMsgKey();

		object GetPackagingJobSubmodule();

        void PreInitPackagingModule();

        void InitCustomPackaging();

        void OnCustomPackagingClick();

        void AbortPhaseActivitySubScreen();

        void PhaseActivityDone();

        object GetSignatureJobSubmodule();

        void InitCustomSignature();

        void OnBackSignatureModule();

        void OnFwdSignatureModule();

        void OnDetailsSignatureModule();

    }
}
