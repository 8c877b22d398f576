/*
 * Marks a camera target: its transform gives position and angles, and distance gives the
 * pull-back.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class CustomizationCameraPoint : MonoBehaviour
	{
        public float distance;
	}
}
