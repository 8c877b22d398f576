/*
 * Reward entry whose title is the count with thousands separators and no decimals, e.g. 12345 as
 * "12,345" under an English culture.
 */
namespace Vellatix.Dirt {
public class RewardItemEntry : UniqueItemEntry<IRewardableItem> {
	
	public RewardItemEntry(IRewardableItem info) : base(info) { }

	public string GetTitle(int count) {
		return count.ToString("n0");
	}

}
}
