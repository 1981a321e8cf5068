/*
 * Keeps one process-wide manager that registers UI modules and their panels and switches the
 * screen between them. The IModulable parent owns the current module, main submodule and job
 * submodule. GetModuleMgr(parent, pnMain, pnJob) must run first, and then Setup() creates the
 * product and job-manager modules from the parent's configuration. Submodules are stored by key
 * per area, and their panels are added to the main or job panel. The DoSwitch methods record the
 * screen being left in a history list, and the ComeBack methods return to it, using the shared
 * _isBack flag to skip that recording.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using CompactLogManager;
using CompactUtilities;
using CompactJobManager;
using CompactFormatter;
using XPFAndroidModules;
using ModuleLib.Utils;
using ModuleLib.Modules;
using ModuleLib.Library;
using ServiceLocation.Adapters;
using JobLib;

namespace CompactModuleManager
{
	public class ModuleMgr
	{
		/// <summary>
		/// Sole instance, created by the first GetModuleMgr call that receives a parent.
		/// </summary>
		private static ModuleMgr _moduleMgr;

		private IModulable _parent;

		/// <summary>
		/// History of top-level modules that were left, most recent last; DoSwitchModule moves an
		/// existing entry to the end instead of adding it twice.
		/// </summary>
		private ArrayList _previousModuleList = new ArrayList();
		private Panel _pnMain;
		private Panel _pnJob;
		/// <summary>
		/// Indexed by the module value cast to int: 0 is the main panel and 1 the job panel, as the
		/// constructor sets them.
		/// </summary>
		public Panel[] _modules;

		private ArrayList _previousMainSubmoduleList = new ArrayList();
		/// <summary>
		/// Indexed by the main submodule value cast to int; DoSwitchMainSubmodule shows the panel
		/// found here.
		/// </summary>
		public Panel[] _mainSubmodules;

		private ArrayList _previousJobSubmoduleList = new ArrayList();
		/// <summary>
		/// Fallback panels indexed by job submodule value, used by DoSwitchJobSubmodule when no
		/// module is registered for that key.
		/// </summary>
		public Panel[] _jobSubmodules;

		/// <summary>
		/// Set by the ComeBack methods so that the following switch does not record the screen it
		/// leaves; the main and job switches clear it again.
		/// </summary>
		public bool _isBack = false;

		/// <summary>
		/// Filled by AddModuleIfSpecific according to the interfaces a module implements; one
		/// module can be in several of these lists.
		/// </summary>
		private List<IParametrableModule> _parametrableModules = new List<IParametrableModule>();
		private List<IDeviceParametrableModule> _deviceParametrableModules = new List<IDeviceParametrableModule>();
		private List<IDeviceInfoModule> _deviceInfoModules = new List<IDeviceInfoModule>();
		public List<IMobileListModule> _mobileListModules = new List<IMobileListModule>();
		public List<IFillListBoxModule> _fillListBoxModules = new List<IFillListBoxModule>();

		/// <summary>
		/// Registered modules by submodule key; each key holds at most one module.
		/// </summary>
		private Dictionary<object, IModule> _mainSubmoduleByKey = new Dictionary<object, IModule>();
		private Dictionary<object, IModule> _jobSubmoduleByKey = new Dictionary<object, IModule>();

		private UserLoginModule _userLoginModule;
		private UserVehicleKmModule _userVehicleKmModule;
		private UserStopModule _userStopModule;
		private UserCheckListStopModule _userCheckListStopModule;
		private DrivingToQGStopModule _drivingToQGStopModule;
		private UserOtherStopModule _userOtherStopModule;
		private UserPlanningWrongOrderModule _userPlanningWrongOrderModule;
		private LoadingWarehouseActivityModule _loadingWarehouseActivityModule;
		private UserSignatureModule _userSignatureModule;

		/// <summary>
		/// Filled in by SetupEntityIdModule, and only when the checklist entity feature is enabled.
		/// </summary>
		public readonly ModuleAccessor<EntityIdModule<Driver, Vehicle, Trailer>> EntityIdModule = new ModuleAccessor<EntityIdModule<Driver, Vehicle, Trailer>>("EntityId", null);

		#region CTOR
		private ModuleMgr(IModulable parent, Panel pnMain, Panel pnJob)
		{
			_parent = parent;
			_pnMain = pnMain;
			_pnJob = pnJob;

			_modules = new Panel[]{_pnMain, _pnJob};
		}

		public static ModuleMgr GetModuleMgr()
		{
			if (_moduleMgr == null)
				throw new ApplicationException("Call 'public static ModuleManager GetModuleMgr(Panel pnMain, Panel pnJob)' before!");

			return _moduleMgr;
		}

		/// <summary>
		/// Later calls return the existing instance and ignore their arguments.
		/// </summary>
		public static ModuleMgr GetModuleMgr(IModulable parent, Panel pnMain, Panel pnJob)
		{
			if (_moduleMgr == null)
				_moduleMgr = new ModuleMgr(parent, pnMain, pnJob);

			return _moduleMgr;
		}
		#endregion

		#region Public Setup Methods
		/// <summary>
		/// Product modules are set up first, and job-manager modules only when the parent reports
		/// the job manager as enabled.
		/// </summary>
		public void Setup()
		{
			SetupProductModules();
			if (this.JobMgrEnabled)
				SetupJobManagerModules();
		}

		/// <summary>
		/// For product only
		/// </summary>
		private void SetupProductModules()
		{
			if (this.IsProduct)
			{
				_userLoginModule = new UserLoginModule(_parent);
				// The km module exists only in product mode, and LoginConfig makes
				// VehicleKmEnabled false unless vehicle login is enabled too.
				if (ProductConfig.VehicleKmEnabled)
					_userVehicleKmModule = new UserVehicleKmModule(_parent);
			}
		}

		/// <summary>
		/// For jobmanager only
		/// </summary>
		private void SetupJobManagerModules()
		{
			_userStopModule = new UserStopModule(_parent);
			if (this.JobMgrConfig.CheckListEnabled)
			{
				// The field must be assigned before the next line, because the CheckListStopModule
				// getter reads it.
				_userCheckListStopModule = new UserCheckListStopModule(_parent);
				this.CheckListStopModule.ConfigureModule(this.JobMgrConfig.CheckListConfig);
			}
			_drivingToQGStopModule = new DrivingToQGStopModule(_parent);

			_userOtherStopModule = new UserOtherStopModule(_parent);
			if (this.JobMgrConfig.PlanningWrongOrderEnabled)
				_userPlanningWrongOrderModule = new UserPlanningWrongOrderModule(_parent);

			// One signature module serves both loading and unloading, and it is created if either
			// is enabled.
			if (this.JobMgrConfig.SignatureAtLoadingEnabled || this.JobMgrConfig.SignatureAtUnloadingEnabled)
				_userSignatureModule = new UserSignatureModule(_parent);

			// Runs last and registers a job submodule, so pnJob must have been provided.
			SetupEntityIdModule();
		}
		#endregion

		#region Private Properties (to Parent)
		private bool JobMgrEnabled
		{
			get { return _parent.JobMgrEnabled; }
		}
		private JobManagerConfig JobMgrConfig
		{
			get { return _parent.JobMgrConfig; }
		}
		private ProductConfig ProductConfig
		{
			get { return _parent.ProductConfig; }
		}
		private bool IsProduct
		{
			get { return _parent.IsProduct; }
		}
		#endregion

		#region Public Accessors Properties
		/// <summary>
		/// Goes through UserStopModule, so it throws when the stop module was never created and
		/// also when that module's inner Module is null.
		/// </summary>
		public StopModule StopModule
		{
			get 
			{
				if (this.UserStopModule.Module == null)
					throw new NullReferenceException("ModuleMgr - StopModule is not initialized");

				return this.UserStopModule.Module; 
			}
		}
		public UserStopModule UserStopModule
		{
			get
			{
				if (_userStopModule == null)
					throw new NullReferenceException("ModuleMgr - UserStopModule is not initialized");
				
				return _userStopModule;
			}
		}

		/// <summary>
		/// Like the accessors around it, this throws NullReferenceException with a message when
		/// Setup did not create the module, for example outside product mode.
		/// </summary>
		public LoginModule LoginModule
		{
			get
			{
				if (_userLoginModule == null)
					throw new NullReferenceException("ModuleMgr - LoginModule is not initialized");

				return _userLoginModule.Module;
			}
		}
		public VehicleKmModule VehicleKmModule
		{
			get
			{
				if (_userVehicleKmModule == null)
					throw new NullReferenceException("ModuleMgr - VehicleKmModule is not initialized");

				return _userVehicleKmModule.Module;
			}
		}

		public CheckListStopModule CheckListStopModule
		{
			get 
			{
				if (_userCheckListStopModule.Module == null)
					throw new NullReferenceException("ModuleMgr - CheckListStopModule is not initialized");

				return _userCheckListStopModule.Module; 
			}
		}
		public DrivingToQGStopModule DrivingToQGStopModule
		{
			get 
			{
				if (_drivingToQGStopModule == null)
					throw new NullReferenceException("ModuleMgr - DrivingToQGStopModule is not initialized");
				
				return _drivingToQGStopModule; 
			}
		}

		public UserOtherStopModule OtherStopModule
		{
			get 
			{
				if (_userOtherStopModule == null)
					throw new NullReferenceException("ModuleMgr - UserOtherStopModule is not initialized");

				return _userOtherStopModule; 
			}
		}
		public PlanningWrongOrderModule PlanningWrongOrderModule
		{
			get
			{
				if (_userPlanningWrongOrderModule == null)
					throw new NullReferenceException("ModuleMgr - PlanningWrongOrderModule is not initialized");

				return _userPlanningWrongOrderModule.Module; 
			}
		}

		public SignatureModule SignatureModule
		{
			get
			{
				if (_userSignatureModule == null)
					throw new NullReferenceException("ModuleMgr - UserSignatureModule is not initialized");

				return _userSignatureModule.Module; 
			}
		}
		#endregion

		#region Public Main/Job Submodule Configuration Methods
		private void AddModule<TKey>(IModule module, TKey key, Dictionary<TKey, IModule> moduleDict, Panel basePanel)
		{
			AddModule(module, module.ModulePanel, key, moduleDict, basePanel);
		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException on a duplicate key. The error is logged with
		/// both module types, and the panel is added to basePanel only when registration succeeded,
		/// so the first module stored for a key stays in place.
		/// </summary>
		private void AddModule<TKey>(IModule module, Panel modulePanel, TKey key, Dictionary<TKey, IModule> moduleDict, Panel basePanel)
		{
			bool moduleAdded = false;

			try
			{
				moduleDict.Add(key, module);
				moduleAdded = true;
			}
			catch(ArgumentException)
			{
				Logger.Error("AddModule() ERROR : Cannot add module of type " + module.GetType().FullName + " : a module of type " + moduleDict[key].GetType().FullName
					+ " already added for key " + key);
			}

			if (moduleAdded)
				basePanel.Controls.Add(modulePanel);
		}

		/// <summary>
		/// Adds the module to each broadcast list whose interface it implements; these lists drive
		/// GetParameters, GetDeviceParameters, GetDeviceInfo, GetMobileList, FillListBox and
		/// SetDrawMode.
		/// </summary>
		private void AddModuleIfSpecific(IModule module)
		{
			IParametrableModule p = module as IParametrableModule;
			if (p != null)
				_parametrableModules.Add(p);

			IDeviceParametrableModule p1 = module as IDeviceParametrableModule;
			if (p1 != null)
				_deviceParametrableModules.Add(p1);

			IDeviceInfoModule p2 = module as IDeviceInfoModule;
			if (p2 != null)
				_deviceInfoModules.Add(p2);

			IMobileListModule p3 = module as IMobileListModule;
			if (p3 != null)
				_mobileListModules.Add(p3);

			IFillListBoxModule p4 = module as IFillListBoxModule;
			if (p4 != null)
				_fillListBoxModules.Add(p4);
		}

		public void AddMainSubmodule(object mainSubmodule, IModule module)
		{
			CheckMainSubmodule(mainSubmodule);

			AddModule(module, mainSubmodule, _mainSubmoduleByKey, _pnMain);
			AddModuleIfSpecific(module);
		}

		/// <summary>
		/// Requires exactly the type the parent reports for main submodules, so derived or other
		/// types throw, and a null m fails at GetType.
		/// </summary>
		private void CheckMainSubmodule(object m)
		{
			if (m.GetType() != _parent.GetMainSubmoduleType())
				throw new ApplicationException("CheckMainSubmodule() ERROR : parameter is not a MainSubmodule!!!");
		}

		public IModule GetMainSubmodule(object mainSubmodule)
		{
			CheckMainSubmodule(mainSubmodule);

			return GetModule(mainSubmodule, _mainSubmoduleByKey);
		}

		/// <summary>
		/// Linear scan that compares each registered module's panel with p by reference.
		/// </summary>
		public bool IsJobSubmodule(Panel p)
		{
			foreach (KeyValuePair<object, IModule> module in _jobSubmoduleByKey)
				if (module.Value != null && p == module.Value.ModulePanel)
					return true;
			return false;
		}

		public void AddJobSubmodule(object jobSubmodule, IModule module)
		{
			AddJobSubmodule(jobSubmodule, module, null);
		}

		/// <summary>
		/// When modulePanel is given, it is added to the job panel in place of module.ModulePanel,
		/// while the module itself is still stored under the key.
		/// </summary>
		public void AddJobSubmodule(object jobSubmodule, IModule module, Panel modulePanel)
		{
			if (_pnJob == null)
				throw new NullReferenceException("ModuleMgr - AddJobSubmodule() ERROR : _pnJob is null (project should have provided it when calling 'GetModuleMgr(IModulable parent, Panel pnMain, Panel pnJob)' via the interface method called 'Panel GetJobPanel()'");

			CheckJobSubmodule(jobSubmodule);

			if (modulePanel == null)
				AddModule(module, jobSubmodule, _jobSubmoduleByKey, _pnJob);
			else
				AddModule(module, modulePanel, jobSubmodule, _jobSubmoduleByKey, _pnJob);

			AddModuleIfSpecific(module);
		}

		private void CheckJobSubmodule(object m)
		{
			if (m.GetType() != _parent.GetJobSubmoduleType())
				throw new ApplicationException("CheckJobSubmodule() ERROR : parameter is not a JobSubmodule!!!");
		}

		public IModule GetJobSubmodule(object jobSubmodule)
		{
			CheckJobSubmodule(jobSubmodule);

			return GetModule(jobSubmodule, _jobSubmoduleByKey);
		}

		/// <summary>
		/// An unregistered key is reported through the parent's debug confirmation and the error
		/// log instead of throwing.
		/// </summary>
		private void DoInitJobSubmodule(object jobSubmodule)
		{
			IModule module = GetJobSubmodule(jobSubmodule);
			if (module != null)
				module.Init(_isBack);
			else
			{
				string msg = "InitModule() ERROR : unhandled jobSubmodule '" + jobSubmodule + "'";
				ShowConfirmIfDebug(msg);
				Logger.Error(msg);
			}
		}

		public void InitJobModule(object jobSubmodule)
		{
			DoInitJobSubmodule(jobSubmodule);
		}

		/// <summary>
		/// Returns null rather than throwing when the key is not registered.
		/// </summary>
		private IModule GetModule<TKey>(TKey key, IDictionary<TKey, IModule> modulesDict)
		{
			IModule module;
			if (!modulesDict.TryGetValue(key, out module))
				module = null;
			return module;
		}

		private void SetCurrentModule(object module)
		{
			_parent.SetCurrentModule(module);
		}

		public void GetMobileList()
		{
			foreach (var mobileListModule in _mobileListModules)
				mobileListModule.GetMobileList();
		}

		public void FillListBox()
		{
			foreach (var fillListBoxModule in _fillListBoxModules)
				fillListBoxModule.FillListBox();
		}

		public void SetDrawMode()
		{
			foreach (var fillListBoxModule in _fillListBoxModules)
				fillListBoxModule.SetDrawMode();
		}


		/// <summary>
		/// Only the module whose key matches the current main submodule is translated.
		/// </summary>
		public void TranslateMainSubmodules()
		{
			foreach (KeyValuePair<object, IModule> module in _mainSubmoduleByKey)
				if (_parent.MainSubmoduleEqualsToCurrent(module.Key))
					module.Value.TranslateCustomControls();
		}

		public void TranslateJobSubmodules()
		{
			foreach (KeyValuePair<object, IModule> module in _jobSubmoduleByKey)
				if (_parent.JobSubmoduleEqualsToCurrent(module.Key))
					module.Value.TranslateCustomControls();
		}

		public void GetParameters(bool refresh)
		{
			foreach (var parametrableModule in _parametrableModules)
				parametrableModule.GetParameters(refresh);
		}

		public void GetDeviceParameters(bool refresh)
		{
			foreach (var deviceParametrableModule in _deviceParametrableModules)
				deviceParametrableModule.GetParameters(refresh);
		}

		public void GetDeviceInfo(bool refresh)
		{
			foreach (var deviceInfoModules in _deviceInfoModules)
				deviceInfoModules.GetParameters(refresh);
		}

		/// <summary>
		/// The switch runs before the last entry is removed, and because _isBack is set,
		/// DoSwitchModule does not record the module being left. Example: with history [Main] and
		/// Job current, this switches to Main and leaves the history empty.
		/// </summary>
		public void ComeBackPreviousModule()
		{
			if (_previousModuleList.Count > 0)
			{
				_isBack = true;
				PlaySound(SoundManager.Sound.OK);
				DoSwitchModule(_previousModuleList[_previousModuleList.Count - 1]);
				if (_previousModuleList.Count > 0)
					_previousModuleList.RemoveAt(_previousModuleList.Count - 1);
			}
			else
				PlaySound(SoundManager.Sound.ERROR);
		}

		private void CheckModule(object m)
		{
			if (m.GetType() != _parent.GetModuleType())
				throw new ApplicationException("CheckModule() ERROR : parameter is not a Module!!!");
		}

		/// <summary>
		/// When the target is already current, only its panel is brought to the front and the
		/// history is untouched.
		/// </summary>
		public void DoSwitchModule(object m)
		{
			CheckModule(m);
			Logger.Debug("SwitchModule : " + m.ToString());

			if (!_parent.ModuleEqualsToCurrent(m))
			{
				// Finds the current module by trying each index of _modules as a module value;
				// Remove followed by Add moves it to the end, so each module appears at most once
				// in the history.
				if (!_isBack)
					for (int i = 0; i < _modules.Length; i++)
					{
						object currentModule = Enum.ToObject(_parent.GetModuleType(), i);
						if (_parent.ModuleEqualsToCurrent(currentModule))
						{
							_previousModuleList.Remove(currentModule);
							_previousModuleList.Add(currentModule);
							break;
						}
					}

				_parent.DoInitModule(m);
				// Each time a different module is entered, its panel is placed at the parent's
				// module origin before being raised.
				_modules[(int) m].Location = new System.Drawing.Point(_MODULE_LEFT, _MODULE_TOP);
				_modules[(int) m].BringToFront();
				SetCurrentModule(m);
			}
			else
				_modules[(int) m].BringToFront();
			Refresh();
		}

		public void ComeBackMainModule()
		{
			if (_previousMainSubmoduleList.Count > 0)
			{
				_isBack = true;
				DoSwitchMainSubmodule(_previousMainSubmoduleList[_previousMainSubmoduleList.Count - 1]);
				// Checked again because DoSwitchMainSubmodule may have cleared the list when the
				// parent asks for that.
				if (_previousMainSubmoduleList.Count > 0)
					_previousMainSubmoduleList.RemoveAt(_previousMainSubmoduleList.Count - 1);
			}
			else
				PlaySound(SoundManager.Sound.ERROR);
		}

		public void InitModuleMain()
		{
			Logger.Debug("InitModuleMain");
			SetTitle("Title" + _parent.GetCurrentMainSubmodule().ToString());
			_parent.OnInitModuleMain();
		}

		public void DoSwitchMainSubmodule(object m)
		{
			CheckMainSubmodule(m);

			// Captured before switching, because SetMainSubmodule changes what the parent reports
			// as current.
			object currentMainSubmodule = _parent.GetCurrentMainSubmodule();

			Logger.Debug("DoSwitchMainSubmodule : " + m.ToString());
			if (!_parent.MainSubmoduleEqualsToCurrent(m))
			{
				SetTitle("Title" + m.ToString());
				_parent.DoInitMainSubmodule(m);

				// Clearing happens before the submodule just left is added, so a clearing switch
				// still records it unless this is a back move or the parent excludes it.
				if (_parent.MustClearPreviousMainSubmoduleList(m))
					_previousMainSubmoduleList.Clear();

				if (!_isBack && !_parent.MustNotAddInPreviousMainSubmoduleList(m))
					_previousMainSubmoduleList.Add(currentMainSubmodule);

				_parent.SetMainSubmodule(m);
			}

			// Cleared whether or not a switch happened, so only the one switch after a ComeBack
			// call skips the history.
			_isBack = false;

			// The panel is shown even when m was already current.
			ShowPanel(_mainSubmodules[(int) m]);
			_parent.SetMainSubmoduleFocus();

			Refresh();
		}

		public void ComeBackJobModule()
		{
			if (_previousJobSubmoduleList.Count > 0)
			{
				_isBack = true;
				DoSwitchJobSubmodule(_previousJobSubmoduleList[_previousJobSubmoduleList.Count - 1]);
				if (_previousJobSubmoduleList.Count > 0)
					_previousJobSubmoduleList.RemoveAt(_previousJobSubmoduleList.Count - 1);
			}
			else
				PlaySound(SoundManager.Sound.ERROR);
		}

		public void InitModuleJob()
		{
			Logger.Debug("InitModuleJob");
			SetTitle("Title" + _parent.GetCurrentJobSubmodule().ToString());
		}

		public void DoSwitchJobSubmodule(object m, bool? isBack = null)
		{
			CheckJobSubmodule(m);

			// An explicit isBack overrides the flag, while null keeps any value set by
			// ComeBackJobModule.
			if (isBack != null) _isBack = isBack.Value;

			object currentJobSubmodule = _parent.GetCurrentJobSubmodule();

			Logger.Debug("DoSwitchJobSubmodule : " + m.ToString());
			if (!_parent.JobSubmoduleEqualsToCurrent(m))
			{
				SetTitle("Title" + m.ToString());
				_parent.DoInitJobSubmodule(m);

				if (_parent.MustClearPreviousJobSubmoduleList(m))
					_previousJobSubmoduleList.Clear();

				// The submodule left is added only when the last history entry is not the current
				// one. Example: history [A], current B, switching to C gives [A, B].
				if (!_isBack && !_parent.MustNotAddInPreviousJobSubmoduleList(m))
					if ((_previousJobSubmoduleList.Count == 0) ||
						((_previousJobSubmoduleList.Count > 0) && (!_parent.JobSubmoduleEqualsToCurrent(_previousJobSubmoduleList[_previousJobSubmoduleList.Count - 1]))))
						_previousJobSubmoduleList.Add(currentJobSubmodule);

				_parent.SetJobSubmodule(m);
			}

			_isBack = false;

			// A registered module's own panel takes precedence over the _jobSubmodules fallback;
			// OnShow runs only for registered modules, and only after Refresh.
			IModule module = GetJobSubmodule(m);
			if (module != null)
				ShowPanel(module.ModulePanel);
			else
				ShowPanel(_jobSubmodules[(int) m]);

			Refresh();

			if (module != null)
				module.OnShow();
		}

		private void PlaySound(SoundManager.Sound sound)
		{
			_parent.PlaySound(sound);
		}

		private void SetTitle(string title)
		{
			_parent.SetTitle(title);
		}

		private void ShowPanel(Panel p)
		{
			_parent.ShowPanel(p);
		}

		private void Refresh()
		{
			_parent.Refresh();
		}

		/// <summary>
		/// Read from the parent on every access.
		/// </summary>
		private int _MODULE_TOP { get { return _parent.MODULE_TOP; } }
		private int _MODULE_LEFT { get { return _parent.MODULE_LEFT; } }
		#endregion

		public void LogUnhandledExitReason<T>(string methodName, T value)
		{
			string msg = "MobileProject - " + methodName + ": unhandled exit reason: " + value;
			
			ShowConfirmIfDebug(msg);
			Logger.Error(msg);
		}

		private void ShowConfirmIfDebug(string msg)
		{
			_parent.ShowConfirmIfDebug(msg);
		}

		/// <summary>
		/// Only panels not yet initialized receive the container; initialized ones keep the
		/// container they have.
		/// </summary>
		public void SetJobSubmoduleContainer(ControlContainer jobSubmoduleContainer)
		{
			foreach (KeyValuePair<object, IModule> jsm in _jobSubmoduleByKey)
				if (!jsm.Value.ModulePanel.Initialized)
					jsm.Value.ModulePanel.Container = jobSubmoduleContainer;
		}

		#region Specific modules setup
		/// <summary>
		/// Builds the view and its logic, registers them under the parent's entity-id job
		/// submodule, and publishes the logic through EntityIdModule for other callers.
		/// </summary>
		private void SetupEntityIdModule()
		{
			if (this.JobMgrConfig.CheckListEntityEnabled)
			{
				var view = new EntityIdModuleView();
				var logic = new EntityIdModule<Driver, Vehicle, Trailer>(
					view,
					this.JobMgrConfig.CheckListEntityMode.Value,
					_parent.GetEntityRepository,
					new LoggerAdapter());

				var submodule = _parent.GetEntityIdJobSubmodule();
				var module = new ModuleBundle(view.Panel, logic);

				this.AddJobSubmodule(submodule, module);

				this.EntityIdModule.Instance = logic;

				// BACK reports a checklist stop back, FWD a checklist stop done; any other reason
				// is only logged.
				logic.Exit += () =>
				{
					switch (logic.ExitReason)
					{
						case EntityIdModuleExitReason.BACK:
							_parent.OnStopBack(StopModule.StopType.CHECKLIST);
							break;
						case EntityIdModuleExitReason.FWD:
							_parent.OnStopDone(StopModule.StopType.CHECKLIST);
							break;
						default:
							this.LogUnhandledExitReason("SetupEntityIdModule", logic.ExitReason);
							break;
					}
				};
			}
		}
		#endregion
	}
}
