/*
 * Presents the bound bike part's identity, rarity, division, level, stats and perks, reading each
 * from the item on every access. It refreshes when BikePartData.updated reports this same part.
 */
using UnityEngine;
using System.Linq;
using Vellatix.Collections;

namespace Vellatix.Dirt {
	public class GUIItemViewBikePartData : GUIItemView {

		public BikePartData partData { get { return this.GetItem<BikePartData>(); } }

		public string id { get { return partData.id; } }
		public BikePartInfo partInfo { get { return partData.partInfo; } }
		public BikePartType partType { get { return partData.partType; } }
		public ItemRarityInfo rarityInfo { get { return partData.rarityInfo; } }
		public ItemColorInfo rarityColorInfo { get { return rarityInfo.itemColorInfo; } }
		public GameDivisionInfo divisionInfo { get { return partData.divisionInfo; } }
		
		public BikePartStatData[] stats { get { return partData.stats; } }
		/// <summary>
		/// Enumerable.Any throws on a null array, so hasStats and hasPerks need the part to supply
		/// arrays, even empty ones.
		/// </summary>
		public bool hasStats { get { return stats.Any(); } }
		public BikePartPerkData[] perks { get { return partData.perks; } }
		public bool hasPerks { get { return perks.Any(); } }

		/// <summary>
		/// Each read builds a new selection collection, projecting every part stat to its StatData.
		/// </summary>
		public SelectionCollection<StatData> simpleStats { get { return stats.ToSelectionCollection(s => s.statData); } }
		public SelectionCollection<PerkData> simplePerks { get { return perks.ToSelectionCollection(s => s.perkData); } }

		public int currentLevel { get { return this.partData.level; } }
		

		protected virtual void OnEnable() {
			BikePartData.updated += OnPartUpdated;
		}

		protected virtual void OnDisable() {
			BikePartData.updated -= OnPartUpdated;
		}

		void OnPartUpdated(BikePartData data) {
			// Updates for other parts are ignored, so only this part's changes redraw the view.
			if(partData == data) {
				OnBehaviourUpdated();
			}
		}
	}
}
