/*
 * Holds one division's settings for the current season, decoded from JSON. The division and league
 * are resolved as DB items, and the entry also carries rating thresholds, ordering indices and
 * rewards. PlayerRankUtils keys its lookups by division and reads every field here.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class SeasonDivisionData : IJsonDecoding
	{
		public GameDivisionInfo division;
		public GameLeagueInfo league;
		public int rating;
		public int dropRating;
		public int index;
		public int localIndex;
		public CustomRewardData[] rewards;

		void IJsonDecoding.Decode(IDictionary<string, object> jsonObject)
		{
			division = jsonObject.GetDBItem<GameDivisionInfo>("name");
			league = jsonObject.GetDBItem<GameLeagueInfo>("league");
			rating = jsonObject.GetInt32("rating", 0);
			dropRating = jsonObject.GetInt32("dropRating", 0);
			index = jsonObject.GetInt32("index", 0);
			localIndex = jsonObject.GetInt32("localIindex", 0);
			rewards = jsonObject.GetDecodings<CustomRewardData>("rewards").ToArray();
		}
	}
}
