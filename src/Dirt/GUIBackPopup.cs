/*
 * Marks a popup for the back button; the highest layer wins, and Back raises back.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	[RequireComponent(typeof(GUIPopup))]
	public class GUIBackPopup : MonoBehaviour
	{
		public int layer;

		public event System.Action back;

		public void Back()
		{
			back.SafeInvoke();
		}
	}
}
