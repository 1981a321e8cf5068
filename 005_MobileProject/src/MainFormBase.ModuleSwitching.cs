/*
 * Forwards module navigation for the main form. The protected switch, init and come-back methods
 * pass to `_moduleMgr`, and the public query and init callbacks pass to `_this`, so a switch
 * started here can call back into the form. It also handles moves out of the login and vehicle-km
 * screens, places menu buttons on a scaled grid, reads parameters and lists, and logs around
 * disposal. Methods that return a value log only on entry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CompactConnectionManager;
using CompactFormManager;
using CompactGPSManager;
using CompactJobManager;
using CompactListManager;
using CompactLogManager;
using CompactMessenger;
using CompactModuleManager;
using CompactSynchroManagerClient;
using CompactUpdateManager;
using static CompactUtilities.SoundManager;
using CrossPlatformModule.Utils.JsApi;
using LicenseManager;
using ServiceLocation.Services;

namespace MobileProject
{
	public partial class MainFormBase : InvokableForm, IUpdatable, IConnectable, ISynchronizable, ILoggable, IGeofencingable, IJob, IMessengerable<JavascriptApi>, IModulable, ModuleBase.IUser, IMobileListManager, IParametersProvider, ICurrentJobProvider, INavigationProvider, ISynchroContainer, IPhoneManager, IUrlOpener
	{
		protected void ComeBackPreviousModule()
		{
			Logger.In();

			_moduleMgr.ComeBackPreviousModule();

			Logger.Out();
		}
		protected void DoSwitchModule(object m)
		{
			Logger.In();
			_moduleMgr.DoSwitchModule(m);
			Logger.Out();
		}

		/// <summary>
		/// This and the other public callbacks delegate to `_this` rather than `_moduleMgr`, so the
		/// concrete answer comes from whatever object `_this` refers to.
		/// </summary>
		public Type GetModuleType()
		{
			Logger.In();
			return _this.GetModuleType();
		}

		public void DoInitModule(object module)
		{
			Logger.In();
			_this.DoInitModule(module);
			Logger.Out();
		}

		public bool ModuleEqualsToCurrent(object module)
		{
			Logger.In();
			return _this.ModuleEqualsToCurrent(module);
		}

		public void SetCurrentModule(object module)
		{
			Logger.In();
			_this.SetCurrentModule(module);
		}

		protected void ComeBackMainModule()
		{
			Logger.In();
			_moduleMgr.ComeBackMainModule();
			Logger.Out();
		}

		protected void InitModuleMain()
		{
			Logger.In();
			_moduleMgr.InitModuleMain();
			Logger.Out();
		}

		/// <summary>
		/// Runs after the main module is initialised; `StartInactivityTimer` is called only when
		/// `_jobMgrEnabled` is true and is skipped otherwise.
		/// </summary>
		public void OnInitModuleMain()
		{
			Logger.In();
			if (_jobMgrEnabled)
				StartInactivityTimer();
			Logger.Out();
		}

		public Type GetMainSubmoduleType()
		{
			Logger.In();
			return _this.GetMainSubmoduleType();
		}

		protected void DoSwitchMainSubmodule(object m)
		{
			Logger.In();
			_moduleMgr.DoSwitchMainSubmodule(m);
			Logger.Out();
		}
		public bool MainSubmoduleEqualsToCurrent(object m)
		{
			Logger.In();
			return _this.MainSubmoduleEqualsToCurrent(m);
		}

		public object GetCurrentMainSubmodule()
		{
			Logger.In();
			return _this.GetCurrentMainSubmodule();
		}

		public void DoInitMainSubmodule(object mainSubmodule)
		{
			Logger.In();
			_this.DoInitMainSubmodule(mainSubmodule);
			Logger.Out();
		}

		/// <summary>
		/// Both list flags are answered by `_this` and are passed on without change.
		/// </summary>
		public bool MustClearPreviousMainSubmoduleList(object mainSubmodule)
		{
			Logger.In();
			return _this.MustClearPreviousMainSubmoduleList(mainSubmodule);
		}

		public bool MustNotAddInPreviousMainSubmoduleList(object mainSubmodule)
		{
			Logger.In();
			return _this.MustNotAddInPreviousMainSubmoduleList(mainSubmodule);
		}

		public void SetMainSubmodule(object mainSubmodule)
		{
			Logger.In();
			_this.SetMainSubmodule(mainSubmodule);
			Logger.Out();
		}

		public void SetMainSubmoduleFocus()
		{
			Logger.In();
			_this.SetMainSubmoduleFocus();
			Logger.Out();
		}

		protected void InitMenu()
		{
			Logger.In();
			SetTitle("Menu");
		}
		/// <summary>
		/// The form holds no login module of its own; each read fetches the current one from the
		/// module manager.
		/// </summary>
		protected LoginModule _loginModule
		{
			get
			{
				return _moduleMgr.LoginModule;
			}
		}

		/// <summary>
		/// The base version returns null; a subclass can override it to supply a login submodule.
		/// </summary>
		public virtual object GetLoginSubmodule()
		{
			Logger.In();
			return null;
		}

		/// <summary>
		/// `SignIn` receives true only when `ProductConfig.VehicleKmEnabled` is false, and false
		/// when it is enabled.
		/// </summary>
		public void OnFwdLoginModule()
		{
			Logger.In();
			SignIn(!ProductConfig.VehicleKmEnabled);
		}
		#region VehicleKmMainSubmodule
		protected VehicleKmModule _vehicleKmModule
		{
			get
			{
				return _moduleMgr.VehicleKmModule;
			}
		}

		public virtual object GetVehicleKmSubmodule()
		{
			Logger.In();
			return null;
		}

		/// <summary>
		/// Going back from the vehicle-km screen plays a click before returning to the login
		/// screen.
		/// </summary>
		public void OnBackVehicleKmModule()
		{
			Logger.In();
			PlaySound(Sound.ClickSound);
			_this.GoToLoginScreen();
			Logger.Out();
		}
		/// <summary>
		/// Going forward calls `SignIn` with its default argument, unlike `OnFwdLoginModule`, which
		/// passes an explicit flag.
		/// </summary>
		public void OnFwdVehicleKmModule()
		{
			Logger.In();
			SignIn();
		}
		#endregion

		#region JobSubmodule	
		protected void ComeBackJobModule()
		{
			Logger.In();
			_moduleMgr.ComeBackJobModule();
			Logger.Out();
		}

		protected void InitModuleJob()
		{
			Logger.In();
			_moduleMgr.InitModuleJob();
			Logger.Out();
		}

		public Type GetJobSubmoduleType()
		{
			Logger.In();
			return _this.GetJobSubmoduleType();
		}

		/// <summary>
		/// `isBack` defaults to null and is passed unchanged to the module manager.
		/// </summary>
		protected void DoSwitchJobSubmodule(object m, bool? isBack = null)
		{
			Logger.In();
			_moduleMgr.DoSwitchJobSubmodule(m, isBack);
			Logger.Out();
		}

		public bool JobSubmoduleEqualsToCurrent(object m)
		{
			Logger.In();
			return _this.JobSubmoduleEqualsToCurrent(m);
		}

		public object GetCurrentJobSubmodule()
		{
			Logger.In();
			return _this.GetCurrentJobSubmodule();
		}

		public void DoInitJobSubmodule(object jobSubmodule)
		{
			Logger.In();
			_this.DoInitJobSubmodule(jobSubmodule);
			Logger.Out();
		}

		public bool MustClearPreviousJobSubmoduleList(object jobSubmodule)
		{
			Logger.In();
			return _this.MustClearPreviousJobSubmoduleList(jobSubmodule);
		}

		public bool MustNotAddInPreviousJobSubmoduleList(object jobSubmodule)
		{
			Logger.In();
			return _this.MustNotAddInPreviousJobSubmoduleList(jobSubmodule);
		}

		public void SetJobSubmodule(object jobSubmodule)
		{
			Logger.In();
			_this.SetJobSubmodule(jobSubmodule);
		}

		/// <summary>
		/// Obsolete with error set to true, so any direct call fails to compile; if the body is
		/// still invoked, for example through reflection, it throws `ApplicationException`.
		/// </summary>
		[Obsolete("void InitModule(object jobSubmodule) is obsolete. Use InitJobModule(object jobSubmodule) instead.", true)]
		protected void InitModule(object jobSubmodule)
		{
			Logger.In();
			throw new ApplicationException();
		}

		protected void InitJobModule(object jobSubmodule)
		{
			Logger.In();
			_moduleMgr.InitJobModule(jobSubmodule);
			Logger.Out();
		}


		#endregion

		protected void AddMainSubmodule(object mainSubmodule, IModule module)
		{
			Logger.In();
			_moduleMgr.AddMainSubmodule(mainSubmodule, module);
			Logger.Out();
		}

		protected IModule GetMainSubmodule(object mainSubmodule)
		{
			Logger.In();
			return _moduleMgr.GetMainSubmodule(mainSubmodule);
		}

		protected void AddJobSubmodule(object jobSubmodule, IModule module)
		{
			Logger.In();
			_moduleMgr.AddJobSubmodule(jobSubmodule, module);
			Logger.Out();
		}

		protected IModule GetJobSubmodule(object jobSubmodule)
		{
			Logger.In();
			return _moduleMgr.GetJobSubmodule(jobSubmodule);
		}

		/// <summary>
		/// The callback ignores the dialog result and plays the click sound whichever button was
		/// pressed.
		/// </summary>
		public void ShowYesNoMsgWithClickSound(string msg, Sound sound)
		{
			ShowYesNoMsg(msg, sound, delegate (DialogResult result)
			{
				PlaySound(Sound.ClickSound);
			});
		}

		#region Message box
		public CompactListManager.MobileList GetMobileList(string groupName)
		{
			Logger.In();
			return _listMgr.GetMobileList(groupName);
		}
		#endregion

		/// <summary>
		/// The title is translated before display, so callers pass the untranslated key, as
		/// `InitMenu` does with "Menu".
		/// </summary>
		public void SetTitle(string title)
		{
			Logger.In();
			bTitle.Text = Translate(title);
		}

		/// <summary>
		/// The explicit interface member routes through the public `GetParameterString`, so both
		/// paths read the same mobile database value.
		/// </summary>
		string IParametersProvider.GetProjectParameterString(string name)
		{
			return GetParameterString(name);
		}
		public string GetParameterString(string paramName)
		{
			Logger.In();
			return _dbMobile.GetParameterString(paramName);
		}
		public string GetLongParameterString(string paramNamePrefix)
		{
			Logger.In();
			return _dbMobile.GetLongParameterString(paramNamePrefix);
		}

		/// <summary>
		/// Throws a `NullReferenceException` that names the field when product config is missing;
		/// call it before code that reads `_productConfig`.
		/// </summary>
		protected void CheckProductConfig()
		{
			if (_productConfig == null)
				throw new NullReferenceException($"{nameof(CheckProductConfig)}() : {nameof(_productConfig)} is null");
		}
		#region menus

		protected void ShowButton(System.Windows.Forms.Button button, MenuRow row, MenuColumn col)
		{
			Logger.In();
			SetMenuButtonPosition(button, row, col);
			button.Visible = true;
			Logger.Out();
		}

		protected void ShowWideButton(System.Windows.Forms.Button button, MenuRow row)
		{
			Logger.In();
			SetMenuWideButtonPosition(button, row);
			button.Visible = true;
			Logger.Out();
		}

		/// <summary>
		/// Looks up x and y by casting the column and row enums to indexes into `_MENU_COLUMS` and
		/// `_MENU_ROWS`, uses the fixed normal width and row height, then multiplies all four by
		/// `_screenScale`. For example, a column offset of 10 at scale 2 gives x = 20. Any
		/// exception, such as an enum value past the array end, is logged with the button name, and
		/// the button keeps its previous bounds.
		/// </summary>
		private void SetMenuButtonPosition(System.Windows.Forms.Button button, MenuRow row, MenuColumn col)
		{

			Logger.In();
			try
			{
				int x;
				int y;
				int width;
				int height;

				x = _MENU_COLUMS[(int)col];
				y = _MENU_ROWS[(int)row];
				width = _MENU_NORMAL_WIDTH;
				height = _MENU_ROW_HEIGHT;

				width = _MENU_NORMAL_WIDTH;

				// The compound assignment multiplies once; the outer assignment only stores the
				// same product again.
				x = x *= _screenScale;
				y = y *= _screenScale;
				width = width *= _screenScale;
				height = height *= _screenScale;

				button.Location = new System.Drawing.Point(x, y);
				button.Size = new System.Drawing.Size(width, height);
			}
			catch (Exception ex)
			{
				Logger.Error("MobileProject - SetMenuButtonPositions(button='" + button.Name + "', row=" + row + ",col=" + col + ") : error : " + ex.ToString());
			}
			Logger.Out();
		}

		/// <summary>
		/// Takes the first-column position and the row height from the normal layout, then widens
		/// the button to 236 scaled pixels, for example 472 at scale 2.
		/// </summary>
		private void SetMenuWideButtonPosition(System.Windows.Forms.Button button, MenuRow row)
		{
			Logger.In();

			SetMenuButtonPosition(button, row, MenuColumn.FIRST);
			button.Size = new System.Drawing.Size(236 * _screenScale, button.Size.Height);
		}
		#endregion


		public void ShowConfirmIfDebug(string message)
		{
			Logger.In();
			_this.ShowConfirmIfDebug(message);
		}

		/// <summary>
		/// Both log calls sit in empty catches so that a logger failure cannot stop disposal. The
		/// components are released only when `disposing` is true and the container exists, and the
		/// base class then disposes the form itself.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				Logger.Debug("MainFormBase disposing.");
			}
			catch
			{
			}
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
			try
			{
				Logger.Debug("MainFormBase disposed.");
			}
			catch
			{
			}
		}

	}
}
