/*
 * Named source that grants an array of custom reward items.
 */
namespace Vellatix.Dirt
{
    public interface IRewardableSource : IUnique
    {
        CustomRewardData[] rewardItems { get; }
    }
}
