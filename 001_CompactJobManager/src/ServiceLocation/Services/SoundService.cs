/*
 * Plays a sound by casting the service Sound value to SoundManager.Sound, so both enums must keep
 * matching numeric values.
 */
using SoundLib;
using ServiceLib.ServiceInterfaces;
using CompactUtilities;

namespace ServiceLocation.Services
{
    public class SoundService : ISoundService
    {
        void ISoundService.PlaySound(Sound sound)
        {
            SoundManager.PlaySound((SoundManager.Sound) sound);
        }
    }
}
