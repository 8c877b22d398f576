/*
 * Invokes its messages repeatedly while enabled, once every delay seconds of scaled time.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class SendMessageLoop : MonoBehaviour
    {
        public float delay = 0.5f;
        [MessageDelegateSettings(MessageDelegateSettingsAttribute.None)]
        public MessageDelegate[] messages;

        private float nextUpdateAt;

        private void Update()
        {
            // A delay of zero or less makes the messages fire every frame.
            if (Time.time >= nextUpdateAt || delay <= 0f)
            {
                MessageDelegateUtils.Invoke(messages);
                nextUpdateAt = Time.time + delay;
            }
        }

        private void OnEnable()
        {
            // Resetting to zero makes the messages fire on the first Update after each enable.
            nextUpdateAt = 0f;
        }
    }
}
