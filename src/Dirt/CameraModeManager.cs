/*
 * Holds the active camera mode and lets it drive the smooth camera every frame, also in edit mode.
 * It snaps the camera immediately when the mode's immediateUpdate is set.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
    [ExecuteInEditMode]
    public class CameraModeManager : MonoBehaviour
    {
        public static CameraModeManager instance { get; private set; }

        [NotNullField]
        public SmoothCamera smoothCamera;

        public CameraMode currentMode;

        private CameraMode[] _cameraModes;

		public CameraMode[] cameraModes
		{
			get { return _cameraModes; }
		}

		void Awake ()
		{
			instance = this;
			// A snapshot taken once in Awake; modes created later are not in cameraModes.
			_cameraModes = FindObjectsOfType<CameraMode>();
		}

	    public void UpdateCamera()
		{
			if( currentMode != null && smoothCamera != null )
			{
				currentMode.UpdateCamera( smoothCamera );

				if( currentMode.immediateUpdate )
				{
					smoothCamera.UpdateCameraImmediate();
				}
			}
		}

        private void Update()
        {
            UpdateCamera();
        }
    }
}
