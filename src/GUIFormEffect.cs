/*
 * An effect manager that a form drives for its show and hide transitions. Show plays forward and
 * hide plays backward, each with its own serialized enable flag and duration. Init starts the
 * effect at full backward progress. A disabled transition does nothing.
 */
using UnityEngine;

namespace Vellatix {
    [RequireComponent(typeof(GUIEffect))]
    public class GUIFormEffect : GUIEffectManager {
        [SerializeField]
        private bool _showEffect = true;

        [SerializeField]
        private float _showTime = 0.25f;

        [SerializeField]
        private bool _hideEffect = true;

        [SerializeField]
        private float _hideTime = 0.25f;

        protected override void Init() {
            // Full backward progress is the hidden end of the effect.
            effect.SetProgress(false, 1.0f);
        }
        #region Show/Hide
        public void ShowImmediate() {
            PlayEffect(_showEffect, true, true, _showTime);
        }
        public Coroutine Show() {
            return PlayEffect(_showEffect, false, true, _showTime);
        }
        public void HideImmediate() {
            PlayEffect(_hideEffect, true, false, _hideTime);
        }
        public Coroutine Hide() {
            return PlayEffect(_hideEffect, false, false, _hideTime);
        }
        /// <summary>
        /// Falls back to snapping when immediate, when the object is inactive or disabled, or when
        /// time is not positive; only a real timed run returns a coroutine.
        /// </summary>
        private Coroutine PlayEffect(bool effectEnabled, bool immediate, bool forward, float time) {
            StopAllCoroutines();
            if(effectEnabled) {
                if(!immediate && isActiveAndEnabled && time > 0.0f) {
                    return PlayEffect(forward, time);
                } else {
                    effect.SetProgress(forward, 1.0f);
                }
            }
            return null;
        }
        #endregion
    }
}
