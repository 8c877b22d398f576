/*
 * Static lookups over the current season's leagues and divisions, rebuilt by ReloadDivisions from
 * the season data the server sends. Each Get method passes its key and the matching Find method to
 * _queries.Query, and the Find methods compute straight from the lists. Division ratings, indices
 * and leagues come only from SeasonDivisionData, so every division lookup depends on
 * ReloadDivisions having run first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Object = UnityEngine.Object;
using Mathf = UnityEngine.Mathf;

namespace Vellatix.Dirt
{
	public static class PlayerRankUtils
	{
		/// <summary>
		/// Cleared first thing in ReloadDivisions, so whatever it holds cannot outlive the lists it
		/// was computed from.
		/// </summary>
		private static CachedQueries _queries = new CachedQueries();
		
		/// <summary>
		/// Sorted by index ascending, so LastOrDefault and FirstOrDefault with an index test return
		/// the nearest league below or above.
		/// </summary>
		static private List<GameLeagueInfo> _leagues = new List<GameLeagueInfo>();
		/// <summary>
		/// Kept in the order the server sends them. GetDivision, FindPrev and FindNext take the
		/// last or first match, so they return the nearest neighbour only if that order rises with
		/// both index and rating.
		/// </summary>
		static private List<GameDivisionInfo> _divisions = new List<GameDivisionInfo>();
		
		/// <summary>
		/// AddOrSet means a division that appears twice keeps its last entry, while _divisions
		/// still lists it twice.
		/// </summary>
		static private Dictionary<GameDivisionInfo,SeasonDivisionData> _seasonDivisions = 
			new Dictionary<GameDivisionInfo, SeasonDivisionData>();

		/// <summary>
		/// Flattened display order with each league followed by its divisions, for example
		/// [LeagueA, A1, A2, LeagueB, B1].
		/// </summary>
		static private List<object> _seasonPoints = new List<object>();

		static public ReadOnlyCollection<GameLeagueInfo> sortedLeagues
		{ get { return _leagues.AsReadOnly(); } }

		static public ReadOnlyCollection<object> seasonPoints
		{ get { return _seasonPoints.AsReadOnly(); } }

		static public void ReloadDivisions(SeasonDivisionData[] seasonDivisions)
		{
			_queries.Clear();
			
			ArrayUtils.SetItems(_leagues, DB.GetItems<GameLeagueInfo>());
			ArrayUtils.Sort(_leagues, (i) => i.index);
			
			// The map and _divisions must be filled before the loop below, because GetDivisions
			// filters _divisions by GetLeague, which reads this map.
			_seasonDivisions.Clear();
			ArrayUtils.ForEach(seasonDivisions, (i) => ArrayUtils.AddOrSet(_seasonDivisions, i.division, i));
			ArrayUtils.SetItems(_divisions, seasonDivisions.Select((i) => i.division));
			
			_seasonPoints.Clear();
			foreach ( var league in _leagues )
			{
				_seasonPoints.Add(league);
				_seasonPoints.AddRange(league.GetDivisions());
			}
		}
		
		static public GameLeagueInfo GetPrev(this GameLeagueInfo divisionInfo)
		{ return _queries.Query(divisionInfo, FindPrev); }
		
		/// <summary>
		/// Returns null for the lowest league.
		/// </summary>
		static public GameLeagueInfo FindPrev(this GameLeagueInfo divisionInfo)
		{ return _leagues.LastOrDefault((d) => d.index < divisionInfo.index); }
		
		static public GameLeagueInfo GetNext(this GameLeagueInfo divisionInfo)
		{ return _queries.Query(divisionInfo, FindNext); }
		
		static public GameLeagueInfo FindNext(this GameLeagueInfo divisionInfo)
		{ return _leagues.FirstOrDefault((d) => d.index > divisionInfo.index); }
		
		static public GameDivisionInfo[] GetDivisions(this GameLeagueInfo leagueInfo)
		{ return _queries.Query(leagueInfo, FindDivisions); }

		/// <summary>
		/// Returns an empty array for a league with no division in the current season.
		/// </summary>
		static public GameDivisionInfo[] FindDivisions(this GameLeagueInfo leagueInfo)
		{ return _divisions.Where((d) => d.GetLeague() == leagueInfo).ToArray(); }
		
		static public GameLeagueInfo GetLeague(int rating)
		{ return GameUtils.SafeGet(GetDivision(rating), GetLeague); }

		/// <summary>
		/// Returns a 0..1 position inside the league's rating span. For example, start 1000, end
		/// 1499 and rating 1250 give 250/499, about 0.5. Ratings outside the span are clamped by
		/// InverseLerp.
		/// </summary>
		static public float GetCurrentRankProgress( int rating )
		{
			var league = GetLeague(rating);
			return Mathf.InverseLerp( league.GetStartRating(), league.GetEndRating(), rating );
		}

		static public int GetStartRating(this GameLeagueInfo leagueInfo)
		{ return _queries.Query(leagueInfo, FindStartRating); }

		/// <summary>
		/// The league starts at the rating of its first division.
		/// </summary>
		static public int FindStartRating(this GameLeagueInfo leagueInfo)
		{ return GameUtils.SafeGet(leagueInfo.GetDivisions().FirstOrDefault(), GetRating); }
		
		static public int GetEndRating(this GameLeagueInfo leagueInfo)
		{ return _queries.Query(leagueInfo, FindEndRating); }
				
		/// <summary>
		/// The league ends where its last division ends, which is one below the next division's
		/// rating.
		/// </summary>
		static public int FindEndRating(this GameLeagueInfo leagueInfo)
		{ return GameUtils.SafeGet(leagueInfo.GetDivisions().LastOrDefault(), GetEndRating); }
		
		static public bool HasRank(GameLeagueInfo rank, int rating)
		{ return rank.GetStartRating() <= rating; }
		
		/// <summary>
		/// Null for a division that is not in the current season's data.
		/// </summary>
		static public SeasonDivisionData GetSeasonDivisionData(this GameDivisionInfo divisionInfo)
		{ return ArrayUtils.GetValue(_seasonDivisions, divisionInfo, null); }
		
		static public int GetRating(this GameDivisionInfo divisionInfo)
		{ return _queries.Query(divisionInfo, FindRating); }
		static private int FindRating(GameDivisionInfo divisionInfo)
		{ return GameUtils.SafeGet(GetSeasonDivisionData(divisionInfo), (i) => i.rating); }

		static public int GetDropRating(this GameDivisionInfo divisionInfo)
		{ return _queries.Query(divisionInfo, FindDropRating); }
		static private int FindDropRating(GameDivisionInfo divisionInfo)
		{ return GameUtils.SafeGet(GetSeasonDivisionData(divisionInfo), (i) => i.dropRating); }

		static public int GetIndex( this GameDivisionInfo divisionInfo )
		{ return _queries.Query(divisionInfo, FindIndex); }
		private static int FindIndex(GameDivisionInfo divisionInfo)
		{ return GameUtils.SafeGet(GetSeasonDivisionData(divisionInfo), (i) => i.index); }

		static public int GetLocalIndex( this GameDivisionInfo divisionInfo )
		{ return _queries.Query(divisionInfo, FindLocalIndex); }
		private static int FindLocalIndex(GameDivisionInfo divisionInfo)
		{ return GameUtils.SafeGet(GetSeasonDivisionData(divisionInfo), (i) => i.localIndex); }

		static public GameLeagueInfo GetLeague(this GameDivisionInfo divisionInfo)
		{ return _queries.Query(divisionInfo, FindLeague); }
		static private GameLeagueInfo FindLeague(GameDivisionInfo divisionInfo)
		{ return GameUtils.SafeGet(GetSeasonDivisionData(divisionInfo), (i) => i.league); }

		static public GameDivisionInfo GetPrev(this GameDivisionInfo divisionInfo)
		{ return _queries.Query(divisionInfo, FindPrev); }
		
		static public GameDivisionInfo FindPrev(this GameDivisionInfo divisionInfo)
		{ return _divisions.LastOrDefault((d) => d.GetIndex() < divisionInfo.GetIndex()); }
		
		static public GameDivisionInfo GetNext(this GameDivisionInfo divisionInfo)
		{ return _queries.Query(divisionInfo, FindNext); }
		
		static public GameDivisionInfo FindNext(this GameDivisionInfo divisionInfo)
		{ return _divisions.FirstOrDefault((d) => d.GetIndex() > divisionInfo.GetIndex()); }
		
		/// <summary>
		/// With ratings 1000 and next 1200 the end is 1199. The top division ends at its own
		/// rating, so GetDivisionProgress returns 0 there, because InverseLerp returns 0 when both
		/// bounds are equal.
		/// </summary>
		static public int GetEndRating(this GameDivisionInfo divisionInfo)
		{
			GameDivisionInfo next = divisionInfo.GetNext();
			return next != null ? next.GetRating() - 1 : divisionInfo.GetRating();
		}
		
		/// <summary>
		/// The highest division whose threshold is not above the rating. With thresholds 0, 500 and
		/// 1000, a rating of 700 gives the 500 division, and a rating below every threshold gives
		/// null.
		/// </summary>
		static public GameDivisionInfo GetDivision(int rating)
		{ return _divisions.LastOrDefault((r) => r.GetRating() <= rating); }
		
		/// <summary>
		/// True when rating lies in [info rating, next division rating), or at or above the rating
		/// for the top division.
		/// </summary>
		static public bool IsCurrentDivision(GameDivisionInfo info, int rating)
		{
			if ( info.GetRating() > rating ) return false;
			var nextDivision = info.GetNext();
			if (nextDivision != null && nextDivision.GetRating() <= rating) return false;

			return true;
		}

		static public bool HasDivision(GameDivisionInfo info, int rating)
		{ return info.GetRating() <= rating; }

		static public float GetDivisionProgress(GameDivisionInfo info, int rating )
		{ return Mathf.InverseLerp( info.GetRating(), info.GetEndRating(), rating ); }

		public static RewardDescription GetDivisionReward( this GameDivisionInfo divisionInfo )
		{ return _queries.Query(divisionInfo, CreateDivisionReward); }

		/// <summary>
		/// Divisions without season data get the empty description instead of a reward.
		/// </summary>
		public static RewardDescription CreateDivisionReward( this GameDivisionInfo divisionInfo )
		{
			var seasonData = GetSeasonDivisionData(divisionInfo);
			return seasonData == null ? 
				RewardDescriptionUtils.GetEmptyDescription() : 
				RewardDescriptionUtils.CreateDescription( seasonData.rewards );
		}
	}
}
