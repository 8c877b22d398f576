/*
 * Puts message into the label at Start and destroys the whole GameObject after showTime seconds, 3
 * by default.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIMessage : MonoBehaviour
    {
        public string message;

        [SerializeField]
        UILabel _messageLabel;

        public float showTime = 3f;

        Vector3 _position;

        #region MonoBehaviour

        void Start()
        {
            _messageLabel.text = message;

            Destroy(gameObject, showTime);
        }

        #endregion
    }
}
