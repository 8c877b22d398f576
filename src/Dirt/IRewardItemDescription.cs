/*
 * Reward item described by a minimum and a maximum count.
 */
namespace Vellatix.Dirt
{
    public interface IRewardItemDescription
    {
        DBItem rewardItem { get; }

        int minCount { get; }
        int maxCount { get; }
    }
}
