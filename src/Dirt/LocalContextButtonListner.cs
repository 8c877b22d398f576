/*
 * While enabled, listens to every LocalContextButton click. It invokes its message delegates only
 * when TransformUtils.IsParentOf accepts this transform and the clicked object's transform; Send
 * also fires them directly.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class LocalContextButtonListner : MonoBehaviour
    {
        [MessageDelegateSettings]
        public MessageDelegate[] messages;

        private void OnEnable()
        {
            LocalContextButton.onButtonClick += OnButtonClick;
        }

        private void OnDisable()
        {
            LocalContextButton.onButtonClick -= OnButtonClick;
        }

        private void OnButtonClick(GameObject go)
        {
            if (TransformUtils.IsParentOf(transform, go.transform))
                Send();
        }

        public void Send()
        {
            MessageDelegateUtils.Invoke(messages);
        }
    }
}
