using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Android.Content;
using Android.OS;
using CompactFormManager;
using CompactUtilities;
using ServiceLocation;
using ServiceLocation.Services;
using ServiceLocation.Utils;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace MobileProject
{
    /// <summary>
    /// The launcher activity: it shows the pages, starts and binds MainService (the app itself) and
    /// shows what the service raises: its panels (in the containers registered here, before the
    /// service is built) and the ConfirmForm dialogs.
    /// </summary>
    public class MainActivity : XPFCore.Droid.Forms.XPFFormsActivity, IBindableActivity, IControlContainer
    {
        /// <summary>
        /// The menu's rows and the MainForm buttons they press.
        /// </summary>
        private static readonly Dictionary<string, string> _menuButtons = new Dictionary<string, string>
        {
            { "Planning", "btnMenuPlanning" },
            { "Current Task", "btnMenuCurrentTask" },
            { "Messaging", "btnMenuMessaging" },
            { "Options", "btnMenuOptions" },
            { "Other Actions", "btnMenu" }
        };

        private static MainActivity _current;
        private MainBinder _mainBinder;
        private Panel _lockingPanel;
        private readonly ControlContainer _panelContainer = new ControlContainer { IsVisible = false };
        private readonly ControlContainer _jobSubmoduleContainer = new ControlContainer();
        private readonly ControlContainer _mainSubmoduleContainer = new ControlContainer();
        private readonly Grid _hiddenViews = new Grid { InputTransparent = true };

        public static MasterDetailPage MasterPage { get; private set; }

        /// <summary>
        /// The container of the modules; the first TitleContentPage creates it.
        /// </summary>
        public static ControlContainer ModuleContainer { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle, GetString(Resource.String.file_provider_authority));
            Forms.Init(this, bundle);
            _current = this;

            // The MainFormBase constructor already shows panels in these containers.
            ServiceLocator.ControlContainer = this;
            ServiceLocator.RegisterHiddenViewsContainer(new HiddenViewsContainerAdapter(_hiddenViews));
            ConfirmForm.ShowConfirmFormElementNotifier += ShowConfirmFormElement;
            ConfirmForm.HideConfirmFormElementNotifier += HideConfirmFormElement;

            // Full-screen panels cover the whole detail page, above the modules.
            var detail = new TitleContentPage();
            var grid = (Grid)detail.Content;
            grid.Children.Add(_hiddenViews, 1, 2, 0, 2);
            grid.Children.Add(_panelContainer, 0, 3, 0, 2);
            MasterPage = new MasterDetailPage { Master = new MainMenuPage(), Detail = detail };
            LoadApplication(new Application { MainPage = MasterPage });

            Intent service = new Intent(this, typeof(MainService));
            StartService(service);
            BindService(service, new MainServiceConnection(this), Bind.AutoCreate);
        }

        public static void MenuItemSelected(string item)
        {
            string name;
            if (_current == null || _current._mainBinder == null || !_menuButtons.TryGetValue(item, out name))
                return;
            var button = FindControl((IControlList)_current._mainBinder.Service, name) as IButtonController;
            if (button != null)
                button.SendClicked();
        }

        private static ITranslatableControl FindControl(IControlList controls, string name)
        {
            foreach (ITranslatableControl control in controls.Controls)
            {
                if (control.Name == name)
                    return control;
                ITranslatableControl found = control is IControlList ? FindControl((IControlList)control, name) : null;
                if (found != null)
                    return found;
            }
            return null;
        }

        #region IControlContainer
        public ControlContainer PanelContainer { get { return _panelContainer; } }
        ControlContainer IControlContainer.ModuleContainer { get { return ModuleContainer; } }
        public ControlContainer JobSubmoduleContainer { get { return _jobSubmoduleContainer; } }
        public ControlContainer MainSubmoduleContainer { get { return _mainSubmoduleContainer; } }
        #endregion

        #region IBindableActivity
        public bool IsBound { get; set; }

        /// <summary>
        /// Set once the service is connected: from then on the service shows its panels here.
        /// </summary>
        public MainBinder MainBinder
        {
            get { return _mainBinder; }
            set
            {
                _mainBinder = value;
                ServiceLocator.PersistentStorage = value.Service as IPersistentStorage;
                value.Activity = this;
                value.IsActivityUIReady = true;
            }
        }

        public object Invoke(System.Delegate method, params object[] args)
        {
            return Utility.Invoke(method, args);
        }

        public void Refresh()
        {
            RunOnUiThread(() => MasterPage.Detail.ForceLayout());
        }

        /// <summary>
        /// The panel is already shown in its container: the panel layer comes up when it holds it,
        /// the drawer closes, and a locking panel keeps the drawer shut until it is hidden.
        /// </summary>
        public void NotifyShowPanel(Panel p, bool fullScreen, LockScreenType lockScreenType, LockType lockType)
        {
            if (lockScreenType != LockScreenType.NONE)
                _lockingPanel = p;
            MasterPage.IsPresented = false;
            UpdatePanelLayer();
        }

        public void NotifyHidePanel(Panel p)
        {
            if (p == _lockingPanel)
                _lockingPanel = null;
            UpdatePanelLayer();
        }

        private void UpdatePanelLayer()
        {
            _panelContainer.IsVisible = _panelContainer.GetShownPanel() != null;
            MasterPage.IsGestureEnabled = _lockingPanel == null;
        }

        public void Close()
        {
            Finish();
        }
        #endregion

        #region ConfirmForm
        // Raised under ConfirmForm's lock from any thread: the pages change on the main thread.
        private void ShowConfirmFormElement(ConfirmFormElement cfe)
        {
            Device.BeginInvokeOnMainThread(() => MasterPage.Navigation.PushModalAsync(cfe.ConfirmFormElementContentPage, false));
        }

        /// <summary>
        /// ConfirmForm shows one dialog at a time and hides it before it shows another, so the
        /// one hidden is the page on top.
        /// </summary>
        private void HideConfirmFormElement(ConfirmFormElement cfe)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (MasterPage.Navigation.ModalStack.LastOrDefault() == cfe.ConfirmFormElementContentPage)
                    MasterPage.Navigation.PopModalAsync(false);
            });
        }
        #endregion
    }
}
