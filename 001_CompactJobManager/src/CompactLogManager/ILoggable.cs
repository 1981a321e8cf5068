/*
 * Declares getters for mobile info and a device serial, plus a watchdog-reboot callback that takes
 * a DateTime.
 */
using System;

namespace CompactLogManager
{
	public interface ILoggable
	{
		string GetMobileInfo();
		string GetDeviceSerial();
	    void WatchDogRebootFound(DateTime date);
	}
}
