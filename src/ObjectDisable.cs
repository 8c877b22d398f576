/*
 * Deactivates its own GameObject on Awake during play, but only when this component is enabled.
 */
using UnityEngine;

namespace Vellatix
{
    public class ObjectDisable : MonoBehaviour
    {
        void Awake()
        {
            if (!Application.isPlaying || !enabled)
                return;
            GameObjectUtils.ChangeActive(gameObject, false);
        }
    }
}
