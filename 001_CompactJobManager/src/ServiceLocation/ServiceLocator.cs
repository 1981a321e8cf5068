/*
 * Static registry that gives the whole application access to shared services. Most services sit in
 * named Service<T> holders behind get/set properties, so platform code can register an
 * implementation and other code can read it. Others are fixed at type initialization from existing
 * singletons (parameters, connection state, position manager) or forwarded on each access to other
 * static holders.
 */
using Xamarin.Forms;
using ServiceLib;
using ServiceLib.Utils;
using ServiceLocation.Services;
using JobLib;
using CompactJobManager;

namespace ServiceLocation
{
    public static class ServiceLocator
    {
        /// <summary>
        /// A plain static field with no Service&lt;T&gt; wrapper, so it simply returns whatever was
        /// last assigned.
        /// </summary>
        private static CompactFormManager.InvokableForm _invokableForm;
        public static CompactFormManager.InvokableForm InvokableForm
        {
            get { return _invokableForm; }
            set { _invokableForm = value; }
        }

        private static Service<IMobileListManager> _mobileList = new Service<IMobileListManager>("MobileList");
        public static IMobileListManager MobileList
        {
            get { return _mobileList.Instance; }
            set { _mobileList.Instance = value; }
        }

        private static Service<INavigationProvider> _navigationProvider = new Service<INavigationProvider>("Navigation");
        public static INavigationProvider NavigationProvider
        {
            get { return _navigationProvider.Instance; }
            set { _navigationProvider.Instance = value; }
        }


        /// <summary>
        /// Readonly fields capture the singleton instances when ServiceLocator is first
        /// initialized.
        /// </summary>
        public static readonly ParametersBag Parameters = ParametersBag.Instance;

        public static readonly ConnectionProxy ConnectionStateNotifier = ConnectionProxy.Instance;

        private static Service<IPersistentStorage> _persistentStorage = new Service<IPersistentStorage>("PersistentStorage");

        public static IPersistentStorage PersistentStorage
        {
            get { return _persistentStorage.Instance; }
            set { _persistentStorage.Instance = value; }
        }

        /// <summary>
        /// Has no setter; each read is forwarded to ServerApiService.Instance in another namespace.
        /// </summary>
        public static ServiceLib.ServiceInterfaces.IServerApiService ServerApi
        {
            get { return CompactProjects.ServiceLocator.Services.ServerApiService.Instance; }
        }

        private static Service<ICurrentJobProvider> _currentJobProvider = new Service<ICurrentJobProvider>("CurrentJobProvider");
        /// <summary>
        /// Each read goes through the registered provider, so the result reflects that provider's
        /// current job at the time of the call.
        /// </summary>
        public static JobBase CurrentJob
        {
            get { return _currentJobProvider.Instance.CurrentJob; }
        }

        /// <summary>
        /// Write-only: the provider is registered here, and consumers read the job through
        /// CurrentJob instead.
        /// </summary>
        public static ICurrentJobProvider CurrentJobProvider
        {
            set { _currentJobProvider.Instance = value; }
        }

        private static Service<IControlContainer> _controlContainer = new Service<IControlContainer>("ControlContainer");
        public static IControlContainer ControlContainer
        {
            get
            {
                return _controlContainer.Instance;
            }
            set
            {
                _controlContainer.Instance = value;
            }
        }

        private static Service<ISynchroContainer> _synchroContainer = new Service<ISynchroContainer>("SynchroContainer");

        public static ISynchroContainer SynchroContainer
        {
            get { return _synchroContainer.Instance; }
            set { _synchroContainer.Instance = value; }
        }

        private static Service<IPhoneManager> _phoneManager = new Service<IPhoneManager>("PhoneManager");
        public static IPhoneManager PhoneManager
        {
            get { return _phoneManager.Instance; }
            set { _phoneManager.Instance = value; }
        }

        private static Service<IUrlOpener> _urlOpenerService = new Service<IUrlOpener>("UrlOpenerService");
        public static IUrlOpener UrlOpenerService
        {
            get { return _urlOpenerService.Instance; }
            set { _urlOpenerService.Instance = value; }
        }

        /// <summary>
        /// Forwarded on each access to ServiceManager.Camera rather than being stored here.
        /// </summary>
        public static CameraService Camera
        {
            get
            {
                return ServiceLib.ServiceManager.Camera;
            }
        }

        /// <summary>
        /// Creating the position manager builds its idle timer; the periodic checks start only
        /// after SetGpsEngine is called on it.
        /// </summary>
        public static readonly IPositionManager PositionManager = CompactPositionManager.XPFPositionManager.Instance;
        /// <summary>
        /// Writes debug output only while the named boolean parameter is true; it is off by
        /// default.
        /// </summary>
        public static readonly ILogger DuplicateJobDoneLogger = new TopicLogger("logsBug15898Enabled", CompactUtilities.SynchronizedParameters.ParameterType.DEVICE_OR_PROJECT);

        #region HiddenViewsContainer
        private delegate T Generator<T>();
        /// <summary>
        /// Unlike the other holders, this one is created with a null name.
        /// </summary>
        private static readonly Service<IHiddenViewsContainer> _hiddenViewsContainer = new Service<IHiddenViewsContainer>(null);

        /// <summary>
        /// Read-only property; an implementation is supplied through RegisterHiddenViewsContainer
        /// instead of a setter.
        /// </summary>
        public static IHiddenViewsContainer HiddenViewsContainer
        {
            get
            {
                return _hiddenViewsContainer.Instance;
            }
        }

        public static void RegisterHiddenViewsContainer(IHiddenViewsContainer service)
        {
            _hiddenViewsContainer.Instance = service;
        }
        #endregion HiddenViewsContainer
    }
}
