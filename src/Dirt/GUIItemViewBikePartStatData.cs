/*
 * Compares one stat of a bike part with the same stat on the part of that type equipped on the
 * profile's current bike. It refreshes when the profile's bike changes. The current bike is
 * fetched from the ProfileBike module on every read.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class GUIItemViewBikePartStatData : GUIItemView {

		public BikePartStatData data { get { return this.GetItem<BikePartStatData>(); } }

		public BikePartData bikePartData { get { return data.part; } }
		public StatData statData { get { return data.statData; } }

		public BikePartType partType { get { return bikePartData.partType; } }
		public BikeData currentBikeData { get { return AppModules.GetInstance<ProfileBike>().currentBikeData; } }
		public BikePartData currentBikePartData { get { return currentBikeData.GetPart(partType); } }
		
		/// <summary>
		/// Both values total the stat across a part's stats; e.g. 12 on this part against 10 on the
		/// equipped one makes isBetterThenCurrent true and isWorseThenCurrent false.
		/// </summary>
		public float currentBikePartValue { get { return BikeUtils.GetStatValue(this.currentBikePartData.stats, this.statData.statInfo); } }
		public float bikePartTotalValue { get { return BikeUtils.GetStatValue(this.bikePartData.stats, this.statData.statInfo); } }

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
