/*
 * Drives the ParticleEmitter on this object from the wheel dirt state.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
	public class WheelDirtEmmiter : WheelDirt
	{
		private ParticleEmitter _emmiter;
		public float worldVelocityEnergy = 0.5f;
		public float maxEmissionEnergy = 40f;
		public float minEmissionEnergy = 25f;
		protected override void Init ()
		{
			_emmiter = GetComponent<ParticleEmitter> ();
		}
		protected override void UpdateDirt ()
		{
			_emmiter.emit = dirtEnablePercent > 0;
			// For example, a contact power of 2 at percent 0.5 gives power 1, so the defaults set
			// max emission to 40 and min emission to 25.
			var power = contactPower * dirtEnablePercent;
			_emmiter.worldVelocity = contactDirection * power * worldVelocityEnergy;
			_emmiter.maxEmission = power * maxEmissionEnergy;
			_emmiter.minEmission = power * minEmissionEnergy;
		}
	}
}
