/*
 * Item view for one season result showing its index, ratings and reward; ClaimReward calls
 * RankedSeasons.ClaimSeasonReward, which takes no argument.
 */
namespace Vellatix.Dirt.Views
{
	public class GUIItemViewSeasonResultData : GUIItemView
	{
		public SeasonResultData	data => GetItem<SeasonResultData>();
		public int					index => data.index;
		public int					rating => data.rating;
		public int					dropRating => data.dropRating;
		public RewardDescription	rewardDescription => data.rewardDescription;

		public void	ClaimReward()
		{
			AppModules.GetInstance<RankedSeasons>().ClaimSeasonReward();
		}
	}
}
