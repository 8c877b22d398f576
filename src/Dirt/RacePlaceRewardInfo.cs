/*
 * The reward of one finishing place in a global ranked level (GlobalRankedLevelInfo.placeRewards).
 */
namespace Vellatix.Dirt
{
	public class RacePlaceRewardInfo : DBItem
	{
	}
}
