/*
 * Maps an UpdateMode to Unity's matching time values and coroutine yield, so timed code can step
 * in Update, LateUpdate or FixedUpdate. Update and LateUpdate share the frame clock, FixedUpdate
 * uses fixed-step values, and any other mode gives 0 or null.
 */
using UnityEngine;

namespace Vellatix
{
    public static class UpdateModeUtils
    {
        /// <summary>
        /// Setting unscaled picks values that ignore Time.timeScale.
        /// </summary>
        public static float GetDeltaTime(this UpdateMode mode, bool unscaled)
        {
            switch (mode)
            {
                case UpdateMode.Update:
                    return unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                case UpdateMode.LateUpdate:
                    return unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                case UpdateMode.FixedUpdate:
                    return unscaled ? Time.fixedUnscaledDeltaTime : Time.fixedDeltaTime;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Yielding null resumes after the next Update, WaitForEndOfFrame resumes after that frame
        /// is rendered, and WaitForFixedUpdate resumes after the next physics step.
        /// </summary>
        public static object SkipFrame(this UpdateMode mode)
        {
            switch (mode)
            {
                case UpdateMode.Update:
                    return null;
                case UpdateMode.LateUpdate:
                    return new WaitForEndOfFrame();
                case UpdateMode.FixedUpdate:
                    return new WaitForFixedUpdate();
                default:
                    return null;
            }
        }
        
        public static float GetTimer(this UpdateMode mode, bool unscaled)
        {
            switch (mode)
            {
                case UpdateMode.Update:
                    return unscaled ? Time.unscaledTime : Time.time;
                case UpdateMode.LateUpdate:
                    return unscaled ? Time.unscaledTime : Time.time;
                case UpdateMode.FixedUpdate:
                    return unscaled ? Time.fixedUnscaledTime : Time.fixedTime;
                default:
                    return 0;
            }
        }
    }
}
