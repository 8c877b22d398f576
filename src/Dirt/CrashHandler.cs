/*
 * Put on a collider of a ride unit (bike or rider): every collision it takes is raised as contact
 * with the unit's player and this handler's power, so perks (PlayerDurability) can take damage.
 * The unit is looked up in Start: RideUnit parents a cloned bike or rider only after its Awake.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class CrashHandler : MonoBehaviour
	{
		public class ContactData
		{
			public IRidePlayer player;
			public Collision coll;
			public float power;
		}

		public static event Action<ContactData> contact;

		/// <summary>
		/// How hard a hit on this part counts.
		/// </summary>
		public float power = 1f;

		RideUnit _unit;

		void Start()
		{
			_unit = GetComponentInParent<RideUnit>();
		}

		void OnCollisionEnter(Collision coll)
		{
			OnContact(coll);
		}

		void OnCollisionStay(Collision coll)
		{
			OnContact(coll);
		}

		void OnContact(Collision coll)
		{
			if (_unit == null || _unit.ridePlayer == null)
				return;

			contact.SafeInvoke(new ContactData { player = _unit.ridePlayer, coll = coll, power = power });
		}
	}
}
