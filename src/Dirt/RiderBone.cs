using UnityEngine;

namespace Vellatix.Dirt
{
	public class RiderBone : MonoBehaviour
	{
		public RiderRagdoll ragdoll;

		void Awake()
		{
			useGUILayout = false;
		}

		protected void OnCollisionEnter(Collision coll)
		{
			if (ragdoll)
			{
				ragdoll.OnBoneCollision(coll);
			}
		}
	}
}
