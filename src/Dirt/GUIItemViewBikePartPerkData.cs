/*
 * Compares one perk of a bike part with the same perk on the part of that type equipped on the
 * profile's current bike. It refreshes when the profile's bike changes.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class GUIItemViewBikePartPerkData : GUIItemView {

		public BikePartPerkData data { get { return this.GetItem<BikePartPerkData>(); } }

		public BikePartData bikePartData { get { return data.part; } }
		public PerkData perkData { get { return data.perkData; } }

		public BikePartData currentBikePartData { get { return AppModules.GetInstance<ProfileBike>().currentBikeData.GetPart(bikePartData.partType); } }
		/// <summary>
		/// Both values total the perk across a part's perks; e.g. 5 on this part against 3 on the
		/// equipped one makes isBetterThenCurrent true.
		/// </summary>
		public float currentBikePartValue { get { return BikeUtils.GetStatValue(this.currentBikePartData.perks, this.perkData.perkInfo); } }
		public float bikePartTotalValue { get { return BikeUtils.GetStatValue(this.bikePartData.perks, this.perkData.perkInfo); } }

		public bool isBetterThenCurrent { get { return bikePartTotalValue > currentBikePartValue; } }
		public bool isWorseThenCurrent { get { return bikePartTotalValue < currentBikePartValue; } }
		/// <summary>
		/// Plain float equality, so values that differ only by rounding count as unequal.
		/// </summary>
		public bool isEqualToCurrent { get { return bikePartTotalValue == currentBikePartValue; } }

		protected virtual void OnEnable() {
			ProfileBike.bikeChanged += OnBehaviourUpdated;
		}

		protected virtual void OnDisable() {
			ProfileBike.bikeChanged -= OnBehaviourUpdated;
		}
	}
}
