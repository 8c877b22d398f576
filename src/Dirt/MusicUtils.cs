/*
 * Temporarily mutes music and later restores its earlier mute state; repeated MuteMusic calls keep
 * the first saved state, and UnmuteMusic does nothing unless MuteMusic ran first.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public static class MusicUtils
    {
        static bool _musicMute;
        static bool _muted;

        public static void MuteMusic()
        {
            if (_muted)
                return;
            _musicMute = Music.mute;
            Music.mute = true;
            _muted = true;
            Debug.LogFormat("Mute music from {0}", _musicMute);
        }

        public static void UnmuteMusic()
        {
            if (!_muted)
                return;
            Music.mute = _musicMute;
            _muted = false;
            Debug.LogFormat("Unmute music to {0}", _musicMute);
        }
    }
}
