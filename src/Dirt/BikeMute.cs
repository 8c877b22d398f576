/*
 * Empty marker component that BikeMuteReceiver looks for on itself or its ancestors.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class BikeMute : MonoBehaviour
	{
	}
}
