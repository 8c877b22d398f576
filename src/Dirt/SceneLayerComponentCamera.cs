/*
 * Scene layer component that carries out the layer decision by enabling or disabling the Camera on
 * its own object.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	[RequireComponent(typeof(Camera))]
	public class SceneLayerComponentCamera : SceneLayerComponent {
		#region Utils

		// -------------------- CHANGE_COMPONENT_ACTIVE --------------------
		public override void ChangeComponentActive(bool active) {
			GetComponent<Camera>().enabled = active;
		}

		#endregion
	}
}
