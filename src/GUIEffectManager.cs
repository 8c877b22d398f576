/*
 * Animates the GUIEffect on the same object to full progress in either direction over a given
 * time. It runs a coroutine and raises finished when the run ends. The effect property looks up
 * the component on first access and then calls the virtual Init hook once. Each PlayEffect call
 * first stops any run in progress. A non-positive time jumps straight to the end. A timed run
 * resumes from the effect's current progress, measured against effect.timer.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Vellatix {
    public class GUIEffectManager : MonoBehaviour {
        /// <summary>
        /// Raised when a timed run completes, and synchronously on the zero-time path; StopEffect
        /// does not raise it.
        /// </summary>
        public event Action finished;
        [Tooltip("Will be effect executed in the physics loop?")]
        public bool animatePhysics;

        private bool _playing;
        private GUIEffect _effect;
        private bool _isInited;

        public GUIEffect effect {
            get {
                CheckInit();
                return _effect;
            }
        }
        public bool playing {
            get {
                return _playing;
            }
        }
        private void CheckInit() {
            if(!_isInited) {
                _effect = GetComponent<GUIEffect>();
                _isInited = true;
                Init();
            }
        }
        protected virtual void Init() {
        }
        public Coroutine PlayEffect(bool forward) {
            // Uses the effect's own defaultTime as the duration.
            return PlayEffect(forward, effect.defaultTime);
        }
        public Coroutine PlayEffect(bool forward, float time) {
            StopEffect();
            // A zero or negative time snaps progress to 1, fires finished at once and returns null
            // instead of a coroutine.
            if(time <= 0.0f) {
                effect.SetProgress(forward, 1.0f);
                CommonUtils.SafeInvoke(finished);
                return null;
            }
            return StartCoroutine(C_Play(forward, time));
        }
        protected IEnumerator C_Play(bool forward, float time) {
            _playing = true;
            float startPercent = effect.progress;
            // Progress is read in the forward sense, so a backward run starts from its complement,
            // e.g. progress 0.3 backward gives startPercent 0.7.
            if(!forward) {
                startPercent = 1.0f - startPercent;
            }
            float percent = startPercent;
            float startTime = effect.timer;
            while(percent < 1.0f) {
                // Elapsed timer time is scaled by the duration and added to the start point, e.g.
                // startPercent 0.7, time 1 and 0.15 elapsed gives 0.85; Clamp01 caps the final
                // step at 1.
                percent = Mathf.Clamp01((effect.timer - startTime)/time + startPercent);
                effect.SetProgress(forward, percent);
                if(animatePhysics) {
                    yield return new WaitForFixedUpdate();
                } else {
                    yield return 0;
                }
            }
            // Also covers a run that starts at 1, where the loop body never executes.
            effect.SetProgress(forward, 1.0f);
            _playing = false;
            CommonUtils.SafeInvoke(finished);
        }
        public void StopEffect() {
            // Only acts while a timed run is active; StopAllCoroutines halts every coroutine on
            // this behaviour and finished is not raised.
            if(_playing) {
                StopAllCoroutines();
                _playing = false;
            }
        }
    }
}
