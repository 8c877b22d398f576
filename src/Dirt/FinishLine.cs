/*
 * Raises the static crossed event whenever any collider enters this object's trigger, and exposes
 * the object's world position and its z coordinate as distance; both read the transform cached in
 * Awake.
 */
namespace Vellatix.Dirt
{
	using System;
	using UnityEngine;

	public class FinishLine : MonoBehaviour
	{
		public static event Action crossed;

		
		private Transform _transform; 
		
		private void Awake()
		{
			_transform = transform;
		}
		
		public Vector3 position
		{
			get { return _transform.position; }
		}

		public float distance
		{
			get { return _transform.position.z; }
		}

		private void OnTriggerEnter(Collider coll)
		{
			if (crossed != null)
				crossed();
		}
	}
}
