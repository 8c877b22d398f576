/*
 * Receives the messages sent by UIControlTrigger, with a bool boxed as object, and forwards them
 * to the scene's MotoDynamicsCustom. The left and right tilts are kept apart and summed, so
 * holding both gives 0 and releasing one keeps the other.
 */
using UnityEngine;
using Vellatix.MotoPhysics;

public class UIControls : MonoBehaviour
{
	MotoDynamicsCustom _moto;

	private float _tiltLeft;
	private float _tiltRight;

	private void Awake()
	{
		_moto = FindObjectOfType<MotoDynamicsCustom>();
	}

	public void TiltLeft(object pressed)
	{
		_tiltLeft = ((bool)pressed) ? -1 : 0;
		// Left -1 plus right 1 sums to 0; releasing right leaves -1.
		_moto.UpdateTilt(_tiltLeft + _tiltRight);
	}

	public void TiltRight(object pressed)
	{
		_tiltRight = ((bool)pressed) ? 1 : 0;
		_moto.UpdateTilt(_tiltLeft + _tiltRight);
	}

	public void Jump(object pressed)
	{
		// Only a press triggers a jump; the false sent each frame after release is ignored.
		if (!(bool)pressed)
		{
			return;
		}

		_moto.Jump();
	}

	public void Throttle(object pressed)
	{
		_moto.UpdateThrottle(((bool)pressed) ? 1 : 0);
	}

	public void Brake(object pressed)
	{
		_moto.UpdateBrake(((bool)pressed) ? 1 : 0);
	}

}
