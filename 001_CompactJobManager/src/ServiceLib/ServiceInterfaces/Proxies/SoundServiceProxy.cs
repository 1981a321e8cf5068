/*
 * Forwards each PlaySound call to the sound service currently registered in ServiceManager.
 */
using SoundLib;

namespace ServiceLib.ServiceInterfaces.Proxies
{
    public class SoundServiceProxy : ISoundService
    {
        void ISoundService.PlaySound(Sound sound)
        {
            ServiceManager.SoundService.PlaySound(sound);
        }
    }
}
