/*
 * Exposes the bound bike's parts, stats and perks, and its power as computed by BikeUtils, reading
 * each from the item on every access.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt.Views {
	public class GUIItemViewBikeData : GUIItemView {

		public BikeData bikeData { get { return this.GetItem<BikeData>(); } }
		public List<BikePartData> parts { get { return this.bikeData.parts; } }
		public List<StatData> stats { get { return this.bikeData.stats; } }
		public List<PerkData> perks { get { return this.bikeData.perks; } }

		public int bikePower { get { return BikeUtils.CalculateBikePower(bikeData); } }
	}
}
