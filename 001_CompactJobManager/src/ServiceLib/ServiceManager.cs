/*
 * Static registry for app-wide services. The sound and popup services must be assigned before
 * their first read, and an earlier read throws ApplicationException through the Service wrapper.
 * The camera is a fixed shared instance.
 */
using ServiceLib.Utils;
using ServiceLib.ServiceInterfaces;

namespace ServiceLib
{
    public static class ServiceManager
    {
        /// <summary>
        /// Created without a name, so the error for a read before assignment shows an empty name.
        /// </summary>
        private static readonly Service<ISoundService> _soundPlayer = new Service<ISoundService>();
        public static ISoundService SoundService
        {
            get { return _soundPlayer.Instance; }
            set { _soundPlayer.Instance = value; }
        }

        private static readonly Service<IPopUpService> _popupMgr = new Service<IPopUpService>();
        public static IPopUpService PopUpService
        {
            get { return _popupMgr.Instance; }
            set { _popupMgr.Instance = value; }
        }

        public static readonly CameraService Camera = CameraService.Instance;
    }
}
