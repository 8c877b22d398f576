/*
 * Runtime state of one daily bonus slot: its owner, position, claim status and reward.
 */
namespace Vellatix.Dirt
{
public class DailyBonusSlotEntry
{
    public DailyBonusEntry bonusEntry;
    public int index;
    public bool isCurrent;
    public bool claimed;
    public CustomRewardData rewardData = new CustomRewardData();
}
}
