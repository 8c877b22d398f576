/*
 * Holds a reward as a list of items of three kinds (a bike part, a blueprint count or a currency
 * amount), each giving the same count, item, display color and DB info so a view can show them
 * alike. The reward counts as opened once every item's opened flag is set.
 */
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt {
public class RewardData {
	
	public GameCaseInfo gameCaseInfo;
	public RewardItemData[] items;
	
	/// <summary>
	/// All is true on an empty array, so a reward with no items counts as opened.
	/// </summary>
	public bool opened { get { return items.All(i => i.opened); } }
}

public class RewardItemBikePartData : RewardItemData {
	
	public readonly BikePartData bikePartData;
	
	public RewardItemBikePartData(BikePartData bikePartData) {
		this.bikePartData = bikePartData;
	}
	
	public override object rewardItem { get { return bikePartData; } }
	/// <summary>
	/// A bike part reward is always a single part; its info is the part type and its color that of
	/// its rarity.
	/// </summary>
	public override int count { get { return 1; } }
	public override ItemColorInfo itemColorInfo { get { return bikePartData.rarityInfo.itemColorInfo; } }
	public override DBItem rewardInfo { get { return bikePartData.partType; } }
	
}

public class RewardItemBlueprintData : RewardItemData {
	
	public readonly BikeBlueprintInfo info;
	readonly int _count;
	
	public RewardItemBlueprintData(BikeBlueprintInfo info, int count) {
		this.info = info;
		_count = count;
	}
		
	public override int count { get { return _count; } }
	public override object rewardItem { get { return info; } }
	public override ItemColorInfo itemColorInfo { get { return info.itemColorInfo; } }
	public override DBItem rewardInfo { get { return info; } }
	
}

public class RewardItemCurrencyData : RewardItemData {
	
	public readonly GameCurrencyInfo info;
	readonly int _count;
	
	public RewardItemCurrencyData(GameCurrencyInfo info, int count) {
		this.info = info;
		_count = count;
	}

	public override int count { get { return _count; } }
	public override object rewardItem { get { return info; } }
	public override ItemColorInfo itemColorInfo { get { return info.itemColorInfo; } }
	public override DBItem rewardInfo { get { return info; } }
	
}

public abstract class RewardItemData {
	public RewardData parent;
	public bool opened;

	public abstract int count { get; }
	public abstract object rewardItem { get; }
	public abstract ItemColorInfo itemColorInfo { get; }
	public abstract DBItem rewardInfo { get; }
	
}
}
