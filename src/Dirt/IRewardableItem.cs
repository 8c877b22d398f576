/*
 * Named reward item with a reward type and color info.
 */
namespace Vellatix.Dirt
{
    public interface IRewardableItem : IUnique
    {
        RewardItemType type { get; }

		ItemColorInfo itemColorInfo { get; }
    }
}
