/*
 * Android side of the platform abstraction. Init builds one instance around the host activity and
 * stores it in Platform.Instance. The camera and pop-up manager it creates share that activity,
 * and callers reach them only through the IPlatform properties.
 */
using Xamarin.Forms;
using XPFCore.Droid.Media;
using XPFCore.Droid.PopUp;
using System.Timers;
using XPFCore.PopUp;
using XPFCore.Media;

namespace XPFCore.Droid
{
    public class DroidPlatform : IPlatform
    {
        private readonly IDroidActivity _activity;
        private DroidCamera _camera;
        private DroidPopUpManager _popUpMgr;
        /// <summary>
        /// Private, so Init is the only way to create and install an instance.
        /// </summary>
        private DroidPlatform(IDroidActivity a, string fileProviderAuthority)
        {
            _activity = a;
            _camera = new DroidCamera(_activity, fileProviderAuthority);
            _popUpMgr = new DroidPopUpManager(_activity);
        }
        public static void Init(IDroidActivity a, string fileProviderAuthority)
        {
            Platform.Instance = new DroidPlatform(a, fileProviderAuthority);
        }
        ICamera IPlatform.Camera
        {
            get { return _camera; }
        }
        IPopUp IPlatform.PopUpMgr
        {
            get { return _popUpMgr; }
        }
    }
}
