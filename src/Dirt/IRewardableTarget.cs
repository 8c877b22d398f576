/*
 * Target paired with an entry that says whether a reward is available and points back to it.
 */
namespace Vellatix.Dirt
{
    public interface IRewardableTarget
    {
        IRewardableTargetEntry GetEntry();
    }

    public interface IRewardableTargetEntry
    {
        IRewardableTarget info { get; }

        bool hasReward { get; }
    }
}
