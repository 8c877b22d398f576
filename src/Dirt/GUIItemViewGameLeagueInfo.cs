/*
 * Database item view for a GameLeagueInfo whose rating bounds and neighbouring leagues
 * PlayerRankUtils computes on every property read.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewGameLeagueInfo : GUIDBItemView
	{
		public GameLeagueInfo	info => GetItem<GameLeagueInfo>();
		public int				index => info.index;
		public int				startRating => PlayerRankUtils.GetStartRating( info );
		public int				endRating => PlayerRankUtils.GetEndRating( info );
		public GameLeagueInfo	prevRank => PlayerRankUtils.GetPrev( info );
		public GameLeagueInfo	nextRank => PlayerRankUtils.GetNext( info );
	}
}
