/*
 * Sounds to play; the enum has a single value, OK.
 */
namespace SoundLib
{
    public enum Sound
    {
        OK
    }
}
