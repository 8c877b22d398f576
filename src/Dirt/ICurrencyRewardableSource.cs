/*
 * Named source that grants an array of currency rewards.
 */
namespace Vellatix.Dirt
{
    public interface ICurrencyRewardableSource : IUnique
    {
        CurrencyRewardData[] rewardCurrencies { get; }
    }
}
