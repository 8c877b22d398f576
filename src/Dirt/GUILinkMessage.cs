/*
 * Invokes its message delegates when G_Send is called, but only while the component is active and
 * enabled.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUILinkMessage : MonoBehaviour
    {
        public MessageDelegate[] messages;

        public void G_Send()
        {
            if (isActiveAndEnabled)
            {
                MessageDelegateUtils.Invoke(messages);
            }
        }
    }
}
