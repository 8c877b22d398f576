
/*
 * Extension helpers that fetch a rewardable target's entry anew on every call and read its
 * hasReward flag.
 */
namespace Vellatix.Dirt {
public static class RewardableTargetUtils {

	public static bool HasRewarded(this IRewardableTarget item) {
		IRewardableTargetEntry entry = item.GetEntry();
		return entry.hasReward;
	}

	public static bool NoReward(this IRewardableTarget item) {
		return !HasRewarded(item);
	}
}
}
