/*
 * Lets a GUI view drag-rotate a named CameraModeRotateAround. The mode is looked up each time the
 * view is shown, and drag deltas scaled by speed add onto its angles.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIVewCameraAround : GUIView
	{
		public string cameraModeName;
		public Vector2 speed;

		CameraModeRotateAround _camera;
		
		protected override void OnShow ()
		{
			_camera = GameUtils.SafeGet<CameraModeManager, CameraModeRotateAround> (CameraModeManager.instance, (c) => c.cameraModes.SelectOfType<CameraModeRotateAround>().FirstOrDefault(m=>m.name == cameraModeName));
		}

		void OnDrag(Vector2 delta)
		{
			if(showed && _camera)
			{
				_camera.x += delta.x*speed.x;
				_camera.y += delta.y*speed.y;
			}
		}
	}
}
