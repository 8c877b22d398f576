/*
 * Builds display summaries of what a reward grants. RewardDescriptionUtils feeds items from reward
 * data, case rewards, custom rewards or other descriptions through a private builder that merges
 * duplicates: anything that is or contains a bike part becomes a bike part entry keyed by the
 * lowest-index rarity found, everything else becomes an item entry whose min and max counts add
 * up. The view exposes the resulting arrays and whether both are empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Dirt {
/// <summary>
/// Bike part entry with a single count, which it reports as both minimum and maximum.
/// </summary>
public class BikePartRarityDescription : IRewardItemDescription {

	public BikePartRewardInfo bikePartRewardInfo;
	public int count;
	
	DBItem IRewardItemDescription.rewardItem { get { return bikePartRewardInfo; } }
	int IRewardItemDescription.minCount { get { return count; } }
	int IRewardItemDescription.maxCount { get { return count; } }
}

public class GUIItemViewRewardDescription : GUIItemView {
	
	public RewardDescription description { get { return GetItem<RewardDescription>(); } }
	public RewardItemDescription[] rewardDescriptionItems { get { return description.items; } }
	/// <summary>
	/// Descriptions built by RewardDescriptionUtils always have both arrays set; Any on a null
	/// array would throw.
	/// </summary>
	public bool hasItems { get { return rewardDescriptionItems.Any(); } }
	
	public BikePartRarityDescription[] rewardDescriptionBikePartRarities { get { return description.bikePartRarities; } }
	public bool hasBikeParts { get { return rewardDescriptionBikePartRarities.Any(); } }

	public bool isEmptyReward { get { return !hasItems && !hasBikeParts; } }
}

public class RewardDescription {
	public RewardItemDescription[] items;
	public BikePartRarityDescription[] bikePartRarities;
}

public static class RewardDescriptionUtils {

	/// <summary>
	/// Shared instance handed to every caller of GetEmptyDescription, so its public arrays are seen
	/// by all of them.
	/// </summary>
	static readonly RewardDescription _emptyDescription = new RewardDescription {
		items = ArrayUtils.EmptyArray<RewardItemDescription>(),
		bikePartRarities = ArrayUtils.EmptyArray<BikePartRarityDescription>()
	};
	
	/// <summary>
	/// Merges by item reference: adding (A, 1, 3) then (A, 2, 2) leaves one entry for A with min 3
	/// and max 5.
	/// </summary>
	public static void AddRewardItemDescription(List<RewardItemDescription> items, DBItem rewardItem, int minCount, int maxCount) {
		var currencyItem = items.FirstOrDefault(i => i.rewardItem == rewardItem);
		if (currencyItem == null) {
			currencyItem = new RewardItemDescription {rewardItem = rewardItem};
			items.Add(currencyItem);
		}
		currencyItem.minCount += minCount;
		currencyItem.maxCount += maxCount;
	}

	/// <summary>
	/// Reduces item to a single bike part info first, so different parts that resolve to the same
	/// info add into one count.
	/// </summary>
	public static void AddBikePartDescription(List<BikePartRarityDescription> items, DBItem item, int count) {
		var rewardItem = GetBikePartRewardInfo(item);
		var currencyItem = items.FirstOrDefault(i => i.bikePartRewardInfo == rewardItem);
		if (currencyItem == null) {
			currencyItem = new BikePartRarityDescription {bikePartRewardInfo = rewardItem};
			items.Add(currencyItem);
		}
		currencyItem.count += count;
	}

	/// <summary>
	/// Flattens groups to their leaf items and picks, among leaves that are BikePartRewardInfo, the
	/// one with the lowest rarity index.
	/// </summary>
	public static BikePartRewardInfo GetBikePartRewardInfo(DBItem item) {
		var list = new List<DBItem>();
		GetAllRewards(list, item);
		return list.SelectOfType<BikePartRewardInfo>().MinElementOrDefault(i => i.rarityInfo.index);
	}

	/// <summary>
	/// True if item is a T itself or any entry of a reward group is one, searching nested groups
	/// recursively.
	/// </summary>
	public static bool IsRewardOfType<T>(DBItem item) {
		if (item is T) {
			return true;
		}
		var rewardGroup = item as RewardGroupInfo;
		return rewardGroup != null && rewardGroup.items.Any(i => IsRewardOfType<T>(i.item));
	}
	
	/// <summary>
	/// Depth-first: each non-group item is appended once per occurrence, and group probabilities
	/// play no part.
	/// </summary>
	public static void GetAllRewards(List<DBItem> list, DBItem item) {
		var rewardGroup = item as RewardGroupInfo;
		if (rewardGroup == null) {
			list.Add(item);
			return;
		}
		foreach (var r in rewardGroup.items) {
			GetAllRewards(list, r.item);
		}
	}

	sealed class RewardDescriptionBuilder {

		public List<RewardItemDescription> items = new List<RewardItemDescription>();
		public List<BikePartRarityDescription> bikePartRarities = new List<BikePartRarityDescription>();

		/// <summary>
		/// A bike part gets only minCount, so a range of 1 to 3 is recorded as a count of 1.
		/// </summary>
		public void AddRewardItem(DBItem item, int minCount, int maxCount) {
			if (IsRewardOfType<BikePartRewardInfo>(item)) {
				AddBikePartDescription(bikePartRarities, item, minCount);
			} else {
				AddRewardItemDescription(items, item, minCount, maxCount);
			}
		}

		/// <summary>
		/// Copies the lists into arrays, so later additions to the builder leave the returned
		/// description unchanged.
		/// </summary>
		public RewardDescription ToDescription() {
			var r = new RewardDescription();
			r.items = items.ToArray();
			r.bikePartRarities = bikePartRarities.ToArray();
			return r;
		}

	}
	
	/// <summary>
	/// Bike part entries go back in with their count as both bounds; being bike parts, they land in
	/// the bike part list again and merge with matching ones.
	/// </summary>
	public static RewardDescription JoinDescriptions(IEnumerable<RewardDescription> descriptions) {
		var builder = new RewardDescriptionBuilder();
		foreach (var description in descriptions) {
			foreach (var item in description.items) {
				builder.AddRewardItem(item.rewardItem, item.minCount, item.maxCount);
			}
			foreach (var item in description.bikePartRarities) {
				builder.AddRewardItem(item.bikePartRewardInfo, item.count, item.count);
			}
		}
		return builder.ToDescription();
	}
	
	public static RewardDescription CreateDescription(RewardData rewardData) {
		var builder = new RewardDescriptionBuilder();
		foreach (var item in rewardData.items) {
			builder.AddRewardItem(item.rewardInfo, item.count, item.count);
		}
		return builder.ToDescription();
	}

	public static RewardDescription CreateCaseRewardDescription(GameCaseInfo gameCaseInfo) {
		var builder = new RewardDescriptionBuilder();
		// Only rewards with probability of at least 1 are listed, so the description shows
		// guaranteed contents; a reward with probability 0.5 is skipped.
		foreach (var r in gameCaseInfo.rewards) {
			if (r.probability < 1f)
				continue;
			builder.AddRewardItem(r.item, r.minCount, r.maxCount);
		}
		return builder.ToDescription();
	}

	public static RewardDescription CreateDescription(IEnumerable<CustomRewardData> rewards) {
		var builder = new RewardDescriptionBuilder();
		foreach (var reward in rewards) {
			builder.AddRewardItem(reward.item, reward.count, reward.count);
		}
		return builder.ToDescription();
	}

	/// <summary>
	/// Returns the shared instance, not a new one.
	/// </summary>
	public static RewardDescription GetEmptyDescription() { return _emptyDescription; }
	
}

/// <summary>
/// General reward entry whose count may be a range; RewardDescriptionUtils adds into both bounds
/// when merging.
/// </summary>
public class RewardItemDescription : IRewardItemDescription {
	public DBItem rewardItem;
	public int minCount;
	public int maxCount;

	
	DBItem IRewardItemDescription.rewardItem { get { return rewardItem; } }
	int IRewardItemDescription.minCount { get { return minCount; } }
	int IRewardItemDescription.maxCount { get { return maxCount; } }
}
}
