/*
 * Gives the bike a timed forward push on nitro input. DynamicUpdate starts the coroutine only when
 * nitro is available and none is running. The coroutine raises nitroUsed, spawns an effect that
 * lasts to the same end time, and adds a fading force to every rigidbody under the parent body on
 * each physics step. When time runs out it raises nitroEffectFinished. Timing uses
 * realtimeSinceStartup, so it ignores time scale.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class BikeDynamicNitro : MonoBehaviour, IBikeDynamicComponent
	{
		public static event Action<BikeDynamicNitro> nitroUsed;
		public static event Action<BikeDynamicNitro> nitroEffectFinished;

		public AnimationCurve powerAttenuationCurve;
		public float effectLength = 1.5f;
		public float nitroPower = 15f;
		public float cooldown = 5f;
		public GameObject nitroEffectPrefab;
		public Vector3 vectorRotation;
		public bool nitroAvailable;

		public bool usingNitro { get; private set; }


		public void DynamicUpdate(BikeDynamicInput input)
		{
			if(!usingNitro && nitroAvailable && input.nitro > 0.0f)
			{
				UseNitro(effectLength);
			}
		}

		/// <summary>
		/// Skips the availability and already-running checks that DynamicUpdate makes.
		/// </summary>
		public void UseNitro(float length)
		{
			StartCoroutine(C_Nitro(length));
		}

		public void ShowNitroEffect(float effectEndAt)
		{
			StartCoroutine(C_NitroEffect(effectEndAt));
		}

		private void OnDrawGizmosSelected()
		{
			Rigidbody rigidbody = GetComponentInParent<Rigidbody>();

			if(rigidbody == null)
				return;

			Gizmos.color = Color.blue;
			Gizmos.DrawRay(rigidbody.transform.position, rigidbody.transform.forward);

			Gizmos.color = Color.red;
			
			// The red ray shows the push direction, which is forward rotated by vectorRotation.
			var r = Quaternion.Euler(vectorRotation);

			Gizmos.DrawRay(rigidbody.transform.position, r * rigidbody.transform.forward);
		}

		private System.Collections.IEnumerator C_NitroEffect(float effectEndAt)
		{
			var nitroEffect = ObjectUtils.Clone<GameObject>(nitroEffectPrefab);
			TransformUtils.ResetPRS(nitroEffect.transform, transform);

			// Waits one frame at a time until the end time, then destroys the clone.
			while(effectEndAt > Time.realtimeSinceStartup)
				yield return 0;

            ObjectUtils.DestroySelf(nitroEffect);
		}

		private System.Collections.IEnumerator C_Nitro(float length)
		{
			usingNitro = true;

			var startedAt = Time.realtimeSinceStartup;
			var effectEndAt = startedAt + length;

			CommonUtils.SafeInvoke<BikeDynamicNitro>(nitroUsed, this);

			var bikeRigidbody  = GetComponentInParent<Rigidbody>();

			ShowNitroEffect(effectEndAt);

			var rigidbodies = bikeRigidbody.GetComponentsInChildren<Rigidbody>();

			while(effectEndAt > Time.realtimeSinceStartup)
			{
				// The curve is evaluated at the remaining fraction, which runs from 1 at the start
				// to 0 at the end. With length 1.5, after 0.75 s it reads the curve at 0.5.
				var progress = powerAttenuationCurve.Evaluate(1.0f - Mathf.InverseLerp(startedAt, effectEndAt, Time.realtimeSinceStartup));

				// Every body receives the same force vector, so heavier parts gain less speed.
				var imp = (Quaternion.Euler(vectorRotation)) * bikeRigidbody.transform.forward * nitroPower * progress;

				foreach(var r in rigidbodies)
				{
					r.AddForce(imp, ForceMode.Force);
				}

				yield return new WaitForFixedUpdate();
			}

			usingNitro = false;
			CommonUtils.SafeInvoke<BikeDynamicNitro>(nitroEffectFinished, this);
		}
	}
}
