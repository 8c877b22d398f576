/*
 * Plays clips from a pool of child AudioSources, reusing the oldest source once maxCount sources
 * exist. A clip is skipped when global Sfx mute is on, or when the same clip played within the
 * last minDelay seconds. Each play moves the chosen source to the given point and applies the clip
 * and the group volume.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt {
    public class SfxGroup : MonoBehaviour {


        #region Members
        // Public
        public AudioClip[] clips;

        public float volume = 1;

        public int maxCount = 5;

        public float minDelay = 0.1f;

        // Private
        private Dictionary<AudioClip, float> _timers = new Dictionary<AudioClip, float>();

        private Queue<AudioSource> _sources = new Queue<AudioSource>();
        #endregion

        #region Public API
        public bool CanPlayClip(AudioClip clip) {
            if (clip == null) {
                return false;
            }
            float lastPlayingTimer;
            // Example: with minDelay 0.1 and the clip last played at time 5.0, the clip may play
            // again only once Time.time exceeds 5.1.
            return _timers.TryGetValue(clip, out lastPlayingTimer) == false || lastPlayingTimer + minDelay < Time.time;
        }

        public void PlayRandom() {
            PlayRandomAtPoint(Vector3.zero);
        }

        public void PlayRandomAtPoint(Vector3 point) {
            AudioClip clip = clips.RandomItem();
            PlayAtPoint(clip, point);
        }

        public void PlayAtPoint(AudioClip clip, Vector3 point) {
            if (!Sfx.mute && CanPlayClip(clip)) {
                _timers[clip] = Time.time;
                AudioSource source;
                // Sources cycle first in, first out, so when the pool is full the oldest source is
                // taken and restarted even if it is still playing.
                if (_sources.Count >= maxCount) {
                    source = _sources.Dequeue();
                } else {
                    GameObject obj = new GameObject("AudioSource");
                    obj.transform.parent = transform;
                    source = obj.AddComponent<AudioSource>();
                    source.maxDistance = 1500;
                    source.spatialBlend = 0.8f;
                    obj.AddComponent<SfxMute>();
                }
                source.playOnAwake = false;
                source.transform.position = point;
                source.clip = clip;
                source.volume = volume;
                source.Play();
                _sources.Enqueue(source);
            }
        }
        #endregion
    }
}
