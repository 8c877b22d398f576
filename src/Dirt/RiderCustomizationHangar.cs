/*
 * Ties the rider stage to GUI frame navigation. It activates just before riderFrameInfo is shown.
 * When that frame is backed out of, it resets the RiderMenu on the same object and deactivates.
 * Either transition stops any running coroutines and turns rotateRoot back to zero yaw. Activate
 * and Deactivate set their flags at once, but C_Activate clears both again until the rotation
 * ends. So a repeated call made during a transition restarts it.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RiderCustomizationHangar : MonoBehaviour
    {
        public event Action activation;

        public event Action deactivation;

        public float rotateSpeed;

        public Transform rotateRoot;

        public static RiderCustomizationHangar instance { get; private set; }

        public GUIFrameInfo riderFrameInfo;

        RiderMenu _riderMenu;

        bool _activated;

        bool _deactivated;

        /// <summary>
        /// Writing sets a pure yaw and drops any tilt on rotateRoot; reading returns the 0 to 360
        /// Euler yaw.
        /// </summary>
        public float rotation
        {
            get { return rotateRoot.eulerAngles.y; }
            set { rotateRoot.eulerAngles = new Vector3(0, value, 0); }
        }

        void Awake()
        {
            instance = this;
            _riderMenu = GetComponent<RiderMenu>();
        }

        void OnEnable()
        {
            // Subscribing only while enabled means a disabled hangar ignores frame navigation.
            GUIFrames.beforeShow += OnBeforeShow;
            GUIFrames.beforeBack += OnBeforeBack;
        }

        void OnDisable()
        {
            GUIFrames.beforeShow -= OnBeforeShow;
            GUIFrames.beforeBack -= OnBeforeBack;
        }

        void OnBeforeShow(GUIFrameInfo info)
        {
            if (riderFrameInfo == info)
            {
                Activate();
            }
        }

        void OnBeforeBack(GUIFormInfo info)
        {
            if (riderFrameInfo == info)
            {
                _riderMenu.Reset();
                Deactivate();
            }
        }

        void Activate()
        {
            if (!_activated)
            {
                _activated = true;
                _deactivated = false;
                StopAllCoroutines();
                StartCoroutine(C_Activate(true));
                CommonUtils.SafeInvoke(activation);
            }
        }

        void Deactivate()
        {
            if (!_deactivated)
            {
                _activated = false;
                _deactivated = true;
                StopAllCoroutines();
                StartCoroutine(C_Activate(false));
                CommonUtils.SafeInvoke(deactivation);
            }
        }

        IEnumerator C_Activate(bool forward)
        {
            // Any deactivation returns the RiderMenu to the rider stored in the profile, even one
            // not started by a back navigation.
            if (!forward)
            {
                _riderMenu.Reset();
            }

			_activated = false;
			_deactivated = false;

            yield return ResetRotation();

			_activated = forward;
			_deactivated = !forward;
        }

        Coroutine ResetRotation()
        {
            return StartCoroutine(C_ResetRotation());
        }

        IEnumerator C_ResetRotation()
        {
            // Steps along the shorter arc at rotateSpeed degrees per second, then snaps to zero
            // once within 0.1 degrees.
            while (Mathf.Abs(rotation) > 0.1f)
            {
                rotation = Mathf.MoveTowardsAngle(rotation, 0, rotateSpeed * Time.deltaTime);
                yield return 0;
            }

            rotation = 0;
        }
    }
}
