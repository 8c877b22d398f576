/*
 * Drags bikes that are inside this trigger. Rigidbodies that belong to an IBikeDynamic but not to
 * a BikeRiderBody are tracked while inside, and each physics step pushes them opposite to their
 * velocity.
 */
namespace Vellatix.Dirt
{
	using System.Collections.Generic;
	using UnityEngine;

	[RequireComponent(typeof(BoxCollider))]
	public class Puddle : MonoBehaviour
	{
		/// <summary>
		/// Drag multiplier: a velocity of (0,0,10) with force 15 gives AddForce((0,0,-150)) on
		/// every FixedUpdate.
		/// </summary>
		public float force = 15f;
		private List<Rigidbody> _rigidbodies = new List<Rigidbody>();

		private void OnTriggerExit(Collider coll)
		{
			Rigidbody rb = coll.attachedRigidbody;
			if (!rb)
				return;

			IBikeDynamic d = rb.GetComponentInParent<IBikeDynamic>();
			if (d == null)
				return;

			_rigidbodies.Remove(rb);
		}

		private void OnTriggerEnter(Collider coll)
		{
			Rigidbody rb = coll.attachedRigidbody;
			if (!rb)
				return;

			BikeRiderBody body = rb.GetComponentInParent<BikeRiderBody>();
			IBikeDynamic d = rb.GetComponentInParent<IBikeDynamic>();
			if (d == null)
				return;

			// Rigidbodies under a rider body are ignored, so only the bike itself is slowed.
			if (body)
			{
				return;
			}
			// Keeps each rigidbody in the list once when several of its colliders enter.
			if (_rigidbodies.Contains(rb))
				return;

			_rigidbodies.Add(rb);
		}

		private void FixedUpdate()
		{
			for (int i = 0; i < _rigidbodies.Count; i++)
			{
				Rigidbody rb = _rigidbodies[i];
				// A destroyed rigidbody compares equal to null under Unity's overload, so it is
				// skipped but stays in the list.
				if (rb != null)
				{
					rb.AddForce(-rb.velocity * force);
				}
			}
		}

		private void OnDrawGizmos()
		{
			Gizmos.color = Color.yellow;
			BoxCollider coll = GetComponent<BoxCollider>();
			// Draws an axis-aligned box at the transform's position, sized by the collider size
			// times the lossy scale.
			if (coll != null)
				Gizmos.DrawCube(transform.position, Vector3.Scale(transform.lossyScale, coll.size));
		}
	}
}
