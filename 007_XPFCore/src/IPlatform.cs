/*
 * Platform-level access to the camera and pop-up services.
 */
using XPFCore.Media;
using XPFCore.PopUp;

namespace XPFCore
{
	public interface IPlatform
	{
		ICamera Camera{ get; }
		IPopUp PopUpMgr { get; }
	}
}
