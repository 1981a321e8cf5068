using System;
using System.Diagnostics;

namespace CompactUtilities
{
    /// <summary>
    /// Application sounds and the sound volume. The host has no audio device: a played sound is
    /// only traced, the volume level is kept.
    /// </summary>
    public static class SoundManager
    {
        /// <summary>
        /// OK must stay first: SoundLib.Sound is converted to this enum by value.
        /// Names in another case or wording are the same sound.
        /// </summary>
        public enum Sound
        {
            OK,
            NONE,
            ERROR,
            CLICK,
            CHOOSE,
            NOTIFY,
            SUCCESS,
            YES,
            WARNING,
            INACTIVITY,
            ListEventPopup,
            WarningPopup,
            MessageType,
            NORMAL,
            CONFIRM,
            ADD,
            REMOVE,
            NEWPLANNING,
            PHOTO,
            PLING,
            INFO,
            INVALID,
            Accepted,
            Action,
            Problem,
            Bad,
            Cross,
            ElectroInfo,
            VoiceError,
            Ok = OK,
            Error = ERROR,
            erreur = ERROR,
            Erreur = ERROR,
            click = CLICK,
            Click = CLICK,
            CLICKED = CLICK,
            ClickSound = CLICK,
            NewSoftkeyClick = CLICK,
            Warning = WARNING,
            Information = INFO,
            Alert = WARNING
        }

        /// <summary>
        /// Volume levels, lowest first (config "param@volume": a name or its number).
        /// </summary>
        public enum Volumes
        {
            MIN,
            LOW,
            MEDIUM,
            HIGH,
            MAX
        }

        private static Volumes _volume = Volumes.MEDIUM;

        public static void PlaySound(Sound sound)
        {
            if (sound != Sound.NONE)
            {
                Trace.WriteLine("SoundManager - PlaySound " + sound + " (volume " + _volume + ")");
            }
        }

        public static Volumes ToVolume(string value)
        {
            return (Volumes)Enum.Parse(typeof(Volumes), value.Trim(), true);
        }

        /// <summary>
        /// Raises the volume to the given level; a higher current volume is kept.
        /// </summary>
        public static void SetVolumeIfHigher(Volumes volume)
        {
            if (volume > _volume)
            {
                _volume = volume;
            }
        }

        public static void SetVolumeMin()
        {
            _volume = Volumes.MIN;
        }
    }
}
