/*
 * Android part of the main form: it lays out the fixed panels and hands them to their containers,
 * passes work to the UI thread, and shows or hides a shared waiting spinner from per-source
 * requests. It also classifies panels as modules or submodules, builds per-job XML, and counts
 * application starts in a small binary file so the persistence database is sent once too many
 * starts pile up. Panel content and containers are assigned in InitMainFormBasePanels, and
 * ShowWaiting, HideWaiting and DoShowPanelCannotWork display panels set up there. The waiting
 * counter is the only state here guarded by a lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using CompactConnectionManager;
using CompactFormManager;
using CompactGPSManager;
using CompactJobManager;
using CompactLogManager;
using CompactMessenger;
using CompactModuleManager;
using CompactRebootManager;
using CompactSynchroManagerClient;
using CompactThreadHandler;
using CompactTranslationManager;
using CompactUpdateManager;
using CompactUtilities;
using CrossPlatformModule.Utils.JsApi;
using MobileProject.Library;
using OpenNETCF.Windows.Forms;
using Xamarin.Forms;

namespace MobileProject
{
	public partial class MainFormBase : InvokableForm, IUpdatable, IConnectable, ISynchronizable, ILoggable,
		IGeofencingable, IJob, IMessengerable<JavascriptApi>, IModulable, ModuleBase.IUser,
		IInvokableForm, IInvokable, ITranslatable, ISignatureDetailsUser,
		IDisposable, ServiceLocation.Services.IMobileListManager, ServiceLocation.Services.IParametersProvider,
		ServiceLocation.Services.ICurrentJobProvider, ServiceLocation.Services.INavigationProvider,
		ServiceLocation.Services.ISynchroContainer, ServiceLocation.Services.IPhoneManager,
		ServiceLocation.Services.IUrlOpener, LicenseManager.IMainForm
	{
		private void ManageUnhandledException(string message)
		{
			Logger.In();


			// The toast text is cut to 230 characters and dots are always appended, so a
			// 300-character message shows its first 230 characters followed by ".........". The
			// full message still goes to the log.
			Android.Widget.Toast
				.MakeText(BaseContext, (message.Length > 230 ? message.Substring(0, 230) : message) + ".........", Android.Widget.ToastLength.Long)
				.Show();

			Logger.Error(message);

			// The reboot comes last so the toast and the log entry are issued first.
			RebootMgr.GetRebootMgr().RebootNow(message);
		}

		public void ManageSyncEvent(MethodCallInvoker invoker, string methodName)
		{
			Logger.In();
			// Delegates to the overload with an empty parameter array, for methods that take no
			// arguments.
			ManageSyncEvent(invoker, new object[] { }, methodName);
			Logger.Out();
		}

		public void ManageSyncEvent(MethodCallInvoker invoker, object[] parameters, string methodName)
		{
			Logger.In();
			// BeginInvokeOnMainThread only queues the call, so this returns before the invoker
			// runs and any exception it throws is raised on the main thread, not to the caller.
			Xamarin.Forms.Device.BeginInvokeOnMainThread(() => invoker.Invoke(parameters));
		}

		#region public methods
		public System.Windows.Forms.Panel GetCurrentPanel()
		{
			// Returns the panel field as it stands, so it is null until a full-screen panel has
			// been recorded.
			return _currentFullScreenPanel;
		}

		public System.Windows.Forms.Panel GetPreviousCurrentPanel()
		{
			return _previousFullScreenPanel;
		}

		public void LoadMainform()
		{
			Logger.In();

			// Runs the form's load handler directly with empty event arguments, for callers that
			// need the load logic without the platform raising the event.
			this.MainForm_Load(this, new EventArgs());
		}
		#endregion

		protected void InitMainFormBasePanels(
			System.Windows.Forms.ControlContainer panelContainer,
			System.Windows.Forms.ControlContainer moduleContainer,
			System.Windows.Forms.ControlContainer jobSubmoduleContainer,
			System.Windows.Forms.ControlContainer mainSubmoduleContainer)
		{
			Logger.In();

			// Each block is guarded by Initialized, so calling this again does not rebuild panels
			// that are already laid out.
			if (!pnCannotWork.Initialized)
			{
				pnCannotWork.BackgroundColor = CompactStyles.Colors.VallaraGreyDark;
				this.lCannotWork.HorizontalOptions = LayoutOptions.CenterAndExpand;
				this.lCannotWork.VerticalOptions = LayoutOptions.CenterAndExpand;
				this.lCannotWork.LineBreakMode = LineBreakMode.WordWrap;
				this.lCannotWork.YAlign = TextAlignment.Center;
				this.lCannotWork.XAlign = TextAlignment.Center;
				this.lCannotWork.BaseFont = Utility.GetLargeFont();
				var lDeviceID = new Xamarin.Forms.Label() { TextColor = CompactStyles.Colors.DataTitleText, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Text = "SN : " + Utility.GetDeviceID() };

				// Star heights 80/10/10 give the message about 80% of the height, the device
				// serial 10% and the Close button 10%.
				pnCannotWork.Content = new Grid()
				{
					RowSpacing = 5,
					ColumnSpacing = 5,
					Padding = 5,
					RowDefinitions =
					{
						new RowDefinition() { Height = new GridLength(80, GridUnitType.Star) },
						new RowDefinition() { Height = new GridLength(10, GridUnitType.Star) },
						new RowDefinition() { Height = new GridLength(10, GridUnitType.Star) },
					},
					ColumnDefinitions =
					{
						new ColumnDefinition() { Width = new GridLength(100, GridUnitType.Star) },
					}
				};
				(pnCannotWork.Content as Grid).Children.Add(lCannotWork, 0, 0);
				(pnCannotWork.Content as Grid).Children.Add(lDeviceID, 0, 1);

				var bClose = new System.Windows.Forms.Button()
				{
					Name = "bClose",
					Text = "Close"
				};
				bClose.Click += delegate (Object sender, EventArgs e)
				{
					Shutdown();
				};
				// Registered so the button caption is translated with the other controls.
				Utility.AddControlForTranslation(bClose);
				(pnCannotWork.Content as Grid).Children.Add(bClose, 0, 2);
				pnCannotWork.Container = panelContainer;
			}

			if (!pnMessages.Initialized)
			{
				wbMessenger.BackgroundColor = CompactStyles.Colors.DefaultBackground;

				// These picture boxes take their Click from bPresavedMsg and bMessageKeyb, so the
				// toolbar icons act as those buttons.
				var pbPresavedMsg = new System.Windows.Forms.PictureBox
				{
					Click = bPresavedMsg.Click
				};
				var pbMsgKeyb = new System.Windows.Forms.PictureBox
				{
					Click = bMessageKeyb.Click
				};

				// The messenger browser fills the area above a bottom toolbar with back, list and
				// new icons.
				pnMessages.Content = Toolbar.GetToolbarGrid(wbMessenger,
					Toolbar.GetBottomToolbar(
						new ToolbarIcon(ToolbarIcons.pbLeft, "tbiBack", CompactStyles.Colors.ToolbarGreyIcon, pbMsgBack), null,
						new ToolbarIcon(ToolbarIcons.pbList, "tbiList", CompactStyles.Colors.ToolbarGreyIcon, pbPresavedMsg), null,
						new ToolbarIcon(ToolbarIcons.pbNew, "tbiNew", CompactStyles.Colors.ToolbarGreyIcon, pbMsgKeyb)));
				pnMessages.Container = moduleContainer;
			}

			if (!pnPresavedMsg.Initialized)
			{
				Grid g1 = new Grid()
				{
					RowDefinitions =
					{
						new RowDefinition() { Height = new GridLength(100, GridUnitType.Star) },
					},
					ColumnDefinitions =
					{
						new ColumnDefinition() { Width = new GridLength(100, GridUnitType.Star) },
					}
				};
				pnPresavedMsg.Content = Toolbar.GetToolbarGrid(g1, Toolbar.GetBottomToolbar(
						new ToolbarIcon(ToolbarIcons.pbLeft, "tbiBack", CompactStyles.Colors.ToolbarGreyIcon, pbPresavedMsgBack), null, null, null, null));


				lbPresavedMsg.HorizontalOptions = LayoutOptions.CenterAndExpand;
				lbPresavedMsg.VerticalOptions = LayoutOptions.CenterAndExpand;

				// The presaved message list is the only child of the one-cell grid, centred in it.
				g1.Children.Add(lbPresavedMsg, 0, 0);

				pnPresavedMsg.Container = moduleContainer;
			}

			if (!this.pnDebug.Initialized)
			{
				pnDebug.BackgroundColor = CompactStyles.Colors.VallaraGreyDark;

				// Rows 84/6/6 keep the log browser large with two thin button rows below; the
				// three columns split the width 34/33/33.
				var debugGrid = new Grid()
				{
					RowSpacing = 8,
					ColumnSpacing = 8,
					Padding = 0,
					RowDefinitions =
					{
						new RowDefinition() { Height = new GridLength(84, GridUnitType.Star) },
						new RowDefinition() { Height = new GridLength(6, GridUnitType.Star) },
						new RowDefinition() { Height = new GridLength(6, GridUnitType.Star) },
					},
					ColumnDefinitions =
					{
						new ColumnDefinition() { Width = new GridLength(34, GridUnitType.Star) },
						new ColumnDefinition() { Width = new GridLength(33, GridUnitType.Star) },
						new ColumnDefinition() { Width = new GridLength(33, GridUnitType.Star) },
					}
				};

				wbLog.BackgroundColor = CompactStyles.Colors.DefaultBackground;
				var jsApi = new JavascriptApi(new XPFAndroidModules.ControlAdapters.WebBrowserAdapter(wbLog), "wbLog")
				{ };
				// Seeds the log browser with a table whose id is logtable, so later log lines can
				// be added to that table.
				jsApi.SetDocumentText("", "<table id='logtable' style='color:white;table-layout: fixed; width: 100%;font-size:0.5em;'><tr><td>Debug logs starting</td></tr></table>");

				// The four-index Add takes left, right, top and bottom with right and bottom
				// exclusive, so the log browser spans all three columns of row 0.
				debugGrid.Children.Add(wbLog, 0, 3, 0, 1);

				debugGrid.Children.Add(bSynchro, 0, 1, 1, 2);
				debugGrid.Children.Add(bLog, 1, 2, 1, 2);
				debugGrid.Children.Add(this.bDebugPoll, 2, 3, 1, 2);
				
				bBack.BackgroundColor = CompactStyles.Colors.VallaraOrange;

				// Back sits in column 0 and Other in column 2 of the last row; column 1 of that
				// row stays empty.
				debugGrid.Children.Add(bBack, 0, 1, 2, 3);
				debugGrid.Children.Add(bOther, 2, 3, 2, 3);

				pnDebug.Content = debugGrid;
				pnDebug.Container = panelContainer;
			}

			if (!pnDebugOther.Initialized)
			{
				pnDebugOther.BackgroundColor = CompactStyles.Colors.VallaraGreyDark;


				// Nine rows where row 7 is twice the height of the others; the two-index Add calls
				// below give column then row.
				var debugOtherGrid = new Grid()
				{
					RowSpacing = 8,
					ColumnSpacing = 8,
					Padding = 0,
					RowDefinitions =
					{
						new RowDefinition() { Height = new GridLength(10, GridUnitType.Star) },
						new RowDefinition() { Height = new GridLength(10, GridUnitType.Star) },
						new RowDefinition() { Height = new GridLength(10, GridUnitType.Star) },
						new RowDefinition() { Height = new GridLength(10, GridUnitType.Star) },
						new RowDefinition() { Height = new GridLength(10, GridUnitType.Star) },
						new RowDefinition() { Height = new GridLength(10, GridUnitType.Star) },
						new RowDefinition() { Height = new GridLength(10, GridUnitType.Star) },
						new RowDefinition() { Height = new GridLength(20, GridUnitType.Star) },
						new RowDefinition() { Height = new GridLength(10, GridUnitType.Star) },
					},
					ColumnDefinitions =
					{
						new ColumnDefinition() { Width = new GridLength(34, GridUnitType.Star) },
						new ColumnDefinition() { Width = new GridLength(33, GridUnitType.Star) },
						new ColumnDefinition() { Width = new GridLength(33, GridUnitType.Star) },
					}
				};

				bBackOther.BackgroundColor = CompactStyles.Colors.VallaraOrange;
				// Back goes in the last row, under the sync, send-log and settings buttons.
				debugOtherGrid.Children.Add(bBackOther, 0, 8);
				debugOtherGrid.Children.Add(this.bSyncAll, 1, 3);
				debugOtherGrid.Children.Add(this.bSendLog, 2, 3);

				var bGpsConfigState = new System.Windows.Forms.Button()
				{
					Text = "GPS settings",
				};
				bGpsConfigState.Click += delegate (Object sender, EventArgs e)
				{
					// The dialog shows the current GPS state, and only a Yes answer opens the GPS
					// settings.
					CompactFormManager.ConfirmFormLauncher.ShowYesNoMsgWithClickSound(
						"Gps enabled: " + _systemConfigChecker.IsGpsConfigured().ToString() + ".\r\nDo you want to access GPS settings?",
						false, CompactUtilities.SoundManager.Sound.Erreur,
						-1, delegate (System.Windows.Forms.DialogResult answer)
						{
							if (answer == System.Windows.Forms.DialogResult.Yes)
								_systemConfigChecker.ShowGpsConfig();
						});
				};
				debugOtherGrid.Children.Add(bGpsConfigState, 1, 5);

				var bDataConfigState = new System.Windows.Forms.Button
				{
					Text = "Network settings",
				};
				bDataConfigState.Click += delegate (Object sender, EventArgs e)
				{
					PlaySound(CompactUtilities.SoundManager.Sound.NewSoftkeyClick);
					SystemConfigChecker.DataConfigured details;
					// details records how the data check came out and is passed on to
					// ShowDataConfig, so the settings screen that opens depends on it.
					var dataConfigured = _systemConfigChecker.IsDataConfigured(out details);
					var msg = "Data configured: " + dataConfigured.ToString() + " : " + details + "\r\n";
					// Only when data is not configured is the user offered the network settings;
					// otherwise a plain confirmation is shown.
					if (!dataConfigured)
					{
						CompactFormManager.ConfirmFormLauncher.ShowYesNoMsgWithClickSound(
							msg + "Do you want to access network settings?",
							false, CompactUtilities.SoundManager.Sound.Erreur, 
							-1, delegate (System.Windows.Forms.DialogResult answer)
							{
								if (answer == System.Windows.Forms.DialogResult.Yes)
									_systemConfigChecker.ShowDataConfig(details);
							});
					}
					else
					{
						CompactFormManager.ConfirmFormLauncher.ShowConfirmMsgWithClick(
							msg + "Data is properly configured.",
							false, CompactUtilities.SoundManager.Sound.Erreur, -1, null);
					}
				};
				debugOtherGrid.Children.Add(bDataConfigState, 2, 5);

				pnDebugOther.Content = debugOtherGrid;
				pnDebugOther.Container = panelContainer;
			}

			if (!pnParking.Initialized)
			{
				pnParking.Content = XPFAndroidModules.ViewHelper.GetListView(lbParking, lParking, null, null, null, null, null, pbParkingBack, pbParkingFwd);
				pnParking.Container = panelContainer;
			}

			// Unlike the panels above, the waiting panel has no Initialized check, so its spinner
			// and container are reassigned on every call.
			_pnWaiting.Content = new ActivityIndicator
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				IsRunning = true,
			};
			_pnWaiting.Container = panelContainer;

			// The job submodule container goes to the module manager, which places the module
			// panels.
			_moduleMgr.SetJobSubmoduleContainer(jobSubmoduleContainer);
		}

		protected override void DoShowPanelCannotWork(string labelKey, LockScreenType lockScreenType)
		{
			Logger.In();
			// Not over the licence forms: LicenceMgr clears _mustShowCannotWork while they are up.
			if (!_mustShowCannotWork)
				return;
			// The label text is translated from the key before the panel is shown.
			lCannotWork.Text = Translate(labelKey);
			ShowPanel(pnCannotWork, true, lockScreenType);
		}

		protected override void DoHidePanelCannotWork()
		{
			Logger.In();
			HidePanel(pnCannotWork);
		}

		#region wait
		public override void ShowWaiting(string source)
		{
			int count;
			using (ThreadLock.Lock (_notifWaitingLock))
			{
				// The dictionary works as a set of sources; the panel is queued for display only
				// on the change from zero to one request.
				if (_waitingRequestsBySource.Count == 0)
				{
					Utility.BeginInvokeOnMainThread(()=>{ShowPanel(_pnWaiting, true);});
				}
				// Setting by key means a source that calls twice still counts once.
				_waitingRequestsBySource[source] = null;
				count = _waitingRequestsBySource.Count;
			}
			// count is copied inside the lock so the log shows the value that matched this change.
			Logger.Debug("ShowWaiting : '" + source + "' : " + count);
		}

		public override void HideWaiting(string source)
		{
			int count;
			using (ThreadLock.Lock (_notifWaitingLock))
			{
				// Removing an unknown source changes nothing and is only logged. For example,
				// after show A and show B the count is 2, hide A leaves 1 and the spinner up, and
				// hide B reaches 0 and queues the hide.
				if (!_waitingRequestsBySource.Remove(source))
				{
					Logger.Debug("HideWaiting : source is not in current requests : '" + source + "'");
				}
				else if (_waitingRequestsBySource.Count == 0)
				{
					// Show and hide are queued to the main thread; the lock guards only the
					// dictionary, not the panel.
					Utility.BeginInvokeOnMainThread(()=>{HidePanel(_pnWaiting);});
				}
				count = _waitingRequestsBySource.Count;
			}
			Logger.Debug("HideWaiting : '" + source + "' : " + count);
		}
		#endregion

		#region Title Bar
		public Xamarin.Forms.View TitleContent
		{
			get
			{
				// Built once on first access; later reads return the same layout, so changes made
				// here apply only the first time.
				if (_titleContent == null)
				{
					bTitle.Text = "Title";
					bTitle.Visible = true;
					bTitle.VerticalOptions = LayoutOptions.Fill;
					bTitle.HorizontalOptions = LayoutOptions.Fill;

					// Children are laid out left to right: GPS state, connection state, then the
					// title button filling the rest.
					_titleContent = new StackLayout
					{
						Children = { bGPSState, bNotConnected, bTitle },
						Spacing = 0,
						Orientation = Xamarin.Forms.StackOrientation.Horizontal,
						Padding = 0,
						VerticalOptions = LayoutOptions.Fill,
						HorizontalOptions = LayoutOptions.Fill
					};
				}
				return _titleContent;
			}
		}
		#endregion

		#region manage panels
		public bool IsJobSubmodule(System.Windows.Forms.Panel p)
		{
			Logger.In();
			// A panel in this form's own job submodule list matches first; any other panel is
			// decided by the module manager.
			for (var i = 0; i < _jobSubmodules.Length; i++)
				if (_jobSubmodules[i] == p)
					return true;

			Logger.Out();
			return _moduleMgr.IsJobSubmodule(p);
		}

		public bool IsMainSubmodule(System.Windows.Forms.Panel p)
		{
			Logger.In();
			// Only this form's list is checked; a panel not in it is reported as not a main
			// submodule.
			for (var i = 0; i < _mainSubmodules.Length; i++)
				if (_mainSubmodules[i] == p)
					return true;

			return false;
		}

		public bool IsModule(System.Windows.Forms.Panel p)
		{
			Logger.In();
			for (var i = 0; i < _modules.Length; i++)
				if (_modules[i] == p)
					return true;
			return false;
		}
		#endregion manage panels

		#region TRANSLATIONS
		public void AddResourcesForTranslation(Type t)
		{
			Logger.In();

			// Builds a ResourceManager for the type's resources and passes it to the overload.
			AddResourcesForTranslation(new ResourceManager(t));
			Logger.Out();
		}

		public void AddResourcesForTranslation(ResourceManager res)
		{
			Logger.In();

			_translationMgr.AddResourcesForTranslation(res);
			Logger.Out();
		}
		#endregion

		public string GetJobXml(JobBase job)
		{
			Logger.In();

			return
			"<JOB version='1'><JOB_ID>"
			+ job.Id
			+ "</JOB_ID><JOB_STATUS>"
			+ (job.Cancelled ? "CANCELED" : (job.Executed ? "EXECUTED" : (this.CurrentJobBase != null && job.Id == this.CurrentJobBase.Id ? "CURRENT" : "TODO")))
			+ "</JOB_STATUS><JOB_XML>"
			+ job.WelrodexAddOnXmlNode.OuterXml
			+ "</JOB_XML></JOB>";
		}

		public void ManageStart()
		{
			Logger.In();
			try
			{
				var filePath = Path.Combine(Utility.GetWelrodexFilesDir(), _startupFileName);

				// The file holds one Int32 counting starts; it begins at 0 when the file is
				// missing or unreadable.
				var forDb = 0;

				System.IO.Stream stream;

				if (System.IO.File.Exists(filePath))
				{
					try
					{
						using (var file = new BinaryReader(System.IO.File.OpenRead(filePath)))
						{
							forDb = file.ReadInt32();
						}
						Logger.Debug("Reboot (forDb) : " + forDb);

						// For example, with a limit of 5 and a stored 5, the database is sent; if
						// SendDb succeeds the count resets to 0 and is written as 1.
						if (forDb >= this._maxRebootToSendDb)
						{
							Logger.Error("MobileClientForm : _maxRebootToSendDb (" + _maxRebootToSendDb + ") reached. The persistence database will be sent with the logs.");

							if (this.SendDb())
								forDb = 0;
						}
					}
					catch
					{
						// An unreadable counter file is deleted so the count starts again; a
						// failed delete is ignored.
						try
						{
							File.Delete(filePath);
						}
						catch { }
					}

					// OpenWrite creates the file if it was just deleted and otherwise writes from
					// the start, replacing the first four bytes with the new count.
					stream = System.IO.File.OpenWrite(filePath);
				}
				else
				{
					// For a new file, CreateText creates it and its underlying stream is used for
					// the binary write.
					stream = System.IO.File.CreateText(filePath).BaseStream;
				}

				using (var file = new BinaryWriter(stream))
				{
					// Each start adds one, so with a stored 3 the file is rewritten with 4.
					forDb++;
					file.Write(forDb);
				}
				Logger.Debug("Reboot (forDb) updated : " + forDb);
			}
			catch (Exception e) { Logger.Debug("ManageReboot error : " + e.ToString()); }
			Logger.Out();
		}
	}
}
