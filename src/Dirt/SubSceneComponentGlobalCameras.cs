/*
 * Enables or disables the main camera found during Awake, following the SubScene state.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class SubSceneComponentGlobalCameras : SubSceneComponent 
	{
		private Camera _camera;

        public override void Init()
        {
            _camera = Camera.main;
        }

		protected override void SetActive(bool active)
		{
			_camera.enabled = active;
		}
	}
}
