/*
 * Sends one set of messages each time the component becomes enabled and another each time it is
 * disabled.
 */
using UnityEngine;

namespace Vellatix
{
	public class GUIEnableMessage : MonoBehaviour
	{
        [SerializeField]
        [MessageDelegateSettings]
        private MessageDelegate[] _enableMessages;

        [SerializeField]
        [MessageDelegateSettings]
        private MessageDelegate[] _disableMessages;

        private bool _started;

        void Start()
        {
            // OnEnable runs before Start on the first activation and is ignored until this flag is
            // set. Start therefore sends the first enable messages exactly once.
            _started = true;

            if (enabled)
            {
                MessageDelegateUtils.Invoke(_enableMessages);
            }
        }

        void OnEnable()
        {
            if (!_started)
            {
                return;
            }

            MessageDelegateUtils.Invoke(_enableMessages);
        }

        void OnDisable()
        {
            // Disable messages are not gated, so they are sent even if Start never ran.
            MessageDelegateUtils.Invoke(_disableMessages);
        }
	}
}
