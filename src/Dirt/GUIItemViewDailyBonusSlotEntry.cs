/*
 * Item view for one daily bonus slot entry; it passes on the slot's current, claimed and reward
 * state and the info of the bonus that owns it.
 */
namespace Vellatix.Dirt
{
    public class GUIItemViewDailyBonusSlotEntry : GUIItemView
    {
		public DailyBonusSlotEntry entry
		{
			get { return GetItem<DailyBonusSlotEntry>(); }
		}

		public bool isCurrent
		{
			get { return entry.isCurrent; }
		}

        public CustomRewardData rewardData
		{
			get { return entry.rewardData; }
		}

		public bool claimed
		{
			get { return entry.claimed; }
		}

		public DailyBonusInfo dailyBonusInfo
		{
			// The info is reached through the entry's bonusEntry, so both must be set when this is
			// read.
			get { return entry.bonusEntry.info; }
		}
    }
}
