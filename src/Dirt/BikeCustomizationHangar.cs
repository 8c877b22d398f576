/*
 * Publishes itself as the static instance and drives how the bike stage is turned on and off. Each
 * transition stops any running coroutines, turns the model root back to zero yaw, then plays
 * activateEffect forward or backward. C_Activate clears both _activated and _deactivated while a
 * transition runs and sets one only when it completes. So a second Activate made during an
 * activation is not blocked, and it restarts the transition from the current pose.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class BikeCustomizationHangar : MonoBehaviour
    {
        public event Action activation;

        public event Action deactivation;

        public static BikeCustomizationHangar instance { get; private set; }

        public Transform modelRoot;

        public AnimationClip activateAnimation;

        public GUIEffect activateEffect;

        public float rotateSpeed;

        public bool rotationLocked;

        bool _activated;

        bool _deactivated;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Writing sets a pure yaw and drops any x or z tilt on the model root; reading returns
        /// Unity's 0 to 360 Euler yaw.
        /// </summary>
        public float rotation
        {
            get { return modelRoot.eulerAngles.y; }
            set { modelRoot.eulerAngles = new Vector3(0, value, 0); }
        }

        public void Activate()
        {
            if (!_activated)
            {
                StopAllCoroutines();
                StartCoroutine(C_Activate(true));
                CommonUtils.SafeInvoke(activation);
            }
        }

        public void Deactivate()
        {
            if (!_deactivated)
            {
                StopAllCoroutines();
                StartCoroutine(C_Activate(false));
                CommonUtils.SafeInvoke(deactivation);
            }
        }

        IEnumerator C_Activate(bool forward)
        {
			_activated = false;
			_deactivated = false;

            yield return ResetRotation();
            yield return activateEffect.Play(forward);

			_activated = forward;
			_deactivated = !forward;
        }

        /// <summary>
        /// Runs only after a transition has finished, since both flags stay false while C_Activate
        /// is running and that coroutine already resets the rotation itself.
        /// </summary>
        public void ResetRotationAsync()
        {
            if (_activated || _deactivated)
            {
                ResetRotation();
            }
        }
        
        Coroutine ResetRotation()
        {
            return StartCoroutine(C_ResetRotation());
        }

        IEnumerator C_ResetRotation()
        {
            // MoveTowardsAngle steps along the shorter arc by rotateSpeed degrees per second. A
            // rotateSpeed of 0 makes no progress, so the loop only ends if the yaw already starts
            // within 0.1 degrees.
            while (Mathf.Abs(rotation) > 0.1f)
            {
                rotation = Mathf.MoveTowardsAngle(rotation, 0, rotateSpeed * Time.deltaTime);
                yield return 0;
            }

            // Snaps to exactly zero after the loop gets within the 0.1 degree tolerance.
            rotation = 0;
        }
    }
}
