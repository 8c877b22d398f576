/*
 * Plays random grunt or cry clips through the rider's head AudioSource, but only when that source
 * is enabled and not already playing, so a new clip never cuts one off. Each play sets a maximum
 * distance of 2000 and a spatial blend of 0.8 before starting.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class RiderSfx : MonoBehaviour {
        [SerializeField] private AudioSource _headAudio;
        [SerializeField] private AudioClip[] _grunts;
        [SerializeField] private AudioClip[] _cries;

        // PUBLIC ----------------------------------------------------- 

        public bool headAudioReadyToPlay { get { return !_headAudio.isPlaying && _headAudio.enabled; } }

        public void Grunt() {
            PlayRandomClip(_grunts);
        }

        public void Cry() {
            PlayRandomClip(_cries);
        }

        // PRIVATE ============================================================

        private void PlayRandomClip(AudioClip[] clips) {
            if (headAudioReadyToPlay) {
                AudioClip clip = clips.RandomItem();
                if (clip != null) {
                    _headAudio.clip = clip;
                    _headAudio.maxDistance = 2000;
                    _headAudio.spatialBlend = 0.8f;
                    _headAudio.Play();
                }
            }
        }
    }
}
