/*
 * Wheel dirt variant that records the contact direction on frames when the wheel is grounded.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class WheelDirtPuddle : WheelDirt
	{
		private Vector3 _direction;
		public ParticleSystem particleSystem;
		protected override void UpdateDirt ()
		{
			if (hasContact) {
				_direction = contactDirection;
			}
		}
	}
}
