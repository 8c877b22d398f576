/*
 * Makes the sibling CameraMode the manager's current mode. It forces an instant camera update when
 * this activation is marked immediate, or when the outgoing mode's activation is.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
	[RequireComponent( typeof( CameraMode ) )]
	public class CameraModeActivation : MonoBehaviour
	{
		#region Parameters

		public bool immediate;

		#endregion

		#region Methods

		public void Activate ()
		{
			// Evaluated before the swap below, because when this activation is not immediate it
			// inspects the mode being replaced.
			var immediateChange = CheckImmediateChange();

			var m = GetComponent<CameraMode>();

			CameraModeManager.instance.currentMode = m;

			if( immediateChange )
			{
				// Applies the new mode's targets first, so the immediate update works from them
				// rather than from the old mode's.
				CameraModeManager.instance.UpdateCamera();
				CameraModeManager.instance.smoothCamera.UpdateCameraImmediate();
			}
		}

		bool CheckImmediateChange ()
		{
			if( immediate )
			{
				return true;
			}
			
			var currentMode = CameraModeManager.instance.currentMode;

			if( currentMode == null )
			{
				return false;
			}

			var activation = currentMode.GetComponent<CameraModeActivation>();

			return activation != null && activation.immediate;
		}

		#endregion
	}
}
