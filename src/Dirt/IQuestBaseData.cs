namespace Vellatix.Dirt
{
	/// <summary>
	/// Progress and reward of a quest, as the quest views show them.
	/// </summary>
	public interface IQuestBaseData
	{
		int totalSteps { get; }
		int currentSteps { get; }

		CustomRewardData rewardData { get; }
	}
}
