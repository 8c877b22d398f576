/*
 * On start, destroys its own GameObject if a BikeMute is found on it or on any parent.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class BikeMuteReceiver : MonoBehaviour
	{
		void Start ()
		{
			if (GetComponentInParent<BikeMute> ()) {
				Destroy (this.gameObject);
			}
		}
	}
}
