/*
 * Invokes its messages once after a random delay between minDelay and maxDelay, measured in scaled
 * game time. Each StartDelay call starts an independent coroutine, so several calls before the
 * messages fire send them several times. StopDelay cancels every pending delay on this component.
 */
using UnityEngine;
using System.Collections;

namespace Vellatix.Dirt
{
    public class RandomDelayMessage : MonoBehaviour
    {
        public float minDelay;

        public float maxDelay;

        [MessageDelegateSettings(MessageDelegateSettingsAttribute.None)]
        public MessageDelegate[] messages;

        public void StartDelay()
        {
            StartCoroutine(C_Delay());
        }

        public void StopDelay()
        {
            // Stops every coroutine on this component, including any others it started.
            StopAllCoroutines();
        }

        public void RestartDelay()
        {
            StopDelay();
            StartDelay();
        }

        IEnumerator C_Delay()
        {
            // A new delay is drawn for each run. For example, min 1 and max 3 can give 2.4, so the
            // messages fire 2.4 seconds after the start.
            float delay = Random.Range(minDelay, maxDelay);
            float sendAt = Time.time + delay;

            // Polls once per frame against Time.time, so pausing time scale also pauses the
            // countdown.
            while (Time.time < sendAt)
            {
                yield return 0;
            }

            Send();
        }

        public void Send()
        {
            MessageDelegateUtils.Invoke(messages);
        }
    }
}
