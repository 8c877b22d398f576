
/*
 * View over a rewardable target that caches the target's entry on each item update; hasReward
 * reads that cached entry, so it is null until OnUpdateItem has run.
 */
namespace Vellatix.Dirt {
public class GUIItemViewRewardableTarget : GUIDBItemView {
	
	IRewardableTargetEntry _entry;
	
	public IRewardableTarget info { get { return GetItem<IRewardableTarget>(); } }
	public IRewardableTargetEntry entry { get { return _entry; } }
	public bool hasReward { get { return entry.hasReward; } }

	protected override void OnUpdateItem() {
		_entry = info.GetEntry();
	}
}
}
