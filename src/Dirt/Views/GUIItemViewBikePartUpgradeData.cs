/*
 * Exposes a part upgrade's level, blueprint requirements, price, and stat and perk changes.
 * Blueprint sufficiency and progress are computed by the ProfileBikeBlueprints module on every
 * read.
 */
namespace Vellatix.Dirt.Views {
	public class GUIItemViewBikePartUpgradeData : GUIItemView {

		public BikePartUpgradeData data { get { return this.GetItem<BikePartUpgradeData>(); } }
		public bool hasUpgrade { get { return this.data.hasUpgrade; } }
		public int level { get { return data.level; } }
		public ReceiptBlueprintData[] blueprints { get { return this.data.blueprints; } }

		/// <summary>
		/// The blueprint module is fetched from AppModules on every access rather than cached.
		/// </summary>
		public bool hasEnough { get { return AppModules.GetInstance<ProfileBikeBlueprints>().HasEnoughBlueprints(data); } }
		public float blueprintsProgress { get { return AppModules.GetInstance<ProfileBikeBlueprints>().GetBlueprintsProgress(data); } }
		public PaymentData priceData { get { return data.price; } }

		public BikePartUpgradeStatData[] stats { get { return data.stats; } }
		public BikePartUpgradePerkData[] perks { get { return data.perks; } }
	}
}
