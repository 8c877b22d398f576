/*
 * The perks of one ride unit. On Awake it clones the prefab of every RidePlayerPerkInfo under
 * itself and ties each perk (also those already placed under it) to this unit through their
 * parent field, before the perks' Start reads their bike data.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class RidePlayerPerks : MonoBehaviour
	{
		readonly List<RidePlayerPerk> _perks = new List<RidePlayerPerk>();

		public RideUnit rideUnit { get; private set; }

		void Awake()
		{
			rideUnit = GetComponent<RideUnit>();

			foreach (var info in DB.GetItems<RidePlayerPerkInfo>())
			{
				var prefab = DBUtils.LoadPrefab<RidePlayerPerk>(info);
				if (prefab == null)
				{
					Debug.LogErrorFormat("No perk prefab for {0}", info);
					continue;
				}

				var perk = prefab.Clone();
				perk.name = info.name;
				perk.transform.ResetPRS(transform);
			}

			_perks.SetItems(GetComponentsInChildren<RidePlayerPerk>(true));
			foreach (var perk in _perks)
				perk.parent = this;
		}

		/// <summary>
		/// The unit's perk of type T, or null when it has none.
		/// </summary>
		public T GetPerk<T>() where T : RidePlayerPerk
		{
			return _perks.SelectOfType<T>().FirstOrDefault();
		}
	}
}
