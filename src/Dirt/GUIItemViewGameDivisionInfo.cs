/*
 * Item view that exposes a bound GameDivisionInfo and values PlayerRankUtils derives from it,
 * including checks against the profile's current rating; every property is recomputed on each
 * read.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewGameDivisionInfo : GUIItemView
	{
		public GameDivisionInfo	info => GetItem<GameDivisionInfo>();
		public int				index => PlayerRankUtils.GetIndex( info );
		public int				localIndex => PlayerRankUtils.GetLocalIndex( info );
		public GameLeagueInfo	leagueInfo => PlayerRankUtils.GetLeague( info );
		public int				currentRating => Profile.instance.rating;
		public bool				isCurrent => PlayerRankUtils.IsCurrentDivision(info, currentRating);
		public bool				earned => PlayerRankUtils.HasDivision(info, currentRating);
		public GameDivisionInfo	nextInfo => PlayerRankUtils.GetNext( info );
		public bool				hasNext => nextInfo != null;
	}
}
