
/*
 * Gathers static entry points for system power settings: background power management, screen
 * auto-dim, and power-button or storage-card behaviour. Each enable/disable pair passes true or
 * false to a single private setter in its region, and every method here that returns a bool
 * returns false. The class keeps no state, and PowerManager has no members.
 */
namespace CompactUtilities
{

    /// <summary>
    /// Helper class to manage power settings at the system level.
    /// </summary>
    public class PowerManagement
    {

        static PowerManagement()
        {
        }

        #region Background Buttons

        public static void DisablePowerManagement()
        {
            PowerManagement.SetPowerManagement(false);
        }

        public static void EnablePowerManagement()
        {
            PowerManagement.SetPowerManagement(true);
        }

        private static void SetPowerManagement(bool enabled)
        {
        }
        #endregion

        #region AutoDim

        public static bool DisableScreenTurnsOff()
        {
            return PowerManagement.DisableAutoDim();
        }

        /// <summary>
        /// Calls the same path as EnableAutoDim; nothing here sets or reads a timeout, so the 60
        /// seconds appear only in the name.
        /// </summary>
        public static bool ScreenTurnsOffAfter60Seconds()
        {
            return PowerManagement.EnableAutoDim();
        }

        public static bool DisableAutoDim()
        {
            return PowerManagement.SetAutoDim(false);
        }

        public static bool EnableAutoDim()
        {
            return PowerManagement.SetAutoDim(true);
        }

        /// <summary>
        /// Returns false for both flags, so all four auto-dim methods return false to their
        /// callers.
        /// </summary>
        private static bool SetAutoDim(bool enabled)
        {
            return false;
        }


        #endregion

        #region BypassSuspend

        public static bool DisablePowerButton()
        {


            return false;
        }

        public static bool EnablePowerButtonToSuspend()
        {


            return false;
        }

        public static bool StorageCardAlwaysOn()
        {


            return false;
        }

        #endregion


    }

    /// <summary>
    /// The device power manager object that the main form keeps; settings go through PowerManagement.
    /// </summary>
    public class PowerManager
    {
    }
}
