/*
 * One entry for the reward queue: the reward to show plus optional jobs run before and after it.
 */
namespace Vellatix.Dirt {
public class RewardShowRequest {
	public RewardData rewardData;
	
	public AsyncJob preShow;
	public AsyncJob postShow;
}
}
