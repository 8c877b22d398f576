/*
 * Implements the custom back hook by invoking the configured message delegates, and it returns
 * true on every back request.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class CustomBackMessages : MonoBehaviour, ICustomFrameBack
    {
        [MessageDelegateSettings(MessageDelegateSettingsAttribute.None)]
        public MessageDelegate[] messages;

        bool ICustomFrameBack.CustomBack()
        {
            MessageDelegateUtils.Invoke(messages);
            return true;
        }
    }
}
