/*
 * Exposes the bound disassemble data's reward, reward description and whether there is a reward,
 * reading each from the item on every access.
 */
namespace Vellatix.Dirt.Views {
	public class GUIItemViewBikePartDisassembleData : GUIItemView {

		public BikePartDisassembleData data { get { return this.GetItem<BikePartDisassembleData>(); } }
		public bool hasReward { get { return this.data.hasReward; } }
		public RewardData rewardData { get { return this.data.rewardData; } }
		public RewardDescription rewardDescription { get { return this.data.rewardDescription; } }
	}
}
