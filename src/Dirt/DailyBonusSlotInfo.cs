/*
 * Database item listing the reward data for one daily bonus slot.
 */
namespace Vellatix.Dirt
{
public class DailyBonusSlotInfo : DBItem
{
    [DBItemMetaField]
    public DailyBonusRewardData[] rewards;
}
}
