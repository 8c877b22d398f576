/*
 * Enables or disables the cameras on SubSceneObjects under the same SubScene.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class SubSceneComponentCameras : SubSceneComponent
	{
		protected override void SetActive(bool active)
		{
			this.GetObjectComponents<Camera>().ForEach(c => c.enabled = active);
		}
	}
}
