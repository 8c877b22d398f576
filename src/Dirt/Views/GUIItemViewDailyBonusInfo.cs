/*
 * Item view for a daily bonus definition. Each property asks the DailyBonus module for the
 * matching entry again, so values follow the module's current state. Its actions either claim the
 * bonus through the module or show an ad that carries a server command tagged with this bonus's
 * name.
 */
using System.Collections.ObjectModel;

using Vellatix.Json;

namespace Vellatix.Dirt.Views
{
    public class GUIItemViewDailyBonusInfo : GUIDBItemView
    {
        public DailyBonusInfo info
        {
            get { return GetItem<DailyBonusInfo>(); }
        }

		public DailyBonusEntry entry
		{
			get { return AppModules.GetInstance<DailyBonus>().GetDailyBonusEntry(info); }
		}

		public ReadOnlyCollection<DailyBonusSlotEntry> currentSlots
		{
			get { return entry.currentSlots; }
		}

		public int currentRowNumber
		{
			// Counts rows from one for display; for example, row index 2 shows as 3.
			get { return entry.currentRowIndex + 1; }
		}

		public DailyBonusSlotEntry currentSlot
		{
			get { return entry.currentSlot; }
		}

		public float cooldown
		{
			get { return entry.cooldown; }
		}

		public bool hasCooldown
		{
			get { return entry.hasCooldown; }
		}

		public float bonusMultiplier
		{
			get { return entry.bonusMultiplier; }
		}

		public bool hasBonusMultiplier
		{
			// A multiplier of zero or below counts as no multiplier.
			get { return bonusMultiplier > 0; }
		}

        public Ads.AdsTargetInfo bonusAds
		{
			get { return info.bonusAds; }
		}

		public void Claim()
		{
			AppModules.GetInstance<DailyBonus>().ClaimDailyBonus(info);
		}

		public void UseAdsBonus()
		{
			var command = GameServer.instance.CreateCommand(bonusAds.commandInfo);
            // Puts the bonus name under "item" in the command's data, so the command sent with the
            // ad carries which bonus it is for.
            JsonBaseUtils.Set(command.data, "item", info.name);
			AppModules.GetInstance<Ads.GameAds>().ShowAds(bonusAds, command);
		}
    }
}
