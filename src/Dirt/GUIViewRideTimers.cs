/*
 * Tracks the ride's pre-start countdown for the GUI and raises events as it runs. A coroutine
 * first waits for the ride to start. It then raises ridePreStartTimeChanged and refreshes the view
 * each time the whole-second count changes. Once the countdown reaches zero, it raises
 * rideFullyStarted. The wait is restarted both when the view is shown mid-countdown and whenever
 * the ride announces a new pre-start.
 */
using Vellatix.NGUI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIViewRideTimers : GUIView
    {
        public event Action rideFullyStarted;

        public event Action ridePreStartTimeChanged;

        public bool rideStarted { get { return Ride.instance.isRideStarted; } }

        public float timeBeforeStart { get { return Ride.instance.timeBeforeStart; } }

        /// <summary>
        /// Rounded up, so 2.3 s shows 3 and 0.2 s shows 1. The count reaches 0 only once
        /// timeBeforeStart is at or below 0.
        /// </summary>
        public int secondsBeforeStart { get { return Mathf.CeilToInt(timeBeforeStart); } }

        public bool fullyStarted { get { return rideStarted && timeBeforeStart <= 0; } }

        protected override void OnShow()
        {
            if (!fullyStarted) OnRideStartWait();
        }

        protected override void OnHide ()
        {
        }

        private void OnEnable()
        {
            Ride.ridePreStart += OnRideStartWait;
        }

        private void OnDisable()
        {
            Ride.ridePreStart -= OnRideStartWait;
        }

        private void OnRideStartWait ()
        {
            MonoBehaviourUtils.RestartCoroutine (this, C_WaitPreStart);
        }

        private IEnumerator C_WaitPreStart()
        {
            while (!rideStarted) yield return 0;
            OnBehaviourUpdated();
            // Starting at 0 makes the first positive second count differ, so the first tick fires
            // at once.
            int oldTime = 0;
            // Checked every frame. The loop exits as soon as fullyStarted becomes true, and the
            // final events then follow once.
            while (!fullyStarted)
            {
                int nowTime = secondsBeforeStart;
                if (nowTime != oldTime)
                {
                    oldTime = nowTime;
                    CommonUtils.SafeInvoke(ridePreStartTimeChanged);
                    OnBehaviourUpdated();
                }
                yield return 0;
            }
            CommonUtils.SafeInvoke(rideFullyStarted);
            OnBehaviourUpdated();
        }
    }
}
