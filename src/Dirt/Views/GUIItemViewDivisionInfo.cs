/*
 * Database item view for a GameDivisionInfo that derives its reward, rating bounds, neighbours and
 * progress through PlayerRankUtils, comparing them with the profile's current rating on each read.
 */
using UnityEngine;
using Vellatix.Dirt;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewDivisionInfo : GUIDBItemView
	{
		public GameDivisionInfo	info => GetItem<GameDivisionInfo>();
		public RewardDescription	rewardDescription => PlayerRankUtils.GetDivisionReward( info );
		/// <summary>
		/// This index comes from GetLocalIndex, unlike the index of GUIItemViewGameDivisionInfo,
		/// which calls GetIndex.
		/// </summary>
		public int					index => PlayerRankUtils.GetLocalIndex( info );
		public GameLeagueInfo		leagueInfo => PlayerRankUtils.GetLeague( info );
		/// <summary>
		/// Uses GetRating, whereas the league view calls GetStartRating.
		/// </summary>
		public int					startRating => PlayerRankUtils.GetRating( info );
		public int					endRating => PlayerRankUtils.GetEndRating( info );
		public int					dropRating => PlayerRankUtils.GetDropRating( info );
		public GameDivisionInfo	next => PlayerRankUtils.GetNext( info );
		public bool				hasNext => next != null;
		public GameDivisionInfo	prev => PlayerRankUtils.GetPrev( info );
		public bool				hasPrev => prev != null;
		public int					currentRating => Profile.instance.rating;
		public bool				isCurrent => PlayerRankUtils.IsCurrentDivision( info, currentRating);
		public bool				earned => PlayerRankUtils.HasDivision( info, currentRating);
		public float				progress => PlayerRankUtils.GetDivisionProgress( info, currentRating);
	}
}
