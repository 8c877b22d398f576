
/*
 * Ride view that fetches the ride's reward module each time it is shown and exposes its reward,
 * loading state and case, plus whether a case slot is free.
 */
namespace Vellatix.Dirt.Views {
public class GUIViewRideReward : GUIView {

	RideReward _module;
	public RideReward module { get { return _module; } }
	/// <summary>
	/// The view counts as an enabled source only once OnShow has found a module, since the reward
	/// properties read from it.
	/// </summary>
	public override bool sourceEnabled { get { return base.sourceEnabled && module != null; } }

	protected override void OnShow () {
		_module = Ride.GetModule<RideReward>();
	}
	
	public bool hasReward { get { return module.hasReward; } }
	public bool loading { get { return module.gettingRewards; } }
	public GameCaseInfo rewardGameCaseInfo { get { return module.gameCaseInfo; } }
	
	public bool hasCase { get { return rewardGameCaseInfo != null; } }
	
	public bool hasEmptyCaseSlots { get { return AppModules.GetInstance<GameCases>().hasEmptySlot; } }
	
}
}
