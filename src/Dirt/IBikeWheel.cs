/*
 * Read-only wheel view: ground contact, Unity objects and rotation speed.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public interface IBikeWheel
    {
        bool isGrounded { get; }

        Transform transform { get; }
        GameObject gameObject { get; }

        float rpm { get; }
    }
}
