/*
 * Implements IPopUpService by opening dialogs through ConfirmFormLauncher. Each dialog's
 * DialogResult is turned into a call to the caller's callback, and a sound is picked from the
 * pop-up type.
 */
using PopUpLib;
using ServiceLib.ServiceInterfaces;

namespace ServiceLocation.Services
{
    public class ConfirmFormPopUpService : IPopUpService
    {
        void IPopUpService.ShowConfirmMsg(string msg, PopUpType type, System.Action callback)
        {
            // The callback runs only when the dialog ends with OK and is not null. Any other
            // result is dropped.
            CompactFormManager.ConfirmFormLauncher.ShowConfirmMsgWithClick(msg, true, SelectSound(type), -1, (System.Windows.Forms.DialogResult result) =>
            {
                if (result == System.Windows.Forms.DialogResult.OK)
                    callback?.Invoke();
            });
        }

        void IPopUpService.ShowYesNoMsg(string msg, PopUpType type, System.Action<bool> callback)
        {
            // Yes is passed to the callback as true, and every other result is passed as false.
            CompactFormManager.ConfirmFormLauncher.ShowYesNoMsgWithClickSound(msg, true, SelectSound(type), -1, (System.Windows.Forms.DialogResult result) =>
            {
                callback(result == System.Windows.Forms.DialogResult.Yes);
            });
        }
        /// <summary>
        /// OK maps to the OK sound, ERROR maps to the ERROR sound, and any other pop-up type maps
        /// to NONE.
        /// </summary>
        public static CompactUtilities.SoundManager.Sound SelectSound(PopUpType type)
        {
            return type == PopUpType.OK ? CompactUtilities.SoundManager.Sound.OK : (type == PopUpType.ERROR ? CompactUtilities.SoundManager.Sound.ERROR : CompactUtilities.SoundManager.Sound.NONE);
        }
    }
}
