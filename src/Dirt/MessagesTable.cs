/*
 * Holds an ordered list of conditions, each a boolean property with its own messages. Send walks
 * the list and invokes the messages of the first condition that evaluates true.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class MessagesTable : MonoBehaviour
    {
        [System.Serializable]
        private class MessageState
        {
            public bool inverse;

            [PropertyDelegateSettings(typeof(object), typeof(bool))]
            public PropertyDelegate property;

            [MessageDelegateSettings]
            public MessageDelegate[] messages;

            public bool value
            {
                get
                {
                    // XOR with inverse flips the result when inverse is set. For example, property
                    // false with inverse true gives true, and property true with inverse true
                    // gives false.
                    return property.Get<bool>() ^ inverse;
                }
            }
        }

        [SerializeField]
        private MessageState[] _states;

        void Awake()
        {
            // Each property is initialised for bool reads here, so Send should not run before
            // Awake.
            _states.ForEach(s => s.property.Initialize<bool>());
        }

        public void Send()
        {
            foreach (var state in _states)
            {
                if (state.value)
                {
                    MessageDelegateUtils.Invoke(state.messages);
                    // Stopping at the first match makes array order the priority, and later true
                    // states are ignored.
                    break;
                }
            }
        }
    }
}
