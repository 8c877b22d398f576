/*
 * Gives each rewardable item whose type is listed in types the title of that type as its text,
 * ignoring any format; the type titles are its required keys.
 */
using System;
using System.Collections.Generic;

namespace Vellatix.Dirt.Text
{
	public class RewardItemViaTypeLocalizationModule : DBItemKeyLocalizationModule<IRewardableItem>
	{
		public RewardItemType[] types;

		public override bool requiredFormat
		{
			get
			{
				return false;
			}
		}

		public override IEnumerable<string> GetRequiredKeys()
		{
			foreach (var type in types)
			{
				yield return
					DBText.GetTextKey(type, "Title");
			}
		}

		protected override string GetItemText(IRewardableItem item, string format)
		{
			return item.type.GetTitle();
		}

		protected override bool CanGetItemText(IRewardableItem item)
		{
			return types.Contains(item.type);
		}
	}
}
