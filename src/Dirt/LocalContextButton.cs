/*
 * Raises a static event carrying this button's GameObject when Send is called.
 */
using Vellatix.Dirt;

using System;

using UnityEngine;

namespace Vellatix.Dirt {
	public class LocalContextButton : MonoBehaviour {
		public static event Action<GameObject> onButtonClick;

		public void Send() {
			onButtonClick.SafeInvoke(gameObject);
		}
	}
}
