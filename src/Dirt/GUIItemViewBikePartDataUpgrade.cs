/*
 * Exposes the bound part's upgrade data, and whether there is any, reading it from the item on
 * every access.
 */
using UnityEngine;
using Vellatix.Collections;

namespace Vellatix.Dirt {
	public class GUIItemViewBikePartDataUpgrade : GUIItemView {
		
		public BikePartData partData { get { return this.GetItem<BikePartData>(); } }
		public BikePartUpgradeData upgradeData { get { return partData.upgradeData; } }
		public bool hasUpgradeData { get { return upgradeData != null; } }
	}
}
